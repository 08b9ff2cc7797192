using DataTypes;
using DataTypes.Enums;
using System.Collections.Generic;

namespace MVVM.Dictionary
{
    public static class LanguageDictionary
    {

        public static readonly Dictionary<LANGUAGE_TYPES, string> _languageWithCultureInfo = new Dictionary<LANGUAGE_TYPES, string>
        {
            {LANGUAGE_TYPES.Polish, Constants.CultureInfoPL},
            {LANGUAGE_TYPES.English, Constants.CultureInfoEN},
            {LANGUAGE_TYPES.Deutsch, Constants.CultureInfoDE},
            {LANGUAGE_TYPES.Nederlands, Constants.CultureInfoNL},
            {LANGUAGE_TYPES.Czech, Constants.CultureInfoCS}
        };

        public static string GetLanguageName(LANGUAGE_TYPES languageType)
        {
            switch (languageType)
            {
                case LANGUAGE_TYPES.Polish:
                    return "Polski";
                case LANGUAGE_TYPES.English:
                    return "English";
                case LANGUAGE_TYPES.Deutsch:
                    return "Deutsch";
                case LANGUAGE_TYPES.Nederlands:
                    return "Nederlands";
                case LANGUAGE_TYPES.Czech:
                    return "Czech";
                default:
                    return "";
            }
        }
        public static LANGUAGE_TYPES GetLanguageType(string typeName)
        {
            switch (typeName)
            {
                case "Polski":
                case "polish":
                    return LANGUAGE_TYPES.Polish;
                case "angielski":
                case "English":
                    return LANGUAGE_TYPES.English;
                case "Deutsch":
                    return LANGUAGE_TYPES.Deutsch;
                case "Nederlands":
                    return LANGUAGE_TYPES.Nederlands;
                case "Czech":
                    return LANGUAGE_TYPES.Czech;
                default:
                    return LANGUAGE_TYPES.undefined;
            }
        }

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
