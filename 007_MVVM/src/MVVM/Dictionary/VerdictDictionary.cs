/*
 * Turns an EVALUATION or a VERDICT value into its display text from the localized resources; each
 * switch maps only its listed members and gives an empty string for any other value.
 */
using DataTypes.Enums;
using LangDictionary.Properties;

namespace MVVM.Dictionary
{
    /// <summary>Display names of a test's evaluation and of a measured value's verdict.</summary>
    public static class VerdictDictionary
    {
        public static string GetValueName(EVALUATION evaluation)
        {
            switch (evaluation)
            {
                // Pass and Fail reuse the Positive and Negative texts, so an evaluation reads the
                // same as the matching verdict.
                case EVALUATION.Pass:
                    return Resource.Positive;
                case EVALUATION.Fail:
                    return Resource.Negative;
                case EVALUATION.Skip:
                    return Resource.Skip;
                case EVALUATION.Other:
                    return Resource.Other;
                default:
                    // An enum value with no case here, such as one cast from an unknown number,
                    // shows as blank text.
                    return string.Empty;
            }
        }

        public static string GetVerdictName(VERDICT verdict)
        {
            switch (verdict)
            {
                case VERDICT.Positive:
                    return Resource.Positive;
                case VERDICT.Negative:
                    return Resource.Negative;
                case VERDICT.Pass:
                    return Resource.Skip;
                default:
                    return string.Empty;
            }
        }
    }
}
