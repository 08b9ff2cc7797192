/*
 * Saves one finished test and its measured results into the client's SQLite database. SaveTest
 * first turns the meter and the inspector into ids, reusing matches found by serial number or by
 * name and adding new records otherwise. Inside a transaction it then inserts a Test row, passes
 * the open command to CalculateCycle, and inserts one Value row for each result that has a
 * storable type. For each Value row, AddDetails writes the result's fields as key/value rows
 * through AddValue, under a savepoint so that a failure drops only that result's details. Every
 * insert reuses one SQLiteCommand whose text and parameters are set again before each execution,
 * so these calls must run one after another on that command.
 */
using Database;
using Database.Measurement;
using DataTypes;
using DataTypes.Enums;
using Domain.Settings;
using Helpers;
using System;
using System.Data;
using System.Data.SQLite;

namespace MVVM.DataProviders
{
    /// <summary>
    /// Stateless helper with only static members; each call to SaveTest opens and disposes its own
    /// connection.
    /// </summary>
    public class SaveTestInDB
    {
        /// <summary>
        /// Format for the VAL_DateTime detail strings: four-digit year, month, day, then a 24-hour
        /// clock to whole seconds, so 2 pm is written as 14 and fractions of a second are dropped.
        /// It applies only to detail rows; the Test row's TestDate is bound as a DateTime value
        /// instead.
        /// </summary>
        private const string TIME_FORMAT = "yyyy-MM-dd HH:mm:ss";
        /// <summary>
        /// Writes testPoint under the tree node treeID and returns true once the transaction
        /// commits. A failure before the per-result loop, such as a failed Test insert, is not
        /// caught here and leaves the method as an exception, so a caller never sees false.
        /// </summary>
        public static bool SaveTest(ref Database.Measurement.TestPoint testPoint, int treeID)
        {
            // The database file is the client file named by Constants inside the clients folder,
            // joined with a backslash. ForeignKeys = true turns on SQLite's foreign-key
            // enforcement for this connection, which SQLite otherwise leaves off.
            using (SQLiteConnection _sqLiteConnetion = new SQLiteConnection("Data Source=" + Constants.PathToPatAnalyzeClients + "\\" + Constants.ClientIdName + ";  ForeignKeys = true", true))
            {
                // The connection must be open before the command and the transaction below are
                // created on it.
                _sqLiteConnetion.Open();

                // This single command runs the Test insert, is handed to CalculateCycle, and then
                // runs every Value and ValueDetails insert, so each use replaces its CommandText
                // before it executes.
                using (SQLiteCommand patAnalyzeCommand = _sqLiteConnetion.CreateCommand())
                {
                    // In SQLite a transaction belongs to the connection, so all statements run
                    // through this connection's commands, including the savepoints in AddDetails,
                    // fall inside it. If Commit is never reached, disposing the transaction rolls
                    // back everything written here.
                    using (SQLiteTransaction trans = _sqLiteConnetion.BeginTransaction())
                    {
                        // A new calculator is created for each save and is used once, right after
                        // the Test row exists.
                        CalculateCycle cCalcCycle = new CalculateCycle();

                        // Captured once so that the Test row and the cycle calculation get the
                        // same timestamp.
                        DateTime dt = DateTime.Now;
                        //Wstawianie testu
                        int testId = 0;

                        // Filled from the meter lookup below, then written as the Test row's
                        // MeterId.
                        int meterId = 0;

                        int personId = 0;

                        //Przyrząd
                        Meter meter = MeterTools.Assembly(testPoint.getMeter());

                        // Meters are deduplicated by serial number: a meter already stored under
                        // the same SerialNo keeps its id, and only an unknown serial adds a
                        // record. These lookups and additions go through the settings controllers,
                        // not through this method's command.
                        Meter existingMeter = DatabaseConnection.DbSettings.SettingsControllerManager.MeterControllers.GetMeterBySerialNo(meter.SerialNo);
                        // A null result means no stored meter has this serial number, so the
                        // assembled meter is added and the id that AddMeter returns is used.
                        if (existingMeter == null)
                        {
                            meterId = DatabaseConnection.DbSettings.SettingsControllerManager.MeterControllers.AddMeter(meter);
                        }
                        else
                        {
                            meterId = existingMeter.Id;
                        }



                        //Osoba
                        string _inspector = testPoint.getInspector();

                        // Inspectors are matched on both the name text and the Inspector person
                        // type, so the same name stored under another person type does not match
                        // and leads to a new Inspector record.
                        Domain.Settings.Person existingPerson = DatabaseConnection.DbSettings.SettingsControllerManager.PersonControllers.GetPersonByNameAndType(_inspector, PERSON_TYPES.Inspector);

                        // No match: a new inspector record is created with Status 0, and AddPerson
                        // returns the id that goes into InspectorId.
                        if (existingPerson == null)
                        {

                            // Type is stored as the enum's integer value, the same
                            // PERSON_TYPES.Inspector that the lookup above used.
                            personId=DatabaseConnection.DbSettings.SettingsControllerManager.PersonControllers.AddPerson(new Domain.Settings.Person()
                                                                                        {
                                                                                            Name = _inspector,
                                                                                            Status = 0,
                                                                                            Type = (int)PERSON_TYPES.Inspector,
                                                                                        });
                        }
                        else
                        {
                            personId = existingPerson.Id;
                        }



                        //dodanie testu

                        patAnalyzeCommand.CommandType = CommandType.Text;

                        // Two statements in one command: the INSERT, then a SELECT of
                        // last_insert_rowid() cast to int, which is the rowid this connection just
                        // inserted. ExecuteScalar returns that SELECT's value, which becomes the
                        // new test's id.
                        patAnalyzeCommand.CommandText = "INSERT INTO Test(TreeId,MeterId,InspectorId,Evaluation,Sequence,Description,TestDate) " +
                                                        "VALUES(@param1,@param2,@param3,@param4,@param5,@param6,@param7);" +
                                                        "SELECT CAST(last_insert_rowid() as int)";
                        // Parameters 1 to 7 bind in the column order listed above: tree, meter,
                        // inspector, evaluation, sequence, description and date.
                        patAnalyzeCommand.Parameters.AddWithValue("@param1", treeID);
                        patAnalyzeCommand.Parameters.AddWithValue("@param2", meterId);
                        patAnalyzeCommand.Parameters.AddWithValue("@param3", personId);
                        // The evaluation enum is stored as its integer value.
                        patAnalyzeCommand.Parameters.AddWithValue("@param4", (int)testPoint.getEvaluate());
                        // Sequence is always written as an empty string by this method.
                        patAnalyzeCommand.Parameters.AddWithValue("@param5", string.Empty);
                        patAnalyzeCommand.Parameters.AddWithValue("@param6", testPoint.getDescription());
                        // The DateTime itself is bound here, and the provider decides how it is
                        // stored, unlike the detail rows, which use TIME_FORMAT strings.
                        patAnalyzeCommand.Parameters.AddWithValue("@param7", dt);

                        // The scalar comes back as an object, and converting it through ToString
                        // and int.Parse turns it into the int id. A null result would throw here,
                        // before any Value rows are written, and end the save without a commit.
                        testId = int.Parse(patAnalyzeCommand.ExecuteScalar().ToString());

                        // Runs after the Test row exists, so testId is valid, and before the Value
                        // inserts. It receives the shared command, so it leaves with whatever text
                        // and parameters it last set, and the loop below sets new text before each
                        // use.
                        cCalcCycle.BeginCalculateCycle(patAnalyzeCommand, testId, dt);

                        // Each result is handled on its own. An exception in one is logged and the
                        // loop moves on, so a test can commit with only some of its results saved.
                        foreach (var item in testPoint.getTestsList())
                        {
                            try
                            {
                                // -1 is the marker for a result with nothing to store; the check
                                // below skips such results.
                                int valueTypeId = -1;

                                // ValueNaN results map to -1. Any other measurement type uses its
                                // enum integer as the Value row's Type, unless the type checks
                                // that follow replace it.
                                valueTypeId = (item.getMeasurmentType() != VALUE_TYPES.ValueNaN ? (int)item.getMeasurmentType() : -1);
                                // welder RISO and PRCD are stored under the types ValueModel, the reports and the export read
                                valueTypeId = item is RisoLNW ? (int)VALUE_TYPES.ValueRISOLNS : item is RisoPEW ? (int)VALUE_TYPES.ValueRISOPES : item is PRCDTestResult ? (int)VALUE_TYPES.ValueRCD : valueTypeId;

                                //zabezpieczenie przed zapisywaniem pustych pomiarów
                                if (valueTypeId != -1)
                                {
                                    //wstawianie wartości zmierzonych
                                    int valueId = -1;

                                    // Reset on every pass because the same command was last used
                                    // by the Test insert, by CalculateCycle, or by AddValue for
                                    // the previous result.
                                    patAnalyzeCommand.CommandType = CommandType.Text;

                                    // Same two-statement pattern as the Test insert: insert the
                                    // Value row, then read back its rowid as the value's id.
                                    patAnalyzeCommand.CommandText = "INSERT INTO Value(TestId,Type) " +
                                                                        "VALUES(@param1,@param2);SELECT CAST(last_insert_rowid() as int)";
                                    // The Value row links to the Test row inserted above, through
                                    // testId, and carries the type id chosen above.
                                    patAnalyzeCommand.Parameters.AddWithValue("@param1", testId);
                                    patAnalyzeCommand.Parameters.AddWithValue("@param2", valueTypeId);

                                    // The Value row is written before AddDetails sets its
                                    // savepoint, so a later rollback inside AddDetails removes
                                    // that result's detail rows but leaves this Value row in
                                    // place.
                                    valueId = int.Parse(patAnalyzeCommand.ExecuteScalar().ToString());

                                    //wstawianie szczegółów wartości zmierzonej
                                    AddDetails(_sqLiteConnetion, patAnalyzeCommand, valueId, item, valueTypeId);

                                }
                            }
                            catch (Exception ex)
                            {
                                // Logging replaces rethrowing, so the transaction stays open and
                                // the remaining results are still processed and committed.
                                Logger.LogError(ex);
                            }
                        }

                        // Commits the Test row, every Value row that was inserted and the details
                        // that were released. Nothing is committed until this point.
                        trans.Commit();
                    }
                }

                _sqLiteConnetion.Close();
            }

            // Reached only after the commit, and true is the only value this method ever returns.
            return true;
        }

        /// <summary>
        /// Dodaj odpowiednie szczegóły wartości zmierzonych
        /// </summary>
        /// <param name="_sqLiteConnetion"></param>
        /// <param name="patAnalyzeCommand"></param>
        /// <param name="valueId"></param>
        /// <param name="test"></param>
        private static void AddDetails(SQLiteConnection _sqLiteConnetion, SQLiteCommand patAnalyzeCommand, int valueId, Database.Measurement.TestResult test, int valueType)
        {
            // A separate command on the same connection runs the savepoint statements, so the
            // shared insert command keeps its own text and parameters.
            using (SQLiteCommand savepoint = _sqLiteConnetion.CreateCommand())
            {
                // SAVEPOINT nests inside the transaction opened by SaveTest. Every exit path below
                // must RELEASE it, or the name would stay on SQLite's savepoint stack for the next
                // result.
                savepoint.CommandText = "SAVEPOINT AddDetails";
                savepoint.ExecuteNonQuery();
                // Any exception in the switch, for example an InvalidCastException when the result
                // object is not the class a case expects, is handled by the catch below.
                try
                {
                    // The switch uses the result's own measurement type, not the valueType
                    // argument. A result whose type was remapped in SaveTest, such as a RisoLNW
                    // stored as ValueRISOLNS, still reaches the case for its own type here.
                    switch (test.getMeasurmentType())
                    {
                        // Types whose case holds only break, including this one, write no detail
                        // rows, so their Value row stays without details.
                        case VALUE_TYPES.ValueNaN:
                            break;
                        case VALUE_TYPES.CONTINUITY:
                            break;
                        case VALUE_TYPES.ValueIClamp:
                            // Each case casts the result to one concrete class and writes one
                            // ValueDetails row per field. A failed cast on the first field throws
                            // before anything is written, while a later failure is undone by the
                            // savepoint.
                            AddValue(patAnalyzeCommand, valueId, @"VAL_Iclamp_Value", ((Database.Measurement.IclampTestResult)test).getVAL_Iclamp());
                            AddValue(patAnalyzeCommand, valueId, @"VAL_Iclamp_Limit", ((Database.Measurement.IclampTestResult)test).getVAL_Iclamp_Limit());
                            // Verdicts are stored as the enum's integer value converted to a
                            // string, the same way in every case.
                            AddValue(patAnalyzeCommand, valueId, @"VAL_Verdict", ((int)((Database.Measurement.IclampTestResult)test).getVAL_Verdict()).ToString());
                            // The measurement's own time, which can differ from the test time dt,
                            // is written with TIME_FORMAT.
                            AddValue(patAnalyzeCommand, valueId, @"VAL_DateTime", ((Database.Measurement.IclampTestResult)test).getDateTime().ToString(TIME_FORMAT));
                            break;
                        case VALUE_TYPES.ValueIdelta:
                            AddValue(patAnalyzeCommand, valueId, @"VAL_Idelta_Idelta_Value", ((Database.Measurement.IdeltaTestResult)test).getVAL_Idelta_Idelta());
                            AddValue(patAnalyzeCommand, valueId, @"VAL_Idelta_Idelta_Limit", ((Database.Measurement.IdeltaTestResult)test).getVAL_Idelta_Idelta_Limit());
                            AddValue(patAnalyzeCommand, valueId, @"VAL_Idelta_Idelta_Frequency", ((Database.Measurement.IdeltaTestResult)test).getVAL_Idelta_Idelta_Freq());
                            AddValue(patAnalyzeCommand, valueId, @"VAL_Idelta_Idelta_S", ((Database.Measurement.IdeltaTestResult)test).getVAL_Idelta_Idelta_S());
                            AddValue(patAnalyzeCommand, valueId, @"VAL_Verdict", ((int)((Database.Measurement.IdeltaTestResult)test).getVAL_Verdict()).ToString());
                            AddValue(patAnalyzeCommand, valueId, @"VAL_DateTime", ((Database.Measurement.IdeltaTestResult)test).getDateTime().ToString(TIME_FORMAT));
                            break;
                        // IEC results store only status, verdict and time, with no measured value
                        // or limit.
                        case VALUE_TYPES.ValueIEC:
                            AddValue(patAnalyzeCommand, valueId, @"VAL_Status", ((int)((Database.Measurement.IECTestResult)test).getVAL_Status()).ToString());
                            AddValue(patAnalyzeCommand, valueId, @"VAL_Verdict", ((int)((Database.Measurement.IECTestResult)test).getVAL_Verdict()).ToString());
                            AddValue(patAnalyzeCommand, valueId, @"VAL_DateTime", ((Database.Measurement.IECTestResult)test).getDateTime().ToString(TIME_FORMAT));
                            break;
                        case VALUE_TYPES.INSULATION_CLASS_I:
                            break;
                        case VALUE_TYPES.ValueIPE:
                            AddValue(patAnalyzeCommand, valueId, @"VAL_IPE_IPE_Value", ((Database.Measurement.IpeTestResult)test).getVAL_IPE_IPE());
                            AddValue(patAnalyzeCommand, valueId, @"VAL_IPE_IPE_Limit", ((Database.Measurement.IpeTestResult)test).getVAL_IPE_IPE_Limit());
                            AddValue(patAnalyzeCommand, valueId, @"VAL_IPE_IPE_Frequency", ((Database.Measurement.IpeTestResult)test).getVAL_IPE_IPE_Freq());
                            AddValue(patAnalyzeCommand, valueId, @"VAL_IPE_IPE_S", ((Database.Measurement.IpeTestResult)test).getVAL_IPE_IPE_S());
                            AddValue(patAnalyzeCommand, valueId, @"VAL_Verdict", ((int)((Database.Measurement.IpeTestResult)test).getVAL_Verdict()).ToString());
                            AddValue(patAnalyzeCommand, valueId, @"VAL_DateTime", ((Database.Measurement.IpeTestResult)test).getDateTime().ToString(TIME_FORMAT));
                            break;
                        case VALUE_TYPES.ValueISUB:
                            AddValue(patAnalyzeCommand, valueId, @"VAL_ISUB_ISUB_Value", ((Database.Measurement.IsubTestResult)test).getVAL_ISUB_ISUB());
                            AddValue(patAnalyzeCommand, valueId, @"VAL_ISUB_ISUB_Limit", ((Database.Measurement.IsubTestResult)test).getVAL_ISUB_ISUB_Limit());
                            AddValue(patAnalyzeCommand, valueId, @"VAL_Verdict", ((int)((Database.Measurement.IsubTestResult)test).getVAL_Verdict()).ToString());
                            AddValue(patAnalyzeCommand, valueId, @"VAL_DateTime", ((Database.Measurement.IsubTestResult)test).getDateTime().ToString(TIME_FORMAT));
                            break;
                        case VALUE_TYPES.ValueIt:
                            AddValue(patAnalyzeCommand, valueId, @"VAL_It_It_Value", ((Database.Measurement.ItTestResult)test).getVAL_It_It());
                            AddValue(patAnalyzeCommand, valueId, @"VAL_It_It_Limit", ((Database.Measurement.ItTestResult)test).getVAL_It_It_Limit());
                            AddValue(patAnalyzeCommand, valueId, @"VAL_Verdict", ((int)((Database.Measurement.ItTestResult)test).getVAL_Verdict()).ToString());
                            AddValue(patAnalyzeCommand, valueId, @"VAL_DateTime", ((Database.Measurement.ItTestResult)test).getDateTime().ToString(TIME_FORMAT));
                            break;
                        // Power results write the largest set of keys in this switch: energy,
                        // apparent power, current, voltage, power factor, active and reactive
                        // power, both THD values and cosPhi, plus the verdict and the time.
                        case VALUE_TYPES.ValuePower:
                            AddValue(patAnalyzeCommand, valueId, @"VAL_E", ((Database.Measurement.PowerTestResult)test).getVAL_E());
                            AddValue(patAnalyzeCommand, valueId, @"VAL_S", ((Database.Measurement.PowerTestResult)test).getVAL_S());
                            AddValue(patAnalyzeCommand, valueId, @"VAL_I", ((Database.Measurement.PowerTestResult)test).getVAL_I());
                            AddValue(patAnalyzeCommand, valueId, @"VAL_U", ((Database.Measurement.PowerTestResult)test).getVAL_U());
                            AddValue(patAnalyzeCommand, valueId, @"VAL_PF", ((Database.Measurement.PowerTestResult)test).getVAL_PF());
                            AddValue(patAnalyzeCommand, valueId, @"VAL_P", ((Database.Measurement.PowerTestResult)test).getVAL_P());
                            AddValue(patAnalyzeCommand, valueId, @"VAL_Q", ((Database.Measurement.PowerTestResult)test).getVAL_Q());
                            AddValue(patAnalyzeCommand, valueId, @"VAL_THDu", ((Database.Measurement.PowerTestResult)test).getVAL_THDu());
                            AddValue(patAnalyzeCommand, valueId, @"VAL_THDi", ((Database.Measurement.PowerTestResult)test).getVAL_THDi());
                            AddValue(patAnalyzeCommand, valueId, @"VAL_cosPhi", ((Database.Measurement.PowerTestResult)test).getVAL_CosPhi());
                            AddValue(patAnalyzeCommand, valueId, @"VAL_Verdict", ((int)((Database.Measurement.PowerTestResult)test).getVAL_Verdict()).ToString());
                            AddValue(patAnalyzeCommand, valueId, @"VAL_DateTime", ((Database.Measurement.PowerTestResult)test).getDateTime().ToString(TIME_FORMAT));
                            break;
                        // RCD results store trip currents for both polarities and trip times at
                        // the 0.5x, 1x, 2x and 5x multipliers, each for positive and negative,
                        // plus method and rated current.
                        case VALUE_TYPES.ValueRCD:
                            AddValue(patAnalyzeCommand, valueId, @"VAL_RCD_IaSinNegative", ((Database.Measurement.RCDTestResult)test).getVAL_RCD_IaSinNegative());
                            AddValue(patAnalyzeCommand, valueId, @"VAL_RCD_IaSinPositive", ((Database.Measurement.RCDTestResult)test).getVAL_RCD_IaSinPositive());
                            AddValue(patAnalyzeCommand, valueId, @"VAL_RCD_taSinPositive05x", ((Database.Measurement.RCDTestResult)test).getVAL_RCD_taSinPositive05x());
                            AddValue(patAnalyzeCommand, valueId, @"VAL_RCD_taSinNegative05x", ((Database.Measurement.RCDTestResult)test).getVAL_RCD_taSinNegative05x());
                            AddValue(patAnalyzeCommand, valueId, @"VAL_RCD_taSinPositive1x", ((Database.Measurement.RCDTestResult)test).getVAL_RCD_taSinPositive1x());
                            AddValue(patAnalyzeCommand, valueId, @"VAL_RCD_taSinNegative1x", ((Database.Measurement.RCDTestResult)test).getVAL_RCD_taSinNegative1x());
                            AddValue(patAnalyzeCommand, valueId, @"VAL_RCD_taSinPositive2x", ((Database.Measurement.RCDTestResult)test).getVAL_RCD_taSinPositive2x());
                            AddValue(patAnalyzeCommand, valueId, @"VAL_RCD_taSinNegative2x", ((Database.Measurement.RCDTestResult)test).getVAL_RCD_taSinNegative2x());
                            AddValue(patAnalyzeCommand, valueId, @"VAL_RCD_taSinPositive5x", ((Database.Measurement.RCDTestResult)test).getVAL_RCD_taSinPositive5x());
                            AddValue(patAnalyzeCommand, valueId, @"VAL_RCD_taSinNegative5x", ((Database.Measurement.RCDTestResult)test).getVAL_RCD_taSinNegative5x());
                            AddValue(patAnalyzeCommand, valueId, @"VAL_RCD_Metod", ((Database.Measurement.RCDTestResult)test).getVAL_RCD_Metod());
                            AddValue(patAnalyzeCommand, valueId, @"VAL_RCD_Idn", ((Database.Measurement.RCDTestResult)test).getVAL_RCD_Idn());
                            AddValue(patAnalyzeCommand, valueId, @"VAL_Verdict", ((int)((Database.Measurement.RCDTestResult)test).getVAL_Verdict()).ToString());
                            AddValue(patAnalyzeCommand, valueId, @"VAL_DateTime", ((Database.Measurement.RCDTestResult)test).getDateTime().ToString(TIME_FORMAT));
                            break;
                        // P_RCD writes exactly the same keys as ValueRCD, so anything reading RCD
                        // details reads both kinds the same way. SaveTest stores PRCDTestResult
                        // Value rows with the ValueRCD type as well.
                        case VALUE_TYPES.P_RCD:
                            AddValue(patAnalyzeCommand, valueId, @"VAL_RCD_IaSinNegative", ((Database.Measurement.PRCDTestResult)test).getVAL_RCD_IaSinNegative());
                            AddValue(patAnalyzeCommand, valueId, @"VAL_RCD_IaSinPositive", ((Database.Measurement.PRCDTestResult)test).getVAL_RCD_IaSinPositive());
                            AddValue(patAnalyzeCommand, valueId, @"VAL_RCD_taSinPositive05x", ((Database.Measurement.PRCDTestResult)test).getVAL_RCD_taSinPositive05x());
                            AddValue(patAnalyzeCommand, valueId, @"VAL_RCD_taSinNegative05x", ((Database.Measurement.PRCDTestResult)test).getVAL_RCD_taSinNegative05x());
                            AddValue(patAnalyzeCommand, valueId, @"VAL_RCD_taSinPositive1x", ((Database.Measurement.PRCDTestResult)test).getVAL_RCD_taSinPositive1x());
                            AddValue(patAnalyzeCommand, valueId, @"VAL_RCD_taSinNegative1x", ((Database.Measurement.PRCDTestResult)test).getVAL_RCD_taSinNegative1x());
                            AddValue(patAnalyzeCommand, valueId, @"VAL_RCD_taSinPositive2x", ((Database.Measurement.PRCDTestResult)test).getVAL_RCD_taSinPositive2x());
                            AddValue(patAnalyzeCommand, valueId, @"VAL_RCD_taSinNegative2x", ((Database.Measurement.PRCDTestResult)test).getVAL_RCD_taSinNegative2x());
                            AddValue(patAnalyzeCommand, valueId, @"VAL_RCD_taSinPositive5x", ((Database.Measurement.PRCDTestResult)test).getVAL_RCD_taSinPositive5x());
                            AddValue(patAnalyzeCommand, valueId, @"VAL_RCD_taSinNegative5x", ((Database.Measurement.PRCDTestResult)test).getVAL_RCD_taSinNegative5x());
                            AddValue(patAnalyzeCommand, valueId, @"VAL_RCD_Metod", ((Database.Measurement.PRCDTestResult)test).getVAL_RCD_Metod());
                            AddValue(patAnalyzeCommand, valueId, @"VAL_RCD_Idn", ((Database.Measurement.PRCDTestResult)test).getVAL_RCD_Idn());
                            AddValue(patAnalyzeCommand, valueId, @"VAL_Verdict", ((int)((Database.Measurement.PRCDTestResult)test).getVAL_Verdict()).ToString());
                            AddValue(patAnalyzeCommand, valueId, @"VAL_DateTime", ((Database.Measurement.PRCDTestResult)test).getDateTime().ToString(TIME_FORMAT));
                            break;
                        // Insulation results write the value, the limit, the nominal voltage, the
                        // measured voltage and the current. Here the time row comes before the
                        // verdict, which changes only the insert order.
                        case VALUE_TYPES.ValueRISO:
                            AddValue(patAnalyzeCommand, valueId, @"VAL_RISO_RISO_Value", ((Database.Measurement.RisoTestResult)test).getVAL_RISO_RISO());
                            AddValue(patAnalyzeCommand, valueId, @"VAL_RISO_RISO_Limit", ((Database.Measurement.RisoTestResult)test).getVAL_RISO_RISO_Limit());
                            AddValue(patAnalyzeCommand, valueId, @"VAL_RISO_Un", ((Database.Measurement.RisoTestResult)test).getVAL_RISO_Un());
                            AddValue(patAnalyzeCommand, valueId, @"VAL_RISO_UISO", ((Database.Measurement.RisoTestResult)test).getVAL_RISO_UISO());
                            AddValue(patAnalyzeCommand, valueId, @"VAL_RISO_IISO", ((Database.Measurement.RisoTestResult)test).getVAL_RISO_IISO());
                            AddValue(patAnalyzeCommand, valueId, @"VAL_DateTime", ((Database.Measurement.RisoTestResult)test).getDateTime().ToString(TIME_FORMAT));
                            AddValue(patAnalyzeCommand, valueId, @"VAL_Verdict", ((int)((Database.Measurement.RisoTestResult)test).getVAL_Verdict()).ToString());
                            break;
                        case VALUE_TYPES.ValueRPE:
                            AddValue(patAnalyzeCommand, valueId, @"VAL_RPE_RPE_Value", ((Database.Measurement.RpeTestResult)test).getVAL_RPE_RPE());
                            AddValue(patAnalyzeCommand, valueId, @"VAL_RPE_RPE_Limit", ((Database.Measurement.RpeTestResult)test).getVAL_RPE_RPE_Limit());
                            AddValue(patAnalyzeCommand, valueId, @"VAL_RPE_TestMetod", ((Database.Measurement.RpeTestResult)test).getVAL_RPE_TestMetod());
                            AddValue(patAnalyzeCommand, valueId, @"VAL_RPE_In", ((Database.Measurement.RpeTestResult)test).getVAL_RPE_In());
                            AddValue(patAnalyzeCommand, valueId, @"VAL_Verdict", ((int)((Database.Measurement.RpeTestResult)test).getVAL_Verdict()).ToString());
                            AddValue(patAnalyzeCommand, valueId, @"VAL_DateTime", ((Database.Measurement.RpeTestResult)test).getDateTime().ToString(TIME_FORMAT));
                            break;
                        // Visual inspection stores the inspection text under VIS_Values and always
                        // writes "0" for VIS_Image_Contains.
                        case VALUE_TYPES.ValueVisualInspection:
                            AddValue(patAnalyzeCommand, valueId, @"VIS_Values", ((Database.Measurement.VisualTestResult)test).getVisualText());
                            // A fixed "0", not read from the result object.
                            AddValue(patAnalyzeCommand, valueId, @"VIS_Image_Contains", "0");
                            AddValue(patAnalyzeCommand, valueId, @"VAL_Verdict", ((int)((Database.Measurement.VisualTestResult)test).getVAL_Verdict()).ToString());
                            AddValue(patAnalyzeCommand, valueId, @"VAL_DateTime", ((Database.Measurement.VisualTestResult)test).getDateTime().ToString(TIME_FORMAT));
                            break;
                        // Peak-voltage results are read through the U0 getters but stored under
                        // VAL_UP_ keys, and those key names are the ones readers see.
                        case VALUE_TYPES.ValueUP:
                            AddValue(patAnalyzeCommand, valueId, @"VAL_UP_Value", ((Database.Measurement.UpPEAK)test).getVAL_U0_U0());
                            AddValue(patAnalyzeCommand, valueId, @"VAL_UP_Limit", ((Database.Measurement.UpPEAK)test).getVAL_U0_U0_Limit());
                            AddValue(patAnalyzeCommand, valueId, @"VAL_Verdict", ((int)((Database.Measurement.UpPEAK)test).getVAL_Verdict()).ToString());
                            AddValue(patAnalyzeCommand, valueId, @"VAL_DateTime", ((Database.Measurement.UpPEAK)test).getDateTime().ToString(TIME_FORMAT));
                            break;
                        case VALUE_TYPES.ValueUR:
                            AddValue(patAnalyzeCommand, valueId, @"VAL_UR_Value", ((Database.Measurement.UpRMS)test).getVAL_UR_UR());
                            AddValue(patAnalyzeCommand, valueId, @"VAL_UR_Limit", ((Database.Measurement.UpRMS)test).getVAL_UR_UR_Limit());
                            AddValue(patAnalyzeCommand, valueId, @"VAL_Verdict", ((int)((Database.Measurement.UpRMS)test).getVAL_Verdict()).ToString());
                            AddValue(patAnalyzeCommand, valueId, @"VAL_DateTime", ((Database.Measurement.UpRMS)test).getDateTime().ToString(TIME_FORMAT));
                            break;
                        case VALUE_TYPES.TIMER:
                            break;
                        case VALUE_TYPES.PRaSo:
                            break;
                        case VALUE_TYPES.PRG10S_IL:
                            break;
                        case VALUE_TYPES.PRINT:
                            break;
                        // The welder insulation variants RISO_LNW and RISO_PEW write the same key
                        // names as ValueRISO except VAL_RISO_UISO and VAL_RISO_IISO, which they
                        // leave out.
                        case VALUE_TYPES.RISO_LNW:
                            AddValue(patAnalyzeCommand, valueId, @"VAL_RISO_RISO_Value", ((Database.Measurement.RisoLNW)test).getVAL_RISO_RISO());
                            AddValue(patAnalyzeCommand, valueId, @"VAL_RISO_RISO_Limit", ((Database.Measurement.RisoLNW)test).getVAL_RISO_RISO_Limit());
                            AddValue(patAnalyzeCommand, valueId, @"VAL_RISO_Un", ((Database.Measurement.RisoLNW)test).getVAL_RISO_Un());
                            AddValue(patAnalyzeCommand, valueId, @"VAL_Verdict", ((int)((Database.Measurement.RisoLNW)test).getVAL_Verdict()).ToString());
                            AddValue(patAnalyzeCommand, valueId, @"VAL_DateTime", ((Database.Measurement.RisoLNW)test).getDateTime().ToString(TIME_FORMAT));
                            break;
                        case VALUE_TYPES.RISO_PEW:
                            AddValue(patAnalyzeCommand, valueId, @"VAL_RISO_RISO_Value", ((Database.Measurement.RisoPEW)test).getVAL_RISO_RISO());
                            AddValue(patAnalyzeCommand, valueId, @"VAL_RISO_RISO_Limit", ((Database.Measurement.RisoPEW)test).getVAL_RISO_RISO_Limit());
                            AddValue(patAnalyzeCommand, valueId, @"VAL_RISO_Un", ((Database.Measurement.RisoPEW)test).getVAL_RISO_Un());
                            AddValue(patAnalyzeCommand, valueId, @"VAL_Verdict", ((int)((Database.Measurement.RisoPEW)test).getVAL_Verdict()).ToString());
                            AddValue(patAnalyzeCommand, valueId, @"VAL_DateTime", ((Database.Measurement.RisoPEW)test).getDateTime().ToString(TIME_FORMAT));

                            break;
                        // Leakage current stores its value and limit under the keys VAL_IL_IL and
                        // VAL_IL_IL_Limit, without a "_Value" suffix.
                        case VALUE_TYPES.ValueIL:
                            AddValue(patAnalyzeCommand, valueId, @"VAL_IL_IL", ((Database.Measurement.ILTestResult)test).getVAL_IL_IL());
                            AddValue(patAnalyzeCommand, valueId, @"VAL_IL_IL_Limit", ((Database.Measurement.ILTestResult)test).getVAL_IL_IL_Limit());
                            AddValue(patAnalyzeCommand, valueId, @"VAL_Verdict", ((int)((Database.Measurement.ILTestResult)test).getVAL_Verdict()).ToString());
                            AddValue(patAnalyzeCommand, valueId, @"VAL_DateTime", ((Database.Measurement.ILTestResult)test).getDateTime().ToString(TIME_FORMAT));
                            break;
                            case VALUE_TYPES.ValueIP:
                            AddValue(patAnalyzeCommand, valueId, @"VAL_Ip_Ip", ((Database.Measurement.IpTestResult)test).getVAL_Ip_Ip());
                            AddValue(patAnalyzeCommand, valueId, @"VAL_Ip_Ip_Limit", ((Database.Measurement.IpTestResult)test).getVAL_Ip_Ip_Limit());
                            AddValue(patAnalyzeCommand, valueId, @"VAL_Ip_Ip_Frequency", ((Database.Measurement.IpTestResult)test).getVAL_Ip_Ip_Frequency());
                            AddValue(patAnalyzeCommand, valueId, @"VAL_Ip_Ip_Method", ((Database.Measurement.IpTestResult)test).getVAL_Ip_Ip_Method());
                            AddValue(patAnalyzeCommand, valueId, @"VAL_Ip_Ip_S", ((Database.Measurement.IpTestResult)test).getVAL_Ip_Ip_S());
                            AddValue(patAnalyzeCommand, valueId, @"VAL_Verdict", ((int)((Database.Measurement.IpTestResult)test).getVAL_Verdict()).ToString());
                            AddValue(patAnalyzeCommand, valueId, @"VAL_DateTime", ((Database.Measurement.IpTestResult)test).getDateTime().ToString(TIME_FORMAT));
                            break;
                        // Tolerance results, like the other break-only cases, get a Value row but
                        // no detail rows.
                        case VALUE_TYPES.TOLERANCE:
                            break;
                        // SELV/PELV stores one voltage checked against two limits, a lower and an
                        // upper, each under its own key.
                        case VALUE_TYPES.ValuePelVSelV:
                            AddValue(patAnalyzeCommand, valueId, @"VAL_PELV_U", ((Database.Measurement.SELVPELVTestResult)test).getVAL_U_PELV());
                            AddValue(patAnalyzeCommand, valueId, @"VAL_PELV_Lower_Limit", ((Database.Measurement.SELVPELVTestResult)test).getVAL_U_PELV_Limit_DOWN());
                            AddValue(patAnalyzeCommand, valueId, @"VAL_PELV_Upper_Limit", ((Database.Measurement.SELVPELVTestResult)test).getVAL_U_PELV_Limit_UP());
                            AddValue(patAnalyzeCommand, valueId, @"VAL_Verdict", ((int)((Database.Measurement.SELVPELVTestResult)test).getVAL_Verdict()).ToString());
                            AddValue(patAnalyzeCommand, valueId, @"VAL_DateTime", ((Database.Measurement.SELVPELVTestResult)test).getDateTime().ToString(TIME_FORMAT));
                            break;
                        // Measurement types with no case here write no details and raise no error.
                        default:
                            break;
                    }
                }
                catch (Exception ex)
                {
                    // ROLLBACK TO removes the detail rows inserted since the savepoint but keeps
                    // the savepoint, so RELEASE then takes it off the stack. The outer transaction
                    // and the Value row inserted before the savepoint stay intact.
                    savepoint.CommandText = "ROLLBACK TO AddDetails; RELEASE AddDetails";
                    savepoint.ExecuteNonQuery();
                    // The error is logged and not rethrown, so SaveTest's loop continues with the
                    // next result and the test still commits without this result's details.
                    Logger.WriteError(ex, "Brak wyliczenia w enumie, nowa kolumna w bazie", false);
                    return;
                }

                // On success RELEASE merges this result's detail rows into the outer transaction,
                // where they are committed or rolled back together with the Test row.
                savepoint.CommandText = "RELEASE AddDetails";
                savepoint.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Dodaj poszczególny szczegół wartości zmierzonej
        /// </summary>
        /// <param name="patAnalyzeCommand"></param>
        /// <param name="valueId"></param>
        /// <param name="key"></param>
        /// <param name="value"></param>
        private static void AddValue(SQLiteCommand patAnalyzeCommand, int valueId, string key, string value)
        {
            // Text is reset before every insert, since the shared command may have been running a
            // Value insert or an earlier detail.
            patAnalyzeCommand.CommandType = CommandType.Text;

            // Each call adds one row tying a named field to the Value row. The key names written
            // in AddDetails are the names later readers have to look up.
            patAnalyzeCommand.CommandText = "INSERT INTO ValueDetails(ValueId,Key,Value) " +
                                                "VALUES(@param1,@param2,@param3)";
            patAnalyzeCommand.Parameters.AddWithValue("@param1", valueId);
            patAnalyzeCommand.Parameters.AddWithValue("@param2", key);
            patAnalyzeCommand.Parameters.AddWithValue("@param3", value);

            // Runs inside the caller's transaction and, during AddDetails, under its savepoint, so
            // this row only becomes permanent when SaveTest commits.
            patAnalyzeCommand.ExecuteNonQuery();
        }
    }
}
