using System;
using System.Globalization;
using DataTypes.Enums;
using LangDictionary.Properties;
using static DataTypes.Enums.LANGUAGE_TYPES;

namespace LangDictionary
{
    public class LangConfigurator
    {
        public LangConfigurator(LANGUAGE_TYPES type)
        {
            switch (type)
            {
                case DEFAULT:
                    SetLang("");
                    break;
                case POLISH:
                    SetLang("pl-PL");
                    break;
                case ENGLISH:
                    SetLang("en-US");
                    break;
                case DUTCH:
                    SetLang("nl-NL");
                    break;
                case GERMAN:
                    SetLang("de-DE");
                    break;
                case CZECH:
                    SetLang("cs-CZ");
                    break;
                default:
                    break;
            }
        }

        private void SetLang(string lang)
        {
            Resource.Culture = new CultureInfo(lang);
        }

        public static string GetCulture()
        {
            return Convert.ToString(Resource.Culture);
        }
    }
}
