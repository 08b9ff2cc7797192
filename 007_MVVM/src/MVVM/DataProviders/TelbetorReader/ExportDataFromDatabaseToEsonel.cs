/*
 * Copies a tree of nodes and their key/value details from a source SQLite file, read through
 * EstablishConnectionWithPATDBFile, into a target SQLite file whose rows are keyed by GUID strings
 * across tree_objects, folders, folder_details and folder_attributes. Export drives the work. It
 * optionally deletes the target, opens it into _sqlConnection, and creates the four tables if they
 * are missing. InsertDataToTableTree then reads the whole tree, assigns GUIDs and ancestor paths
 * in one pass, and writes every node in a second pass. A root whose short name already exists in
 * the target either gets a numeric suffix or, in overwrite mode for client roots, has its existing
 * subtree deleted first. Errors are logged and surface as a false return rather than an exception.
 */
using Database;
using DataTypes;
using DataTypes.Enums;
using Domain.Client;
using Domain.Settings;
using Helpers.ExtensionMethod;
using LangDictionary.Properties;
using MVVM.WindowService;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace MVVM.DataProviders.TelbetorReader
{
    /// <summary>
    /// Uses two connections. _sqlConnection points at the target file being written, and
    /// _sqlitePatDbConnection points at the source file, which each read method reopens on every
    /// call.
    /// </summary>
    public class ExportDataFromDatabaseToEsonel : DatabaseController
    {
        /// <summary>
        /// Target connection. Export assigns it before CreateTreeTable and InsertDataToTableTree
        /// run, because both read this field, and disposes it once the insert has finished.
        /// </summary>
        private SQLiteConnection _sqlConnection;
        /// <summary>
        /// Source connection. GetTreeValue and GetTreeDetailsValues each store a fresh connection
        /// here and dispose it when their using block ends, so between calls the field holds a
        /// disposed connection.
        /// </summary>
        private SQLiteConnection _sqlitePatDbConnection;

        //                     key,   (attribute enum,   attributeName,   priority, inputtype, minlength, maxlength, inputProps(used if inputtype is combobox))
        private static Dictionary<string, (int, string, int, int, double?, double?, string)> predefinedAttributes = new Dictionary<string, (int, string, int, int, double?, double?, string)>
        {
            {"securityClass", ((int)TREE_DETAILS_DEVICE_TYPES.DeviceClass, "Safety class", 0, 0, null, null, "I,II,III")},
            {"nominalCurrent", ((int)TREE_DETAILS_DEVICE_TYPES.NominalI, "Nominal current [A]", 1, 1, 0, 999999.99, "2")},
            {"nominalVoltage", ((int)TREE_DETAILS_DEVICE_TYPES.NominalV, "Nominal voltage [V]", 1, 0, null , null , "UnCustom,None,Un10V,Un50V,Un100V,Un250V,Un500V,Un1000V,Un1500V,Un2000V,Un2500V")},
            {"nominalPower", ((int)TREE_DETAILS_DEVICE_TYPES.NominalP, "Nominal Power [W]", 1, 1, 0, 999999.99, "2")},
            {"producer", ((int)TREE_DETAILS_DEVICE_TYPES.Manufacturer, "Manufacturer", 1, 2, 0, 250, null)},
            {"serialNumber", ((int)TREE_DETAILS_DEVICE_TYPES.SerialNumber, "Serial number", 1, 2, 0, 250, null)},
            {"yearOfProduction", ((int)TREE_DETAILS_DEVICE_TYPES.MadeYear, "Year of manufacture", 1, 1, 1111,9999, "0")},
            {"model", ((int)TREE_DETAILS_DEVICE_TYPES.Model, "Model", 1, 2, 0,250, null)}
        };

        /// <summary>
        /// Returns the result of InsertDataToTableTree, or false when the old file could not be
        /// deleted. Errors from CreateTreeTable are logged but do not stop the insert from being
        /// attempted.
        /// </summary>
        public bool Export(string path, bool exportToExistingFile, bool overwrite)
        {
            // For a new export the existing file is removed, so the tables start empty. When
            // exportToExistingFile is true the file is kept, CREATE TABLE IF NOT EXISTS leaves its
            // rows in place, and the duplicate short-name handling in InsertDataToTableTree
            // applies to them.
            if (!exportToExistingFile)
            {
                try
                {
                    if (File.Exists(path))
                    {
                        File.Delete(path);
                    }
                }
                catch (Exception e)
                {
                    Logger.LogError(e);
                    // Nothing sets canCreate back to true. Once a delete fails, every later Export
                    // call on the same instance returns false without touching the file.
                    canCreate = false;
                }
            }

            if (canCreate)
            {
                // Must run before CreateTreeTable and InsertDataToTableTree, since both issue
                // their commands through _sqlConnection.
                _sqlConnection = EstablishConnectionWithClientFile(path);

                CreateTreeTable();
                Stopwatch stopwatch = Stopwatch.StartNew();
                var result = InsertDataToTableTree(overwrite);
                stopwatch.Stop();
                var elapsedMs = stopwatch.ElapsedMilliseconds;
                // Reached whether the insert succeeded or not, because InsertDataToTableTree
                // catches its own exceptions and returns false.
                DisposeConnection(_sqlConnection);

                return result; ;
            }
            return false;
        }

        /// <summary>
        /// Opens the file at path and stores the connection in _sqlConnection, replacing whatever
        /// connection the field held.
        /// </summary>
        public void CopyDatabaseDataToAnother(string path, string pathToCopy)
        {
            _sqlConnection = EstablishConnectionWithClientFile(path);
        }

        /// <summary>
        /// Creates the four target tables only when they are absent, so calling it against a file
        /// that already has the schema leaves existing data untouched.
        /// </summary>
        private void CreateTreeTable()
        {
            try
            {
                SQLiteCommand Command;
                // parent_id and root_id both reference this same table. InsertDataToTableTree
                // writes a root row with root_id equal to its own tree_object_id, and writes
                // parent_path as comma-delimited ancestor GUIDs.
                using (Command = new SQLiteCommand("CREATE TABLE IF NOT EXISTS `tree_objects` (" +
                  "sync_status TEXT NOT NULL DEFAULT 'full'" +
                  ", local_created_by TEXT NOT NULL" +
                  ", local_modified_by TEXT NOT NULL" +
                  ", local_created_at TEXT NOT NULL" +
                  ", local_modified_at TEXT NOT NULL" +
                  ", tree_object_id TEXT NOT NULL" +
                  ", parent_id TEXT NULL REFERENCES tree_objects (tree_object_id)" +
                  ", create_datetime TEXT NOT NULL" +
                  ", modification_date TEXT NOT NULL" +
                  ", deleted INTEGER NOT NULL CHECK (deleted IN (0, 1))" +
                  ", type INTEGER NOT NULL" +
                  ", parent_path TEXT NULL" +
                  ", root_id TEXT NOT NULL REFERENCES tree_objects (tree_object_id)" +
                  ", linked_procedures_data TEXT NULL" +
                  ", linked_panel_data TEXT NULL" +
                  ", linked_fuse_data TEXT NULL" +
                  ", PRIMARY KEY (tree_object_id))", _sqlConnection))
                {
                    Command.ExecuteNonQuery();
                }

                // One folders row per tree object, sharing the tree_object_id primary key. The
                // duplicate check in InsertDataToTableTree looks up short_name in this table.
                using (Command = new SQLiteCommand("CREATE TABLE IF NOT EXISTS `folders` (" +
                    "tree_object_id TEXT NOT NULL REFERENCES `tree_objects` (tree_object_id)" +
                    ", name TEXT NOT NULL" +
                    ", short_name TEXT NOT NULL" +
                    ", legal_form INTEGER NULL" +
                    ", description TEXT NULL" +
                    ", measurement_cycle INTEGER" +
                    ", installation_parent_path TEXT NULL" +
                    ", next_test_date TEXT NULL" +
                    ", PRIMARY KEY (tree_object_id))", _sqlConnection))
                {
                    Command.ExecuteNonQuery();
                }

                // One folder_details row per tree object, keyed the same way as folders.
                using (Command = new SQLiteCommand("CREATE TABLE IF NOT EXISTS `folder_details` (" +
                    "tree_object_id TEXT NOT NULL REFERENCES tree_objects (tree_object_id)" +
                    ", country TEXT NULL" +
                    ", address TEXT NULL" +
                    ", city TEXT NULL" +
                    ", post_code TEXT NULL" +
                    ", vat_id TEXT NULL" +
                    ", full_name TEXT NULL" +
                    ", email TEXT NULL" +
                    ", telephone TEXT NULL" +
                    ", PRIMARY KEY (tree_object_id))", _sqlConnection))
                {
                    Command.ExecuteNonQuery();
                }

                // Unlike the tables above, this one is keyed by its own id, so a single tree
                // object can own several attribute rows.
                using (Command = new SQLiteCommand("CREATE TABLE IF NOT EXISTS `folder_attributes` (" +
                    "id TEXT NOT NULL" +
                    ", tree_object_id TEXT NULL REFERENCES tree_objects (tree_object_id)" +
                    ", attribute_key TEXT NOT NULL" +
                    ", attribute_name TEXT NOT NULL" +
                    ", details TEXT NOT NULL" +
                    ", priority INTEGER NOT NULL" +
                    ", input_type INTEGER NOT NULL" +
                    ", min_length REAL NULL" +
                    ", max_length REAL NULL" +
                    ", input_properties TEXT NULL" +
                    ", error_message_key TEXT NULL," +
                    " PRIMARY KEY (id))", _sqlConnection))
                {
                    Command.ExecuteNonQuery();
                }
            }
            catch (Exception e)
            {
                // The exception is not rethrown. If a table was not created, the matching INSERT
                // later throws inside InsertDataToTableTree, which then returns false.
                Cursor.Current = Cursors.Default;
                Logger.LogError(e);
            }
        }

        /// <summary>
        /// Returns true when shortName contains only ASCII letters, digits, underscore, comma or
        /// hyphen. For example "AB-1_x" passes, while "AB 1" fails on the space. An empty string
        /// has nothing to match, so it counts as valid.
        /// </summary>
        private static bool IsIDValid(string shortName)
        {
            var regexItem = new Regex("[^a-zA-Z0-9_,-]", RegexOptions.CultureInvariant);
            return !regexItem.IsMatch(shortName);
        }

        /// <summary>
        /// Runs a parameterised query on the given connection and returns all rows as a DataTable.
        /// On any exception it logs the error and returns null instead of throwing.
        /// </summary>
        private DataTable ExecuteTable(string command, SQLiteConnection _Connection, params SQLiteParameter[] parameters)
        {
            try
            {
                SQLiteCommand cmd = new SQLiteCommand(command, _Connection);
                cmd.Parameters.AddRange(parameters);
                SQLiteDataAdapter da = new SQLiteDataAdapter(cmd);
                DataTable dt = new DataTable();

                // Fill opens the connection if needed and copies every row into dt, so the
                // returned table no longer depends on the adapter or command disposed just after.
                da.Fill(dt);
                da.Dispose();
                cmd.Dispose();

                return dt;
            }
            catch (Exception e)
            {
                Logger.WriteError(e);
            }
            return null;
        }

        /// <summary>
        /// Runs in two passes. The first pass validates short names, gives every source node a
        /// GUID, and computes each node's parent path and root GUID. The second pass writes
        /// tree_objects, folders, folder_details and, for non-client nodes, folder_attributes
        /// inside a transaction on _sqlConnection. Any exception is logged and turns into a false
        /// return.
        /// </summary>
        private bool InsertDataToTableTree(bool overwrite)
        {
            try
            {
                // Maps each source integer id to one GUID string. A node gets its GUID the first
                // time it is met, whether as itself or as someone's ancestor, and every later
                // lookup reuses it.
                Dictionary<int, string> idsTranslated = new Dictionary<int, string>();
                // Maps each source id to a pair: the comma-delimited ancestor path, then the GUID
                // of its root.
                Dictionary<int, (string, string)> parentPaths = new Dictionary<int, (string, string)>();
                // Captured once, so every row in this export carries the same timestamp.
                DateTime now = DateTime.UtcNow;
                // Null means the user has not been asked yet. After the first invalid short name
                // the answer is stored here and reused for all later ones.
                bool? invalidIDResult = null;

                using (var dbc = new DatabaseConnection())
                {
                    var cc = dbc.DbClient.ClientControllerManager;
                    // The recursive query in GetTreeValue returns only nodes reachable from a
                    // root. Every non-root in this list therefore has its parent in the list too,
                    // which the ancestor walk below relies on.
                    var treeList = GetTreeValue();

                    for (int i = 0; i < treeList.Count; i++)
                    {
                        try
                        {
                            if (!IsIDValid(treeList[i].ShortName))
                            {
                                if (!invalidIDResult.HasValue)
                                {
                                    MessagePopupWindow popup = new MessagePopupWindow(Resource.Warning, Resource.InvalidCharactersInID, DataTypes.Enums.MESSAGE_POPUP_TYPES.OK_Cancel);
                                    // The popup appears at most once per export, however many
                                    // short names are invalid.
                                    invalidIDResult = popup.ShowDialog();
                                }

                                if (invalidIDResult.Value == true)
                                {
                                    // Changes ShortName on the in-memory node, so the second pass
                                    // writes and duplicate-checks the cleaned value.
                                    treeList[i].ShortName = StringReplaceHelper.RemoveSpecialCharactersInID(treeList[i].ShortName);
                                }
                                else
                                {
                                    // Leaves before any row is inserted. The tables created by
                                    // CreateTreeTable stay in the file.
                                    return false;
                                }
                            }

                            //get parents for given tree node
                            if (treeList[i].ParentId.HasValue)
                            {
                                // Walks from this node up to its root, collecting the GUID of each
                                // ancestor, nearest first.
                                var parent = treeList[i];
                                List<string> parents = new List<string>();
                                string id;
                                if (!idsTranslated.TryGetValue(treeList[i].Id, out id))
                                {
                                    id = Guid.NewGuid().ToString();
                                    idsTranslated.Add(treeList[i].Id, id);
                                }

                                while (true)
                                {
                                    // First throws when no node has this id. The exception reaches
                                    // the outer catch, and the method returns false.
                                    parent = treeList.Where(x => x.Id == parent.ParentId.Value).First();
                                    if (!idsTranslated.TryGetValue(parent.Id, out id))
                                    {
                                        id = Guid.NewGuid().ToString();
                                        idsTranslated.Add(parent.Id, id);
                                    }

                                    if (!parent.ParentId.HasValue)
                                    {
                                        if (!idsTranslated.ContainsKey(parent.Id))
                                        {
                                            idsTranslated.Add(parent.Id, id);
                                        }
                                    }
                                    else
                                    {
                                        //this one should never execute
                                        if (!idsTranslated.ContainsKey(parent.ParentId.Value))
                                        {
                                            // Reserves a GUID for the next ancestor up when it has
                                            // none yet. The next loop step then finds that same
                                            // GUID through TryGetValue.
                                            id = Guid.NewGuid().ToString();
                                            idsTranslated.Add(parent.ParentId.Value, id);
                                        }
                                    }

                                    // At least one ancestor is always added before the loop breaks
                                    // at the root.
                                    parents.Add(idsTranslated[parent.Id]);
                                    if (!parent.ParentId.HasValue)
                                        break;
                                }

                                parents.Reverse();
                                // Example: for root A, child B and grandchild C, the walk from C
                                // gives [gB, gA]. Reversed, that becomes ",gA,gB,". Because
                                // parents is never empty here, the path always starts and ends
                                // with a comma.
                                string parentPath = "," + String.Join(",", parents) + (parents.Count > 0 ? "," : "");
                                // After the reverse, the first entry is the root's GUID, which
                                // becomes root_id.
                                parentPaths.Add(treeList[i].Id, (parentPath, parents[0]));
                            }
                            else
                            {
                                string id;
                                if (!idsTranslated.TryGetValue(treeList[i].Id, out id))
                                {
                                    id = Guid.NewGuid().ToString();
                                    idsTranslated.Add(treeList[i].Id, id);
                                }

                                // A root's path is a single comma, and its root_id is its own
                                // GUID.
                                parentPaths.Add(treeList[i].Id, (",", id));
                            }
                        }
                        catch (Exception ex)
                        {
                            // Passes the error on to the outer catch, which logs it and returns
                            // false.
                            throw ex;
                        }
                    }

                    // Inserts for all nodes share this transaction, except where the overwrite
                    // branch commits and opens new ones.
                    var sqlTransaction = _sqlConnection.BeginTransaction();

                    for (int i = 0; i < treeList.Count; i++)
                    {
                        // Suffix counter for a root whose short name already exists in the target.
                        // Zero means no suffix.
                        int iterator = 0;
                        int id = treeList[i].Id;
                        string name = treeList[i].Name;
                        string shortName = treeList[i].ShortName;

                        bool overwriteFlag = false;

                        // Only roots are checked for duplicate short names. Child nodes are
                        // written with their short names as they are.
                        if (!treeList[i].ParentId.HasValue)
                        {
                            using (SQLiteCommand cmd = new SQLiteCommand(_sqlConnection))
                            {
                                cmd.CommandText = "SELECT name FROM `folders` WHERE `short_name` = @shortName";
                                cmd.Parameters.Add(new SQLiteParameter("@shortName", shortName));
                                // True when some folders row in the target already has this short
                                // name.
                                overwriteFlag = (cmd.ExecuteScalar() != null ? true : false);

                                //append incremental value at the end of id to prevent duplicated ids
                                if (overwriteFlag && !overwrite)
                                {
                                    // Tries name_1, name_2 and so on until a query finds no row.
                                    // For example, if the target has "ABC" and "ABC_1", iterator
                                    // ends at 2 and the root is written as "ABC_2".
                                    while (cmd.ExecuteScalar() != null)
                                    {
                                        iterator++;
                                        cmd.Parameters["@shortName"].Value = string.Format("{0}_{1}", shortName, iterator);
                                    }
                                }
                            }

                            if (iterator > 0)
                                shortName = string.Format("{0}_{1}", shortName, iterator);
                        }
                        
                        // overwriteFlag can only be true for roots, so this branch never runs for
                        // child nodes.
                        if (overwrite && overwriteFlag)
                        {
                            // Only client roots have their old data deleted. A matching root of
                            // another type gets neither a suffix nor a deletion and is inserted
                            // under the same short name.
                            if (!treeList[i].ParentId.HasValue && treeList[i].Type == (int)TREE_TYPES.Client)
                            {
                                // Commits inserts already made for earlier nodes before the
                                // deletes start.
                                sqlTransaction?.Commit();
                                sqlTransaction = _sqlConnection.BeginTransaction();
                                using (SQLiteCommand cmd = new SQLiteCommand(_sqlConnection))
                                {
                                    cmd.Transaction = sqlTransaction;

                                    cmd.CommandText = "SELECT tree_object_id FROM `folders` WHERE `short_name` = @shortName";
                                    cmd.Parameters.Add(new SQLiteParameter("@shortName", shortName));
                                    // The tree_object_id of the existing folder with this short
                                    // name, used as the root_id of the subtree to remove.
                                    object rootIdToGetChildrens = cmd.ExecuteScalar();

                                    string getElementChildrenQuery = "SELECT tree_object_id FROM `tree_objects` WHERE `root_id` = @rootId";

                                    // Lists every tree object in the target whose root_id is the
                                    // existing root, which includes the root itself when it was
                                    // written the way this method writes roots.
                                    DataTable elementChildren = ExecuteTable(getElementChildrenQuery, _sqlConnection, new SQLiteParameter("@rootId", rootIdToGetChildrens));

                                    for (int j = 0; j < elementChildren.Rows.Count; j++)
                                    {
                                        string treeObjectId = elementChildren.Rows[j][0].ToString();

                                        // results_groups, results, tests, attachments and
                                        // tree_object_helpers are not created by CreateTreeTable.
                                        // If one is missing from the target, the statement throws
                                        // and the method returns false.
                                        DataTable getResultsGroupId = ExecuteTable("SELECT `group_id` FROM results_groups WHERE `test_id`=@testId", _sqlConnection, new SQLiteParameter("@testId", treeObjectId));

                                        for (int k = 0; k < getResultsGroupId.Rows.Count; k++)
                                        {
                                            string groupId = getResultsGroupId.Rows[k][0].ToString();

                                            // The single command is reused for every statement, so
                                            // its parameters are cleared before each new set is
                                            // added.
                                            cmd.Parameters.Clear();
                                            cmd.Parameters.Add(new SQLiteParameter("@groupId", groupId));
                                            cmd.CommandText = "DELETE FROM `results` WHERE `group_id` = @groupId;";
                                            cmd.ExecuteNonQuery();
                                        }
                                        cmd.Parameters.Clear();
                                        cmd.Parameters.Add(new SQLiteParameter("@treeObjectId", treeObjectId));
                                        cmd.CommandText = "DELETE FROM `results_groups` WHERE `test_id` = @treeObjectId;";
                                        cmd.ExecuteNonQuery();

                                        // Several statements go in one command text. Rows in
                                        // tables that point at a tree object are removed before
                                        // the folders row.
                                        string query = "DELETE FROM `tests` WHERE `tree_object_id` = @treeObjectId;";
                                        query += "DELETE FROM `folder_attributes` WHERE `tree_object_id` = @treeObjectId;";
                                        query += "DELETE FROM `attachments` WHERE `tree_object_id` = @treeObjectId;";
                                        query += "DELETE FROM `tree_object_helpers` WHERE `tree_object_id` = @treeObjectId;";
                                        query += "DELETE FROM `folder_details` WHERE `tree_object_id` = @treeObjectId;";
                                        query += "DELETE FROM `folders` WHERE `tree_object_id` = @treeObjectId;";
                                        cmd.CommandText = query;
                                        cmd.ExecuteNonQuery();
                                    }
                                    // Commits the child-row deletes before the root's own rows are
                                    // removed.
                                    sqlTransaction.Commit();
                                    sqlTransaction = _sqlConnection.BeginTransaction();

                                    cmd.Parameters.Clear();
                                    cmd.Parameters.Add(new SQLiteParameter("@rootId", rootIdToGetChildrens));
                                    // Removes the dependent rows of the root object itself, which
                                    // the same @rootId parameter selects.
                                    cmd.CommandText = "DELETE FROM `tests` WHERE `tree_object_id` = @rootId;";
                                    cmd.CommandText += "DELETE FROM `attachments` WHERE `tree_object_id` = @rootId;";
                                    cmd.CommandText += "DELETE FROM `tree_object_helpers` WHERE `tree_object_id` = @rootId;";
                                    cmd.CommandText += "DELETE FROM `folder_attributes` WHERE `tree_object_id` = @rootId;";
                                    cmd.CommandText += "DELETE FROM `folder_details` WHERE `tree_object_id` = @rootId;";
                                    cmd.CommandText += "DELETE FROM `folders` WHERE `tree_object_id` = @rootId;";
                                    cmd.ExecuteNonQuery();

                                    // tree_objects rows go last, after every dependent row for the
                                    // subtree has already been deleted.
                                    cmd.CommandText = "DELETE FROM `tree_objects` WHERE `root_id` = @rootId";
                                    cmd.ExecuteNonQuery();

                                    sqlTransaction.Commit();

                                    // The new transaction is stored in sqlTransaction, so the
                                    // inserts below use it. It is committed at the end or by the
                                    // next overwrite.
                                    sqlTransaction = _sqlConnection.BeginTransaction();
                                }
                            }
                        }

                        // Reads this node's details from the source file, opening and closing a
                        // source connection for every node.
                        List<TreeDetails> treeDetails = GetTreeDetailsValues(id);

                        using (SQLiteCommand cmd = new SQLiteCommand(_sqlConnection))
                        {
                            cmd.Transaction = sqlTransaction;

                            cmd.Parameters.Clear();
                            // The creator and modifier columns get a fixed literal, and the four
                            // time columns all receive the single export timestamp.
                            cmd.CommandText = "INSERT INTO `tree_objects` (tree_object_id, parent_id, create_datetime, modification_date, type, parent_path, root_id, linked_procedures_data, deleted, local_created_by, local_modified_by, local_created_at, local_modified_at) VALUES(@treeObjectId, @parentId,@time,@time,@typ,@parentPath,@rootId,@autoprocedure, 0,'PATAnaliza','PATAnaliza',@time,@time);";
                            cmd.Parameters.Add(new SQLiteParameter("@treeObjectId", idsTranslated[treeList[i].Id]));
                            // Roots get NULL. For other nodes the parent's GUID always exists
                            // because the first pass mapped every ancestor.
                            cmd.Parameters.Add(new SQLiteParameter("@parentId", (treeList[i].ParentId.HasValue ? idsTranslated[treeList[i].ParentId.Value] : null)));
                            cmd.Parameters.Add(new SQLiteParameter("@typ", treeList[i].Type));
                            // The "o" format of a UTC DateTime is ISO 8601 with a trailing Z.
                            cmd.Parameters.Add(new SQLiteParameter("@time", now.ToString("o")));
                            cmd.Parameters.Add(new SQLiteParameter("@parentPath", parentPaths[treeList[i].Id].Item1));
                            cmd.Parameters.Add(new SQLiteParameter("@rootId", parentPaths[treeList[i].Id].Item2));

                            // Client nodes get NULL here. All other types get a stored procedure
                            // list or "[]".
                            if (treeList[i].Type == (int)TREE_TYPES.Client)
                            {
                                cmd.Parameters.Add(new SQLiteParameter("@autoprocedure", null));
                            }
                            else
                            {
                                // Even though a device enum value is passed, GetValueTreeDetails
                                // converts the number to the enum that matches the node type
                                // before matching by name.
                                string valueTestList = GetValueTreeDetails((int)TREE_DETAILS_DEVICE_TYPES.AutoTestMethod, treeDetails, (TREE_TYPES)treeList[i].Type);

                                // Only values starting with "[" are kept. An empty or other value
                                // is replaced by "[]".
                                if (!string.IsNullOrEmpty(valueTestList) && valueTestList.StartsWith("["))
                                {
                                    cmd.Parameters.Add(new SQLiteParameter("@autoprocedure", valueTestList));
                                }
                                else
                                {
                                    cmd.Parameters.Add(new SQLiteParameter("@autoprocedure", "[]"));
                                }
                            }

                            cmd.ExecuteNonQuery();

                            cmd.Parameters.Clear();
                            // installation_parent_path is always written as a single comma.
                            cmd.CommandText = "INSERT INTO `folders` (tree_object_id, name, short_name, legal_form, description, measurement_cycle, installation_parent_path, next_test_date) VALUES(@treeObjectId, @name, @shortName, @legalForm, @description, @measurement_cycle, ',', @nextTest);";

                            cmd.Parameters.Add(new SQLiteParameter("@treeObjectId", idsTranslated[treeList[i].Id]));
                            // When the source name is empty, the short name (including any suffix)
                            // is used as the name.
                            cmd.Parameters.Add(new SQLiteParameter("@name", string.IsNullOrEmpty(name) ? shortName : name));
                            cmd.Parameters.Add(new SQLiteParameter("@shortName", shortName));

                            int legalForm = (int)LEGAL_FORMS.UNDEFINED;

                            if (treeList[i].Type != (int)TREE_TYPES.Client)
                            {
                                string valueLegalForm = GetValueTreeDetails((int)TREE_DETAILS_CLIENT_TYPES.LegalForm, treeDetails, (TREE_TYPES)treeList[i].Type);

                                // This checks whether the stored value is a substring of the
                                // localized resource text. A missing detail yields "", and
                                // IndexOf("") returns 0, so such nodes are classed as COMPANY.
                                if (Resource.LegaLForm_CompanyOrOrganization.IndexOf(valueLegalForm, StringComparison.OrdinalIgnoreCase) >= 0)
                                {
                                    legalForm = (int)LEGAL_FORMS.COMPANY;
                                }
                                else if (Resource.LegaLForm_PrivatePerson.IndexOf(valueLegalForm, StringComparison.OrdinalIgnoreCase) >= 0)
                                {
                                    legalForm = (int)LEGAL_FORMS.PRIVATE;
                                }
                            }
                            else
                            {
                                // Client nodes are always COMPANY, with no lookup of a legal-form
                                // detail.
                                legalForm = (int)LEGAL_FORMS.COMPANY;
                            }

                            cmd.Parameters.Add(new SQLiteParameter("@legalForm", legalForm));
                            // A missing description is stored as an empty string rather than NULL,
                            // because GetValueTreeDetails returns "".
                            cmd.Parameters.Add(new SQLiteParameter("@description", GetValueTreeDetails((int)TREE_DETAILS_CLIENT_TYPES.Description, treeDetails, (TREE_TYPES)treeList[i].Type)));

                            if (treeList[i].Type == (int)TREE_TYPES.Client)
                            {
                                cmd.Parameters.Add(new SQLiteParameter("@measurement_cycle", null));
                            }
                            else
                            {
                                int measurementCycle;
                                // Only a plain integer is stored. "12" gives 12, while "12 months"
                                // or an empty value gives NULL.
                                if (int.TryParse(GetValueTreeDetails((int)TREE_DETAILS_CLIENT_TYPES.TestInterval, treeDetails, (TREE_TYPES)treeList[i].Type), out measurementCycle))
                                {
                                    cmd.Parameters.Add(new SQLiteParameter("@measurement_cycle", measurementCycle));
                                }
                                else
                                {
                                    cmd.Parameters.Add(new SQLiteParameter("@measurement_cycle", null));
                                }
                            }


                            // Accepts either Constants.DateFormat or the invariant sortable
                            // pattern. A parsed value has Kind Unspecified, so its "o" form has no
                            // zone suffix. Anything unparsable becomes NULL.
                            bool nextTestFlag = DateTime.TryParseExact(GetValueTreeDetails((int)TREE_DETAILS_CLIENT_TYPES.DateOfNextTest, treeDetails, (TREE_TYPES)treeList[i].Type), new string[] { Constants.DateFormat, CultureInfo.InvariantCulture.DateTimeFormat.SortableDateTimePattern }, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime nextTest);
                            cmd.Parameters.Add(new SQLiteParameter("@nextTest", (nextTestFlag ? nextTest.ToString("o") : null)));
                            cmd.ExecuteNonQuery();

                            cmd.Parameters.Clear();
                            cmd.CommandText = "INSERT INTO `folder_details` (tree_object_id, country, address, city, post_code, vat_id, full_name, email, telephone) VALUES(@treeObjectId, @country, @addr, @city, @pCode, @vatId, @fullName, @email, @tele);";

                            cmd.Parameters.Add(new SQLiteParameter("@treeObjectId", idsTranslated[treeList[i].Id]));
                            // The country goes through GetIsoTwoLetterCountryName, so a full
                            // country name that matches a known region is stored as its two-letter
                            // code.
                            cmd.Parameters.Add(new SQLiteParameter("@country", GetIsoTwoLetterCountryName(GetValueTreeDetails((int)TREE_DETAILS_CLIENT_TYPES.Country, treeDetails, (TREE_TYPES)treeList[i].Type))));
                            cmd.Parameters.Add(new SQLiteParameter("@addr", GetValueTreeDetails((int)TREE_DETAILS_CLIENT_TYPES.Address, treeDetails, (TREE_TYPES)treeList[i].Type)));
                            cmd.Parameters.Add(new SQLiteParameter("@city", GetValueTreeDetails((int)TREE_DETAILS_CLIENT_TYPES.City, treeDetails, (TREE_TYPES)treeList[i].Type)));
                            cmd.Parameters.Add(new SQLiteParameter("@pCode", GetValueTreeDetails((int)TREE_DETAILS_CLIENT_TYPES.ZipCode, treeDetails, (TREE_TYPES)treeList[i].Type)));
                            cmd.Parameters.Add(new SQLiteParameter("@vatId", GetValueTreeDetails((int)TREE_DETAILS_CLIENT_TYPES.IdVAT, treeDetails, (TREE_TYPES)treeList[i].Type)));

                            int testerIdentification;
                            // The detail is read as an integer person id and resolved to that
                            // user's name through the settings database.
                            if (int.TryParse(GetValueTreeDetails((int)TREE_DETAILS_CLIENT_TYPES.TESTERIDENTIFICATION, treeDetails, (TREE_TYPES)treeList[i].Type), out testerIdentification))
                            {
                                Person person = DatabaseConnection.DbSettings.SettingsControllerManager.PersonControllers.GetPersonById(testerIdentification, PERSON_TYPES.User);
                                cmd.Parameters.Add(new SQLiteParameter("@fullName", person.Name));
                            }
                            else
                            {
                                // A missing or non-numeric id stores an empty full name.
                                cmd.Parameters.Add(new SQLiteParameter("@fullName", string.Empty));
                            }

                            cmd.Parameters.Add(new SQLiteParameter("@email", GetValueTreeDetails((int)TREE_DETAILS_CLIENT_TYPES.Email, treeDetails, (TREE_TYPES)treeList[i].Type)));
                            cmd.Parameters.Add(new SQLiteParameter("@tele", GetValueTreeDetails((int)TREE_DETAILS_CLIENT_TYPES.PhoneNumber, treeDetails, (TREE_TYPES)treeList[i].Type)));
                            cmd.ExecuteNonQuery();
                            // Client nodes get no attribute rows.
                            if (treeList[i].Type != (int)TREE_TYPES.Client)
                            {
                                // Each entry of predefinedAttributes carries the detail enum
                                // number used for the lookup (Item1), then the display name,
                                // priority, input type, min, max and input properties written as
                                // columns. Every attribute with a non-empty value produces one
                                // row.
                                foreach (var attribute in predefinedAttributes)
                                {
                                    string value = GetValueTreeDetails(attribute.Value.Item1, treeDetails, (TREE_TYPES)treeList[i].Type);
                                    // Empty values produce no row at all, so a node may end up
                                    // with fewer attribute rows than there are entries.
                                    if (!string.IsNullOrEmpty(value))
                                    {
                                        cmd.Parameters.Clear();

                                        cmd.CommandText = "INSERT INTO `folder_attributes` (id, tree_object_id, attribute_key, attribute_name, details, priority, input_type, min_length, max_length, input_properties) VALUES(@id, @treeObjectId, @key, @attribName, @details, @pri, @inputType, @min, @max, @inputProps);";
                                        if (attribute.Value.Item1 == (int)TREE_DETAILS_DEVICE_TYPES.DeviceClass)
                                        {
                                            // "2" becomes "II" and "3" becomes "III". Every other
                                            // value, including "1", becomes "I".
                                            switch (value)
                                            {
                                                case "1":
                                                default:
                                                    value = "I";
                                                    break;
                                                case "2":
                                                    value = "II";
                                                    break;
                                                case "3":
                                                    value = "III";
                                                    break;
                                            }
                                        }
                                        else if (attribute.Value.Item1 == (int)TREE_DETAILS_DEVICE_TYPES.NominalV)
                                        {
                                            if (string.IsNullOrEmpty(value))
                                            {
                                                value = "None";
                                            }
                                            else
                                            {
                                                // Turns a numeric voltage into the option form. For
                                                // example "250" becomes "Un250V".
                                                value = "Un" + value + "V";

                                                // This is a substring test on the comma-joined
                                                // option list. "Un250V" is found and kept, while
                                                // "Un230V" is not found and becomes "UnCustom".
                                                if(!attribute.Value.Item7.Contains(value))
                                                {
                                                    value = "UnCustom";
                                                }
                                            }
                                        }

                                        cmd.Parameters.Add(new SQLiteParameter("@details", value));
                                        // Each attribute row gets a new GUID as its primary key.
                                        cmd.Parameters.Add(new SQLiteParameter("@id", Guid.NewGuid().ToString()));
                                        cmd.Parameters.Add(new SQLiteParameter("@treeObjectId", idsTranslated[treeList[i].Id]));
                                        cmd.Parameters.Add(new SQLiteParameter("@key", attribute.Key));
                                        cmd.Parameters.Add(new SQLiteParameter("@attribName", attribute.Value.Item2));
                                        cmd.Parameters.Add(new SQLiteParameter("@pri", attribute.Value.Item3));
                                        cmd.Parameters.Add(new SQLiteParameter("@inputType", attribute.Value.Item4));
                                        cmd.Parameters.Add(new SQLiteParameter("@min", attribute.Value.Item5));
                                        cmd.Parameters.Add(new SQLiteParameter("@max", attribute.Value.Item6));
                                        cmd.Parameters.Add(new SQLiteParameter("@inputProps", attribute.Value.Item7));
                                        cmd.ExecuteNonQuery();
                                    }
                                }
                            }
                        }
                    }

                    // Commits the last open transaction, which holds every insert since the start
                    // or since the last overwrite commit.
                    sqlTransaction.Commit();
                }
            }
            catch (Exception w)
            {
                // Any exception from either pass ends up here, so the caller sees false rather
                // than an exception.
                Logger.LogError(w);

                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns the source tree as a flat list, built by a recursive query that starts from the
        /// root rows.
        /// </summary>
        public List<Tree> GetTreeValue()
        {
            List<Tree> result = new List<Tree>();
            // The using variable and the field refer to the same connection, so the field is
            // disposed along with it.
            using (var connectionPatDb = _sqlitePatDbConnection = EstablishConnectionWithPATDBFile())
            {
                using (var cmd = _sqlitePatDbConnection.CreateCommand())
                {
                    // Starts from rows with a NULL ParentId and repeatedly adds rows whose
                    // ParentId matches a row already collected. Rows that cannot be reached from a
                    // root this way are left out.
                    cmd.CommandText =
                                @"
                                WITH RECURSIVE TreeCTE(Id, ParentId, Type, Name, ShortName, TreeIndex, State) AS (
                                    SELECT 
                                        Id,
                                        ParentId,
                                        Type,
                                        Name,
                                        ShortName,
                                        TreeIndex,
                                        State
                                    FROM Tree
                                    WHERE ParentId IS NULL

                                    UNION ALL

                                    SELECT 
                                        t2.Id,
                                        t2.ParentId,
                                        t2.Type,
                                        t2.Name,
                                        t2.ShortName,
                                        t2.TreeIndex,
                                        t2.State
                                    FROM Tree t2
                                    JOIN TreeCTE t ON t2.ParentId = t.Id
                                )
                                SELECT 
                                    Id,
                                    ParentId,
                                    Type,
                                    Name,
                                    ShortName,
                                    TreeIndex,
                                    State
                                FROM TreeCTE;
                                ";

                    var reader = cmd.ExecuteReader();
                    while (reader.Read())
                    {
                        // Id, Type and State go through Convert.ToInt32. ParentId and TreeIndex
                        // are read via their string form into nullable ints.
                        Tree data = new Tree
                        {
                            Id = Convert.ToInt32(reader["Id"]),
                            ParentId = ParserToNullableValue.GetValueOrNull<int>(reader["ParentId"].ToString()),
                            Type = Convert.ToInt32(reader["Type"]),
                            Name = reader["Name"].ToString(),
                            ShortName = reader["ShortName"].ToString(),
                            TreeIndex = ParserToNullableValue.GetValueOrNull<int>(reader["TreeIndex"].ToString()),
                            State = Convert.ToInt32(reader["State"])
                        };
                        result.Add(data);
                    }
                    return result;
                }
            }
        }

        /// <summary>
        /// Returns every key/value detail row for one source node. Each call opens and closes its
        /// own source connection.
        /// </summary>
        public List<TreeDetails> GetTreeDetailsValues(int treeId)
        {
            List<TreeDetails> result = new List<TreeDetails>();
            using (var connectionPatDb = _sqlitePatDbConnection = EstablishConnectionWithPATDBFile())
            {
                using (var cmd = _sqlitePatDbConnection.CreateCommand())
                {
                    // treeId is an int, so the interpolated text can only be a number.
                    cmd.CommandText = $"SELECT Id, TreeId, Key, Value FROM TreeDetails WHERE TreeId = {treeId}";
                    var reader = cmd.ExecuteReader();
                    while (reader.Read())
                    {
                        TreeDetails data = new TreeDetails
                        {
                            Id = Convert.ToInt32(reader["Id"]),
                            TreeId = Convert.ToInt32(reader["TreeId"]),
                            Key = reader["Key"].ToString(),
                            Value = reader["Value"].ToString()
                        };
                        result.Add(data);
                    }
                    return result;
                }
            }
        }

        /// <summary>
        /// Returns the name of the tree with id 1 from the client database. It returns an empty
        /// string when the lookup throws.
        /// </summary>
        public string GetName()
        {
            string name = string.Empty;
            try
            {
                using (var dbc = new DatabaseConnection())
                {
                    var cc = dbc.DbClient.ClientControllerManager;
                    Tree tree = cc.TreeControllers.GetTreeById(1);
                    name = tree.Name;
                }
            }
            catch (Exception w)
            {
                // Puts the mouse cursor back to the default before logging.
                Cursor.Current = Cursors.Default;
                Logger.LogError(w);
            }

            return name;
        }

        /// <summary>
        /// Same lookup as GetName, returning the short name of the tree with id 1, or an empty
        /// string on error.
        /// </summary>
        public string GetShortName()
        {
            string shortName = string.Empty;
            try
            {
                using (var dbc = new DatabaseConnection())
                {
                    var cc = dbc.DbClient.ClientControllerManager;
                    Tree tree = cc.TreeControllers.GetTreeById(1);
                    shortName = tree.ShortName;
                }
            }
            catch (Exception w)
            {
                Cursor.Current = Cursors.Default;
                Logger.LogError(w);
            }

            return shortName;
        }

        /// <summary>
        /// Finds the detail whose Key equals the enum name for enumValue. The enum used depends on
        /// the node type: device types for Device, client types for Client, and localization types
        /// for every other type. The same number can therefore match different keys on different
        /// node types.
        /// </summary>
        private string GetValueTreeDetails(int enumValue, List<TreeDetails> treeDetails, TREE_TYPES type)
        {
            TreeDetails treeDetail = null;

            if (type == TREE_TYPES.Device)
            {
                var enumName = (TREE_DETAILS_DEVICE_TYPES)enumValue;
                treeDetail = treeDetails.AsParallel().Where(x => x.Key == enumName.ToString()).FirstOrDefault();
            }
            else if (type == TREE_TYPES.Client)
            {
                var enumName = (TREE_DETAILS_CLIENT_TYPES)enumValue;
                treeDetail = treeDetails.AsParallel().Where(x => x.Key == enumName.ToString()).FirstOrDefault();
            }
            else
            {
                var enumName = (TREE_DETAILS_LOCALIZATION_TYPES)enumValue;
                treeDetail = treeDetails.AsParallel().Where(x => x.Key == enumName.ToString()).FirstOrDefault();
            }

            // Returns an empty string, never null, when no detail matches. This is why callers can
            // rely on IsNullOrEmpty and TryParse failing.
            if (treeDetail == null)
            {
                return string.Empty;
            }
            else
            {
                return treeDetail.Value;
            }
        }

        /// <summary>
        /// Lookup from region display name to two-letter ISO code. It is shared by all instances,
        /// built on first use, and compares keys case-insensitively.
        /// </summary>
        static Dictionary<string, string> _map = null;
        /// <summary>
        /// Starts as true and is only ever set to false, by a failed file delete in Export.
        /// </summary>
        private bool canCreate = true;

        /// <summary>
        /// Builds _map from every specific culture. Many cultures share a region, such as en-US and
        /// es-US, both giving US, so only the first display name seen is added.
        /// </summary>
        private static void CountryIsoHelper()
        {
            _map = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (CultureInfo ci in CultureInfo.GetCultures(CultureTypes.SpecificCultures))
            {
                RegionInfo ri = new RegionInfo(ci.Name);
                if (!_map.ContainsKey(ri.DisplayName))
                {
                    _map.Add(ri.DisplayName, ri.TwoLetterISORegionName);
                }
            }
        }

        /// <summary>
        /// this thing checks if given country is full or ISO 2 Letter Country Name and returns the ISO 2 Letter Country Name
        /// when the full name is known. This is helpful since many users type the full country name.
        /// </summary>
        private static string GetIsoTwoLetterCountryName(string country)
        {
            // Builds the map lazily, on the first country that needs converting.
            if (_map == null)
            {
                CountryIsoHelper();
            }

            string isCountryFull;
            // With English region names, "united states" matches case-insensitively and returns
            // "US".
            if (_map.TryGetValue(country, out isCountryFull))
            {
                return isCountryFull;
            }
            else
            {
                // An unknown name, or a value that is already a code such as "US", is returned
                // unchanged.
                return country;
            }
        }
    }
}
