/*
 * Runs the data-exchange paths end to end on database files: exporting a client for the meter,
 * importing a client archive, migrating PAT Plus settings and clients, importing VAL6 meter
 * memory, merging XLS rows, saving automatic-procedure results and building inspector
 * notifications. Each test builds its input files with Execute, runs the production class, then
 * reads the result back with Query and compares column values. NewClient seeds a client, location
 * and device through the program's own controllers, and numeric columns are read through L so they
 * compare as long. Paths wrapped in Made go to the base class's cleanup.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Database;
using Database.Measurement;
using DataTypes;
using DataTypes.Enums;
using Domain.Client;
using Domain.Settings;
using Helpers;
using MVVM.CustomControls;
using MVVM.DataProviders;
using MVVM.DataProviders.TelbetorReader;
using MVVM.DataProviders.TelbetorReader.ExportFromPatPlus;
using MVVM.DataProviders.TelbetorReader.ImportFromXLS.ExcelImport;
using MVVM.Dictionary;
using MVVM.ExcelImport;
using MVVM.ExcelModel;
using MVVM.Managers;
using MVVM.SMTP;
using Newtonsoft.Json.Linq;
using Xunit;

namespace MVVM.Tests
{
    /// <summary>
    /// The data-exchange jobs on files the tests make: a client file, a new Configuration.db (one already there is put back)
    /// and the meter files; everything made is removed afterwards.
    /// </summary>
    public class DataExchangeTests : ProgramDataTest
    {
        /// <summary>
        /// Gives each call a new file in the temp folder, so a name of ".client" becomes dataex_
        /// plus 32 hex digits plus .client, and hands it to Made so it is removed with the rest.
        /// </summary>
        private string TempPath(string name) => Made(Path.Combine(Path.GetTempPath(), "dataex_" + Guid.NewGuid().ToString("N") + name));

        /// <summary>A client file (client, location, device) as the program makes it; returns the device's tree id.</summary>
        private int NewClient(string clientId, out int locationId, Dictionary<string, string> deviceDetails = null)
        {
            NewClientFile(clientId);
            using (var db = new DatabaseConnection())
            {
                var cm = db.DbClient.ClientControllerManager;
                // Builds the three-level tree the exports read: the client, a location whose
                // ParentId is the client, and a device whose ParentId is the location. The client
                // gets Address and PhoneNumber details and the location an Address.
                int client = cm.TreeControllers.AddTree(new Tree { ShortName = clientId, Name = "Client " + clientId, Type = (int)TREE_TYPES.Client });
                cm.TreeDetailsControllers.AddTreeDetails(new TreeDetails { TreeId = client, Key = "Address", Value = "Main St 1" });
                cm.TreeDetailsControllers.AddTreeDetails(new TreeDetails { TreeId = client, Key = "PhoneNumber", Value = "555" });
                locationId = cm.TreeControllers.AddTree(new Tree { ShortName = "L1", Name = "Hall", ParentId = client, Type = (int)TREE_TYPES.Localization });
                cm.TreeDetailsControllers.AddTreeDetails(new TreeDetails { TreeId = locationId, Key = "Address", Value = "Hall A" });
                int device = cm.TreeControllers.AddTree(new Tree { ShortName = "D1", Name = "Drill", ParentId = locationId, Type = (int)TREE_TYPES.Device });
                // A null deviceDetails falls back to an empty dictionary, so the device then has
                // no details.
                foreach (var detail in deviceDetails ?? new Dictionary<string, string>())
                    cm.TreeDetailsControllers.AddTreeDetails(new TreeDetails { TreeId = device, Key = detail.Key, Value = detail.Value });
                return device;
            }
        }

        /// <summary>
        /// Database values come back as object while the expected ids are int, so both sides are
        /// converted to long for Assert.Equal; for example L(5) equals 5L.
        /// </summary>
        private static long L(object value) => Convert.ToInt64(value);

        [Fact]
        public void ClientExportedForTheMeterHoldsEachElementWithItsDetailsInTheMeterColumns()
        {
            NewClient("C1", out _, new Dictionary<string, string>
            {
                { "Manufacturer", "Acme" }, { "Model", "X1" }, { "SerialNumber", "SN9" }, { "DeviceClass", "II" }, { "AutoTestMethod", "123" }
            });
            string meterFile = TempPath(".client");

            // ExportClient writes the meter file, and CorrectClientFormatImport must then accept
            // it as a client file before its columns are checked.
            Assert.True(new ExportDataFromDatabaseToClient().ExportClient(meterFile));

            Assert.True(new CorrectClientFormatImport(meterFile).CheckIsDbFormatCorrect());
            // Rows are keyed by TRE_ShortName, so C1, L1 and D1 must each appear once, because
            // ToDictionary throws on a duplicate key.
            var rows = Query(meterFile, "SELECT TREk_1_ID, TRE_ParentID, TRE_ShortName, TRE_Name, TRE_Value2, TRE_Value3, TRE_Value4, TRE_Value6, TRE_Value17 FROM Tree").Rows.Cast<DataRow>().ToDictionary(r => (string)r["TRE_ShortName"]);
            Assert.Equal(new[] { "Client C1", "Main St 1", "555" }, new[] { rows["C1"]["TRE_Name"], rows["C1"]["TRE_Value2"], rows["C1"]["TRE_Value3"] });
            Assert.Equal("Hall A", rows["L1"]["TRE_Value2"]);
            DataRow device = rows["D1"];
            // Device details land in fixed meter columns: Manufacturer in TRE_Value2, Model in 3,
            // SerialNumber in 4, DeviceClass in 6 and AutoTestMethod in 17, with class II written
            // as 2.
            Assert.Equal(new object[] { "Acme", "X1", "SN9", "2", "123" },
                new[] { device["TRE_Value2"], device["TRE_Value3"], device["TRE_Value4"], device["TRE_Value6"], device["TRE_Value17"] });
            // The parent link uses the meter file's own id column: the device's TRE_ParentID
            // equals the location's TREk_1_ID.
            Assert.Equal(rows["L1"]["TREk_1_ID"], device["TRE_ParentID"]);
            Assert.Equal("PAT-8xx", Query(meterFile, "SELECT CON_Value FROM Config WHERE CON_Key = 'FileModel'").Rows[0][0]);
        }

        [Fact]
        public void ClientArchiveImportPointsItsTestsAtTheLocalMetersAndInspectors()
        {
            var settings = DatabaseConnection.DbSettings.SettingsControllerManager;
            // OTHER is added ahead of SN-A. The archive gives SN-A the id 1, and the assertions
            // below expect archive test 1 to end on the local SN-A meter.
            settings.MeterControllers.AddMeter(new Meter { SerialNo = "OTHER", Name = "PAT-1" });
            int localMeter = settings.MeterControllers.AddMeter(new Meter { SerialNo = "SN-A", Name = "PAT-A" });
            int localJan = settings.PersonControllers.AddPerson(new Person { Name = "Jan", Type = (int)PERSON_TYPES.Inspector });

            // the archive as the import unpacks it into the temp folder: Configuration.db and PatAnalyzeClients\<client>
            string folder = "dataex_" + Guid.NewGuid().ToString("N");
            string dir = Made(Path.Combine(Path.GetTempPath(), folder));
            Directory.CreateDirectory(Path.Combine(dir, "PatAnalyzeClients"));
            string clientName = "A1_" + Guid.NewGuid().ToString("N") + ".patdb";
            Execute(dir + "\\Configuration.db",
                "CREATE TABLE Meter (Id INTEGER PRIMARY KEY, SerialNo text, Name text)",
                "INSERT INTO Meter VALUES (1, 'SN-A', 'PAT-A'), (2, 'SN-B', 'PAT-B')",
                "CREATE TABLE Person (Id INTEGER PRIMARY KEY, Name text)",
                "INSERT INTO Person VALUES (1, 'Jan'), (2, 'Ola')");
            // The archived client sits under the same unpacked folder; its two tests refer to
            // archive meter and person ids 1 and 2.
            string archivedClient = Path.Combine(Path.GetTempPath(), folder, "PatAnalyzeClients") + "\\" + clientName;
            Execute(archivedClient,
                "CREATE TABLE Test (Id INTEGER PRIMARY KEY, TreeId int, MeterId int, InspectorId int)",
                "INSERT INTO Test VALUES (1, 1, 1, 1), (2, 1, 2, 2)");
            Made(dir + "\\Configuration.db");
            Made(archivedClient);

            // The import runs in the constructor; clientName and the folder name locate both files
            // inside the temp folder.
            new ImportDataFromDatabase(clientName, folder);

            // SN-B and Ola do not exist locally beforehand, so the import is expected to add them;
            // their new ids are looked up here.
            int meterB = settings.MeterControllers.GetMeterBySerialNo("SN-B").Id;
            Person ola = settings.PersonControllers.GetPersonByNameAndType("Ola", PERSON_TYPES.Inspector);
            Assert.NotNull(ola);
            var tests = Query(archivedClient, "SELECT MeterId, InspectorId FROM Test ORDER BY Id").Rows;
            // Archive test 1 (meter 1, person 1) must end on the local SN-A meter and Jan, and
            // test 2 (meter 2, person 2) on SN-B and Ola. Both are rewritten in the archived file
            // itself.
            Assert.Equal(new long[] { localMeter, localJan }, new[] { L(tests[0][0]), L(tests[0][1]) });
            Assert.Equal(new long[] { meterB, ola.Id }, new[] { L(tests[1][0]), L(tests[1][1]) });
        }

        [Fact]
        public void PatPlusMigrationBringsPersonsMetersAndClientWithItsTestsIntoPatAnalyze()
        {
            // the program's Configuration.db as TryExport makes it before the migration (on Windows both names are one file)
            string configuration = Made(Constants.PathToPatAnalyze + "\\Configuration.db");
            if (Path.GetFullPath(configuration) != Path.GetFullPath(settingsFile))
                File.Copy(settingsFile, configuration, true);
            Directory.CreateDirectory(Made(Constants.PathToTempPatPlusFiles));
            string settings = TempPath(".spps");
            // The PAT Plus settings hold one contact person (id 9), one inspector Jan (id 5) and
            // one meter M7 (id 7); the client file below refers to these ids.
            Execute(settings,
                "CREATE TABLE ContactPersons (Id INTEGER PRIMARY KEY, Name text, Telephone text, Email text)",
                "INSERT INTO ContactPersons VALUES (9, 'Eve', '777', 'eve@example.com')",
                "CREATE TABLE Inspectors (Id INTEGER PRIMARY KEY, Name text, Email text, Type int, Login text, Password text)",
                "INSERT INTO Inspectors VALUES (5, 'Jan', 'jan@example.com', 0, 'jan', '')",
                "CREATE TABLE Meters (Id INTEGER PRIMARY KEY, SerialNo text, Name text, Cycle int, TestDate datetime, Type text)",
                "INSERT INTO Meters VALUES (7, 'M7', 'PAT-815', 12, '2024-01-01', 'PAT')");
            string patPlusClient = TempPath(".tdbf");
            // The PAT Plus client has CP1 (type 1) with contact person 9 and its device DRL1 (type
            // 3), three tree values, and one test by inspector 5 with meter 7. It also has two
            // electrical tests: an insulation test with a LIMIT result and an IEC test whose
            // TESTLN is L_OPEN.
            Execute(patPlusClient,
                "CREATE TABLE Tree (Id INTEGER PRIMARY KEY, ParentId int, Type int, Name text, ShortName text, ContactPersonId int)",
                "INSERT INTO Tree VALUES (1, NULL, 1, 'Plus Client', 'CP1', 9), (2, 1, 3, 'Drill', 'DRL1', NULL)",
                "CREATE TABLE TreeValue (Id INTEGER PRIMARY KEY, Key text, Value text, TreeId int)",
                "INSERT INTO TreeValue VALUES (1, 'Address', 'Main 1', 1), (2, 'Producer', 'Acme', 2), (3, 'Cycle', '12', 2)",
                "CREATE TABLE Test (Id INTEGER PRIMARY KEY, Date datetime, Evaluation text, TreeId int, InspectorId int, Sequence text, Description text, MeterId int)",
                "INSERT INTO Test VALUES (1, '2024-02-03 10:00:00', '1', 2, 5, '', 'yearly', 7)",
                "CREATE TABLE ElectricalTest (Id INTEGER PRIMARY KEY, Type text, TestId int, Date datetime, Evaluation text)",
                "INSERT INTO ElectricalTest VALUES (1, 'RISO_LNPE', 1, '2024-02-03 10:00:00', '1'), (2, 'IEC', 1, '2024-02-03 10:00:00', '-1')",
                "CREATE TABLE ElectricalResult (Id INTEGER PRIMARY KEY, Key text, Value text, ElectricalTestId int)",
                "INSERT INTO ElectricalResult VALUES (1, 'RISO_LNPE', '25', 1), (2, 'LIMIT', '1', 1), (3, 'TESTLN', 'L_OPEN', 2)");
            // ClientIdName is set to a known value so the test can check afterwards that the
            // migration leaves it as it was.
            Constants.ClientIdName = "kept.patdb";
            // Client files already matching CP1_* are noted so the one the migration creates can
            // be singled out with Except.
            string[] clientsBefore = ClientFiles("CP1_*");
            FakeNotepad();

            // as ExportDataFromPatPlus.TryExport: the PAT Plus files are checked and copied to the temp folder, then persons and meters
            // and each client are brought in from the copies
            Assert.True(new ConfigurationStructureValidate(settings).IsStructureValid());
            Assert.True(new ClientStructureValidate(patPlusClient).IsStructureValid());
            File.Copy(settings, Made(Constants.PathToTempPatPlusFiles + "\\Settings.spps"), true);
            string clientCopy = TempPath(".tdbf");
            File.Copy(patPlusClient, clientCopy);
            new ExportConfiguration(new[] { clientCopy });
            // Reports that already exist are noted first, so only the report this run writes is
            // required and handed to Made for cleanup.
            string[] reportsBefore = Directory.GetFiles(Path.GetTempPath(), "PatAnalyzeImport_*.txt");
            new ExportClient(new[] { clientCopy });
            Assert.NotEmpty(Directory.GetFiles(Path.GetTempPath(), "PatAnalyzeImport_*.txt").Except(reportsBefore).Select(Made).ToList());

            Assert.Equal("kept.patdb", Constants.ClientIdName);
            var persons = Query(configuration, "SELECT * FROM Person").Rows.Cast<DataRow>().ToList();
            // The migrated Person table must carry an Attachment column, which the PAT Plus
            // Inspectors table lacks.
            Assert.Contains("Attachment", persons[0].Table.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            long jan = L(persons.Single(p => (string)p["Name"] == "Jan" && L(p["Type"]) == (int)PERSON_TYPES.Inspector)["Id"]);
            long meter = L(Query(configuration, "SELECT Id FROM Meter WHERE SerialNo = 'M7'").Rows[0][0]);
            string clientFile = Made(ClientFiles("CP1_*").Except(clientsBefore).Single());
            var tree = Query(clientFile, "SELECT Id, ShortName, Type FROM Tree").Rows.Cast<DataRow>().ToDictionary(r => (string)r["ShortName"]);
            // Tree types are converted: PAT Plus type 1 becomes 0 for the client, and type 3
            // becomes 2 for the device.
            Assert.Equal(new long[] { 0, 2 }, new[] { L(tree["CP1"]["Type"]), L(tree["DRL1"]["Type"]) });
            Assert.Equal("Main 1", Query(clientFile, "SELECT Value FROM TreeDetails WHERE Key = 'Address' AND TreeId = " + tree["CP1"]["Id"]).Rows[0][0]);
            // The PAT Plus Producer tree value becomes the Manufacturer detail.
            Assert.Equal("Acme", Query(clientFile, "SELECT Value FROM TreeDetails WHERE Key = 'Manufacturer' AND TreeId = " + tree["DRL1"]["Id"]).Rows[0][0]);
            DataRow test = Query(clientFile, "SELECT * FROM Test").Rows.Cast<DataRow>().Single();
            // The test is pointed at the new device id and at the local ids of meter M7 and
            // inspector Jan, in place of the PAT Plus ids 2, 7 and 5.
            Assert.Equal(new[] { L(tree["DRL1"]["Id"]), meter, jan }, new[] { L(test["TreeId"]), L(test["MeterId"]), L(test["InspectorId"]) });
            // the insulation limit under its own key, the open line conductor as that status
            var details = Query(clientFile, "SELECT Key || '=' || Value FROM ValueDetails").Rows.Cast<DataRow>().Select(r => (string)r[0]).ToList();
            Assert.Contains("VAL_RISO_LNPE_Limit=1", details);
            Assert.Contains("VAL_Status=" + (int)IEC_STATUS_TYPES.L_OPEN, details);
        }

        [Fact]
        public void PatPlusMigrationGoesOnToTheMetersAfterAClientFileWithoutContactPersons()
        {
            string configuration = Made(Constants.PathToPatAnalyze + "\\Configuration.db");
            if (Path.GetFullPath(configuration) != Path.GetFullPath(settingsFile))
                File.Copy(settingsFile, configuration, true);
            Directory.CreateDirectory(Made(Constants.PathToTempPatPlusFiles));
            // The settings copy already sits in the temp folder, with empty ContactPersons and
            // Inspectors tables and a single meter M8.
            Execute(Made(Constants.PathToTempPatPlusFiles + "\\Settings.spps"),
                "CREATE TABLE ContactPersons (Id INTEGER PRIMARY KEY, Name text, Telephone text, Email text)",
                "CREATE TABLE Inspectors (Id INTEGER PRIMARY KEY, Name text, Email text, Type int, Login text, Password text)",
                "CREATE TABLE Meters (Id INTEGER PRIMARY KEY, SerialNo text, Name text, Cycle int, TestDate datetime, Type text)",
                "INSERT INTO Meters VALUES (7, 'M8', 'PAT-815', 12, '2024-01-01', 'PAT')");
            string client = TempPath(".tdbf"); // a client whose tree has no contact-person column: its update fails
            Execute(client, "CREATE TABLE Tree (Id INTEGER PRIMARY KEY, Name text)", "CREATE TABLE Test (Id INTEGER PRIMARY KEY, InspectorId int, MeterId int)");

            // Only the meters are checked: even though the client step fails, M8 must still reach
            // Configuration.db.
            new ExportConfiguration(new[] { client });

            Assert.Single(Query(configuration, "SELECT Id FROM Meter WHERE SerialNo = 'M8'").Rows);
        }

        /// <summary>
        /// Lists the client files in the PatAnalyze clients folder that match a pattern followed by
        /// the client file extension, for example CP1_* plus ClientFileExtension.
        /// </summary>
        private static string[] ClientFiles(string pattern) => Directory.GetFiles(Path.GetDirectoryName(Constants.PathToPatAnalyzeClients + "\\x"),
            Path.GetFileName(Constants.PathToPatAnalyzeClients + "\\" + pattern + Constants.ClientFileExtension));

        /// <summary>The import report opens in Notepad: here a script stands in for it on the PATH.</summary>
        private void FakeNotepad()
        {
            // Elsewhere nothing changes. On Unix, a script named notepad.exe that exits with 0 is
            // put first on PATH, joined with the Unix separator ':', so a process started by that
            // name finds the script.
            if (Environment.OSVersion.Platform != PlatformID.Unix)
                return;
            string dir = Made(Path.Combine(Path.GetTempPath(), "dataex_" + Guid.NewGuid().ToString("N")));
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "notepad.exe"), "#!/bin/sh\nexit 0\n");
            // The script is made executable with chmod, and the call waits for chmod to finish
            // before PATH is changed.
            System.Diagnostics.Process.Start("chmod", "+x \"" + Path.Combine(dir, "notepad.exe") + "\"").WaitForExit();
            Environment.SetEnvironmentVariable("PATH", dir + ":" + Environment.GetEnvironmentVariable("PATH"));
        }

        [Fact]
        public void Val6MemoryTestsAreListedByBankAndImportedIntoTheChosenDevices()
        {
            // The device gets a TestInterval of 12, which drives the DateOfNextTest checked at the
            // end.
            int drill = NewClient("V1", out _, new Dictionary<string, string> { { "TestInterval", "12" } });
            // ClientIdName is saved now because the import's ClientHeader names the client file by
            // it.
            string clientFileName = Constants.ClientIdName;
            string val6 = TempPath(".val6");
            // A file beside the VAL6 file with the _temp suffix is registered for cleanup as well.
            Made(val6 + "_temp");
            // The VAL6 memory holds one meter, 5511-77, whose results sit in table Memory1: one
            // test in bank 1 cell 2 without a barcode, and one in bank 2 cell 1 with barcode BC7.
            Execute(val6,
                "CREATE TABLE Meters (MIEk_1_ID INTEGER PRIMARY KEY, MIE_Name text, MIE_MemoryTyp text, MIE_TableName text, MIE_MeterName text)",
                "INSERT INTO Meters VALUES (1, '5511-77', 'PAT', 'Memory1', 'PAT-511')",
                "CREATE TABLE Memory1 (METk_1_ID INTEGER PRIMARY KEY, MIE_Bank int, MIE_Cell int, MIE_DATETIME text, MIE_Verdict int, MIE_Retest int, " +
                "MIE_RPE text, MIE_RPE_LIMIT text, MIE_RISO text, MIE_RISO_LIMIT text, MIE_BARCODE text)",
                "INSERT INTO Memory1 VALUES (1, 1, 2, '2024-03-04 08:00:00', 6, 0, '0.10', '0.30', '50', '1', NULL)",
                "INSERT INTO Memory1 VALUES (2, 2, 1, '2024-03-05 09:00:00', 4, 1, '0.50', '0.30', NULL, NULL, 'BC7')");

            Assert.True(new CorrectVAL6FormatImport(val6).CheckIsDbFormatCorrect());
            var import = new ImportDataFromVAL6ToDatabase(val6);
            // CloseConnections runs in finally, so the VAL6 file's connections close even when an
            // assertion fails.
            try
            {
                Assert.Equal(new[] { 1, 2 }, import.bankNumbers.OrderBy(x => x));
                VAL6DataExtended inCell = import.VAL6DataExtendeds.Single(x => !x.isBarcodeColumnFillInVAL6);
                VAL6DataExtended withBarcode = import.VAL6DataExtendeds.Single(x => x.isBarcodeColumnFillInVAL6);
                // Without a barcode, the device id is built from bank and cell and ends in
                // _B_1_C_2 for bank 1 cell 2; with a barcode, the barcode itself is the id.
                Assert.EndsWith("_B_1_C_2", inCell.DeviceId);
                // The test expects verdict 6 with retest 0 to read as positive and verdict 4 with
                // retest 1 as negative.
                Assert.Equal(new[] { "BC7", LangDictionary.Properties.Resource.Negative }, new[] { withBarcode.DeviceId, withBarcode.Evaluation });
                Assert.Equal(LangDictionary.Properties.Resource.Positive, inCell.Evaluation);

                var client = new TreeHeader { clientFileName = clientFileName };
                inCell.ClientHeader = client;
                inCell.SelectedDeviceId = new TreeHeader { Id = drill, ID = "D1" };
                withBarcode.ClientHeader = client;
                // The barcode test gets a negative device id and the name Saw; the checks below
                // expect a new device BC7 named Saw whose parent is the client V1.
                withBarcode.SelectedDeviceId = new TreeHeader { Id = -100, ID = "BC7" };
                withBarcode.SelectedDeviceName = new TreeHeader { Name = "Saw" };
                var progress = new List<double>();
                // Inspector id 5 is passed in, and the progress callback is expected to end at
                // 100.
                Assert.True(import.ImportSelectedTests(new List<VAL6DataExtended> { inCell, withBarcode }, 5, progress.Add));
                Assert.Equal(100, progress.Last());
            }
            finally
            {
                import.CloseConnections();
            }

            var tree = Query(ClientFile, "SELECT Id, ShortName, Name, ParentId FROM Tree").Rows.Cast<DataRow>().ToDictionary(r => (string)r["ShortName"]);
            Assert.Equal("Saw", tree["BC7"]["Name"]);
            Assert.Equal(L(tree["V1"]["Id"]), L(tree["BC7"]["ParentId"]));
            var tests = Query(ClientFile, "SELECT * FROM Test").Rows.Cast<DataRow>().ToDictionary(r => L(r["TreeId"]));
            Assert.Equal(1L, L(tests[drill]["Evaluation"]));
            // Evaluations are stored as 1 and -1 for the positive and negative tests.
            Assert.Equal(-1L, L(tests[L(tree["BC7"]["Id"])]["Evaluation"]));
            Assert.Equal(5L, L(tests[drill]["InspectorId"]));
            // The meter is found by the VAL6 meter name 5511-77, used as its serial number.
            Assert.Equal((long)DatabaseConnection.DbSettings.SettingsControllerManager.MeterControllers.GetMeterBySerialNo("5511-77").Id, L(tests[drill]["MeterId"]));
            var rpe = Query(ClientFile, "SELECT d.Key, d.Value FROM Value v JOIN ValueDetails d ON d.ValueId = v.Id WHERE v.TestId = " +
                tests[drill]["Id"] + " AND v.Type = " + (int)VALUE_TYPES.ValueRPE).Rows.Cast<DataRow>().ToDictionary(r => (string)r[0], r => (string)r[1]);
            // The RPE details come from MIE_RPE and MIE_RPE_LIMIT, with a verdict of 1.
            Assert.Equal(new[] { "0.10", "0.30", "1" }, new[] { rpe["VAL_RPE_RPE_Value"], rpe["VAL_RPE_RPE_Limit"], rpe["VAL_Verdict"] });
            // The next test date is the test date plus TestInterval months: 2024-03-04 plus 12
            // gives 2025-03-04.
            Assert.Equal("2025-03-04", Query(ClientFile, "SELECT Value FROM TreeDetails WHERE Key = 'DateOfNextTest' AND TreeId = " + drill).Rows[0][0]);
        }

        [Fact]
        public void XlsRowsAreValidatedThenMergedIntoTheClientFileAndChangedCellsFound()
        {
            int drill = NewClient("X1", out _, new Dictionary<string, string> { { "Manufacturer", "Old Co" } });
            var table = new DataTable();
            foreach (var column in new[] { "Id", "Name", "DevId", "DevName", "Maker", "Year", "Volt" })
                table.Columns.Add(column);
            // Row 1 updates the existing device D1 with a valid year and voltage. Row 2 adds D2
            // with year 19 and voltage -5, which validation must reject.
            table.Rows.Add("X1", "Client X1", "D1", "Drill", "New Co", "2019", "230");
            table.Rows.Add("X1", "Client X1", "D2", "Saw", "Acme", "19", "-5");
            var columns = new Dictionary<XLSTypes, string>
            {
                { XLSTypes.ClientId, "Id" }, { XLSTypes.ClientName, "Name" }, { XLSTypes.DeviceId, "DevId" }, { XLSTypes.DeviceName, "DevName" },
                { XLSTypes.DeviceManufacturer, "Maker" }, { XLSTypes.DeviceYearOfProduction, "Year" }, { XLSTypes.DeviceVoltage, "Volt" }
            };
            var creator = new CreatorImportXLSClientAndDevice();
            var manager = new ImportXLSManager();
            var report = new Notepad();
            var devices = new List<ImportXLSDevice>();
            System.Data.Common.DbDataReader reader = table.CreateDataReader();
            // row is passed to the checks as the row number for the report; it starts at 2 and
            // grows after each device.
            int row = 2;
            ImportClient client = null;
            while (reader.Read())
            {
                // Each row is checked twice: as a client, with its id and name in the first
                // dictionary, and as a device, with DeviceId first and the other device values
                // second. client keeps the last row's result.
                client = creator.CheckImportXLSElement(ref reader, new ImportClient { ClientId = (string)reader["Id"], ClientName = (string)reader["Name"] },
                    new Dictionary<XLSTypes, string> { { XLSTypes.ClientId, (string)reader["Id"] }, { XLSTypes.ClientName, (string)reader["Name"] } },
                    new Dictionary<XLSTypes, string>(), columns, ref report, row);
                devices.Add(creator.CheckImportXLSElement(ref reader, new ImportXLSDevice(),
                    new Dictionary<XLSTypes, string> { { XLSTypes.DeviceId, (string)reader["DevId"] } },
                    new Dictionary<XLSTypes, string>
                    {
                        { XLSTypes.DeviceName, (string)reader["DevName"] }, { XLSTypes.DeviceManufacturer, (string)reader["Maker"] },
                        { XLSTypes.DeviceYearOfProduction, (string)reader["Year"] }, { XLSTypes.DeviceVoltage, (string)reader["Volt"] }
                    }, columns, ref report, row++));
            }

            // Invalid values are blanked: 19 and -5 become empty strings, and the report names the
            // Year and Volt columns.
            Assert.Equal(new[] { "2019", "" }, devices.Select(d => d.DeviceYearOfProduction));
            Assert.Equal(new[] { "230", "" }, devices.Select(d => d.DeviceVoltage));
            Assert.Contains("Year", report.ToString());
            Assert.Contains("Volt", report.ToString());
            var clientIds = new ClientIdManager();
            clientIds.clientIdWithPath.Add("X1", ClientFile);
            // With X1 already mapped to ClientFile, creating the client database returns an empty
            // string.
            Assert.Equal(string.Empty, manager.CreateClientDbIfNotExist(client, clientIds));

            using (var connection = manager.EstablishConnectionWithClientFile(ClientFile))
            using (var cmd = connection.CreateCommand())
            {
                var imported = new List<string>();
                foreach (var device in devices)
                    manager.CreateDeviceIfNotExist(cmd, device, ref imported);
                // Only D2 is created, because D1 already exists in the client file.
                Assert.Equal(new[] { "D2" }, imported);

                ImportXLSDevice inDatabase = manager.CheckIfDeviceExistInDb(client, 0, cmd, manager, columns, devices[0]);
                // D1 read from the database is compared with the XLS row over the mapped columns,
                // and the manufacturer differs: Old Co in the database, New Co in the sheet.
                var variances = ExtenstionMethodToDetailedCompare.DetailedCompare(inDatabase, devices[0], columns);
                Variance maker = variances.Single(v => v.NameOfTrait == XLSTypes.DeviceManufacturer);
                Assert.Equal(new object[] { "Old Co", "New Co" }, new[] { maker.ValueFromDataBase, maker.ValueFromXLS });
                Assert.Equal(XLSImportDictionary.GetTrait(XLSTypes.DeviceManufacturer), LangDictionary.Properties.Resource.Manufacturer);
            }
            var saw = Query(ClientFile, "SELECT t.Name, d.Key, d.Value FROM Tree t JOIN TreeDetails d ON d.TreeId = t.Id WHERE t.ShortName = 'D2'")
                .Rows.Cast<DataRow>().ToDictionary(r => (string)r["Key"], r => (string)r["Value"]);
            Assert.Equal("Acme", saw["Manufacturer"]);
            // The rejected year is not stored, so D2 has no MadeYear detail.
            Assert.False(saw.ContainsKey("MadeYear"));
        }

        [Fact]
        public void AutoProcedureResultsFromTheMeterAreSavedAsTestWithValues()
        {
            int drill = NewClient("R1", out _);
            // The meter results hold a passed RPE test at 200 mA, a failed welder PE insulation
            // test at 500 V, and an RCD test with two steps; the overall verdict is Fail.
            var results = JObject.Parse(@"{
                'evaluate': 'Fail',
                'measurement': [
                    { 'measureType': 'rpe', 'measureResults': ['Pass'], 'rpe': '0.12', 'measureLimitUp': '0.30', 'measureGlobalFlags': ['Rpe200mA'] },
                    { 'measureType': 'RisoWelderPEW', 'measureResults': ['Fail'], 'riso': '0.8', 'measureLimitDown': '1.0', 'measureGlobalFlags': ['Riso500V'] },
                    { 'measureType': 'rcd', 'measureResults': ['Pass'], 'measureStep': [
                        { 'measureGlobalFlags': ['PrcdM1', 'PrcdPhase180'], 'rcdTime': '25' },
                        { 'measureGlobalFlags': ['PrcdM1'], 'rcdTime': '31' } ] } ],
                'notMeasuredMeasurement': [], 'skippedMeasurement': [] }");
            var point = new TestPoint();

            // getDetails fills the TestPoint from the JSON, and SaveTest then writes it under the
            // device id.
            MeasureGenerator.getDetails(results, ref point);
            point.setInspector("Jan");
            // The meter text carries the serial number in brackets, and the saved test is expected
            // to point at the meter with serial 4711.
            point.setMeter("Telbetor PAT-806 (4711)");
            Assert.True(SaveTestInDB.SaveTest(ref point, drill));

            DataRow test = Query(ClientFile, "SELECT * FROM Test WHERE TreeId = " + drill).Rows.Cast<DataRow>().Single();
            var settings = DatabaseConnection.DbSettings.SettingsControllerManager;
            Assert.Equal((long)settings.MeterControllers.GetMeterBySerialNo("4711").Id, L(test["MeterId"]));
            Assert.Equal((long)settings.PersonControllers.GetPersonByNameAndType("Jan", PERSON_TYPES.Inspector).Id, L(test["InspectorId"]));
            Assert.Equal((long)EVALUATION.Fail, L(test["Evaluation"]));
            Dictionary<string, string> Details(VALUE_TYPES type) => Query(ClientFile, "SELECT d.Key, d.Value FROM Value v JOIN ValueDetails d ON d.ValueId = v.Id " +
                "WHERE v.TestId = " + test["Id"] + " AND v.Type = " + (int)type).Rows.Cast<DataRow>().ToDictionary(r => (string)r[0], r => (string)r[1]);
            Assert.Equal(new[] { "0.12", "0.30", "200 mA" }, new[] { Details(VALUE_TYPES.ValueRPE)["VAL_RPE_RPE_Value"], Details(VALUE_TYPES.ValueRPE)["VAL_RPE_RPE_Limit"], Details(VALUE_TYPES.ValueRPE)["VAL_RPE_In"] });
            // RisoWelderPEW is stored as ValueRISOPES with the RISO keys and an Un of 500 V, and
            // no RPE value appears in it.
            var pew = Details(VALUE_TYPES.ValueRISOPES);
            Assert.Equal(new[] { "0.8", "1.0", "500 V" }, new[] { pew["VAL_RISO_RISO_Value"], pew["VAL_RISO_RISO_Limit"], pew["VAL_RISO_Un"] });
            Assert.False(pew.ContainsKey("VAL_RPE_RPE_Value"));
            var rcd = Details(VALUE_TYPES.ValueRCD);
            // The step flagged PrcdPhase180 is expected under taSinPositive1x with 25, and the
            // other step under taSinNegative1x with 31.
            Assert.Equal(new[] { "25", "31" }, new[] { rcd["VAL_RCD_taSinPositive1x"], rcd["VAL_RCD_taSinNegative1x"] });
        }

        [Fact]
        public void NotificationNamesTheDeviceAndTestDateToTheInspectorOfEachTestMadeWithAMeterDueForCheck()
        {
            int drill = NewClient("N1", out _);
            var settings = DatabaseConnection.DbSettings.SettingsControllerManager;
            // With a 3-day reminder, DUE (test date in 3 days) falls within the window and LATER
            // (30 days) does not.
            settings.SettingControllers.AddSetting(new Setting { Key = "DayBeforeReminder", Value = "3" });
            int due = settings.MeterControllers.AddMeter(new Meter { SerialNo = "DUE", Name = "PAT", TestDate = DateTime.Today.AddDays(3) });
            int later = settings.MeterControllers.AddMeter(new Meter { SerialNo = "LATER", Name = "PAT", TestDate = DateTime.Today.AddDays(30) });
            int jan = settings.PersonControllers.AddPerson(new Person { Name = "Jan", Email = "jan@example.com", Type = (int)PERSON_TYPES.Inspector });
            var testDate = new DateTime(2024, 6, 7, 8, 9, 10);
            using (var db = new DatabaseConnection())
            {
                var cm = db.DbClient.ClientControllerManager;
                cm.TestControllers.AddTest(new Test { TreeId = drill, MeterId = due, InspectorId = jan, TestDate = testDate });
                cm.TestControllers.AddTest(new Test { TreeId = drill, MeterId = later, InspectorId = jan, TestDate = testDate });

                // Both tests belong to Jan, but only the one made with DUE yields a mail. It goes
                // to Jan's email and carries the device name and the test date's default string
                // form.
                var mails = new SendNotification().GetNotifications(cm);

                Assert.Equal(new[] { Tuple.Create("jan@example.com", "Drill " + testDate) }, mails);
            }
        }
    }
}
