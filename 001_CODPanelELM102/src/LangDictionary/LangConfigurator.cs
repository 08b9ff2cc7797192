/*
 * Selects the culture used by the Resource strings from a language enum value: the constructor
 * writes the static Resource.Culture and GetCulture reads it back, so the setting is shared and
 * the last configurator constructed wins.
 */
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
                case custom:
                    SetLang("");
                    break;
                case polish:
                    SetLang("pl-PL");
                    break;
                case english:
                    SetLang("en-US");
                    break;
                case dutch:
                    SetLang("nl-NL");
                    break;
                case german:
                    SetLang("de-DE");
                    break;
                case czech:
                    SetLang("cs-CZ");
                    break;
                // Any other language value leaves the current culture untouched.
                default:
                    break;
            }
        }

        private void SetLang(string lang)
        {
            Resource.Culture = new CultureInfo(lang);
        }

        /// <summary>
        /// Static, so callers can read the culture without holding an instance.
        /// </summary>
        public static string GetCulture()
        {
            return Convert.ToString(Resource.Culture);
        }
    }
}
