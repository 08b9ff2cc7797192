/*
 * Builds a small SQLite Settings.db and an empty procedure file, then starts HostForm on both by
 * names relative to the current folder. It edits one value in the settings page's grid and writes
 * what the configurator hands back into another folder. Plain SQL then checks that the edited
 * value, an untouched one and an encoded default RPE parameter all reached the written copy.
 */
using System;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DaslFetcher.Structures;
using PAT815.ApplicationData;
using PATConfigurator.MeterSetting;
using PATConfiguratorHost;
using Xunit;

namespace PATConfigurator.Tests
{
    /// <summary>The meter's settings file given to the host by a name relative to the current folder (as README runs it), edited on the settings page and handed back.</summary>
    public class MeterSettingsTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "PATConfiguratorTests_" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// This is captured before any test changes the current folder, so Dispose can restore it.
        /// </summary>
        private readonly string currentFolder = Directory.GetCurrentDirectory();

        public MeterSettingsTests()
        {
            Directory.CreateDirectory(Path.Combine(folder, "meter"));
            Directory.CreateDirectory(Path.Combine(folder, "back"));
        }

        public void Dispose()
        {
            // The current folder is restored first, because Windows will not delete a folder that
            // is a process's current directory, and pooled SQLite connections are cleared so that
            // no open handle blocks the delete.
            Directory.SetCurrentDirectory(currentFolder);
            SQLiteConnection.ClearAllPools();
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Opening the connection creates the file if it is missing. ExecuteScalar gives the first
        /// column of the first row, and for statements that return nothing Convert.ToString turns
        /// the null into an empty string.
        /// </summary>
        private static string Sql(string file, string sql)
        {
            using (SQLiteConnection connection = new SQLiteConnection("Data Source=" + file + ";Version=3;"))
            {
                connection.Open();
                using (SQLiteCommand command = new SQLiteCommand(sql, connection))
                    return Convert.ToString(command.ExecuteScalar());
            }
        }

        [Fact]
        public void ChangedSettingAndDefaultTestParametersAreHandedBackInTheSettingsFile()
        {
            string file = Path.Combine(folder, "meter", "Settings.db");
            string rpe = "I\u00022\u0001limitR\u00020.3\u0001time\u000210\u0001metodTest\u00023\u0001";
            Sql(file, "CREATE TABLE Settings (SETk_1_ID INTEGER PRIMARY KEY, SET_Key TEXT Unique, SET_Value TEXT);"
                + "INSERT INTO Settings (SET_Key, SET_Value) VALUES ('main_KeyboardOn', '1'), ('main_MeterSN', '815-0042'), ('testDefaultSetting_RPE', '" + rpe + "');");

            string procedures = Path.Combine(folder, "meter", "userProcedure.proc");
            using (PAT815_TestProcedures created = new PAT815_TestProcedures(procedures, xmlConfiguration.PAT8XX.NaN))
                created.CreateNew(procedures);
            FilesStructure[] handedBack;
            // The relative names given to HostForm resolve against this folder.
            Directory.SetCurrentDirectory(Path.Combine(folder, "meter"));
            using (HostForm host = new HostForm(new[] { "userProcedure.proc", "Settings.db" }, "EN", false))
            {
                pat8xxConfigurator configurator = Ui.Field<pat8xxConfigurator>(host, "configurator");
                meterSetingControl page = Ui.Field<meterSetingControl>(configurator, "meterSetingControl");
                DataGridView grid = Ui.Field<DataGridView>(page, "gridSettings");
                // Column 0 holds each key and column 1 its value.
                Assert.Equal("815-0042", grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[0].Value == "main_MeterSN").Cells[1].Value);
                // Setting the cell value alone is enough for the change to be handed back.
                grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[0].Value == "main_KeyboardOn").Cells[1].Value = "0";
                handedBack = configurator.GetConfiguration();
            }

            // The entry carries the full path, even though the host was given only the file name.
            Assert.Contains(handedBack, s => s != null && s.FileInformation.Path == file);
            HostForm.WriteBack(handedBack, Path.Combine(folder, "back"));
            string back = Path.Combine(folder, "back", "Settings.db");
            Assert.Equal("0", Sql(back, "SELECT SET_Value FROM Settings WHERE SET_Key = 'main_KeyboardOn';"));
            Assert.Equal("815-0042", Sql(back, "SELECT SET_Value FROM Settings WHERE SET_Key = 'main_MeterSN';"));
            ApplicationSettingClass.defaultSettinTestParameterRPE kept = (ApplicationSettingClass.defaultSettinTestParameterRPE)ApplicationSettingClass.DeserializeDefaultSetting(
                Sql(back, "SELECT SET_Value FROM Settings WHERE SET_Key = 'testDefaultSetting_RPE';"), new ApplicationSettingClass.defaultSettinTestParameterRPE());
            Assert.Equal(new[] { 2f, 0.3f, 10f, 3f }, new[] { kept.I, kept.limitR, kept.time, kept.metodTest });
        }
    }
}
