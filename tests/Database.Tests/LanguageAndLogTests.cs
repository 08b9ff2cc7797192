/*
 * Checks two pieces of static state. Choosing a language through LangConfigurator sets the culture
 * that the Resource texts follow, and Logger writes errors and exceptions to program.log in a
 * folder given at run time.
 */
using System;
using System.IO;
using DataTypes.Enums;
using LangDictionary;
using LangDictionary.Properties;
using Xunit;

namespace Database.Tests
{
    public class LanguageAndLogTests
    {
        [Fact]
        public void ChangingTheLanguageSetsTheCultureAndResourceReturnsStoredText()
        {
            // The new object is thrown away; it is created only for its effect on the static
            // culture that the next lines read.
            new LangConfigurator(LANGUAGE_TYPES.german);
            Assert.Equal("de-DE", LangConfigurator.GetCulture());
            Assert.Equal("À propos du programme", Resource.AboutProgram);
            Assert.Equal("Une sauvegarde des données a été créée.\nLa sauvegarde peut être trouvée dans:", Resource.BackupCreated);
        }

        [Fact]
        public void LoggerWritesErrorsToTheProgramLog()
        {
            // A new folder under the temp path, ending in a separator, receives the log.
            string dir = Path.Combine(Path.GetTempPath(), "patlog_" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(dir);
            try
            {
                Logger.CHANGELOGPATH(dir);
                Logger.WriteError("disk full");
                Logger.LogError(new InvalidOperationException("bad state"));
                string log = File.ReadAllText(Path.Combine(dir, "program.log"));
                Assert.Contains("ERROR: disk full", log);
                Assert.Contains("bad state", log);
            }
            finally
            {
                // The log path is reset in finally, so later tests do not log into the folder
                // deleted on the next line.
                Logger.CHANGELOGPATH(null);
                Directory.Delete(dir, true);
            }
        }
    }
}
