/*
 * Serves fixed folder paths, file names, extensions, culture names and input-length limits as
 * static properties. Most path and format getters rebuild their value on every read from the
 * environment (common application data folder, temp path, current culture), so results follow
 * those settings at the moment of the call. ClientIdName is the only writable member.
 * FieldValidationConstants returns integer limits grouped by client, localization and device
 * fields.
 */
using System;
using System.Globalization;
using System.IO;

namespace DataTypes
{
	public static class Constants
	{

        /// <summary>
        /// The root folder under common application data. The paths below repeat this literal
        /// instead of building on this property, so renaming the folder means editing each string.
        /// </summary>
        public static string PathToBRIRODORSystems
        {
            get
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\\BRIRODORSystems";
            }
        }

        /// <summary>
        /// The application folder inside the root; the report and client folders nest within it.
        /// </summary>
        public static string PathToPatAnalyze
        {
            get
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\\BRIRODORSystems\\PatAnalyze";
            }
        }

        public static string PathToPatAnalyzeRaports
        {
            get
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\\BRIRODORSystems\\PatAnalyze\\PatAnalyzeRaports";
            }
        }

        /// <summary>
        /// Backups sit beside the application folder in the shared root, not inside it.
        /// </summary>
        public static string PathToPatAnalyzeBackups
        {
            get
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\\BRIRODORSystems\\PatAnalyzeBackups";
            }
        }
        public static string PathToPatAnalyzeClients
        {
            get
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\BRIRODORSystems\\PatAnalyze\\PatAnalyzeClients";
            }
        }

        /// <summary>
        /// Returns the same string as PathToPatAnalyzeClients, so imports and client files share
        /// one folder.
        /// </summary>
        public static string PathToPatAnalyzeClientsImport
        {
            get
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\BRIRODORSystems\\PatAnalyze\\PatAnalyzeClients";
            }
        }

        /// <summary>
        /// A second application folder in the same root, with its customer files in the subfolder
        /// given below.
        /// </summary>
        public static string PathToTelbetorPATplus
        {
            get
            {               
                return Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\\BRIRODORSystems\\TelbetorPATplus";
            }
        }

        public static string PathToTelbetorPATplusClients
        {
            get
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\\BRIRODORSystems\\TelbetorPATplus\\CustomerFiles";
            }
        }

        /// <summary>
        /// Built on Path.GetTempPath, so it points to the current user's temp area and not to the
        /// shared data folder.
        /// </summary>
        public static string PathToTempPatPlusFiles
        {
            get
            {
                return Path.GetTempPath() + @"\ExportFromPatPlusFiles";
            }
        }

        /// <summary>
        /// Subfolder of PathToTempPatPlusFiles for exported client files.
        /// </summary>
        public static string PathToTempPatPlusClients
        {
            get
            {
                return Path.GetTempPath() + @"\ExportFromPatPlusFiles\PatPlusClients";
            }
        }

        /// <summary>
        /// A bare file name with no folder; callers combine it with a directory.
        /// </summary>
        public static string PatPlusSettings
        {
            get { return "Settings.spps"; }
        }

        /// <summary>
        /// Shared by the whole process and null until some code assigns it.
        /// </summary>
        public static string ClientIdName { get; set; }

        /// <summary>
        /// The plain extension used when forming file names; PatAnalyzeFileExtension is the same
        /// extension as a wildcard pattern, so the two must change together.
        /// </summary>
        public static string ClientFileExtension
        {
            get
            {
                return ".patdb";
            }
        }

        /// <summary>
        /// Wildcard form suited to directory searches such as Directory.GetFiles(folder, pattern).
        /// </summary>
        public static string PatAnalyzeFileExtension
        {
            get
            {
                return "*.patdb";
            }
        }

        #region Date

        /// <summary>
        /// Read from the current culture on every call, so under en-US it gives M/d/yyyy and it
        /// changes whenever the thread's culture changes.
        /// </summary>
        public static string DateFormat
        {
            get
            {
                return CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
            }
        }

        #endregion

        #region CultureInfo
        /// <summary>
        /// Standard culture names that CultureInfo accepts by name.
        /// </summary>
        public static string CultureInfoPL
        {
            get
            {
                return "pl-PL";
            }
        }

        public static string CultureInfoEN
        {
            get
            {
                return "en-US";
            }
        }

        public static string CultureInfoDE
        {
            get
            {
                return "de-DE";
            }
        }

        public static string CultureInfoNL
        {
            get
            {
                return "nl-NL";
            }
        }

        public static string CultureInfoCS
        {
            get
            {
                return "cs-CZ";
            }
        }

        #endregion

    }



    #region Field validation constants

    /// <summary>
    /// Each getter returns a literal integer. The minimums of 1 mean an empty value fails the
    /// minimum check.
    /// </summary>
    public static class FieldValidationConstants
    {
        #region Client

        public static int MinClientIdCharactersLength
        {
            get
            {
                return 1;
            }
        }

        public static int MaxClientIdCharactersLenght
        {
            get
            {
                return 14;
            }
        }

        public static int MinClientNameCharactersLength
        {
            get
            {
                return 1;
            }
        }

        public static int MaxClientNameCharactersLength
        {
            get
            {
                return 30;
            }
        }

        public static int MaxClientAdressCharactersLength
        {
            get
            {
                return 187;
            }
        }

        public static int MaxClientCityCharactersLength
        {
            get
            {
                return 50;
            }
        }

        public static int MaxPostalCodeCharactersLength
        {
            get
            {
                return 10;
            }
        }

        public static int MaxPhoneNumberCharactersLength
        {
            get
            {
                return 50;
            }
        }
        
        public static int MaxEmailNumberCharactersLength
        {
            get
            {
                return 50;
            }
        }

        public static int MaxDescriptionCharactersLength
        {
            get
            {
                return 50;
            }
        }
        #endregion

        #region Locazliation

        /// <summary>
        /// These limits match the client limits one for one, but changing a value in one group does
        /// not change the other.
        /// </summary>
        public static int MinLocalizationIdCharactersLength
        {
            get
            {
                return 1;
            }
        }

        public static int MaxLocalizationIdCharactersLenght
        {
            get
            {
                return 14;
            }
        }

        public static int MinLocalizationNameCharactersLength
        {
            get
            {
                return 1;
            }
        }

        public static int MaxLocalizationNameCharactersLength
        {
            get
            {
                return 30;
            }
        }

        public static int MaxLocalizationAdressCharactersLength
        {
            get
            {
                return 187;
            }
        }

        public static int MaxLocalizationCityCharactersLength
        {
            get
            {
                return 50;
            }
        }

        public static int MaxLocalizationPostalCodeCharactersLength
        {
            get
            {
                return 10;
            }
        }

        public static int MaxLocalizationPhoneNumberCharactersLength
        {
            get
            {
                return 50;
            }
        }

        public static int MaxLocalizationEmailNumberCharactersLength
        {
            get
            {
                return 50;
            }
        }

        public static int MaxLocalizationDescriptionCharactersLength
        {
            get
            {
                return 50;
            }
        }
        #endregion

        #region Device

        /// <summary>
        /// Among the device fields only the Id has a minimum; the rest set upper limits only.
        /// </summary>
        public static int MinDeviceIdCharactersLength
        {
            get
            {
                return 1;
            }
        }

        public static int MaxDeviceIdCharactersLenght
        {
            get
            {
                return 14;
            }
        }

        public static int MaxDeviceNameCharactersLenght
        {
            get
            {
                return 30;
            }
        }

        public static int MaxDeviceManucafturerCharactersLenght
        {
            get
            {
                return 50;
            }
        }

        /// <summary>
        /// Allows at most three characters.
        /// </summary>
        public static int MaxDeviceAutoTestMethodCharactersLenght
        {
            get
            {
                return 3;
            }
        }

        /// <summary>
        /// Allows at most two characters.
        /// </summary>
        public static int MaxDeviceTestIntervalCharactersLength
        {
            get
            {
                return 2;
            }
        }

        public static int MaxDeviceModelCharactersLength
        {
            get
            {
                return 100;
            }
        }

        public static int MaxDeviceSerialNumberCharactersLength
        {
            get
            {
                return 57;
            }
        }

        /// <summary>
        /// Four characters, enough for a full four-digit year.
        /// </summary>
        public static int MaxDeviceMadeYearCharactersLength
        {
            get
            {
                return 4;
            }
        }

        public static int MaxDeviceClassCharactersLength
        {
            get
            {
                return 3;
            }
        }

        /// <summary>
        /// The three nominal-value limits (I, V and P) are all 10 characters.
        /// </summary>
        public static int MaxDeviceNominalICharactersLength
        {
            get
            {
                return 10;
            }
        }

        public static int MaxDeviceNominalVCharactersLength
        {
            get
            {
                return 10;
            }
        }

        public static int MaxDeviceNominalPCharactersLength
        {
            get
            {
                return 10;
            }
        }
    }
    #endregion
    #endregion
}
