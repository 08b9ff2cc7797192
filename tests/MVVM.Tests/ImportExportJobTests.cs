using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using Database;
using DataTypes;
using DataTypes.Enums;
using Domain.Client;
using LangDictionary.Properties;
using MVVM.CustomControls;
using MVVM.DataProviders.TelbetorReader;
using MVVM.Models;
using Xunit;

namespace MVVM.Tests
{
    /// <summary>
    /// Imports read back as the device's tests and values show them (issue 11), on files the test makes; a new Configuration.db
    /// (one already there is put back). The .client and .esonel importers, the XLSX export and the Esonel merge hold WPF windows
    /// (progress window, validation popups) and can't load under Mono; the meter-data import that runs here is VAL6.
    /// </summary>
    public class ImportExportJobTests : IDisposable
    {
        private readonly string settingsFile = Constants.PathToPatAnalyze + "\\\\Configuration.db";
        private readonly string keptSettings;
        private readonly string clientIdName = Constants.ClientIdName;
        private readonly List<string> made = new List<string>();

        public ImportExportJobTests()
        {
            keptSettings = settingsFile + "." + Guid.NewGuid().ToString("N");
            if (File.Exists(settingsFile))
                File.Move(settingsFile, keptSettings);
            DatabaseConnection.EstablishConnection();
        }

        public void Dispose()
        {
            DatabaseConnection.DisposeConnection();
            SQLiteConnection.ClearAllPools();
            GC.Collect();
            GC.WaitForPendingFinalizers();
            foreach (var path in made.Concat(new[] { settingsFile }).Where(File.Exists))
                File.Delete(path);
            if (File.Exists(keptSettings))
                File.Move(keptSettings, settingsFile);
            Constants.ClientIdName = clientIdName;
        }

        private static void Execute(string file, params string[] sql)
        {
            using (var connection = new SQLiteConnection("Data Source=" + file, true))
            {
                connection.Open();
                foreach (var statement in sql)
                    using (var command = new SQLiteCommand(statement, connection))
                        command.ExecuteNonQuery();
            }
        }

        [Fact]
        public void Val6MeasurementImportedIntoADeviceIsTheTestAndValueTheDeviceShows()
        {
            Constants.ClientIdName = "IMP_" + Guid.NewGuid().ToString("N") + Constants.ClientFileExtension;
            made.Add(Constants.PathToPatAnalyzeClients + "\\" + Constants.ClientIdName);
            Tree device;
            using (var db = new DatabaseConnection())
            {
                var cm = db.DbClient.ClientControllerManager;
                int client = cm.TreeControllers.AddTree(new Tree { ShortName = "K1", Name = "Client", Type = (int)TREE_TYPES.Client });
                int id = cm.TreeControllers.AddTree(new Tree { ShortName = "D1", Name = "Drill", ParentId = client, Type = (int)TREE_TYPES.Device });
                device = cm.TreeControllers.GetTrees().Single(x => x.Id == id);
            }
            string val6 = Path.Combine(Path.GetTempPath(), "imp_" + Guid.NewGuid().ToString("N") + ".val6");
            made.Add(val6);
            made.Add(val6 + "_temp");
            Execute(val6,
                "CREATE TABLE Meters (MIEk_1_ID INTEGER PRIMARY KEY, MIE_Name text, MIE_MemoryTyp text, MIE_TableName text, MIE_MeterName text)",
                "INSERT INTO Meters VALUES (1, '5511-77', 'PAT', 'Memory1', 'PAT-511')",
                "CREATE TABLE Memory1 (METk_1_ID INTEGER PRIMARY KEY, MIE_Bank int, MIE_Cell int, MIE_DATETIME text, MIE_Verdict int, MIE_Retest int, " +
                "MIE_RPE text, MIE_RPE_LIMIT text, MIE_BARCODE text)",
                "INSERT INTO Memory1 VALUES (1, 1, 1, '2024-03-04 08:00:00', 6, 0, '0.10', '0.30', NULL)");

            // as ImportDataFromVAL6Model: the test of a memory cell assigned to the device of the client file
            var import = new ImportDataFromVAL6ToDatabase(val6);
            try
            {
                VAL6DataExtended measured = import.VAL6DataExtendeds.Single();
                measured.ClientHeader = new TreeHeader { clientFileName = Constants.ClientIdName };
                measured.SelectedDeviceId = new TreeHeader { Id = device.Id, ID = "D1" };
                Assert.True(import.ImportSelectedTests(new List<VAL6DataExtended> { measured }, 0, _ => { }));
            }
            finally
            {
                import.CloseConnections();
            }

            TestModel tests = DeviceTestsJobTests.DeviceTestsModel(device, out ValueModel values);
            tests.Update(OBSERVER.TreeSelected);

            TestExtended test = tests.TestExtendeds.Single();
            Assert.Equal(new[] { "PAT-511 (5511-77)", Resource.Positive }, new[] { test.DeviceName, test.Evaluation });
            ValueExtended rpe = values.ValueExtendeds.Single();
            Assert.Equal(new[] { "RPE", "0.10", "0.30", Resource.Positive }, new[] { rpe.Type, rpe.ValueTested, rpe.ValueLimited, rpe.Verdict });
            Assert.Equal(new DateTime(2024, 3, 4, 8, 0, 0), rpe.Date);
        }
    }
}
