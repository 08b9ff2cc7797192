/*
 * Runs an import from another program's files. It checks that the files exist, validates the
 * settings file, rebuilds the databases, and copies configuration before clients. If the settings
 * file is missing or invalid, it shows a warning, deletes the working files and returns false. On
 * success it deletes the working files, reconnects to the application database and stores
 * IMPORT_PATPLUS_DATA as "True", adding the setting if it is absent.
 */
using DataTypes;
using MVVM.WindowService;
using System.IO;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MVVM.DataProviders.TelbetorReader.ExportFromPatPlus
{
    public class ExportDataFromPatPlus
    {
        private IEnumerable<string> _clientFilePaths;
        private ExportDirectoryManagement directoryManagement;

        public bool TryExport()
        {
            // IsPatPlusFilesExists also creates directoryManagement, which every later step uses,
            // so it has to run first.
            if (!IsPatPlusFilesExists())
                return false;

            // Where is lazy, so the .tdbf filter is reapplied each time the exports enumerate the
            // paths.
            _clientFilePaths = directoryManagement.ClientFilePaths.Where(x=>x.EndsWith(".tdbf"));

            PatPlusFilesStructureValidate validation = new ConfigurationStructureValidate(Constants.PathToTelbetorPATplus + "\\Settings.spps");

            // The existence check short-circuits before IsStructureValid reads the file.
            if(System.IO.File.Exists(Constants.PathToTelbetorPATplus + "\\Settings.spps")&&validation.IsStructureValid())
            {
              directoryManagement.DeleteExistingDatabases();
              CreateConfigurationDb();
              BeginExport();
            }
            else 
            {
                var pop = new MessagePopupWindow(LangDictionary.Properties.Resource.Warning, "Import się nie powiódł. Plik konfiguracyjny jest uszkodzony lub nie istnieje.");
                pop.ShowDialog();
                directoryManagement.DeleteFiles();
                return false;
            }

            directoryManagement.DeleteFiles();
            Database.DatabaseConnection.EstablishConnection();
            var importPatPlusDataSetting = Database.DatabaseConnection.DbSettings.SettingsControllerManager.SettingControllers.GetSettingByType(DataTypes.Enums.SETTING_TYPES.IMPORT_PATPLUS_DATA);
            if (importPatPlusDataSetting == null)
                Database.DatabaseConnection.DbSettings.SettingsControllerManager.SettingControllers.AddSetting(new Domain.Settings.Setting { Key = DataTypes.Enums.SETTING_TYPES.IMPORT_PATPLUS_DATA.ToString(), Value = "True" });
            else
            {
            importPatPlusDataSetting.Value = "True";
            Database.DatabaseConnection.DbSettings.SettingsControllerManager.SettingControllers.UpdateSetting(importPatPlusDataSetting);
            }
            return true;
        }

        public bool IsPatPlusFilesExists()
        {
            directoryManagement = new ExportDirectoryManagement();

            bool result = directoryManagement.IsPatPlusFilesExists();

            if (result == false) return false;

            return result;
        }

        private void CreateConfigurationDb()
        {
            //Create or establish connectio with db, then close and dispose it
            //ExportConfiguration file needs to be created
            Database.DatabaseConnection.EstablishConnection();
            Database.DatabaseConnection.DisposeConnection();
        }

        private void BeginExport()
        {
            // Configuration runs first because it rewrites the ids in the client files that
            // ExportClients then receives.
            ExportConfiguration();
            ExportClients();
        }

        private void ExportConfiguration()
        {
            // The constructor does all the work, and the instance is not kept.
            var configuration = new ExportConfiguration(_clientFilePaths);
        }

        private void ExportClients()
        {
            var clients = new ExportClient(_clientFilePaths);
        }
    }
}
