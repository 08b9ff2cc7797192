/*
 * Converts between language enum values, their native display names and the culture identifier
 * strings held in Constants.
 */
using DataTypes;
using DataTypes.Enums;
using System.Collections.Generic;

namespace MVVM.Dictionary
{
    public static class LanguageDictionary
    {

        /// <summary>
        /// Has an entry for each of the five named languages; any other value, such as custom,
        /// makes GetCultureInfo return an empty string.
        /// </summary>
        public static readonly Dictionary<LANGUAGE_TYPES, string> _languageWithCultureInfo = new Dictionary<LANGUAGE_TYPES, string>
        {
            {LANGUAGE_TYPES.polish, Constants.CultureInfoPL},
            {LANGUAGE_TYPES.english, Constants.CultureInfoEN},
            {LANGUAGE_TYPES.german, Constants.CultureInfoDE},
            {LANGUAGE_TYPES.dutch, Constants.CultureInfoNL},
            {LANGUAGE_TYPES.czech, Constants.CultureInfoCS}
        };

        /// <summary>
        /// Returns the native name shown to the user, or an empty string for any value without a
        /// case, such as custom.
        /// </summary>
        public static string GetLanguageName(LANGUAGE_TYPES languageType)
        {
            switch (languageType)
            {
                case LANGUAGE_TYPES.polish:
                    return "Polski";
                case LANGUAGE_TYPES.english:
                    return "English";
                case LANGUAGE_TYPES.german:
                    return "Deutsch";
                case LANGUAGE_TYPES.dutch:
                    return "Nederlands";
                case LANGUAGE_TYPES.czech:
                    return "Czech";
                default:
                    return "";
            }
        }
        /// <summary>
        /// Inverse of GetLanguageName that also accepts "polish" and "angielski" as aliases;
        /// matching is exact and case-sensitive, so "english" or an empty string falls to custom.
        /// </summary>
        public static LANGUAGE_TYPES GetLanguageType(string typeName)
        {
            switch (typeName)
            {
                case "Polski":
                case "polish":
                    return LANGUAGE_TYPES.polish;
                case "angielski":
                case "English":
                    return LANGUAGE_TYPES.english;
                case "Deutsch":
                    return LANGUAGE_TYPES.german;
                case "Nederlands":
                    return LANGUAGE_TYPES.dutch;
                case "Czech":
                    return LANGUAGE_TYPES.czech;
                default:
                    return LANGUAGE_TYPES.custom;
            }
        }

        /// <summary>
        /// Looks the language up without throwing; for example, custom has no entry and yields
        /// string.Empty.
        /// </summary>
        public static string GetCultureInfo(LANGUAGE_TYPES language)
        {
            if (_languageWithCultureInfo.TryGetValue(language, out string enumValue))
            {
                return enumValue;
            }
            return string.Empty;
        }


    }
}
