using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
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
    /// Imports read back as the device's tests and values show them, on files the test makes; a new Configuration.db
    /// (one already there is put back). The .client and .esonel importers can't run whole under Mono: their tree walk
    /// (ImportTreeElements) ends each element with the main window's progress counter (MainWindowModel, a WPF type Mono can't
    /// load, so the walk doesn't even compile here), their constructors build the client and location validators, which hold a
    /// WPF popup, and ImportTreeDetails checks every detail in ExamineTreeValidations, which calls those validators and so can't
    /// compile either. What runs is the rest of what the walk calls for a device element (ImportTest with its values, and the
    /// Config table after the walk), through the importer's own methods in the walk's order.
    /// </summary>
    public class ImportExportJobTests : ProgramDataTest
    {
        /// <summary>
        /// Each name gets a GUID in "N" form (32 hex digits, no hyphens), so runs and tests never
        /// share a file. The name goes after it so the extension, e.g. ".client", stays last.
        /// </summary>
        private string TempPath(string name) => Made(Path.Combine(Path.GetTempPath(), "imp_" + Guid.NewGuid().ToString("N") + name));

        /// <summary>A new client file holding a client with one device "D1", as the tree walk leaves it: the file an import writes into.</summary>
        private Tree NewDevice() => NewClientWithDevice("IMP", "D1", "Drill");

        /// <summary>
        /// As BeginImportToEachTable and ImportTreeAndConfigTable: the importer holding the meter file and the client file, one
        /// command on each and a transaction on the client file; <paramref name="walk"/> calls the importer's methods by name as
        /// ImportTreeElements calls them for an element. The importer is made without its constructor (see the class summary).
        /// </summary>
        private static void ImportAsTheWalk<T>(string meterFile, Action<Func<string, object[], object>, SQLiteCommand, SQLiteCommand> walk) where T : DatabaseController
        {
            // Bare skips the constructor, so none of the validators exist. Only the two connection
            // fields below are filled in, by hand.
            T importer = DeviceTestsJobTests.Bare<T>();
            SQLiteConnection meter = importer.EstablishConnectionWithClientFile(meterFile);
            SQLiteConnection client = importer.EstablishConnectionWithPATDBFile();
            // The field names must match the importer's private fields exactly. After a rename,
            // GetField returns null and SetValue throws a NullReferenceException before any import
            // runs.
            typeof(T).GetField("_sqliteConnectionToMeterClient", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(importer, meter);
            typeof(T).GetField("_sqliteConnectionToPatAnalizeClient", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(importer, client);
            // Both connections are disposed even when an assertion inside the walk throws, so a
            // failed test doesn't leave the files open.
            try
            {
                // Only the client file gets a transaction. Every write the walk makes lands in it
                // and is kept only by the Commit below; if the walk throws, the transaction is
                // disposed uncommitted and those writes are rolled back.
                using (SQLiteCommand meterCommand = meter.CreateCommand())
                using (SQLiteCommand clientCommand = client.CreateCommand())
                using (SQLiteTransaction transaction = client.BeginTransaction())
                {
                    // GetMethod returns null for a renamed method and throws
                    // AmbiguousMatchException for an overloaded one. An exception inside the
                    // method arrives wrapped in a TargetInvocationException.
                    walk((method, args) => typeof(T).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(importer, args), meterCommand, clientCommand);
                    // Committed before the connections close, so ShownOn and the Config query see
                    // the imported rows.
                    transaction.Commit();
                }
            }
            finally
            {
                importer.DisposeConnection(meter);
                importer.DisposeConnection(client);
            }
        }

        /// <summary>The device's one test and its one value as the device panel lists them (TestModel, then ValueModel on the selected test).</summary>
        private static (TestExtended Test, ValueExtended Value) ShownOn(Tree device)
        {
            TestModel tests = DeviceTestsJobTests.DeviceTestsModel(device, out ValueModel values);
            // TreeSelected fills both lists as selecting the device does.
            tests.Update(OBSERVER.TreeSelected);
            // Single throws on none and on more than one, so an import that writes nothing or
            // writes twice fails here.
            return (tests.TestExtendeds.Single(), values.ValueExtendeds.Single());
        }

        // the meter's .client tables, as ExportDataFromDatabaseToClient creates them
        private const string MeterTree = "CREATE TABLE `Tree` (TREk_1_ID INTEGER PRIMARY KEY,TRE_ParentID INTEGER,TRE_ShortName TEXT,TRE_ElementType INT,TRE_Index INT," +
            "TRE_Name TEXT,TRE_State INT,TRE_Value1 TEXT,TRE_Value2 TEXT,TRE_Value3 TEXT,TRE_Value4 TEXT,TRE_Value5 TEXT,TRE_Value6 TEXT,TRE_Value7 TEXT," +
            "TRE_Value8 TEXT,TRE_Value9 TEXT,TRE_Value10 TEXT,TRE_Value11 TEXT,TRE_Value12 DateTime,TRE_Value13 TEXT,TRE_Value14 TEXT,TRE_Value15 TEXT," +
            "TRE_Value16 TEXT,TRE_Value17 TEXT,TRE_XMLData TEXT)";
        /// <summary>
        /// The Tests insert below gives its ten values by position, so the column order here is the
        /// order of those values.
        /// </summary>
        private const string MeterTests = "CREATE TABLE `Tests` (TESk_1_ID INTEGER PRIMARY KEY,TRE_ID INTEGER,TES_DateTime DateTime,TES_Evaluate INT DEFAULT 0," +
            "TES_Meter TEXT,TES_Inspector TEXT,TES_Description TEXT,TES_Method TEXT,TES_NetType TEXT,TES_TestList TEXT)";

        [Fact]
        public void MeterClientFileTestAndValueImportIntoTheDeviceAsTheDevicePanelShowsThem()
        {
            string meterFile = TempPath(".client");
            // Tests row 7 points to Tree row 2 (D1) through TRE_ID, and the ValueRPE row points to
            // test 7 through TES_ID. TES_TestList names the ValueRPE table, and the root's parent
            // is -1.
            Execute(meterFile, MeterTree, MeterTests,
                "CREATE TABLE `Config` (CONk_1_ID INTEGER PRIMARY KEY,CON_Key TEXT,CON_Value TEXT)",
                "CREATE TABLE ValueRPE (VALk_1_ID INTEGER PRIMARY KEY, TES_ID INTEGER, VAL_Verdict INT, VAL_RPE_RPE TEXT, VAL_RPE_RPE_Limit TEXT)",
                "INSERT INTO Tree (TREk_1_ID, TRE_ParentID, TRE_ShortName, TRE_ElementType, TRE_Name) VALUES (1, -1, 'K1', 0, 'Client'), (2, 1, 'D1', 2, 'Drill')",
                "INSERT INTO Tests VALUES (7, 2, '2024-03-04 08:00:00', 1, 'PAT-815 (4711)', 'Jan', 'yearly', '', '', 'ValueRPE;')",
                "INSERT INTO ValueRPE VALUES (1, 7, 1, '0.12', '0.30')",
                "INSERT INTO Config VALUES (1, 'FileModel', 'PAT-8xx')");
            // The hand-made tables have to pass the same format check a file goes through before
            // an import.
            Assert.True(new CorrectClientFormatImport(meterFile).CheckIsDbFormatCorrect());
            Tree device = NewDevice();

            ImportAsTheWalk<ImportDataFromClientToDatabase>(meterFile, (call, meter, client) =>
            {
                // 2 is D1's TREk_1_ID in the meter file; device.Id is the device in the client
                // file that the test goes under.
                Assert.True((bool)call("ImportTest", new object[] { meter, client, 2, device.Id }));
                // Config comes after the elements, as ImportTreeAndConfigTable does it.
                call("ImportConfigElements", new object[] { meter, client });
            });

            var (test, rpe) = ShownOn(device);
            Assert.Equal(new[] { "PAT-815 (4711)", "Jan" }, new[] { test.DeviceName, test.Inspector });
            Assert.Equal(new[] { "RPE", "0.12", "0.30" }, new[] { rpe.Type, rpe.ValueTested, rpe.ValueLimited });
            // CON_Key and CON_Value land in TypeOfSettings and ValueOfSettings.
            Assert.Equal("PAT-8xx", Query(ClientFile, "SELECT ValueOfSettings FROM Config WHERE TypeOfSettings = 'FileModel'").Rows[0][0]);
        }

        [Fact]
        public void ClientExportedForTheMeterIsReadBackByTheImportWithItsConfig()
        {
            NewDevice();
            // A Config row with Id 5, which the import has to carry back unchanged.
            Execute(ClientFile, "INSERT INTO Config (Id, TypeOfSettings, ValueOfSettings) VALUES (5, 'FileModel', 'PAT-815')");
            string meterFile = TempPath(".client");
            Assert.True(new ExportDataFromDatabaseToClient().ExportClient(meterFile));
            Assert.True(new CorrectClientFormatImport(meterFile).CheckIsDbFormatCorrect());
            // The import goes into the device of this second call.
            Tree device = NewDevice();

            ImportAsTheWalk<ImportDataFromClientToDatabase>(meterFile, (call, meter, client) =>
            {
                // The export numbers its own Tree rows, so the id is looked up by short name.
                int exported = Convert.ToInt32(Query(meterFile, "SELECT TREk_1_ID FROM Tree WHERE TRE_ShortName = 'D1'").Rows[0][0]);
                Assert.True((bool)call("ImportTest", new object[] { meter, client, exported, device.Id }));
                call("ImportConfigElements", new object[] { meter, client });
            });

            DataRow config = Query(ClientFile, "SELECT * FROM Config").Rows.Cast<DataRow>().Single();
            // SQLite hands integers back as Int64, so the expected Id is 5L; a boxed int 5 would
            // not equal it.
            Assert.Equal(new object[] { 5L, "FileModel", "PAT-815" }, new[] { config["Id"], config["TypeOfSettings"], config["ValueOfSettings"] });
            // The exported device had no test, so the import adds none.
            using (var db = new DatabaseConnection())
                Assert.Empty(db.DbClient.ClientControllerManager.TestControllers.GetTests());
        }

        [Fact]
        public void EsonelArchiveTestAndResultImportIntoTheDeviceAsTheDevicePanelShowsThem()
        {
            // an Esonel archive: a zip holding esonel.esonel, the meter's SQLite file with a client, its device and a test of it
            string folder = Made(Path.Combine(Path.GetTempPath(), "imp_" + Guid.NewGuid().ToString("N")));
            // Execute writes into this folder, so it must exist first. CreateFromDirectory then
            // puts esonel.esonel at the archive's root.
            Directory.CreateDirectory(folder);
            // The JSON uses single quotes so the whole of it can sit inside a double-quoted SQL
            // token below. SQLite reads a double-quoted token that names no column as a string.
            string measures = "{ 'measure_key': 'Rpe', 'evaluate': 'good', 'date': '2024-05-01T10:00:00', " +
                "'values': [ { 'name': 'RPeR', 'value': 0.12, 'unit': 'Ohm', 'max': 0.3 } ] }";
            // t1 sits under d1 and d1 under c1 through parent_id. t1's local_created_by, 'Ola', is
            // the Inspector asserted below.
            Execute(Path.Combine(folder, "esonel.esonel"),
                "CREATE TABLE tree_objects (tree_object_id text, parent_id text, root_id text, type int, linked_procedures_data text, local_created_by text)",
                "INSERT INTO tree_objects VALUES ('c1', NULL, 'c1', 0, '[]', ''), ('d1', 'c1', 'c1', 2, '[]', ''), ('t1', 'd1', 'c1', 3, '[]', 'Ola')",
                "CREATE TABLE folders (tree_object_id text, short_name text, name text, legal_form text, measurement_cycle text, next_test_date text, description text)",
                "INSERT INTO folders VALUES ('c1', 'K1', 'Client', '', '', '', ''), ('d1', 'D1', 'Drill', '', '12', '', '')",
                "CREATE TABLE folder_details (tree_object_id text, address text, post_code text, city text, telephone text, email text, country text, vat_id text, full_name text)",
                "CREATE TABLE folder_attributes (tree_object_id text, attribute_key text, details text)",
                "CREATE TABLE tests (tree_object_id text, date text, overall_score text)",
                "INSERT INTO tests VALUES ('t1', '2024-05-01 10:00:00', 'good')",
                "CREATE TABLE results (id text, test_id text, measures_json text, device_serial_number text)",
                // a result that holds no measurements (NULL) is passed over, not the end of the test's values
                "INSERT INTO results VALUES ('r0', 't1', NULL, 'PAT-96 (5151)'), ('r1', 't1', \"" + measures + "\", 'PAT-96 (5151)')");
            string archive = TempPath(".esonel");
            ZipFile.CreateFromDirectory(folder, archive);
            Tree device = NewDevice();

            // as MainWindowModel.ImportClient: unzipped into a temp folder and checked before the import
            string unzipped = Made(Path.Combine(Path.GetTempPath(), "imp_" + Guid.NewGuid().ToString("N")));
            ZipFile.ExtractToDirectory(archive, unzipped);
            string esonel = Path.Combine(unzipped, "esonel.esonel");
            // Checked on the extracted esonel.esonel, not on the archive.
            Assert.True(new CorrectEsonelFormatImport(esonel).CheckIsDbFormatCorrect());
            // The Esonel importer takes the meter's element id as a string, "d1", where the
            // .client one takes an int.
            ImportAsTheWalk<ImportDataFromEsonelToDatabase>(esonel, (call, meter, client) =>
                Assert.True((bool)call("ImportTest", new object[] { meter, client, "d1", device.Id })));

            var (test, rpe) = ShownOn(device);
            Assert.Equal(new[] { "PAT-96 (5151)", "Ola" }, new[] { test.DeviceName, test.Inspector });
            // The limit shows as "0.3" because it comes from the JSON number 0.3, which has no
            // trailing zero, unlike the '0.30' text in the .client test.
            Assert.Equal(new[] { "RPE", "0.12", "0.3" }, new[] { rpe.Type, rpe.ValueTested, rpe.ValueLimited });
        }

        [Fact]
        public void Val6MeasurementImportedIntoADeviceIsTheTestAndValueTheDeviceShows()
        {
            NewClientFile("IMP");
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
            // MIE_TableName names the Memory1 table below. The device name shown is MIE_MeterName
            // with MIE_Name in brackets: 'PAT-511' and '5511-77' give "PAT-511 (5511-77)".
            Execute(val6,
                "CREATE TABLE Meters (MIEk_1_ID INTEGER PRIMARY KEY, MIE_Name text, MIE_MemoryTyp text, MIE_TableName text, MIE_MeterName text)",
                "INSERT INTO Meters VALUES (1, '5511-77', 'PAT', 'Memory1', 'PAT-511')",
                "CREATE TABLE Memory1 (METk_1_ID INTEGER PRIMARY KEY, MIE_Bank int, MIE_Cell int, MIE_DATETIME text, MIE_Verdict int, MIE_Retest int, " +
                "MIE_RPE text, MIE_RPE_LIMIT text, MIE_BARCODE text)",
                "INSERT INTO Memory1 VALUES (1, 1, 1, '2024-03-04 08:00:00', 6, 0, '0.10', '0.30', NULL)");

            // as ImportDataFromVAL6Model: the test of a memory cell assigned to the device of the client file
            var import = new ImportDataFromVAL6ToDatabase(val6);
            // CloseConnections runs even when an assertion fails, so the val6 file is not left
            // open.
            try
            {
                VAL6DataExtended measured = import.VAL6DataExtendeds.Single();
                measured.ClientHeader = new TreeHeader { clientFileName = Constants.ClientIdName };
                // The device is given both by its database Id and by its short name.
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
            // Read from the MIE_DATETIME text '2024-03-04 08:00:00'.
            Assert.Equal(new DateTime(2024, 3, 4, 8, 0, 0), rpe.Date);
        }
    }
}
