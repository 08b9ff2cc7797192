/*
 * Maps a LANGUAGE_TYPES value to a two-letter code: polish gives PL, english gives EN, and any
 * other value also falls back to EN.
 */
using DataTypes.Enums;

namespace MVVM.CustomControls
{
    public static class LanguageDetector
    {
        public static string GetLangLetters(LANGUAGE_TYPES type)
        {
            switch (type)
            {
                case LANGUAGE_TYPES.polish:
                    return "PL";
                case LANGUAGE_TYPES.english:
                    return "EN";
            }

            return "EN";
        }
    }
}
