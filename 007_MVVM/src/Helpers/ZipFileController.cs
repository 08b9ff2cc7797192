/*
 * Zip helpers on System.IO.Compression that report success as a bool: every exception is logged
 * through Logger and turned into false. Both create methods delete an existing archive first,
 * because ZipFile.CreateFromDirectory and ZipFile.Open in Create mode throw when the file already
 * exists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace Helpers
{
    /// <summary>Backups (.cpadb) and client archives: plain zip files.</summary>
    public static class ZipFileController
    {
        /// <summary>Zips the whole folder into the file.</summary>
        public static bool CreateFile(string directory, string zipFile)
        {
            try
            {
                if (File.Exists(zipFile))
                {
                    File.Delete(zipFile);
                }
                // The false argument leaves the folder's own name out, so entries sit at the
                // archive root relative to it; Optimal favours size over speed.
                ZipFile.CreateFromDirectory(directory, zipFile, CompressionLevel.Optimal, false);
                return true;
            }
            catch (Exception e)
            {
                Logger.LogError(e);
                return false;
            }
        }

        /// <summary>Zips the files (key: path on disk, value: name in the archive).</summary>
        public static bool CreateFileFromFiles(Dictionary<string, string> files, string zipFile)
        {
            try
            {
                if (File.Exists(zipFile))
                {
                    File.Delete(zipFile);
                }
                // Entries are written as the loop goes, and the archive is finished when the using
                // block disposes it.
                using (ZipArchive archive = ZipFile.Open(zipFile, ZipArchiveMode.Create))
                {
                    foreach (var file in files)
                    {
                        // Entry names come from the dictionary values, so two files given the same
                        // value both get entries under that name.
                        archive.CreateEntryFromFile(file.Key, file.Value, CompressionLevel.Optimal);
                    }
                }
                return true;
            }
            catch (Exception e)
            {
                Logger.LogError(e);
                return false;
            }
        }

        /// <summary>Extracts the archive into the folder (created when missing).</summary>
        public static bool UnZipFile(string zipFile, string directory)
        {
            try
            {
                // ExtractToDirectory throws when a file it would write already exists, so
                // extracting over an earlier extraction returns false.
                ZipFile.ExtractToDirectory(zipFile, directory);
                return true;
            }
            catch (Exception e)
            {
                Logger.LogError(e);
                return false;
            }
        }
    }
}
