/*
 * Copies the client and device tree from the application's PAT database into a newly created
 * SQLite client file, together with its configuration rows. ExportClient drives the whole run. It
 * removes any existing file at the path and opens the connection held in _sqlConnection. It then
 * creates the Tree, Tests and Config tables, fills Tree inside one transaction, fills Config, and
 * disposes the connection. Tree rows come from GetTreeValue and each node's detail rows from
 * GetTreeDetailsValues, each read through its own short-lived PAT database connection, and
 * GetValueTreeDetails maps detail keys onto fixed TRE_Value columns. Apart from a target file that
 * cannot be deleted, only a failure while filling Tree makes the export return false; errors in
 * table creation or config writing are logged and otherwise ignored.
 */
namespace MVVM.DataProviders.TelbetorReader
{
    using Database;
    using DataTypes;
    using DataTypes.Enums;
    using Domain.Client;
    using Domain.Settings;
    using Helpers;
    using Helpers.ExtensionMethod;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SQLite;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using MVVM.Validations;

    /// <summary>
    /// Relies on the base class for EstablishConnectionWithClientFile,
    /// EstablishConnectionWithPATDBFile and DisposeConnection, which every step below uses to reach
    /// the two databases.
    /// </summary>
    public  class ExportDataFromDatabaseToClient : DatabaseController
    {
        /// <summary>
        /// Connection to the client file being written; opened in ExportClient and used by the
        /// Create and Insert methods, so those must run only between its opening and the
        /// DisposeConnection call.
        /// </summary>
        private SQLiteConnection _sqlConnection;
        /// <summary>
        /// Holds whichever PAT database connection a read method is using; each read method
        /// replaces it and disposes it inside its own using block, so it carries no state between
        /// calls.
        /// </summary>
        private SQLiteConnection _sqlitePatDbConnection;
        /// <summary>
        /// Starts true and is cleared when deleting an existing target file throws; ExportClient
        /// then creates nothing and returns false.
        /// </summary>
        private bool canCreate = true;
        /// <summary>
        /// Reset before the tree copy and set only by its catch block; ExportClient returns its
        /// negation.
        /// </summary>
        private bool treeInsertFailed;
        /// <summary>
        /// Used only by the lenient branch of the auto test method check.
        /// </summary>
        private readonly DeviceFieldValidation deviceFieldValidation = new DeviceFieldValidation();
        //constructor
        public ExportDataFromDatabaseToClient()
        {
        }

        /// <summary>
        /// Chooses how the auto test method value is screened: true accepts only three-character
        /// integers, false uses the bracket and DeviceFieldValidation checks. It is read once per
        /// device row, so set it before calling ExportClient.
        /// </summary>
        public bool strictAutoprocedureValidation = false;

        /// <summary>
        /// Builds the client file at path and returns true when the tree copy succeeded. The order
        /// matters: the tables must exist before the inserts, and the connection is disposed only
        /// after config is written. Example: if File.Delete throws on an existing file, the error
        /// is logged and false is returned without creating any tables.
        /// </summary>
        public bool ExportClient(string path)
        {
            //delete client file if exist
            try
            {
                // An existing file is removed so the CREATE TABLE statements run against an empty
                // database.
                if (File.Exists(path))
                    File.Delete(path);
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                canCreate = false;
            }
            if (canCreate)
            {
                //create database 
                Cursor.Current = Cursors.WaitCursor;
                // Every following create and insert step writes through the connection opened
                // here.
                _sqlConnection = EstablishConnectionWithClientFile(path);
                CreateTreeTable();
                CreateTestTable();
                CreateConfigTable();
                var watch = System.Diagnostics.Stopwatch.StartNew();
                // Cleared before the copy so that only this run's tree insert decides the return
                // value.
                treeInsertFailed = false;
                InsertDataToTableTree();
                watch.Stop();
                var elapsedMs = watch.ElapsedMilliseconds;
                //insert config
                InsertDataToTableConfig();
                DisposeConnection(_sqlConnection);
                Cursor.Current = Cursors.Default;
                return !treeInsertFailed;
            }
            return false;
        }
        /// <summary>
        /// Creates the 25-column Tree table; the insert later fills every column except
        /// TRE_XMLData. Any error is logged and swallowed, so the inserts that follow may then
        /// fail.
        /// </summary>
        private void CreateTreeTable()
        {
            try
            {
                using (var query = new SQLiteCommand(
                    "CREATE TABLE `Tree` (TREk_1_ID INTEGER PRIMARY KEY,TRE_ParentID INTEGER,TRE_ShortName TEXT,TRE_ElementType INT,TRE_Index INT,TRE_Name TEXT,TRE_State INT,TRE_Value1 TEXT,TRE_Value2 TEXT,TRE_Value3 TEXT,TRE_Value4 TEXT,TRE_Value5 TEXT,TRE_Value6 TEXT,TRE_Value7 TEXT,TRE_Value8 TEXT,TRE_Value9 TEXT,TRE_Value10 TEXT,TRE_Value11 TEXT,TRE_Value12 DateTime,TRE_Value13 TEXT,TRE_Value14 TEXT,TRE_Value15 TEXT,TRE_Value16 TEXT,TRE_Value17 TEXT,TRE_XMLData TEXT)",
                    _sqlConnection))
                {
                    query.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                Cursor.Current = Cursors.Default;
                Logger.LogError(ex);
            }
        }
        /// <summary>
        /// Creates the Tests table; nothing in this class writes to it, so the client file carries
        /// it empty. Errors are logged and swallowed.
        /// </summary>
        private void CreateTestTable()
        {
            try
            {
                using (var query =
                    new SQLiteCommand(
                        "CREATE TABLE `Tests` (TESk_1_ID INTEGER PRIMARY KEY,TRE_ID INTEGER,TES_DateTime DateTime,TES_Evaluate INT DEFAULT 0,TES_Meter TEXT,TES_Inspector TEXT,TES_Description TEXT,TES_Method TEXT,TES_NetType TEXT,TES_TestList TEXT)",
                        _sqlConnection))
                {
                    query.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                Cursor.Current = Cursors.Default;
                Logger.LogError(ex);
            }
        }

        /// <summary>
        /// Creates the key/value Config table that InsertDataToTableConfig fills. Errors are logged
        /// and swallowed.
        /// </summary>
        private void CreateConfigTable()
        {
            try
            {
                using (var query =
                    new SQLiteCommand(
                        "CREATE TABLE `Config` (CONk_1_ID INTEGER PRIMARY KEY,CON_Key TEXT,CON_Value TEXT)",
                        _sqlConnection))
                {
                    query.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                Cursor.Current = Cursors.Default;
                Logger.LogError(ex);
            }
        }
        /// <summary>
        /// Copies every PAT database tree node into Tree, one parameterised INSERT per node, inside
        /// one transaction on the client connection. For each node it loads the node's detail rows
        /// and picks values by key. Device nodes fill TRE_Value1 to TRE_Value17 from device
        /// details. All other nodes fill Value1 to Value6 from client details and leave the rest
        /// empty. Any exception skips the commit, sets treeInsertFailed and is logged.
        /// </summary>
        private void InsertDataToTableTree()
        {
            try
            {
                using (var db = new DatabaseConnection())
                {
                    var clientControllerManager = db.DbClient.ClientControllerManager;

                    // All source nodes are read into a list first, and GetTreeValue closes its PAT
                    // connection before the client transaction starts.
                    var sourceTree = GetTreeValue().ToList();

                    // One transaction keeps each insert from committing on its own; it is
                    // committed only after the last row.
                    var transaction = _sqlConnection.BeginTransaction();
                    for (int i = 0; i < sourceTree.Count; i++)
                    {
                        var id = sourceTree[i].Id;
                        // Opens a fresh PAT database connection for each node, so one connection
                        // is opened per tree row.
                        var sourceTreeDetails = GetTreeDetailsValues(id).ToList();

                        using (var query = new SQLiteCommand(_sqlConnection))
                        {
                            query.CommandText +=
                                @"INSERT INTO Tree (TREk_1_ID,TRE_ParentID, TRE_ShortName,TRE_ElementType,TRE_Index,TRE_Name,TRE_State,TRE_Value1,TRE_Value2,TRE_Value3,TRE_Value4,TRE_Value5,TRE_Value6,TRE_Value7,TRE_Value8,TRE_Value9,TRE_Value10,TRE_Value11,TRE_Value12,TRE_Value13,TRE_Value14,TRE_Value15,TRE_Value16,TRE_Value17)VALUES(@id, @parentId,@shortName,@typ,@treeIndex,@name,@state,@value1,@value2,@value3,@value4,@value5,@value6,@value7,@value8,@value9,@value10,@value11,@value12,@value13,@value14,@value15,@value16,@value17)";
                            query.Parameters.Add(new SQLiteParameter("@id", sourceTree[i].Id));
                            // Nodes without a parent are stored with parent -1 instead of NULL.
                            query.Parameters.Add(new SQLiteParameter("@parentId", sourceTree[i].ParentId == null ? -1 : sourceTree[i].ParentId));
                            query.Parameters.Add(new SQLiteParameter("@shortName", sourceTree[i].ShortName));
                            // TRE_ElementType stores the raw type number, which also chooses the
                            // device or non-device branch below.
                            query.Parameters.Add(new SQLiteParameter("@typ", sourceTree[i].Type));
                            query.Parameters.Add(new SQLiteParameter("@treeIndex", sourceTree[i].TreeIndex));
                            query.Parameters.Add(new SQLiteParameter("@name", sourceTree[i].Name));
                            query.Parameters.Add(new SQLiteParameter("@state", sourceTree[i].State));
                            // Requested for every node type. For non-device nodes
                            // GetValueTreeDetails reads the same number as a client detail key, so
                            // the key name it looks up is not Factory.
                            query.Parameters.Add(new SQLiteParameter("@value1", GetValueTreeDetails((int)TREE_DETAILS_DEVICE_TYPES.Factory,
                                sourceTreeDetails, (TREE_TYPES)sourceTree[i].Type)));
                            if (sourceTree[i].Type == (int)TREE_TYPES.Device)
                            {
                                query.Parameters.Add(new SQLiteParameter("@value2", GetValueTreeDetails((int)TREE_DETAILS_DEVICE_TYPES.Manufacturer,
                                    sourceTreeDetails, (TREE_TYPES)sourceTree[i].Type)));
                                query.Parameters.Add(new SQLiteParameter("@value3", GetValueTreeDetails((int)TREE_DETAILS_DEVICE_TYPES.Model, sourceTreeDetails,
                                    (TREE_TYPES)sourceTree[i].Type)));
                                query.Parameters.Add(new SQLiteParameter("@value4", GetValueTreeDetails((int)TREE_DETAILS_DEVICE_TYPES.SerialNumber,
                                    sourceTreeDetails, (TREE_TYPES)sourceTree[i].Type)));
                                query.Parameters.Add(new SQLiteParameter("@value5", GetValueTreeDetails((int)TREE_DETAILS_DEVICE_TYPES.InventoryCode, sourceTreeDetails, (TREE_TYPES)sourceTree[i].Type)));
                                // Normalises the device class to a digit using ordinal comparison.
                                // Roman or Arabic 1 to 3 map to "1" to "3", and anything else,
                                // including an empty value or lowercase "ii", becomes "0".
                                // Example: "III" is stored as "3" in TRE_Value6, while TRE_Value14
                                // keeps the raw "III".
                                var regulationView = GetValueTreeDetails((int)TREE_DETAILS_DEVICE_TYPES.DeviceClass, sourceTreeDetails, (TREE_TYPES)sourceTree[i].Type);
                                if ("I" == regulationView || "1" == regulationView)
                                    regulationView = "1";
                                else if ("II" == regulationView || "2" == regulationView)
                                    regulationView = "2";
                                else if ("III" == regulationView || "3" == regulationView)
                                    regulationView = "3";
                                else
                                    regulationView = "0";
                                query.Parameters.Add(new SQLiteParameter("@value6", regulationView));
                                query.Parameters.Add(new SQLiteParameter("@value7", GetValueTreeDetails((int)TREE_DETAILS_DEVICE_TYPES.JustRegulationView,
                                    sourceTreeDetails, (TREE_TYPES)sourceTree[i].Type)));
                                query.Parameters.Add(new SQLiteParameter("@value8", GetValueTreeDetails((int)TREE_DETAILS_DEVICE_TYPES.Instruction, sourceTreeDetails, (TREE_TYPES)sourceTree[i].Type)));
                                query.Parameters.Add(new SQLiteParameter("@value9", GetValueTreeDetails((int)TREE_DETAILS_DEVICE_TYPES.Warranty,
                                    sourceTreeDetails, (TREE_TYPES)sourceTree[i].Type)));
                                query.Parameters.Add(new SQLiteParameter("@value10", GetValueTreeDetails((int)TREE_DETAILS_DEVICE_TYPES.SupplyDate,
                                    sourceTreeDetails, (TREE_TYPES)sourceTree[i].Type)));
                                query.Parameters.Add(new SQLiteParameter("@value11", GetValueTreeDetails((int)TREE_DETAILS_DEVICE_TYPES.ProductionPlace,
                                    sourceTreeDetails, (TREE_TYPES)sourceTree[i].Type)));

                                // Accepts the last test date in Constants.DateFormat or the
                                // invariant sortable pattern. A parsed date is rewritten in the
                                // sortable "s" form; an empty or unparseable value stores NULL in
                                // the DateTime column.
                                var hasDate = DateTime.TryParseExact(
                                    GetValueTreeDetails((int)TREE_DETAILS_DEVICE_TYPES.LastTestDate, sourceTreeDetails, (TREE_TYPES)sourceTree[i].Type),
                                    new[] { Constants.DateFormat, CultureInfo.InvariantCulture.DateTimeFormat.SortableDateTimePattern }, CultureInfo.InvariantCulture,
                                    DateTimeStyles.None, out DateTime date);
                                query.Parameters.Add(new SQLiteParameter("@value12",hasDate? date.ToString("s"):null));

                                query.Parameters.Add(new SQLiteParameter("@value13", GetValueTreeDetails((int)TREE_DETAILS_DEVICE_TYPES.LastTestWho,
                                    sourceTreeDetails, (TREE_TYPES)sourceTree[i].Type)));
                                query.Parameters.Add(new SQLiteParameter("@value14", GetValueTreeDetails((int)TREE_DETAILS_DEVICE_TYPES.DeviceClass,
                                    sourceTreeDetails, (TREE_TYPES)sourceTree[i].Type)));
                                query.Parameters.Add(new SQLiteParameter("@value15", GetValueTreeDetails((int)TREE_DETAILS_DEVICE_TYPES.CurrentMain,
                                    sourceTreeDetails, (TREE_TYPES)sourceTree[i].Type)));
                                query.Parameters.Add(new SQLiteParameter("@value16", GetValueTreeDetails((int)TREE_DETAILS_DEVICE_TYPES.CurrentLoad,
                                    sourceTreeDetails, (TREE_TYPES)sourceTree[i].Type)));
                                // GetValueTreeDetails returns an empty string rather than null for
                                // a missing key, so the length and prefix checks below always have
                                // a string to work on.
                                string autoprocedure = GetValueTreeDetails((int)TREE_DETAILS_DEVICE_TYPES.AutoTestMethod,
                                    sourceTreeDetails, (TREE_TYPES)sourceTree[i].Type);

                                //validation
                                if (strictAutoprocedureValidation)
                                {
                                    // Strict mode keeps only three-character strings that parse as
                                    // Int32. Example: "123" is kept, while "12" and "1a3" are
                                    // cleared; "-12" also passes because TryParse accepts a sign.
                                    if (autoprocedure.Length != 3 || !Int32.TryParse(autoprocedure, out var zero))
                                        autoprocedure = "";                                    
                                }
                                else
                                {
                                    // Lenient mode clears values starting with "[" and values for
                                    // which ExamineAutoTestMethod returns true; every other value
                                    // passes unchanged.
                                    if (autoprocedure.StartsWith("["))
                                        autoprocedure = "";
                                    else if (deviceFieldValidation.ExamineAutoTestMethod(autoprocedure))
                                        autoprocedure = "";

                                }

                                query.Parameters.Add(new SQLiteParameter("@value17",  autoprocedure));
                            }
                            else
                            {
                                // Client and other non-device nodes take address, phone, fax and
                                // city from client detail keys.
                                query.Parameters.Add(new SQLiteParameter("@value2", GetValueTreeDetails((int)TREE_DETAILS_CLIENT_TYPES.Address,
                                    sourceTreeDetails, (TREE_TYPES)sourceTree[i].Type)));
                                query.Parameters.Add(new SQLiteParameter("@value3", GetValueTreeDetails((int)TREE_DETAILS_CLIENT_TYPES.PhoneNumber,
                                    sourceTreeDetails, (TREE_TYPES)sourceTree[i].Type)));
                                query.Parameters.Add(new SQLiteParameter("@value4", GetValueTreeDetails((int)TREE_DETAILS_CLIENT_TYPES.Fax,
                                    sourceTreeDetails, (TREE_TYPES)sourceTree[i].Type)));
                                query.Parameters.Add(new SQLiteParameter("@value5",  GetValueTreeDetails((int)TREE_DETAILS_CLIENT_TYPES.City,
                                    sourceTreeDetails, (TREE_TYPES)sourceTree[i].Type)));
                                string test = GetValueTreeDetails((int)TREE_DETAILS_CLIENT_TYPES.PlaceOfTest,
                                    sourceTreeDetails, (TREE_TYPES)sourceTree[i].Type);
                                // The place of test detail holds a person id. A numeric value is
                                // resolved to that inspector's name; a non-numeric value, or an id
                                // for which no inspector is returned, gives an empty string.
                                if (int.TryParse(test, out int serviceTmpId))
                                {
                                    var service = DatabaseConnection.DbSettings.SettingsControllerManager.PersonControllers.GetPersonById(serviceTmpId,
                                        PERSON_TYPES.Inspector);
                                    query.Parameters.Add(new SQLiteParameter("@value6", service != null ? service.Name : string.Empty));
                                }
                                else
                                    query.Parameters.Add(new SQLiteParameter("@value6", string.Empty));
                                // The unused columns get empty strings so every named parameter in
                                // the INSERT has a value. TRE_Value12 receives an empty string
                                // here, not NULL as in the device branch.
                                query.Parameters.Add(new SQLiteParameter("@value7", string.Empty));
                                query.Parameters.Add(new SQLiteParameter("@value8", string.Empty));
                                query.Parameters.Add(new SQLiteParameter("@value9", string.Empty));
                                query.Parameters.Add(new SQLiteParameter("@value10", string.Empty));
                                query.Parameters.Add(new SQLiteParameter("@value11", string.Empty));
                                query.Parameters.Add(new SQLiteParameter("@value12", string.Empty));
                                query.Parameters.Add(new SQLiteParameter("@value13", string.Empty));
                                query.Parameters.Add(new SQLiteParameter("@value14", string.Empty));
                                query.Parameters.Add(new SQLiteParameter("@value15", string.Empty));
                                query.Parameters.Add(new SQLiteParameter("@value16", string.Empty));
                                query.Parameters.Add(new SQLiteParameter("@value17", string.Empty));
                            }
                            // Attaching the transaction ties this insert to the single commit
                            // after the loop.
                            query.Transaction = transaction;
                            query.ExecuteNonQuery();
                        }
                    }
                    transaction.Commit();

                }
            }
            catch (Exception e)
            {
                Cursor.Current = Cursors.Default;
                // When any row fails, the commit above is never reached, and this flag makes
                // ExportClient return false.
                treeInsertFailed = true;

                Logger.LogError(e);
            }
        }

      
        /// <summary>
        /// Loads all columns of one node's detail rows into a DataTable through a data adapter,
        /// using its own PAT database connection. The id is an int, so the concatenated SQL
        /// contains only a number.
        /// </summary>
        private DataTable GetTreeDetailsFromDb(int id)
        {
            var dt = new DataTable();

            var sqlQuery = @"select * from TreeDetails Where TreeId = " + id;

            using (_sqlConnection = EstablishConnectionWithPATDBFile())
            using (var cmd = new SQLiteCommand(sqlQuery, _sqlConnection))
            {
                var da = new SQLiteDataAdapter(cmd);
                da.Fill(dt);
            }

            return dt;
        }

        /// <summary>
        /// Reads every row of the PAT database TREE table into Tree objects, in the order the
        /// reader returns them. ParentId and TreeIndex go through their string form into nullable
        /// ints, so a missing parent can be told apart from a real id. Id, Type and State are
        /// converted directly, and Convert.ToInt32 throws on a NULL in those columns.
        /// </summary>
        public List<Tree> GetTreeValue()
        {
            var sourceTreeList = new List<Tree>();
            using (_sqlitePatDbConnection = EstablishConnectionWithPATDBFile())
            using (var command = _sqlitePatDbConnection.CreateCommand())
            {
                command.CommandText = "SELECT Id, ParentId, Type, Name, ShortName, TreeIndex, State FROM TREE";
                var reader = command.ExecuteReader();
                while (reader.Read())
                {
                    var tree = new Tree
                    {
                        Id = Convert.ToInt32(reader["Id"]),
                        ParentId = reader["ParentId"].ToString().GetValueOrNull<int>(),
                        Type = Convert.ToInt32(reader["Type"]),
                        Name = reader["Name"].ToString(),
                        ShortName = reader["ShortName"].ToString(),
                        TreeIndex = reader["TreeIndex"].ToString().GetValueOrNull<int>(),
                        State = Convert.ToInt32(reader["State"])
                    };
                    sourceTreeList.Add(tree);
                }
            }
            return sourceTreeList;
        }
        /// <summary>
        /// Returns the key/value detail rows of one tree node, with the integer id formatted
        /// straight into the SQL text. A node with no details gives an empty list, which makes
        /// every GetValueTreeDetails lookup return an empty string.
        /// </summary>
        public List<TreeDetails> GetTreeDetailsValues(int treeId)
        {
            var DetailsValuesList = new List<TreeDetails>();

            using (_sqlitePatDbConnection = EstablishConnectionWithPATDBFile())
            using (var command = _sqlitePatDbConnection.CreateCommand())
            {
                command.CommandText = $"SELECT Id, TreeId, Key, Value FROM TreeDetails WHERE TreeId = {treeId}";
                var reader = command.ExecuteReader();
                while (reader.Read())
                {
                    var treeDetails = new TreeDetails
                    {
                        Id = Convert.ToInt32(reader["Id"]),
                        TreeId = Convert.ToInt32(reader["TreeId"]),
                        Key = reader["Key"].ToString(),
                        Value = reader["Value"].ToString()
                    };
                    DetailsValuesList.Add(treeDetails);
                }
            }
            return DetailsValuesList;
        }

        private SQLiteConnection CreatePATDBConnection()
        {
            using (_sqlitePatDbConnection = EstablishConnectionWithPATDBFile())
                return _sqlitePatDbConnection;
        }

        /// <summary>
        /// Returns the name of the tree node with id 1. If the lookup or the property access
        /// throws, the exception is logged and an empty string is returned.
        /// </summary>
        public string GetName()
        {
            string name = String.Empty;
            try
            {
                using (var db = new DatabaseConnection())
                {
                    name = db.DbClient.ClientControllerManager.TreeControllers.GetTreeById(1).Name;
                }
            }
            catch (Exception ex)
            {
                Cursor.Current = Cursors.Default;
                Logger.LogError(ex);
            }
            return name;
        }
        /// <summary>
        /// Same as GetName, but for the short name of node 1.
        /// </summary>
        public string GetShortName()
        {
            string shortName = String.Empty;
            try
            {
                using (var db = new DatabaseConnection())
                {
                    shortName =
                        db.DbClient.ClientControllerManager.TreeControllers.GetTreeById(1)
                            .ShortName;
                }
            }
            catch (Exception ex)
            {
                Cursor.Current = Cursors.Default;
                Logger.LogError(ex);
            }
            return shortName;
        }
        /// <summary>
        /// Writes the Config table from the source configuration rows, outside any transaction, so
        /// each insert commits on its own. With no source rows it writes two defaults: FileVersion
        /// "2" with id 1 and FileModel "PAT-8xx" with id 2. Otherwise it copies each row's Id,
        /// TypeOfSettings and ValueOfSettings.
        /// </summary>
        private void InsertDataToTableConfig()
        {
            try
            {
                using (var db = new DatabaseConnection())
                {
                    var config = db.DbClient.ClientControllerManager.ConfigControllers.GetConfig().ToArray();
                    if (config.Length == 0)
                    {
                        using (var query = new SQLiteCommand(_sqlConnection))
                        {
                            query.CommandText = "INSERT INTO Config (CONk_1_ID,CON_Key,CON_Value) VALUES (@id,@key,@value)";
                            query.Parameters.Add(new SQLiteParameter("@id", 1));
                            query.Parameters.Add(new SQLiteParameter("@key", "FileVersion"));
                            query.Parameters.Add(new SQLiteParameter("@value", "2"));
                            query.ExecuteNonQuery();

                            query.CommandText = "INSERT INTO Config (CONk_1_ID,CON_Key,CON_Value) VALUES (@id,@key,@value)";
                            query.Parameters.Add(new SQLiteParameter("@id", 2));
                            query.Parameters.Add(new SQLiteParameter("@key", "FileModel"));
                            query.Parameters.Add(new SQLiteParameter("@value", "PAT-8xx"));
                            query.ExecuteNonQuery();
                        }
                        GC.Collect();
                        GC.WaitForPendingFinalizers();
                    }
                    else
                    {
                        // Source ids are copied as they are. A duplicate id breaks the primary key
                        // on CONk_1_ID, which ends the loop through the catch block and leaves the
                        // earlier rows written.
                        for (int i = 0; i < config.Length; i++)
                        {
                            using (var query = new SQLiteCommand(_sqlConnection))
                            {
                                query.CommandText = "INSERT INTO Config (CONk_1_ID,CON_Key,CON_Value) VALUES (@id,@key,@value)";
                                query.Parameters.Add(new SQLiteParameter("@id", config[i].Id));
                                query.Parameters.Add(new SQLiteParameter("@key", config[i].TypeOfSettings));
                                query.Parameters.Add(new SQLiteParameter("@value", config[i].ValueOfSettings));
                                query.ExecuteNonQuery();
                            }
                            GC.Collect();
                            GC.WaitForPendingFinalizers();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Cursor.Current = Cursors.Default;
                Logger.LogError(ex);
            }
        }

        /// <summary>
        /// Looks up one detail value by key name. The number is cast to the device-detail enum for
        /// device nodes and to the client-detail enum for every other type, and the member's name
        /// is compared with TreeDetails.Key. A number with no member in that enum prints as digits
        /// and matches no key, so it yields an empty string, as does any absent key. Example: for a
        /// device node, the DeviceClass number finds the detail whose Key is "DeviceClass".
        /// </summary>
        private string GetValueTreeDetails(int enumValue, List<TreeDetails> treeDetails, TREE_TYPES type)
        {
            TreeDetails tree = null;
            if (type == TREE_TYPES.Device)
            {
                TREE_DETAILS_DEVICE_TYPES enumName = (TREE_DETAILS_DEVICE_TYPES)enumValue;
                tree = treeDetails.AsParallel().Where(x => x.Key == enumName.ToString()).FirstOrDefault();
            }
            else if (type == TREE_TYPES.Client)
            {
                TREE_DETAILS_CLIENT_TYPES enumName = (TREE_DETAILS_CLIENT_TYPES)enumValue;
                tree = treeDetails.AsParallel().Where(x => x.Key == enumName.ToString()).FirstOrDefault();
            }
            else
            {
                TREE_DETAILS_CLIENT_TYPES enumName = (TREE_DETAILS_CLIENT_TYPES)enumValue;
                tree = treeDetails.AsParallel().Where(x => x.Key == enumName.ToString()).FirstOrDefault();
            }

            if (tree == null)
                return string.Empty;
            return tree.Value;
        }
    }
}
