using DataTypes;
using Helpers;
using System;
using System.IO;
using System.Linq;

namespace MVVM.Backups
{
    /// <summary>
    /// At start: when the newest automatic backup in PathToPatAnalyzeBackups is older than a week (or there is none),
    /// the data folder is zipped there as AutoBackUpTelbetorPatAnalyze_*.cpadb (the form RestoreDB reads); the newest few are kept.
    /// </summary>
    public class AutomaticBackup
    {
        public const string FilePrefix = "AutoBackUpTelbetorPatAnalyze_";
        public static TimeSpan Interval = TimeSpan.FromDays(7);
        public static int KeptBackups = 5;

        public AutomaticBackup() : this(Constants.PathToPatAnalyze, Constants.PathToPatAnalyzeBackups)
        {
        }

        public AutomaticBackup(string dataFolder, string backupFolder)
        {
            try
            {
                if (!Directory.Exists(dataFolder) || !Directory.EnumerateFileSystemEntries(dataFolder).Any())
                {
                    return;
                }
                Directory.CreateDirectory(backupFolder);
                var backups = new DirectoryInfo(backupFolder).GetFiles(FilePrefix + "*.cpadb")
                    .OrderByDescending(x => x.LastWriteTime).ToList();
                if (backups.Count != 0 && DateTime.Now - backups[0].LastWriteTime < Interval)
                {
                    return;
                }
                string file = Path.Combine(backupFolder, FilePrefix + DateTime.Now.ToString("s").Replace(':', '_').Replace('.', '_') + ".cpadb");
                if (ZipFileController.CreateFile(dataFolder, file))
                {
                    foreach (var old in backups.Skip(KeptBackups - 1))
                    {
                        old.Delete();
                    }
                }
            }
            catch (Exception e)
            {
                Logger.LogError(e);
            }
        }
    }
}
