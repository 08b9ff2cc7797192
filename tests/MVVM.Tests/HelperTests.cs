/*
 * Checks helper utilities in isolation: MD5 password hashing and recognizing stored hashes, zip
 * backup and restore, per-file client archives, the import report notepad, and the enum and string
 * parsing extensions. Each test builds its own inputs, and those that write to disk delete what
 * they wrote in finally.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using DataTypes.Enums;
using DataTypes.MeterDatabaseSchemaTypes;
using Helpers;
using Helpers.ExtensionMethod;
using Helpers.Parsers;
using Xunit;

namespace MVVM.Tests
{
    public class HelperTests
    {
        [Fact]
        public void LoginHashesTheTypedPasswordToTheStoredMd5AndLeavesAStoredHashAsItIs()
        {
            // MainWindowModel.InitConfig compares Person.Password with CreateMd5HashPassword(typed): the seeded admin is MD5("admin").
            string stored = HashUtil.GetMd5Hash(MD5.Create(), "admin");
            // IsMD5 tells a stored hash from a typed plain password. A change of letter case gives
            // a different hash, so the login comparison is case-sensitive.
            Assert.Equal("21232f297a57a5a743894a0e4a801fc3", stored);
            Assert.True(PasswordBoxAssistant.IsMD5(stored));
            Assert.False(PasswordBoxAssistant.IsMD5("admin"));
            Assert.NotEqual(stored, HashUtil.GetMd5Hash(MD5.Create(), "Admin"));
        }

        [Fact]
        public void BackupArchiveOfTheDataFolderRestoresEveryFile()
        {
            // A unique root under the temp folder holds the data, the archives and the extracted
            // copies, and finally deletes it recursively.
            string root = Path.Combine(Path.GetTempPath(), "mvvmtests_" + Guid.NewGuid().ToString("N"));
            string data = Path.Combine(root, "PatAnalyze");
            string restored = Path.Combine(root, "Restored");
            try
            {
                Directory.CreateDirectory(Path.Combine(data, "PatAnalyzeClients"));
                File.WriteAllText(Path.Combine(data, "Configuration.db"), "settings");
                File.WriteAllText(Path.Combine(data, "PatAnalyzeClients", "C1_1.patdb"), "client");
                string backup = Path.Combine(root, "BackUpTelbetorPatAnalyze_1.cpadb");

                // CreateFile archives the whole data folder. UnZipFile recreates its relative
                // paths, including the clients subfolder.
                Assert.True(ZipFileController.CreateFile(data, backup));
                Assert.True(ZipFileController.UnZipFile(backup, restored));
                Assert.Equal("settings", File.ReadAllText(Path.Combine(restored, "Configuration.db")));
                Assert.Equal("client", File.ReadAllText(Path.Combine(restored, "PatAnalyzeClients", "C1_1.patdb")));

                // a client archive (ExportData): the named files only, under the names given
                string archive = Path.Combine(root, "C1.zip");
                // Each dictionary key is a source path and each value is its entry name in the
                // archive, so both files land at the archive's top level.
                Assert.True(ZipFileController.CreateFileFromFiles(new Dictionary<string, string>
                {
                    { Path.Combine(data, "PatAnalyzeClients", "C1_1.patdb"), "C1_1.patdb" },
                    { Path.Combine(data, "Configuration.db"), "Configuration.db" }
                }, archive));
                string imported = Path.Combine(root, "Imported");
                Assert.True(ZipFileController.UnZipFile(archive, imported));
                Assert.Equal(new[] { "C1_1.patdb", "Configuration.db" }, Array.ConvertAll(Directory.GetFiles(imported), f => Path.GetFileName(f)));
            }
            finally
            {
                if (Directory.Exists(root)) Directory.Delete(root, true);
            }
        }

        [Fact]
        public void ImportReportListsRenamedElementsAndIsEmptyWithoutThem()
        {
            var notepad = new Notepad();
            // A new notepad reports nothing to show until a line is added.
            Assert.False(notepad.IsMessageInNotepad);

            notepad.AddClientLine("C1");
            notepad.AddLine("D1", "D1_1", TREE_TYPES.Device);
            notepad.AddLineNotImportedXLS("Name", "7");
            Assert.True(notepad.IsMessageInNotepad);

            // Save returns the path of the file it wrote, and finally deletes it.
            string file = notepad.Save();
            try
            {
                string text = File.ReadAllText(file);
                Assert.Contains("C1", text);
                Assert.Contains("D1 -> D1_1", text);
                Assert.Contains("Name", text);
                Assert.Contains("7", text);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void StoredNamesAndNumbersParseToEnumsAndUnknownOnesToTheDefaultMember()
        {
            // Both member names and numeric text parse. "1" gives Localization, and an int such as
            // -1 parses as Fail.
            Assert.Equal(TREE_TYPES.Device, "Device".ParseEnum<TREE_TYPES>());
            Assert.Equal(TREE_TYPES.Localization, EnumTools.ParseEnum<TREE_TYPES>("1"));
            Assert.Equal(EVALUATION.Fail, (-1).ParseEnum<EVALUATION>());
            // TryParseEnum matches names regardless of case.
            Assert.Equal(VALUE_DETAILS_TYPES.VAL_Verdict, EnumTools.TryParseEnum<VALUE_DETAILS_TYPES>("val_verdict"));
            // unknown text: the member the callers test for (Default/ValueNaN = -1, or the enum's [DefaultValue])
            Assert.Equal("Default", EnumTools.TryParseEnum<TREE_DETAILS_DEVICE_TYPES>("NoSuchKey").ToString());
            // 12345 names no defined member, so the result is the -1 member; a null input below
            // likewise gives Default.
            Assert.Equal(-1, (int)EnumTools.TryParseEnum<VALUE_TYPES>("12345"));
            Assert.Equal(METER_TREE_TYPES.Default, EnumTools.TryParseEnum<METER_TREE_TYPES>(null));

            // .client columns to ValueDetails keys; nullable columns; client file names
            var parser = new ValueDetailsParser();
            Assert.Equal(VALUE_DETAILS_TYPES.VAL_RPE_RPE_Value, parser.ParseValue(METER_VALUE_TYPES.VAL_RPE_RPE));
            Assert.Equal(VALUE_DETAILS_TYPES.VAL_RPE_Limit, parser.ParseValue(METER_VALUE_TYPES.VAL_RPE_Limit));
            Assert.Equal(12, "12".GetValueOrNull<int>());
            // Empty text yields null rather than throwing.
            Assert.Null("".GetValueOrNull<int>());
            // The slash, colon and trailing space are removed and the underscore is kept, so
            // "A/B_1:2 " becomes "AB_12".
            Assert.Equal("AB_12", "A/B_1:2 ".RemoveSpecialCharacters());
            // Dots, spaces and colons are removed, leaving the date's digits in their original
            // order.
            Assert.Equal("10122026173000", "10.12.2026 17:30:00".RemoveSpecialCharactersInDate());
        }
    }
}
