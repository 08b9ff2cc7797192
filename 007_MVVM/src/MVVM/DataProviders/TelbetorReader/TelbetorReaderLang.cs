/*
 * Maps the language stored in the application settings to the two-letter code passed to the
 * meter-reader windows. The setting is read once, in the constructor, so a later change of
 * language needs a new instance.
 */
using System.Windows;
using Reader5;
using Database;
using Database;
using System.Data.SQLite;
using LangDictionary.Properties;
using System.Windows.Interop;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using DataTypes.Enums;
using Helpers;
using Helpers.ExceptionHandling;
using Reader5.OdczytZMiernika;
using Helpers.ExtensionMethod;

namespace MVVM.DataProviders.TelbetorReader
{
    public class TelbetorReaderLang
    {
        private LANGUAGE_TYPES _language;

        public TelbetorReaderLang()
        {
            // The setting is stored as a string and converted to LANGUAGE_TYPES by TryParseEnum.
            _language = Helpers.EnumTools.TryParseEnum<LANGUAGE_TYPES>(DatabaseConnection.DbSettings.SettingsControllerManager
                                                                              .SettingControllers.GetSettingByType(SETTING_TYPES.Language).Value);
        }

        public string GetLang()
        {
            switch (_language)
            {
                case LANGUAGE_TYPES.english:
                    return "EN";
                case LANGUAGE_TYPES.dutch:
                    return "NL";
                case LANGUAGE_TYPES.german:
                    return "DE";
                case LANGUAGE_TYPES.czech:
                    return "CS";
                // Every value not matched above falls back to PL.
                default:
                    return "PL";
            }
        }
    }
}
