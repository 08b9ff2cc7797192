using DataTypes;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace MVVM.DataProviders.TelbetorReader.ExportFromPatPlus
{
    public class ExportDirectoryManagement
    {
      
        /// <summary>
        /// Returns true whenever the PATplus directory exists, even if it holds no settings file or
        /// client files.
        /// </summary>
        public bool IsPatPlusFilesExists()
        {
            ///path to pat plus settings & clients
            //if ok Create PatPlusFiles directory if not exists
            //copy files from appdata to PatPlusFiles with override
            //Create Pataplus\Client if not exists
            //Read client files from ../Program dat/PATPlus/Clients to temp
            //Delete configuration and client files in program data if exists
            //return true else false
            if (Directory.Exists(Constants.PathToTelbetorPATplus))
            {
                CreateDirectoryIfNotExists(Constants.PathToTempPatPlusFiles);
                CreateDirectoryIfNotExists(Constants.PathToTempPatPlusClients);

                CopyFilesFromAppDataToTemp();

                GetClientFiles();

              

                return true;
            }
            return false;
        }

        public IEnumerable<string> ClientFilePaths { get; set; }
        private void GetClientFiles()
        {
            // This returns every file in the temp clients directory. The caller filters for .tdbf.
            ClientFilePaths = Directory.GetFiles(Constants.PathToTempPatPlusClients);
        }

        private void CopyFilesFromAppDataToTemp()
        {
            CopySettings();
            CopyClients();
        }

        private void CopyClients()
        {
            if (!Directory.Exists(Constants.PathToTelbetorPATplusClients))
                return;
            var fileNames = Directory.GetFiles(Constants.PathToTelbetorPATplusClients).Select(Path.GetFileName);
            if (fileNames.Any())
            {
                // A client file is copied only if it has the .tdbf extension and passes structure
                // validation. Any other file is skipped without notice.
                var clientFiles = fileNames.Where(x => x.EndsWith(".tdbf"));

                foreach (var fileName in clientFiles)
                {
                    PatPlusFilesStructureValidate validation = new ClientStructureValidate(Constants.PathToTelbetorPATplusClients+"\\"+fileName);
                    if(validation.IsStructureValid())
                       CopyFileIfExist(Constants.PathToTelbetorPATplusClients, Constants.PathToTempPatPlusClients, fileName);
                }
            }
        }

        private void CopySettings()
        {
            if (File.Exists(Constants.PathToTelbetorPATplus + "\\" + Constants.PatPlusSettings))
                CopyFileIfExist(Constants.PathToTelbetorPATplus, Constants.PathToTempPatPlusFiles, Constants.PatPlusSettings);
          
        }

        private void CreateDirectoryIfNotExists(string directory)
        {
            if (!Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }
        }

        private void CopyFileIfExist(string fromDirectory, string toDirectory, string fileName)
        {
            //pierwszStepJeden trzeba sprawdzic czy plik istnieje jesli istnieje nalezy go skopiowac i nadpisac 
            DeleteFile (toDirectory + "\\" + fileName);
            // File.Copy without the overwrite flag throws when the target exists, so the target is
            // deleted first.
            File.Copy(fromDirectory + "\\" + fileName, toDirectory + "\\" + fileName);
        }

        /// <summary>
        /// Requires the temp clients directory to exist, because Directory.GetFiles throws on a
        /// missing directory. IsPatPlusFilesExists creates that directory.
        /// </summary>
        public void DeleteFiles()
        {
            //Delete PatPlusSettings if exists
            string pathToSettings = Constants.PathToTempPatPlusFiles + "\\" + Constants.PatPlusSettings;
            DeleteFile(pathToSettings);

            //Delete Clients if exists
            string[] clientFilePaths = Directory.GetFiles(Constants.PathToTempPatPlusClients);

            if (clientFilePaths.Length > 0)
                foreach (var item in clientFilePaths)
                {
                    DeleteFile(item);
                }

        }

        /// <summary>
        /// The argument is a file path. A file that does not exist is ignored.
        /// </summary>
        private void DeleteFile(string directory)
        {
            if (File.Exists(directory))
            {
                File.Delete(directory);
            }
        }

        public void DeleteExistingDatabases()
        {
            //Delete Configuration if exists
            DeleteConfiguration();

            //Delete Clients if exists
            DeleteClients();
        }

        private void DeleteClients()
        {
            // Deletes every file in this directory, whatever its extension. The directory must
            // exist.
            string[] configurationDbFilePATH = Directory.GetFiles(Constants.PathToPatAnalyzeClients);

            if (configurationDbFilePATH.Length > 0)
                foreach (var item in configurationDbFilePATH)
                {
                    DeleteFile(item);
                }

        }

        private void DeleteConfiguration()
        {
            string configurationDbFilePATH = Constants.PathToPatAnalyze + "\\Configuration.db";

            DeleteFile(configurationDbFilePATH);
        }
    }
}
