using DataTypes;
using System.IO;

namespace Helpers
{
    public static class FilePathTool
    {
        /// <summary>Creates the program's folders (data, clients, reports, backups) that are missing.</summary>
        public static void CreatePathsToDatabaseIfNotExist()
        {
            Directory.CreateDirectory(Constants.PathToBRIRODORSystems);
            Directory.CreateDirectory(Constants.PathToPatAnalyze);
            Directory.CreateDirectory(Constants.PathToPatAnalyzeClients);
            Directory.CreateDirectory(Constants.PathToPatAnalyzeRaports);
            Directory.CreateDirectory(Constants.PathToPatAnalyzeBackups);
        }

        /// <summary>Clears read-only/hidden flags of an existing file so that it can be overwritten.</summary>
        public static void SetAttributeForFile(string path)
        {
            if (File.Exists(path))
            {
                File.SetAttributes(path, FileAttributes.Normal);
            }
        }
    }
}
