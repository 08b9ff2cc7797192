/*
 * Copies a VAL6 file to a working copy beside it, opens that copy and loads every test of every
 * memory table named in Meters into VAL6DataExtendeds, remembering the meter of each table.
 * ImportSelectedTests groups the selected tests by client file name and writes each file in one
 * transaction. It creates new device nodes as needed, skips tests already stored for the same
 * device and date, and writes a Test row with one Value row and its ValueDetails per measurement.
 * Verdicts come from bits of the test's MIE_Verdict field. The read connection stays open until
 * CloseConnections is called.
 */
namespace MVVM.DataProviders.TelbetorReader
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Data;
    using System.Data.SQLite;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using Database;
    using DataTypes;
    using DataTypes.Enums;
    using DataTypes.LittlePatDatabaseSchemaTypes;
    using Domain.Settings;
    using Helpers;
    using LangDictionary.Properties;
    using MVVM.CustomControls;

    /// <summary>
    ///     Imports the tests of a VAL6 file (the memory of a small PAT meter: SQLite, table <c>Meters</c> naming the
    ///     memory tables, each test one row of <see cref="LITTLE_PAT_VALUES"/> columns) into the chosen client files.
    /// </summary>
    public partial class ImportDataFromVAL6ToDatabase : DatabaseController
    {
        /// <summary>
        /// Reads go to this copy, which is the file name with "_temp" appended; File.Copy
        /// overwrites an older copy of the same name.
        /// </summary>
        private readonly string _workingCopy;
        private SQLiteConnection _val6Connection;
        /// <summary>
        /// Maps each memory table name to the meter read from its Meters row; the first row naming
        /// a table wins, and GetMeterId looks up a test's TestType here.
        /// </summary>
        private readonly Dictionary<string, Meter> _metersOfTables = new Dictionary<string, Meter>();

        /// <summary>A measurement: its value column, limit column, value type, detail keys and verdict bit.</summary>
        private static readonly (LITTLE_PAT_VALUES value, LITTLE_PAT_VALUES limit, VALUE_TYPES type, VALUE_DETAILS_TYPES valueKey, VALUE_DETAILS_TYPES limitKey, LITTLE_PAT_VERDICT pass)[] Measurements =
        {
            (LITTLE_PAT_VALUES.MIE_RPE, LITTLE_PAT_VALUES.MIE_RPE_LIMIT, VALUE_TYPES.ValueRPE, VALUE_DETAILS_TYPES.VAL_RPE_RPE_Value, VALUE_DETAILS_TYPES.VAL_RPE_RPE_Limit, LITTLE_PAT_VERDICT.Pass_RPE),
            (LITTLE_PAT_VALUES.MIE_RISO, LITTLE_PAT_VALUES.MIE_RISO_LIMIT, VALUE_TYPES.ValueRISO, VALUE_DETAILS_TYPES.VAL_RISO_RISO_Value, VALUE_DETAILS_TYPES.VAL_RISO_RISO_Limit, LITTLE_PAT_VERDICT.Pass_RISO),
            (LITTLE_PAT_VALUES.MIE_ISUB, LITTLE_PAT_VALUES.MIE_ISUB_LIMIT, VALUE_TYPES.ValueISUB, VALUE_DETAILS_TYPES.VAL_ISUB_ISUB_Value, VALUE_DETAILS_TYPES.VAL_ISUB_ISUB_Limit, LITTLE_PAT_VERDICT.Pass_ISUB),
            (LITTLE_PAT_VALUES.MIE_IPE, LITTLE_PAT_VALUES.MIE_IPE_LIMIT, VALUE_TYPES.ValueIPE, VALUE_DETAILS_TYPES.VAL_IPE_IPE_Value, VALUE_DETAILS_TYPES.VAL_IPE_IPE_Limit, LITTLE_PAT_VERDICT.Pass_IPE),
            (LITTLE_PAT_VALUES.MIE_IDELTA, LITTLE_PAT_VALUES.MIE_IDELTA_LIMIT, VALUE_TYPES.ValueIdelta, VALUE_DETAILS_TYPES.VAL_Idelta_Idelta_Value, VALUE_DETAILS_TYPES.VAL_Idelta_Idelta_Limit, LITTLE_PAT_VERDICT.Pass_IDelta),
            (LITTLE_PAT_VALUES.MIE_IT, LITTLE_PAT_VALUES.MIE_IT_LIMIT, VALUE_TYPES.ValueIt, VALUE_DETAILS_TYPES.VAL_It_It_Value, VALUE_DETAILS_TYPES.VAL_It_It_Limit, LITTLE_PAT_VERDICT.Pass_IT),
            (LITTLE_PAT_VALUES.MIE_UP, LITTLE_PAT_VALUES.MIE_UP_LIMIT, VALUE_TYPES.ValueUP, VALUE_DETAILS_TYPES.VAL_UP_Value, VALUE_DETAILS_TYPES.VAL_UP_Limit, LITTLE_PAT_VERDICT.Pass_UP),
            (LITTLE_PAT_VALUES.MIE_UR, LITTLE_PAT_VALUES.MIE_UR_LIMIT, VALUE_TYPES.ValueUR, VALUE_DETAILS_TYPES.VAL_UR_Value, VALUE_DETAILS_TYPES.VAL_UR_Limit, LITTLE_PAT_VERDICT.Pass_UR),
            (LITTLE_PAT_VALUES.MIE_RISO_LNPE, LITTLE_PAT_VALUES.MIE_RISO_LNPE_LIMIT, VALUE_TYPES.ValueRISO_LNPE, VALUE_DETAILS_TYPES.VAL_RISO_LNPE_Value, VALUE_DETAILS_TYPES.VAL_RISO_LNPE_Limit, LITTLE_PAT_VERDICT.Pass_RISO3x),
            (LITTLE_PAT_VALUES.MIE_RISO_LNS, LITTLE_PAT_VALUES.MIE_RISO_LNS_LIMIT, VALUE_TYPES.ValueRISO_LNS, VALUE_DETAILS_TYPES.VAL_RISO_LNS_Value, VALUE_DETAILS_TYPES.VAL_RISO_LNS_Limit, LITTLE_PAT_VERDICT.Pass_RISO3x),
            (LITTLE_PAT_VALUES.MIE_RISO_PES, LITTLE_PAT_VALUES.MIE_RISO_PES_LIMIT, VALUE_TYPES.ValueRISO_PES, VALUE_DETAILS_TYPES.VAL_RISO_PES_Value, VALUE_DETAILS_TYPES.VAL_RISO_PES_Limit, LITTLE_PAT_VERDICT.Pass_RISO3x),
            (LITTLE_PAT_VALUES.MIE_IL, LITTLE_PAT_VALUES.MIE_IL_LIMIT, VALUE_TYPES.ValueIL, VALUE_DETAILS_TYPES.VAL_IL_IL, VALUE_DETAILS_TYPES.VAL_IL_IL_Limit, LITTLE_PAT_VERDICT.Pass_IL),
            (LITTLE_PAT_VALUES.MIE_IP, LITTLE_PAT_VALUES.MIE_IP_LIMIT, VALUE_TYPES.ValueIP, VALUE_DETAILS_TYPES.VAL_Ip_Ip, VALUE_DETAILS_TYPES.VAL_Ip_Ip_Limit, LITTLE_PAT_VERDICT.Pass_IP),
        };

        /// <summary>
        /// Copying, opening and reading all happen here, so a failure in any of these steps throws
        /// from the constructor.
        /// </summary>
        public ImportDataFromVAL6ToDatabase(string fileName)
        {
            VAL6DataExtendeds = new ObservableCollection<VAL6DataExtended>();
            bankNumbers = new List<int>();
            _workingCopy = fileName + "_temp";
            File.Copy(fileName, _workingCopy, true);
            // The connection stays open after construction because ReadTest reads each selected
            // test again from this copy during import.
            _val6Connection = EstablishConnectionWithClientFile(_workingCopy);
            ReadTests();
        }

        public ObservableCollection<VAL6DataExtended> VAL6DataExtendeds { get; }

        /// <summary>
        /// Distinct bank numbers in the order they are first met while reading tests; a bank that
        /// cannot be parsed is recorded as 0.
        /// </summary>
        public List<int> bankNumbers { get; }

        /// <summary>
        /// Only the async wrapper in the model file sets this; ImportSelectedTests itself returns
        /// its result without storing it.
        /// </summary>
        public bool DataImportedCorrectly { get; private set; }


        /// <summary>
        /// Reads the whole Meters table, then reads every row of each listed table that exists and
        /// has not been seen yet. Blank names, missing tables and repeated rows for the same table
        /// are skipped, so each test row appears once.
        /// </summary>
        private void ReadTests()
        {
            var memories = new DataTable();
            using (var adapter = new SQLiteDataAdapter("SELECT * FROM Meters", _val6Connection))
                adapter.Fill(memories);

            foreach (DataRow memory in memories.Rows)
            {
                var table = Convert.ToString(memory[LITTLE_PAT_METERS.MIE_TableName.ToString()]);
                if (string.IsNullOrEmpty(table) || !TableExist(table, _val6Connection) || _metersOfTables.ContainsKey(table))
                    continue;
                // Name comes from MIE_MeterName and SerialNo from MIE_Name; GetMeterId matches
                // meters in settings on the serial number.
                _metersOfTables[table] = new Meter
                {
                    Name = Convert.ToString(memory[LITTLE_PAT_METERS.MIE_MeterName.ToString()]),
                    SerialNo = Convert.ToString(memory[LITTLE_PAT_METERS.MIE_Name.ToString()])
                };

                var tests = new DataTable();
                // The brackets quote the table name as an identifier, so names with spaces or
                // names that clash with SQL keywords still work.
                using (var adapter = new SQLiteDataAdapter("SELECT * FROM [" + table + "]", _val6Connection))
                    adapter.Fill(tests);
                foreach (DataRow test in tests.Rows)
                    VAL6DataExtendeds.Add(ToVAL6Data(test, table));
            }
        }

        /// <summary>
        /// Builds the display row for one test. Example: bank 2, cell 7 and no barcode give a
        /// MemoryType of bank 2, cell 7 and a DeviceId of the first three letters of the localized
        /// device word plus "_B_2_C_7". A non-empty barcode is used as the DeviceId instead.
        /// </summary>
        private VAL6DataExtended ToVAL6Data(DataRow test, string table)
        {
            // A missing or non-numeric bank becomes 0, because TryParse leaves its out value at 0.
            int.TryParse(Text(test, LITTLE_PAT_VALUES.MIE_Bank), out var bank);
            var cell = Text(test, LITTLE_PAT_VALUES.MIE_Cell);
            if (!bankNumbers.Contains(bank))
                bankNumbers.Add(bank);
            var barcode = Text(test, LITTLE_PAT_VALUES.MIE_BARCODE);
            // METk_1_ID is the key ReadTest later uses to find this row again. TestType holds the
            // table name, which ReadTest and GetMeterId both need. Evaluation uses the same
            // Evaluate that sets the stored Test verdict.
            var data = new VAL6DataExtended
            {
                METk_1_ID = Convert.ToInt32(test[LITTLE_PAT_VALUES.METk_1_ID.ToString()]),
                TestType = table,
                Date = ParseDate(Text(test, LITTLE_PAT_VALUES.MIE_DATETIME)),
                ReTest = Text(test, LITTLE_PAT_VALUES.MIE_Retest) == "1" ? Resource.Yes : Resource.No,
                Evaluation = Evaluate(test) > 0 ? Resource.Positive : Resource.Negative,
                MemoryType = Resource.Bank + " " + bank + " " + Resource.Cell + " " + cell,
                barcode = barcode,
                isBarcodeColumnFillInVAL6 = !string.IsNullOrEmpty(barcode),
            };
            data.DeviceId = data.isBarcodeColumnFillInVAL6 ? barcode : Resource.Device.Substring(0, 3) + "_B_" + bank + "_C_" + cell;
            return data;
        }

        /// <summary>1 when every measurement the test holds passed, else -1.</summary>
        private static int Evaluate(DataRow test)
        {
            // A missing or non-numeric verdict parses as 0, so every measurement fails and the
            // test gets -1 unless it holds no measurement at all.
            var verdict = ParseLong(Text(test, LITTLE_PAT_VALUES.MIE_Verdict));
            // Only measurements whose value column exists and is non-empty count; absent
            // measurements never fail the test.
            var measured = Measurements.Where(m => !string.IsNullOrEmpty(Text(test, m.value))).ToList();
            // Power has no limit column, so it is added as an extra tuple with Default
            // placeholders, and only its pass bit is read.
            if (!string.IsNullOrEmpty(Text(test, LITTLE_PAT_VALUES.MIE_S)))
                measured.Add((LITTLE_PAT_VALUES.MIE_S, LITTLE_PAT_VALUES.Default, VALUE_TYPES.ValuePower, VALUE_DETAILS_TYPES.VAL_S, VALUE_DETAILS_TYPES.Default, LITTLE_PAT_VERDICT.Pass_Power));
            // All is true for an empty list, so a test with no measurement evaluates to 1.
            // Example: if only RPE and RISO were measured and the verdict has both of their bits
            // set, the result is 1; clearing either bit gives -1.
            return measured.All(m => Passed(verdict, m.pass)) ? 1 : -1;
        }

        /// <summary>
        /// Each LITTLE_PAT_VERDICT value is used as a bit position, and the shift is done on a
        /// long. Example: pass 3 with verdict 8 (binary 1000) gives true, and verdict 7 gives
        /// false. The three RISO 3x measurements share one bit.
        /// </summary>
        private static bool Passed(long verdict, LITTLE_PAT_VERDICT pass) => (verdict & (1L << (int)pass)) != 0;

        /// <summary>Writes the selected tests into their clients' files; progress (0-100) goes to <paramref name="progress"/>.</summary>
        public bool ImportSelectedTests(List<VAL6DataExtended> selected, int inspectorId, Action<double> progress)
        {
            // done counts tests across all client files, so progress rises toward 100 over the
            // whole selection. Tests skipped inside ImportTest still count, but selected tests
            // without a client file are never counted, so progress then stops below 100.
            var done = 0;
            try
            {
                // Grouping by client file name opens each file once and writes it in its own
                // transaction; tests with no ClientHeader or no file name are left out.
                foreach (var client in selected.Where(x => x.ClientHeader?.clientFileName != null).GroupBy(x => x.ClientHeader.clientFileName))
                {
                    var connection = EstablishConnectionWithClientFile(Constants.PathToPatAnalyzeClients + "\\" + client.Key);
                    try
                    {
                        // A failure inside a file throws before Commit, so that file's transaction
                        // is discarded when it is disposed. Files committed earlier keep their
                        // rows, and the method returns false.
                        using (var transaction = connection.BeginTransaction())
                        using (var command = connection.CreateCommand())
                        {
                            command.Transaction = transaction;
                            // newDevices is kept per file and maps a new device's ID text to the
                            // Tree id created for it, so several tests for one new device share a
                            // single node.
                            var newDevices = new Dictionary<string, int>();
                            foreach (var item in client)
                            {
                                ImportTest(command, item, inspectorId, newDevices);
                                done++;
                                // Example: the 3rd of 12 selected tests reports 25.
                                progress?.Invoke(100.0 * done / selected.Count);
                            }
                            transaction.Commit();
                        }
                    }
                    finally
                    {
                        DisposeConnection(connection);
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

        private void ImportTest(SQLiteCommand command, VAL6DataExtended item, int inspectorId, Dictionary<string, int> newDevices)
        {
            // Tests without a chosen device are skipped here, though ImportSelectedTests still
            // counts them for progress.
            if (item.SelectedDeviceId == null)
                return;
            var treeId = item.SelectedDeviceId.Id;
            // Id -100 marks a device that does not exist yet in the client file; the device is
            // created on first use and found in newDevices after that.
            if (treeId == -100 && !newDevices.TryGetValue(item.SelectedDeviceId.ID, out treeId))
            {
                command.Parameters.Clear();
                command.Parameters.AddWithValue("@type", (int)TREE_TYPES.Client);
                // The new device goes under the file's first client node, the one with the lowest
                // Id; with no client node, Convert.ToInt32 turns the null scalar into 0.
                command.CommandText = "SELECT Id FROM Tree WHERE Type = @type ORDER BY Id LIMIT 1";
                var clientTreeId = Convert.ToInt32(command.ExecuteScalar());
                command.Parameters.Clear();
                command.Parameters.AddWithValue("@parent", clientTreeId);
                command.Parameters.AddWithValue("@type", (int)TREE_TYPES.Device);
                // The name falls back from the chosen device name to the device entry's name, and
                // then to the localized device word.
                command.Parameters.AddWithValue("@name", item.SelectedDeviceName?.Name ?? item.SelectedDeviceId.Name ?? Resource.Device);
                command.Parameters.AddWithValue("@shortName", item.SelectedDeviceId.ID);
                // Both statements run in one ExecuteScalar, so the scalar is the rowid just
                // inserted; State starts at 0.
                command.CommandText = "INSERT INTO Tree(ParentId, Type, Name, ShortName, State) VALUES(@parent, @type, @name, @shortName, 0);SELECT CAST(last_insert_rowid() as int)";
                treeId = Convert.ToInt32(command.ExecuteScalar());
                newDevices[item.SelectedDeviceId.ID] = treeId;
            }

            // The row is read again from the working copy, so the stored values come from the file
            // and not from the display row; a test that is no longer found is skipped.
            var test = ReadTest(item);
            if (test == null)
                return;
            // A date that cannot be parsed becomes DateTime.MinValue, which is then used both for
            // the duplicate check and as the stored date.
            var testDate = ParseDate(Text(test, LITTLE_PAT_VALUES.MIE_DATETIME));

            command.Parameters.Clear();
            command.Parameters.AddWithValue("@tree", treeId);
            command.Parameters.AddWithValue("@date", testDate);
            // A test counts as already imported when the device has a test at exactly the same
            // date, so importing the same file twice adds nothing.
            command.CommandText = "SELECT count(*) FROM Test WHERE TreeId = @tree AND TestDate = @date";
            if (Convert.ToInt32(command.ExecuteScalar()) > 0)
                return;

            command.Parameters.Clear();
            command.Parameters.AddWithValue("@tree", treeId);
            command.Parameters.AddWithValue("@meter", GetMeterId(item.TestType));
            command.Parameters.AddWithValue("@inspector", inspectorId);
            command.Parameters.AddWithValue("@evaluation", Evaluate(test));
            command.Parameters.AddWithValue("@sequence", string.Empty);
            command.Parameters.AddWithValue("@description", item.Description);
            command.Parameters.AddWithValue("@date", testDate);
            command.CommandText = "INSERT INTO Test(TreeId,MeterId,InspectorId,Evaluation,Sequence,Description,TestDate) VALUES(@tree,@meter,@inspector,@evaluation,@sequence,@description,@date);SELECT CAST(last_insert_rowid() as int)";
            var testId = Convert.ToInt32(command.ExecuteScalar());

            // The cycle calculation runs last, on the same command and transaction, after the test
            // and its values are stored.
            ImportValues(command, test, testId, testDate);
            new CalculateCycle().BeginCalculateCycle(command, testId, testDate);
        }

        private void ImportValues(SQLiteCommand command, DataRow test, int testId, DateTime testDate)
        {
            // Each stored value gets 1 or -1 from its own measurement's bit, so one value can fail
            // while the others pass.
            var verdict = ParseLong(Text(test, LITTLE_PAT_VALUES.MIE_Verdict));
            foreach (var m in Measurements)
            {
                var value = Text(test, m.value);
                // Measurements with no value are not stored. A value with an empty limit is still
                // stored, and AddValue drops the empty limit detail.
                if (string.IsNullOrEmpty(value))
                    continue;
                var details = new List<(VALUE_DETAILS_TYPES, object)> { (m.valueKey, value), (m.limitKey, Text(test, m.limit)) };
                // Only RPE also carries its test current, read from MIE_RPE_IRPE.
                if (m.value == LITTLE_PAT_VALUES.MIE_RPE)
                    details.Add((VALUE_DETAILS_TYPES.VAL_RPE_In, Text(test, LITTLE_PAT_VALUES.MIE_RPE_IRPE)));
                AddValue(command, testId, m.type, Passed(verdict, m.pass) ? 1 : -1, testDate, details);
            }

            if (!string.IsNullOrEmpty(Text(test, LITTLE_PAT_VALUES.MIE_S)))
                AddValue(command, testId, VALUE_TYPES.ValuePower, Passed(verdict, LITTLE_PAT_VERDICT.Pass_Power) ? 1 : -1, testDate, new List<(VALUE_DETAILS_TYPES, object)>
                {
                    (VALUE_DETAILS_TYPES.VAL_S, Text(test, LITTLE_PAT_VALUES.MIE_S)),
                    (VALUE_DETAILS_TYPES.VAL_U, Text(test, LITTLE_PAT_VALUES.MIE_U)),
                    (VALUE_DETAILS_TYPES.VAL_I, Text(test, LITTLE_PAT_VALUES.MIE_I)),
                });

            if (!string.IsNullOrEmpty(Text(test, LITTLE_PAT_VALUES.MIE_IEC)))
                AddValue(command, testId, VALUE_TYPES.ValueIEC, null, testDate, new List<(VALUE_DETAILS_TYPES, object)>
                {
                    (VALUE_DETAILS_TYPES.VAL_Status, Text(test, LITTLE_PAT_VALUES.MIE_IEC)),
                });

            // RCD: up to four trip times, each with its phase (0 = positive half-wave) and multiple (x5 or x1).
            var rcd = new List<(VALUE_DETAILS_TYPES, object)>();
            // Column and detail names are built as text and parsed into the enums. The numbered
            // MIE_RCD_TIME_, MIE_RCD_PHASE_ and MIE_RCD_x5_ names and the VAL_RCD_taSin keys must
            // exist, or Enum.Parse throws and the import of that file fails.
            for (var i = 1; i <= 4; i++)
            {
                var time = Text(test, (LITTLE_PAT_VALUES)Enum.Parse(typeof(LITTLE_PAT_VALUES), "MIE_RCD_TIME_" + i));
                if (string.IsNullOrEmpty(time))
                    continue;
                var positive = Text(test, (LITTLE_PAT_VALUES)Enum.Parse(typeof(LITTLE_PAT_VALUES), "MIE_RCD_PHASE_" + i)) == "0";
                var times5 = Text(test, (LITTLE_PAT_VALUES)Enum.Parse(typeof(LITTLE_PAT_VALUES), "MIE_RCD_x5_" + i)) == "1";
                // Example: phase "0" with x5 "1" gives VAL_RCD_taSinPositive5x, and phase "1" with
                // x5 "0" gives VAL_RCD_taSinNegative1x. Two slots that map to the same key add two
                // details with that key.
                var key = "VAL_RCD_taSin" + (positive ? "Positive" : "Negative") + (times5 ? "5x" : "1x");
                rcd.Add(((VALUE_DETAILS_TYPES)Enum.Parse(typeof(VALUE_DETAILS_TYPES), key), time));
            }
            // All trip times go into one RCD value with no verdict; when there is no trip time, no
            // RCD value is stored.
            if (rcd.Count > 0)
                AddValue(command, testId, VALUE_TYPES.ValueRCD, null, testDate, rcd);
        }

        /// <summary>
        /// Inserts the Value row, then one ValueDetails row per detail that is neither null nor
        /// empty, keyed by the enum name. The test date is always added and the verdict only when
        /// one is given, and both are appended to the caller's list in place.
        /// </summary>
        private static void AddValue(SQLiteCommand command, int testId, VALUE_TYPES type, int? verdict, DateTime testDate, List<(VALUE_DETAILS_TYPES key, object value)> details)
        {
            command.Parameters.Clear();
            command.Parameters.AddWithValue("@test", testId);
            command.Parameters.AddWithValue("@type", (int)type);
            command.CommandText = "INSERT INTO Value(TestId,Type) VALUES(@test,@type);SELECT CAST(last_insert_rowid() as int)";
            var valueId = Convert.ToInt32(command.ExecuteScalar());

            details.Add((VALUE_DETAILS_TYPES.VAL_DateTime, testDate));
            if (verdict.HasValue)
                details.Add((VALUE_DETAILS_TYPES.VAL_Verdict, verdict.Value));
            // CommandText is set once here; only the parameters change for each detail.
            command.CommandText = "INSERT INTO ValueDetails(ValueId,Key,Value) VALUES(@value,@key,@detail)";
            foreach (var detail in details.Where(d => d.value != null && !(d.value is string s && s.Length == 0)))
            {
                command.Parameters.Clear();
                command.Parameters.AddWithValue("@value", valueId);
                command.Parameters.AddWithValue("@key", detail.key.ToString());
                command.Parameters.AddWithValue("@detail", detail.value);
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Finds the test by METk_1_ID in its memory table. When several rows share that id only
        /// the first is used, and when none matches the result is null.
        /// </summary>
        private DataRow ReadTest(VAL6DataExtended item)
        {
            var table = new DataTable();
            using (var adapter = new SQLiteDataAdapter("SELECT * FROM [" + item.TestType + "] WHERE METk_1_ID = @id", _val6Connection))
            {
                adapter.SelectCommand.Parameters.AddWithValue("@id", item.METk_1_ID);
                adapter.Fill(table);
            }
            return table.Rows.Count > 0 ? table.Rows[0] : null;
        }

        /// <summary>The settings database's id of the meter that holds the memory table; the meter is added when new.</summary>
        private int GetMeterId(string table)
        {
            // The dictionary lookup throws when TestType names a table that ReadTests did not
            // record.
            var meter = _metersOfTables[table];
            var meters = DatabaseConnection.DbSettings.SettingsControllerManager.MeterControllers;
            // A meter already in settings with the same serial number is reused. Otherwise the
            // meter gets the current time as its TestDate and is added, and AddMeter's return
            // value is used as its id.
            var known = meters.GetMeterBySerialNo(meter.SerialNo);
            if (known != null)
                return known.Id;
            meter.TestDate = DateTime.Now;
            return meters.AddMeter(meter);
        }

        private static string Text(DataRow row, LITTLE_PAT_VALUES column)
        {
            var name = column.ToString();
            // Returns null for a missing column or a database null, and otherwise
            // invariant-culture text, so 0.5 reads as "0.5" whatever the machine's locale.
            return row.Table.Columns.Contains(name) && row[name] != DBNull.Value ? Convert.ToString(row[name], CultureInfo.InvariantCulture) : null;
        }

        /// <summary>
        /// Missing or non-numeric text gives 0.
        /// </summary>
        private static long ParseLong(string text) => long.TryParse(text, out var number) ? number : 0;

        /// <summary>
        /// Dates are parsed with the invariant culture; null or unparsable text gives
        /// DateTime.MinValue.
        /// </summary>
        private static DateTime ParseDate(string text) =>
            DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out var date) ? date : DateTime.MinValue;

        /// <summary>
        /// Releases the working copy's connection; the temp file itself is not deleted here.
        /// </summary>
        public void CloseConnections()
        {
            DisposeConnection(_val6Connection);
            _val6Connection = null;
        }
    }
}
