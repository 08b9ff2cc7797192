/*
 * Copies contact persons, inspectors and PAT meters from a PatPlus settings file into the Person
 * and Meter tables of Configuration.db, then repoints the ids in each given client file at the new
 * rows. All the work runs in the constructor: Init opens the shared SQL connection, ExportTables
 * runs the three exports in a fixed order, and DisposeConnection closes it. Each export attaches
 * the settings file and adds a temporary TEMP_ID column that holds each source Id. It then inserts
 * the rows, attaches each client file in turn to remap ids through TEMP_ID, and finally drops the
 * column and detaches.
 */
using DataTypes;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace MVVM.DataProviders.TelbetorReader.ExportFromPatPlus
{
    public class ExportConfiguration : DatabaseController
    {
        private IEnumerable<string> _clientFilePaths;
        /// <summary>
        /// Connection to Configuration.db shared by every export method; it is open only between
        /// Init and DisposeConnection.
        /// </summary>
        private SQLiteConnection SQL;
        private string _pathToPatPlusSettings;

        /// <summary>
        /// Constructing the object performs the whole export, so the instance is left holding a
        /// disposed connection once this returns.
        /// </summary>
        public ExportConfiguration(IEnumerable<string> _clientFilePaths)
        {
            Init(_clientFilePaths);
            ExportTables();
            DisposeConnection();
        }

        private void Init(IEnumerable<string> _clientFilePath)
        {
            _clientFilePaths = _clientFilePath;
            SQL = EstablishConnectionWithClientFile(Constants.PathToPatAnalyze + "\\Configuration.db");

            _pathToPatPlusSettings = Constants.PathToTempPatPlusFiles + "\\Settings.spps";
        }

        private void ExportTables()
        {
            // Order matters: each step adds TEMP_ID and drops it again before the next step adds
            // it, and SQLite rejects adding a column that already exists.
            ExportContactPersons();
            ExportInspectorsAndProgramUsers();
            ExportMeters();
        }




        private void ExportContactPersons()
        {
            string alias = "attachedSettings";
            string clientAlias = "attachedClient";

            using (var CMD = SQL.CreateCommand())
            {
                ExecuteNonQuery(CMD, "ATTACH  '" + _pathToPatPlusSettings + "' AS " + alias + ";");

                try
                {
                    // TEMP_ID keeps the source Id beside the newly assigned Person Id so client
                    // references can be translated.
                    ExecuteNonQuery(CMD, "ALTER TABLE Person ADD TEMP_ID INTEGER");

                    // Contact persons become Person Type 4 with Status 0 and an empty login and
                    // password.
                    ExecuteNonQuery(CMD, "INSERT OR REPLACE INTO Person (Name ,PhoneNumber ,Status ,Email ,Type ,Login, Password, TEMP_ID) " +
                                                                    "SELECT Name, Telephone ,0 , Email, 4, '' ,'' , Id FROM " + alias + ".ContactPersons");
                    // Every client file is attached under the same alias, so each must be detached
                    // before the next is attached.
                    for (int i = 0; i < _clientFilePaths.Count(); i++)
                    {
                        ExecuteNonQuery(CMD, "ATTACH  '" + _clientFilePaths.ElementAt(i) + "' AS " + clientAlias);
                        // Example: ContactPersons Id 7 inserted as Person Id 15 with TEMP_ID 7
                        // turns a Tree row with ContactPersonId 7 into 15. An id with no matching
                        // TEMP_ID becomes NULL, because the subquery returns no row.
                        ExecuteNonQuery(CMD, "Update " + clientAlias + ".Tree set ContactPersonId  = (Select Id From Person where " + clientAlias + ".Tree.ContactPersonId = TEMP_ID)");

                        ExecuteNonQuery(CMD, "DETACH DATABASE '" + clientAlias + "';");
                    }
              
                    // Once the column is dropped and added again by the next export, rows copied
                    // here carry NULL TEMP_ID, so later remaps cannot match them.
                    ExecuteNonQuery(CMD, "ALTER TABLE Person DROP COLUMN TEMP_ID");

                }
                catch (Exception ex)
                {
                    // Errors are logged, not rethrown; the rest of this export is skipped, but the
                    // settings file is still detached below.
                    Logger.LogError(ex);
                }
                ExecuteNonQuery(CMD, "DETACH DATABASE '" + alias + "';");
            }
        }

        private void ExportInspectorsAndProgramUsers()
        {
            // Must run first because the inserts below copy Login and Password straight from
            // Inspectors, so they pick up the rewritten values.
            ChangeLoginsAndPassowrds();

            string alias = "attachedSettings";
            string clientAlias = "attachedClient";

            using (var CMD = SQL.CreateCommand())
            {
                ExecuteNonQuery(CMD, "ATTACH  '" + _pathToPatPlusSettings + "' AS " + alias + ";");

                try
                {
                    ExecuteNonQuery(CMD, "ALTER TABLE Person ADD TEMP_ID INTEGER");

                    // Inspector Type '0' maps to Person Type 3, '1' to 1 and '2' to 2; rows whose
                    // Login is 'admin' are left out in all three.
                    ExecuteNonQuery(CMD, "INSERT OR REPLACE INTO Person (Name ,PhoneNumber ,Status ,Email ,Type ,Login, Password, TEMP_ID) " +
                                                                        "SELECT Name, 0 ,0 , Email, 3, login ,Password , Id FROM " + alias + ".Inspectors Where Type = '0' And Login != 'admin'");

                    ExecuteNonQuery(CMD, "INSERT OR REPLACE INTO Person (Name ,PhoneNumber ,Status ,Email ,Type ,Login , Password, TEMP_ID) " +
                                                                        "SELECT Name, 0 ,0 , Email, 1, login ,Password , Id FROM " + alias + ".Inspectors Where Type = '1' And  Login != 'admin'  ");

                    ExecuteNonQuery(CMD, "INSERT OR REPLACE INTO Person (Name ,PhoneNumber ,Status ,Email ,Type ,Login , Password, TEMP_ID) " +
                                                                        "SELECT Name, 0  ,0 , Email, 2, login , Password, Id FROM " + alias + ".Inspectors Where Type = '2' And Login != 'admin'");

                    for (int i = 0; i < _clientFilePaths.Count(); i++)
                    {
                        ExecuteNonQuery(CMD, "ATTACH  '" + _clientFilePaths.ElementAt(i) + "' AS " + clientAlias);
                        // Remaps Test.InspectorId through TEMP_ID in the same way as the contact
                        // person step.
                        ExecuteNonQuery(CMD, "Update " + clientAlias + ".Test set InspectorId  = (Select Id From Person where " + clientAlias + ".Test.InspectorId = TEMP_ID)");

                        ExecuteNonQuery(CMD, "DETACH DATABASE '" + clientAlias + "';");
                    }

                    ExecuteNonQuery(CMD, "ALTER TABLE Person DROP COLUMN TEMP_ID");

                }
                catch (Exception ex)
                {
                    Logger.LogError(ex);
                }
                // Runs outside the try so the settings file is detached even after a logged
                // failure.
                CMD.CommandText = "DETACH DATABASE '" + alias + "';";
                CMD.CommandType = CommandType.Text;
                CMD.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Uses its own connection to the settings file, not SQL, and writes into that file. Each
        /// inspector of Type 1 or 2 gets Login replaced by PatPlusCoding.Decode of it, and Password
        /// replaced by HashUtil.GetMd5Hash of the decoded password; Type 0 rows are not touched.
        /// </summary>
        private void ChangeLoginsAndPassowrds()
        {
            var SQLclient = EstablishConnectionWithClientFile(_pathToPatPlusSettings);
            try
            {
                // Each entry holds the SQL text, the @value and the @id. Updates are only queued
                // while reading and run after the reader is disposed, since they reuse CMD.
                // Example: three matching rows give six updates.
                List<string[]> commands = new List<string[]>();

                using (var CMD = SQLclient.CreateCommand())
                {
                    var LoginBuilder = new StringBuilder();
                    var IdBuilder = new StringBuilder();

                    CMD.CommandText = "Select * from Inspectors where Type=1 or Type=2";
                    CMD.CommandType = CommandType.Text;

                    using (var reader = CMD.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            IdBuilder.Append(reader["Id"].ToString());

                            LoginBuilder.Append(reader["Login"].ToString());
                            commands.Add(new[] { "Update Inspectors Set Login = @value Where Id= @id", Helpers.PatPlusCoding.Decode(LoginBuilder.ToString()), IdBuilder.ToString() });
                            LoginBuilder.Clear();

                            using (var md5Hash = MD5.Create())
                            {
                                // A new MD5 instance is created for each row and disposed right
                                // after hashing.
                                LoginBuilder.Append(Helpers.HashUtil.GetMd5Hash(md5Hash, Helpers.PatPlusCoding.Decode(reader["Password"].ToString())));
                            }
                            commands.Add(new[] { "Update Inspectors Set Password = @value Where Id= @id", LoginBuilder.ToString(), IdBuilder.ToString() });
                            LoginBuilder.Clear();
                            IdBuilder.Clear();
                        }
                    }

                    if (commands.Count > 0)
                    {
                        for (int i = 0; i < commands.Count; i++)
                        {
                            // Clearing parameters makes each update bind only its own @value and
                            // @id.
                            CMD.Parameters.Clear();
                            CMD.CommandText = commands[i][0];
                            CMD.CommandType = CommandType.Text;
                            CMD.Parameters.AddWithValue("@value", commands[i][1]);
                            CMD.Parameters.AddWithValue("@id", commands[i][2]);
                            CMD.ExecuteNonQuery();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
            }
            // Reached after a logged exception too, because the catch does not rethrow.
            SQLclient.Close();
            SQLclient.Dispose();
        }

        /// <summary>
        /// Relies on SQL, which the constructor has already disposed by the time it returns.
        /// </summary>
        public void ExportMeters()
        {
            string alias = "attachedSettings";
            string clientAlias = "attachedClient";

            using (var CMD = SQL.CreateCommand())
            {
                ExecuteNonQuery(CMD, "ATTACH  '" + _pathToPatPlusSettings + "' AS " + alias + ";");
                try
                {
                    ExecuteNonQuery(CMD, "ALTER TABLE Meter ADD TEMP_ID INTEGER");

                    // Only meters of Type 'PAT' are copied, and their Type and Status are set to
                    // 0.
                    ExecuteNonQuery(CMD, "INSERT OR REPLACE INTO Meter (SerialNo,Type ,Status , Name, Cycle, TestDate, TEMP_ID) " +
                                                                        "SELECT SerialNo ,0 ,0 , Name, Cycle, TestDate, Id FROM " + alias + ".Meters Where Type = 'PAT'");

                  

                    for (int i = 0; i < _clientFilePaths.Count(); i++)
                    {
                        ExecuteNonQuery(CMD, "ATTACH  '" + _clientFilePaths.ElementAt(i) + "' AS " + clientAlias);
                        // Remaps Test.MeterId in each client file from the settings Meters Id to
                        // the new Meter Id.
                        ExecuteNonQuery(CMD, "Update " + clientAlias + ".Test set MeterId  = (Select Id From Meter where " + clientAlias + ".Test.MeterId = TEMP_ID)");

                        ExecuteNonQuery(CMD, "DETACH DATABASE '" + clientAlias + "';");
                    }

                    ExecuteNonQuery(CMD, "ALTER TABLE Meter DROP COLUMN TEMP_ID");
                }
                catch (Exception ex)
                {
                    Logger.LogError(ex);
                }
                CMD.CommandText = "DETACH DATABASE '" + alias + "';";
                CMD.CommandType = CommandType.Text;
                CMD.ExecuteNonQuery();
            }
        }

        private void DisposeConnection()
        {
            // Called once, after all three exports have finished with the connection.
            SQL.Close();
            SQL.Dispose();
        }
    }
}
