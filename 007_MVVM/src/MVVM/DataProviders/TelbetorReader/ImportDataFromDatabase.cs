/*
 * Copies the meters and inspectors that an imported client database refers to into the
 * application's own settings, then renumbers that client's Test rows to the ids the settings use.
 * The constructor does all the work. It opens a configuration database and a client database in a
 * folder under the system temp path, runs the import, and then disposes both connections. The
 * import first collects the distinct MeterId and InspectorId values in the client's Test table. It
 * looks those ids up in the configuration database's Meter and Person tables, finds or creates
 * matching records through the settings controllers, and rewrites Test from old ids to new ones.
 * Each step logs its exceptions instead of throwing them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Database;
using DataTypes;
using DataTypes.Enums;
using System.Data.SQLite;
using Database.Controllers.Settings;
using Domain.Settings;

namespace MVVM.DataProviders.TelbetorReader
{
    public class ImportDataFromDatabase : DatabaseController
    {
        private string _clientName;
        /// <summary>
        /// Both connections are opened and disposed inside InitImportData, so they are only usable
        /// while AddInspectorMetersToNewDB runs.
        /// </summary>
        private SQLiteConnection _sqlLiteConnectionConfigurator; 
        private SQLiteConnection _sqlLiteConnectionClient;   

        public ImportDataFromDatabase(string clientName, string folderName)
        {
            // The whole import runs during construction, so the instance has no further work after
            // it is built.
            InitImportData(clientName, folderName);
        }

        private void InitImportData(string clientName, string folderName)
        {
            string temp = Path.GetTempPath();
            try
            {
                _clientName = clientName;
                // Any file with the client's name under Constants.PathToPatAnalyzeClients is
                // deleted before the temp copies are read.
                if (File.Exists(Constants.PathToPatAnalyzeClients + @"\" + clientName))
                {
                    File.Delete(Constants.PathToPatAnalyzeClients + @"\" + clientName);
                }
                // Configuration.db in the temp folder supplies the Meter and Person rows that the
                // client's Test ids point to.
                _sqlLiteConnectionConfigurator = EstablishConnectionWithClientFile(Path.Combine(temp,folderName) + @"\" + "Configuration.db");
                _sqlLiteConnectionClient = EstablishConnectionWithClientFile(Path.Combine(temp, folderName, "PatAnalyzeClients")  + @"\" + clientName);
                // This must run between opening and disposing the two connections, because every
                // query below uses the fields directly.
                AddInspectorMetersToNewDB();
                DisposeConnection(_sqlLiteConnectionConfigurator);
                DisposeConnection(_sqlLiteConnectionClient);
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
            }
        }


        private bool AddInspectorMetersToNewDB()
        {
            try
            {
                // metersData and inspectorData hold old id to record; metersIdList and
                // inspectorIdList hold old id to settings id. The two temp lists are used only as
                // sets of ids, so their string values stay empty.
                Dictionary<int, Meter> metersData = new Dictionary<int, Meter>();
                Dictionary<int, string> inspectorData = new Dictionary<int, string>();
                Dictionary<int, string> tempMeterList = new Dictionary<int, string>();
                Dictionary<int, string> tempInspectorList = new Dictionary<int, string>();  
                Dictionary<int, int> metersIdList = new Dictionary<int, int>();
                Dictionary<int, int> inspectorIdList = new Dictionary<int, int>();
                // The trailing space is required because SelectValueFromTables appends "where Id
                // ==" directly to this text.
                string commandTextMeter = "SELECT  Id, SerialNo, Name FROM Meter ";
                string commandTextInspector = "SELECT  Id, Name FROM Person ";
                string commandTextGetMetersFromTest = "SELECT MeterId FROM Test WHERE MeterId IS NOT NULL";
                string commandTextGetInspectorFromTest = "SELECT InspectorId FROM Test WHERE InspectorId IS NOT NULL";
                // UpdateTest takes the column name from the fourth space-separated word of these
                // strings, so their word order and single spacing must stay as they are.
                string commandTextUpdateTest = "Update Test Set MeterId = ";
                string commandTextUpdateTest2 = "Update Test Set InspectorId = ";
                string commandTextWhere = " where InspectorId == ";
                string commandTextWhere2 = " where MeterId == ";

                // The ids actually used in Test are gathered first, so that only referenced meters
                // and inspectors are read from the configuration database and added to the
                // settings.
                SelectValueFromTests(tempMeterList, commandTextGetMetersFromTest, _sqlLiteConnectionClient); 
                SelectValueFromTests(tempInspectorList, commandTextGetInspectorFromTest, _sqlLiteConnectionClient);
                SelectValueFromTables(metersData, commandTextMeter, _sqlLiteConnectionConfigurator, tempMeterList);
                SelectValueFromTables(inspectorData, commandTextInspector, _sqlLiteConnectionConfigurator, tempInspectorList);
                // Meters are matched by SerialNo and inspectors by Name, producing the old-to-new
                // id maps that UpdateTest applies.
                CheckIfMetersExsist(metersData, metersIdList);
                CheckIfInspectorExsist(inspectorData, inspectorIdList);
                UpdateTest(metersIdList, commandTextUpdateTest, commandTextWhere2);
                UpdateTest(inspectorIdList, commandTextUpdateTest2, commandTextWhere);
              
                return true;
            }
            catch(Exception ex)
            {
                Logger.LogError(ex);
                return false;
            }
        }

        private bool SelectValueFromTables(Dictionary<int, string> list, string commandText, SQLiteConnection connection, Dictionary<int,string> compareList)
        {
            try
            {
                // The base query is kept so that each id gets a fresh "where Id ==" clause;
                // commandText is reset after every query.
                string commandTextHelper = commandText;

                foreach (var item in compareList)
                {

                    commandText = commandText + "where Id ==" + item.Key.ToString();
                    int index = 0;
                    using (SQLiteCommand cmd = new SQLiteCommand(commandText, connection))
                    {
                        SQLiteDataReader sql_datareader = cmd.ExecuteReader();
                        while (sql_datareader.Read())
                        {
                            // Keys pass through Convert.ToInt16, so an Id outside the 16-bit
                            // signed range throws. The exception is logged, the method returns
                            // false, and the dictionary keeps the rows added so far.
                            if (sql_datareader.HasRows && !sql_datareader.IsDBNull(index) && !list.ContainsKey(Convert.ToInt16(sql_datareader.GetValue(0))))
                            {
                                list.Add(Convert.ToInt16(sql_datareader.GetValue(0)), sql_datareader.GetValue(1).ToString());
                            }
                        }
                        commandText = commandTextHelper;
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                return false;
            }
        }
        private bool SelectValueFromTables(Dictionary<int, Meter> list, string commandText, SQLiteConnection connection, Dictionary<int, string> compareList)
        {
            try
            {
                string commandTextHelper = commandText;

                foreach (var item in compareList)
                {

                    commandText = commandText + "where Id ==" + item.Key.ToString();
                    using (SQLiteCommand cmd = new SQLiteCommand(commandText, connection))
                    {
                        SQLiteDataReader sql_datareader = cmd.ExecuteReader();
                        while (sql_datareader.Read())
                        {
                            // Column order follows the Meter query: 0 is Id, 1 is SerialNo, 2 is
                            // Name.
                            if (sql_datareader.HasRows && sql_datareader.GetValue(0) != null && !list.ContainsKey(Convert.ToInt16(sql_datareader.GetValue(0))))

                            {
                                Meter meter = new Meter();
                                meter.Name = sql_datareader.GetValue(2).ToString();
                                meter.SerialNo = sql_datareader.GetValue(1).ToString();
                                list.Add(Convert.ToInt16(sql_datareader.GetValue(0)), meter);
                            }
                        }
                        commandText = commandTextHelper;
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                return false;
            }
        }
        private bool SelectValueFromTests(Dictionary<int, string> list, string commandText, SQLiteConnection connection)
        {
            try
            {
                using (SQLiteCommand cmd = new SQLiteCommand(commandText, connection))
                {
                    SQLiteDataReader sql_datareader = cmd.ExecuteReader();
                    while (sql_datareader.Read())
                    {
                        // The ContainsKey check turns the dictionary into a set, so an id used by
                        // many tests is stored once.
                        if (sql_datareader.HasRows && !list.ContainsKey(Convert.ToInt16(sql_datareader.GetValue(0))))

                        {
                            list.Add(Convert.ToInt16(sql_datareader.GetValue(0)), "" );
                        }

                    }
                    return true;

                }
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                return false;
            }
        }

        private bool CheckIfMetersExsist(Dictionary<int, Meter> meters, Dictionary<int, int> newMeters)
        {
            try
            {
                MeterControllers meterList = DatabaseConnection.DbSettings.SettingsControllerManager.MeterControllers;
                List<Meter> allmeters = meterList.GetAllMeters();
                foreach (KeyValuePair<int, Meter> meter in meters)
                {
                    
                   // The first existing meter with the same serial number is reused. The old id is
                   // mapped to it, and nothing is added.
                   Meter m = allmeters.FirstOrDefault(x => x.SerialNo == meter.Value.SerialNo);

                    if (m == null)
                    {
                        Meter newMeter = new Meter
                        {
                            SerialNo = meter.Value.SerialNo,
                            Name = meter.Value.Name,
                        };
                        // The int returned by AddMeter is taken as the new meter's id in the
                        // settings.
                        int x = meterList.AddMeter(newMeter);
                        newMeters.Add(meter.Key, x);
                    }
                    else
                    {
                        newMeters.Add(meter.Key ,m.Id);
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                return false;
            }
        }

        private bool CheckIfInspectorExsist(Dictionary<int, string> inspectors, Dictionary<int, int> newInspector)
        {
            try
            {
                PersonControllers personList = DatabaseConnection.DbSettings.SettingsControllerManager.PersonControllers;
                List<Person> persons = personList.GetAllPersons(PERSON_TYPES.Inspector);
                foreach (KeyValuePair<int, string> insp in inspectors)
                {

                    // Only persons of the Inspector type are searched, and the name has to match
                    // exactly.
                    Person p = persons.FirstOrDefault(x => x.Name == insp.Value);

                    if (p == null)
                    {
                        Person person = new Person
                        {
                            Name = insp.Value,
                            Type = (int)PERSON_TYPES.Inspector,
                        };
                        // As with meters, the value returned by AddPerson becomes the mapped id.
                        int x = personList.AddPerson(person);
                        newInspector.Add(insp.Key, x);
                    }
                    else
                    {
                        newInspector.Add(insp.Key, p.Id);
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                return false;
            }
        }

        private bool UpdateTest(Dictionary<int, int> updateList, string commandUpdate, string commandWhere)
        {
            try
            {
                using (SQLiteCommand cmd = new SQLiteCommand(_sqlLiteConnectionClient))
                {
                    foreach (KeyValuePair<int, int> item in updateList)
                    {
                        // New ids are written negated so that a row already remapped cannot match
                        // a later old id. For the map {1→2, 2→5}, rows with 1 become -2 and rows
                        // with 2 become -5. Writing 2 directly would let the second update turn
                        // those rows into 5.
                        cmd.CommandText = commandUpdate + (-item.Value).ToString() + commandWhere + item.Key.ToString();
                        cmd.ExecuteNonQuery();

                    }
                    // For "Update Test Set MeterId = ", the split gives
                    // ["Update","Test","Set","MeterId","=",""], so index 3 is "MeterId".
                    var column = commandUpdate.Split(' ')[3];
                    // This flips every negative value back, for example "Update Test Set MeterId =
                    // -MeterId where MeterId < 0". It assumes that Test held no negative ids
                    // before the import.
                    cmd.CommandText = commandUpdate + "-" + column + " where " + column + " < 0";
                    cmd.ExecuteNonQuery();
                    return true;
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                return false;
            }
        }
    }
}
