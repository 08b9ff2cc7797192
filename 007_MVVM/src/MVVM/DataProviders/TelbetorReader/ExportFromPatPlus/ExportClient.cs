/*
 * Imports one or more client database files, each into a newly created client file. For each
 * source path it opens the source and builds a target file name from the client's short name. It
 * attaches that target and copies the source's tree, test, electrical-test, result and tree-value
 * rows into staging tables there, keeping each old id next to a new autoincrement id. It then
 * reopens the target on its own, rewrites references from old ids to new ones, fills the target's
 * Tree, TreeDetails, Test, Value and ValueDetails tables with renamed keys and codes, and drops
 * the staging tables. The SQL field holds the connection of the current phase, and the global
 * Constants.ClientIdName is overwritten for each file and restored at the end. One Notepad report
 * gathers results from all files and is shown once at the end.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Data.SQLite;
using System.Data;
using Database;
using System.Data.Common;
using System.Data.SqlClient;
using Domain;
using System.Data.SqlTypes;
using DataTypes;
using System.Dynamic;
using Helpers.ExtensionMethod;
using Helpers;
using Enums = DataTypes.Enums;

namespace MVVM.DataProviders.TelbetorReader.ExportFromPatPlus
{
    /// <summary>
    /// All of the work runs from the constructor, so creating an instance performs the whole import
    /// and shows the report. The SQL, ExecuteNonQuery and EstablishConnectionWithClientFile members
    /// used below come from the DatabaseController base.
    /// </summary>
    public class ExportClient : DatabaseController
    {
        /// <summary>
        /// Source file paths passed to the constructor, in the order they are imported.
        /// </summary>
        IEnumerable<string> _clientFilePaths;

        /// <summary>
        /// Connection for the current phase. During staging it is the source file with the target
        /// attached. During the final copy it is the target file alone. DisposeConnections closes
        /// whichever one is held here.
        /// </summary>
        SQLiteConnection SQL;

        /// <summary>
        /// Value of the global Constants.ClientIdName before the import starts. CreateNewClient
        /// overwrites the global for each source file, and SetClientIdNameBack writes this saved
        /// value back.
        /// </summary>
        string _clientIdName;

        /// <summary>
        /// Report shared by every file in one run. Lines are added per client, per renamed short
        /// name and per failure, and the whole report is saved and displayed once, after the loop.
        /// </summary>
        Notepad notepad = new Notepad();

        #region Constructor
        /// <summary>
        /// Runs the whole import at construction time. The order matters: Init must save the global
        /// client name before ExportTables overwrites it, and the restore and the report display
        /// come only after every path has been processed.
        /// </summary>
        public ExportClient(IEnumerable<string> _clientFilePaths)
        {
            Init(_clientFilePaths);

            // Processes every path in turn. A failure inside a file's try block is handled and
            // logged there, so the loop moves on to the next path.
            ExportTables();

            // Puts back the global client name saved by Init, because each file's import left it
            // pointing at that file's target.
            SetClientIdNameBack();

            // Shows the report once, after all files, so it holds lines from every client in this
            // run.
            notepad.SaveAndDisplay();
        }
        #endregion


        #region Init
        /// <summary>
        /// Stores the paths and records the current global client name so it can be restored
        /// afterwards.
        /// </summary>
        void Init(IEnumerable<string> clientFilePaths)
        {
            _clientFilePaths = clientFilePaths;
            _clientIdName = Constants.ClientIdName;
        }
        #endregion


        #region Export Tables
        /// <summary>
        /// For each source file there are two phases. First, with the source open and the new
        /// target attached as attachedClient, the rows are staged into target tables and renamed
        /// short names are reported. Then the connection is closed and the target is opened on its
        /// own, and the staged rows are remapped into its real tables. Any exception in either
        /// phase closes the connection, deletes the target file if it exists, and records the
        /// failure in the report.
        /// </summary>
        void ExportTables()
        {
            // Uses Count() and ElementAt(i), so each step indexes into the sequence afresh instead
            // of walking it with foreach.
            for (int i = 0; i < _clientFilePaths.Count(); i ++)
            {
                // Opened outside the try block. The source becomes the main database of this
                // connection, and unqualified table names below are looked up there before the
                // attached target.
                SQL = EstablishConnectionWithClientFile(_clientFilePaths.ElementAt(i));

                // Alias for the attached target. GetNewId queries attachedClient.TreeTemporary by
                // this same literal name, so the two must be changed together.
                string dbName = "attachedClient";

                try
                {
                    // Must run before the ATTACH, because it sets Constants.ClientIdName to the
                    // new target file name that the ATTACH path and the later reopen both use.
                    CreateNewClient();

                    List<Tuple<string, string>> objects, devices;

                    using (SQLiteCommand cmd = SQL.CreateCommand())
                    {
                        // Attaches the target file under the alias. Single quotes in the path are
                        // doubled so the SQL string literal stays closed: a folder named Team's
                        // Files becomes Team''s Files inside the statement.
                        ExecuteNonQuery(cmd, "ATTACH  '" + (Constants.PathToPatAnalyzeClients + @"\" + Constants.ClientIdName).Replace("'", "''") + "' AS "+ dbName + ";");

                        // Staging copy of the tree. Id is a fresh autoincrement key, TEMP_ID keeps
                        // the source row's Id, and ShortNameNew holds a replacement for short
                        // names that are too long.
                        ExecuteNonQuery(cmd, "CREATE TABLE IF NOT EXISTS " + dbName + ".TreeTemporary (" +
                                                  "Id INTEGER PRIMARY KEY AUTOINCREMENT, " +
                                                  "ParentId INTEGER, " +
                                                  "Type INTEGER, " +
                                                  "Name TEXT, " +
                                                  "ShortName TEXT, " +
                                                  "TreeIndex INTEGER NULL, " +
                                                  "State INTEGER, " +
                                                  "TEMP_ID INTEGER, " +
                                                  "ShortNameNew TEXT " +
                                                     ")");

                        // Copies every source Tree row into staging, with TreeIndex and State set
                        // to 0 and the old Id saved in TEMP_ID. Unqualified Tree reads the source
                        // because the main database is searched before the attached one.
                        ExecuteNonQuery(cmd, "INSERT OR REPLACE INTO " + dbName + ".TreeTemporary" +
                                            " ( " +
                                            "ParentId , " +
                                            "Type , " +
                                            "Name , " +
                                            "ShortName , " +
                                            "TreeIndex , " +
                                            "State, " +
                                            "TEMP_ID" +
                                            " ) " +
                                            "SELECT " +
                                            "ParentId, " +
                                            "Type , " +
                                            "Name , " +
                                            "ShortName, " +
                                            "0, " +
                                            "0, " +
                                            "Id " +
                                            "FROM Tree");


                        // Renumbers the source node types to the target's numbering: 1 becomes 0,
                        // 5, 4 and 2 become 1, and 3 becomes 2. The order matters. Turning 1 into
                        // 0 first keeps the new 1s from being turned into 0. Turning 3 into 2 last
                        // keeps it from being caught by the 2-to-1 step. For example, a row of
                        // type 3 ends as 2, and a row of type 2 ends as 1.
                        ExecuteNonQuery(cmd, "Update " + dbName + ".TreeTemporary Set Type = 0 Where Type = 1");
                        ExecuteNonQuery(cmd, "Update " + dbName + ".TreeTemporary Set Type = 1 Where Type = 5");
                        ExecuteNonQuery(cmd, "Update " + dbName + ".TreeTemporary Set Type = 1 Where Type = 4");
                        ExecuteNonQuery(cmd, "Update " + dbName + ".TreeTemporary Set Type = 1 Where Type = 2");
                        ExecuteNonQuery(cmd, "Update " + dbName + ".TreeTemporary Set Type = 2 Where Type = 3");
                        // For type-2 rows whose ShortName is longer than 14 characters, builds a
                        // replacement from the first three characters of the localized resource
                        // string followed by the row's new staging Id. For a row with Id 42, that
                        // is the three-character prefix followed by 42. Rows that are not renamed
                        // keep ShortNameNew as NULL.
                        ExecuteNonQuery(cmd, "Update " + dbName + ".TreeTemporary set ShortNameNew = " +
                                             "'" + LangDictionary.Properties.Resource.Device.Substring(0,3).Replace("'", "''") + "' || Id " +
                                             "Where Type = 2 And length(ShortName) > 14 ");
                        // Same renaming rule for type-1 rows, using the other resource string's
                        // first three characters as the prefix.
                        ExecuteNonQuery(cmd, "Update " + dbName + ".TreeTemporary set ShortNameNew = " +
                                            "'" + LangDictionary.Properties.Resource.Object.Substring(0, 3).Replace("'", "''") + "' || Id " +
                                            "Where Type = 1 And length(ShortName) > 14 ");

                    }

                    // Reads back the renamed rows for each node type. This must happen while the
                    // target is still attached, because GetNewId queries it through the
                    // attachedClient alias.
                    objects = GetNewId(SQL, Enums.TREE_TYPES.Localization);
                    devices = GetNewId(SQL, Enums.TREE_TYPES.Device);

                    // Adds one report line per renamed device, giving the old and new short names.
                    // Objects follow, so the report lists devices first.
                    if(devices.Count > 0)
                    {
                        for (int k = 0; k < devices.Count; k++)
                        {
                            notepad.AddLine(devices[k].Item1, devices[k].Item2, Enums.TREE_TYPES.Device);
                        }
                    }

                    if (objects.Count > 0)
                    {
                        for (int k = 0; k < objects.Count; k++)
                        {
                            notepad.AddLine(objects[k].Item1, objects[k].Item2, Enums.TREE_TYPES.Localization); 
                        }
                    }

                    // The "no changes" line is written only when neither type had a name that was
                    // shortened.
                    if(objects.Count == 0 && devices.Count == 0)
                    {
                        notepad.AddNoChangesLine();
                    }

                    using (SQLiteCommand cmd = SQL.CreateCommand())
                    {
                        // Makes the shortened names the real ones. Rows with NULL ShortNameNew
                        // fail the != '' test, so they keep their original ShortName.
                        ExecuteNonQuery(cmd, "Update " + dbName + ".TreeTemporary set ShortName = ShortNameNew Where ShortNameNew != '' ");

                        // Staging table for tests. NewId becomes the test's new id, OldId keeps
                        // the source test Id, and NewTreeId will hold the tree node's staging Id.
                        ExecuteNonQuery(cmd, "CREATE TABLE IF NOT EXISTS " + dbName + ".TempTest" +
                                       " ( " +
                                       " NewId INTEGER PRIMARY KEY AUTOINCREMENT," +
                                       " Date DATETIME, " +
                                       " Evaluation Text, " +
                                       " TreeId INTEGER, " +
                                       " OldId INTEGER, " +
                                       " NewTreeId INTEGER," +
                                       " InspectorId INTEGER, " +
                                       " Sequence Text, " +
                                       " Description Text, " +
                                       " MeterId INTEGER" +
                                       ") ");

                        // Copies the source tests. Rows with an empty or NULL Date are skipped.
                        // The source Id goes into OldId and NewTreeId starts as NULL.
                        ExecuteNonQuery(cmd, "INSERT OR REPLACE INTO " + dbName + ".TempTest" +
                                       " ( " +
                                       "Date , " +
                                       "Evaluation , " +
                                       "TreeId , " +
                                       "OldId , " +
                                       "NewTreeId , " +
                                       "InspectorId , " +
                                       "Sequence , " +
                                       "Description , " +
                                       "MeterId " +
                                       ") " +
                                       "SELECT " +
                                       "Date , " +
                                       "Evaluation , " +
                                       "TreeId , " +
                                       "Id, " +
                                       "null, " +
                                       "InspectorId , " +
                                       "Sequence, " +
                                       "Description , " +
                                       "MeterId " +
                                       "FROM Test Where Date != ''");

                        // Points each staged test at its tree node's staging Id by matching the
                        // old tree id against TEMP_ID. A test whose tree id matches no staged row
                        // gets NULL and is later left out of Test. The unqualified names reach the
                        // attached tables as long as the source has no tables called TempTest or
                        // TreeTemporary.
                        ExecuteNonQuery(cmd, "Update TempTest Set NewTreeId = " +
                                             " ( Select Id " +
                                             " From TreeTemporary " +
                                             " Where TEMP_ID = TempTest.TreeId " +
                                             " ) ");

                        // Staging table for electrical tests. OldTestId and OldElectricalTestId
                        // keep the source ids, and TestId is filled in later from TempTest.NewId.
                        ExecuteNonQuery(cmd, "CREATE TABLE IF NOT EXISTS " + dbName + ".ElectricalTestTemp" +
                                         " ( " +
                                         " NewId INTEGER PRIMARY KEY AUTOINCREMENT," +
                                         " Type Text, " +
                                         " TestId Integer, " +
                                         " Date DATETIME, " +
                                         " Evaluation TEXT, " +
                                         " OldElectricalTestId Integer," +
                                         " OldTestId Integer" +
                                         ")");

                        // Copies every source ElectricalTest row. TestId starts as an empty
                        // string, and the source's TestId and Id are kept as the old ids.
                        ExecuteNonQuery(cmd, "INSERT OR REPLACE INTO " + dbName + ".ElectricalTestTemp" +
                                         " ( " +
                                         "Type , " +
                                         "TestId , " +
                                         "OldTestId, " +
                                         "OldElectricalTestId, " +
                                         "Date , " +
                                         "Evaluation " +
                                         ") " +
                                         "SELECT " +
                                         "Type , " +
                                         "'', " +
                                         "TestId , " +
                                         "Id , " +
                                         "Date , " +
                                         "Evaluation " +
                                         "FROM ElectricalTest");


                        // Staging copy of the results. Its ElectricalTestId is filled in later
                        // with ElectricalTestTemp.NewId, and OldElectricalTestId is used to find
                        // that match.
                        ExecuteNonQuery(cmd, "CREATE TABLE IF NOT EXISTS " + dbName + ".ElectricalResult" +
                                        " ( " +
                                         " Id INTEGER PRIMARY KEY AUTOINCREMENT," +
                                         " Key Text, " +
                                         " Value Text, " +
                                         " ElectricalTestId Integer, " +
                                         " OldElectricalTestId Integer" +
                                         ")");

                        // The unqualified FROM reads the source's ElectricalResult, not this new
                        // attached table of the same name, because main is searched first. The
                        // source's ElectricalTestId is stored as OldElectricalTestId.
                        ExecuteNonQuery(cmd, "INSERT OR REPLACE INTO " + dbName + ".ElectricalResult" +
                                        " ( " +
                                        "Key , " +
                                        "Value , " +
                                        "ElectricalTestId, " +
                                        "OldElectricalTestId  " +
                                        ") " +
                                        "SELECT " +
                                        "Key , " +
                                        "Value , " +
                                        "'' , " +
                                        "ElectricalTestId " +
                                        "FROM ElectricalResult");

                        // Staging copy of the key/value properties of tree nodes. TreeId keeps the
                        // source node id, and TEMP_TREE_ID receives the node's staging Id later.
                        ExecuteNonQuery(cmd, "CREATE TABLE IF NOT EXISTS " + dbName + ".TreeValue" +
                                        " ( " +
                                         " Id INTEGER PRIMARY KEY AUTOINCREMENT," +
                                         " Key Text, " +
                                         " Value Text, " +
                                         " TreeId INTEGER, " +
                                         " TEMP_TREE_ID INTEGER " +
                                         ") ");

                        // Copies every source property row with TEMP_TREE_ID left NULL. As with
                        // ElectricalResult above, the unqualified FROM reads the source table.
                        ExecuteNonQuery(cmd, "INSERT OR REPLACE INTO " + dbName + ".TreeValue" +
                                         " ( " +
                                         "Key ," +
                                         "Value ," +
                                         "TreeId, " +
                                         "TEMP_TREE_ID " +
                                         ") " +
                                         "SELECT " +
                                         "Key, " +
                                         "Value , " +
                                         "TreeId , " +
                                         "null " +
                                         "FROM TreeValue ");

                        // Parent lookup table. Each source node Id is given a new sequential
                        // TempId, and the later parent rewrite uses that TempId.
                        ExecuteNonQuery(cmd, "CREATE TABLE IF NOT EXISTS " + dbName + ".TEMPTREE" +
                                         " ( " +
                                         " TempId INTEGER PRIMARY KEY AUTOINCREMENT, " +
                                         " ParentId Integer," +
                                         " Id Integer" +
                                         ")");

                        // Holds one row per source node, so each old Id has exactly one TempId
                        // here.
                        ExecuteNonQuery(cmd, "INSERT OR REPLACE INTO " + dbName + ".TEMPTREE" +
                                        " ( " +
                                        " ParentId , " +
                                        " Id" +
                                        ") " +
                                        "SELECT " +
                                        "ParentId , " +
                                        "Id " +
                                        "FROM Tree ");

                        // All staging is done, so the target is detached before the connection is
                        // closed.
                        ExecuteNonQuery(cmd, "DETACH DATABASE '" + dbName + "';");
                    }
                    // Closes the source connection, which releases both the source and the
                    // attached target before the target is opened directly.
                    DisposeConnections();

                    // Reopens the target as the main database, so the staging tables created
                    // through the alias can now be reached by unqualified names.
                    SQL = EstablishConnectionWithClientFile(Constants.PathToPatAnalyzeClients + @"\" + Constants.ClientIdName);

                    using (SQLiteCommand cmd = SQL.CreateCommand())
                    {
                        // Replaces each staged node's old ParentId with the TempId that TEMPTREE
                        // gave to that old Id. Parents that match no Id, such as a NULL root
                        // parent, become NULL.
                        ExecuteNonQuery(cmd, "Update TreeTemporary Set ParentId = " +
                                                "( Select TempId" +
                                                "  From TEMPTREE" +
                                                "  Where TreeTemporary.ParentId = Id);");

                        // Copies the staged nodes into the target Tree table, with renumbered
                        // types, shortened names, remapped parents, and TreeIndex and State of 0.
                        ExecuteNonQuery(cmd, "INSERT OR REPLACE INTO Tree" +
                                        " ( " +
                                        "ParentId , " +
                                        "Type , " +
                                        "Name , " +
                                        "ShortName , " +
                                        "TreeIndex , " +
                                        "State " +
                                        ") " +
                                        "Select " +
                                        "ParentId , " +
                                        "Type , " +
                                        "Name , " +
                                        "ShortName , " +
                                        "TreeIndex , " +
                                        "State " +
                                        "FROM TreeTemporary ");

                        // Links each property row to its node's staging Id through the old tree
                        // id. Rows whose node was not staged keep a NULL TEMP_TREE_ID.
                        ExecuteNonQuery(cmd, "Update TreeValue Set TEMP_TREE_ID = " +
                                                "( Select Id" +
                                                "  From TreeTemporary" +
                                                "  Where TreeTemporary.TEMP_ID =  TreeId);");

                        // Fills a missing electrical-test date from its parent test's date,
                        // matched by old test id. Rows that already have a date keep it.
                        ExecuteNonQuery(cmd, "Update ElectricalTestTemp Set Date = " +
                                                "( Select Date" +
                                                "  From TempTest" +
                                                "  Where ElectricalTestTemp.OldTestId = OldId ) " +
                                                " Where Date is null");

                        // Each insert from here on moves one source property into TreeDetails
                        // under a target key, sometimes under a new name such as Producer to
                        // Manufacturer or EmailAddress to Email. Empty or NULL values and values
                        // over the character cap are dropped. The TreeId is taken from
                        // TEMP_TREE_ID with no filter on it, so properties of unlinked nodes are
                        // inserted with a NULL TreeId.
                        ExecuteNonQuery(cmd, "INSERT OR REPLACE INTO TreeDetails" +
                                         " ( " +
                                         "Key , " +
                                         "Value , " +
                                         "TreeId " +
                                         ") " +
                                         "Select " +
                                         "'Address' , " +
                                         "Value , " +
                                         "TEMP_TREE_ID " +
                                         "FROM TreeValue " +
                                         "Where Key = 'Address' " +
                                         "And Value != '' " +
                                         "And length(Value) <= 187 ");

                        ExecuteNonQuery(cmd, "INSERT OR REPLACE INTO TreeDetails" +
                                         " ( " +
                                         "Key , " +
                                         "Value , " +
                                         "TreeId " +
                                         ") " +
                                         "Select " +
                                         "'City' , " +
                                         "Value , " +
                                         "TEMP_TREE_ID " +
                                         "FROM TreeValue " +
                                         "Where Key = 'City' " +
                                         "And Value != '' " +
                                         "And length(Value) <= 50 ");

                        ExecuteNonQuery(cmd, "INSERT OR REPLACE INTO TreeDetails" +
                                         " ( " +
                                         "Key , " +
                                         "Value , " +
                                         "TreeId " +
                                         ") " +
                                         "Select " +
                                         "'ZipCode' , " +
                                         "Value , " +
                                         "TEMP_TREE_ID " +
                                         "FROM TreeValue " +
                                         "Where Key = 'ZipCode' " +
                                         "And Value != '' " +
                                         "And length(Value) <= 10 ");


                        ExecuteNonQuery(cmd, "INSERT OR REPLACE INTO TreeDetails" +
                                         " ( " +
                                         "Key , " +
                                         "Value , " +
                                         "TreeId " +
                                         ") " +
                                         "Select " +
                                         "'PhoneNumber' , " +
                                         "Value , " +
                                         "TEMP_TREE_ID " +
                                         "FROM TreeValue " +
                                         "Where Key = 'PhoneNumber' " +
                                         "And Value != '' " +
                                         "And length(Value) <= 50 ");


                        ExecuteNonQuery(cmd, "INSERT OR REPLACE INTO TreeDetails" +
                                         " ( " +
                                         "Key , " +
                                         "Value , " +
                                         "TreeId " +
                                         ") " +
                                         "Select " +
                                         "'Email' , " +
                                         "Value , " +
                                         "TEMP_TREE_ID " +
                                         "FROM TreeValue " +
                                         "Where Key = 'EmailAddress' " +
                                         "And Value != '' " +
                                         "And length(Value) <= 50 ");

                        ExecuteNonQuery(cmd, "INSERT OR REPLACE INTO TreeDetails" +
                                        " ( " +
                                        "Key , " +
                                        "Value , " +
                                        "TreeId " +
                                        ") " +
                                        "Select " +
                                        "'Manufacturer' , " +
                                        "Value , " +
                                        "TEMP_TREE_ID " +
                                        "FROM TreeValue " +
                                        "Where Key = 'Producer' " +
                                        "And Value != ''  " +
                                        "And length(Value) <= 50 ");

                        // The Cycle property becomes TestInterval only when it is at most two
                        // characters and also passes the BETWEEN check. A three-character value
                        // such as 120 fails the length test before the range check is reached.
                        // This interval is the month count used below to compute the date rows.
                        ExecuteNonQuery(cmd, "INSERT OR REPLACE INTO TreeDetails" +
                                        " ( " +
                                        "Key , " +
                                        "Value , " +
                                        "TreeId " +
                                        ") " +
                                        "Select " +
                                        "'TestInterval' , " +
                                        "Value , " +
                                        "TEMP_TREE_ID " +
                                        "FROM TreeValue " +
                                        "Where Key = 'Cycle' " +
                                        "And Value != '' " +
                                        "And length(Value) <= 2 " +
                                        "And ( Value Between 1 and 99)");


                        // The year is kept only when it is at most four characters and passes
                        // BETWEEN 1900 and 2100. For example, 1995 passes and 1850 fails.
                        ExecuteNonQuery(cmd, "INSERT OR REPLACE INTO TreeDetails" +
                                        " ( " +
                                        "Key , " +
                                        "Value , " +
                                        "TreeId " +
                                        ") " +
                                        "Select " +
                                        "'MadeYear' , " +
                                        "Value , " +
                                        "TEMP_TREE_ID " +
                                        "FROM TreeValue " +
                                        "Where Key = 'Year of production' " +
                                        "And Value != ''  " +
                                        "And length(Value) <= 4 " +
                                        " And ( Value Between 1900 and 2100)");


                        ExecuteNonQuery(cmd, "INSERT OR REPLACE INTO TreeDetails" +
                                        " ( " +
                                        "Key , " +
                                        "Value , " +
                                        "TreeId " +
                                        ") " +
                                        "Select " +
                                        "'SerialNumber' , " +
                                        "Value , " +
                                        "TEMP_TREE_ID " +
                                        "FROM TreeValue " +
                                        "Where Key = 'Serial No.' " +
                                        "And Value != ''  " +
                                        "And length(Value) <= 57 " +
                                        "");

                        // The protection class is kept when it is at most three characters and
                        // either passes BETWEEN 1 and 3 or is exactly I, II or III. So II passes
                        // through the literal list, and 4 fails.
                        ExecuteNonQuery(cmd, "INSERT OR REPLACE INTO TreeDetails" +
                                        " ( " +
                                        "Key , " +
                                        "Value , " +
                                        "TreeId " +
                                        ") " +
                                        "Select " +
                                        "'DeviceClass' , " +
                                        "Value , " +
                                        "TEMP_TREE_ID " +
                                        "FROM TreeValue " +
                                        "Where Key = 'Class of protection' " +
                                        "And Value != '' " +
                                        "And length(Value) <= 3 " +
                                        " And ( Value Between 1 and 3  or Value = 'I' or Value = 'II' or Value = 'III') " +
                                        "");

                        ExecuteNonQuery(cmd, "INSERT OR REPLACE INTO TreeDetails" +
                                        " ( " +
                                        "Key , " +
                                        "Value , " +
                                        "TreeId " +
                                        ") " +
                                        "Select " +
                                        "'NominalI' , " +
                                        "Value , " +
                                        "TEMP_TREE_ID " +
                                        "FROM TreeValue " +
                                        "Where Key = 'Nominal current' " +
                                        "And Value != '' " +
                                        "And length(Value) <= 10 " +
                                        "");

                        ExecuteNonQuery(cmd, "INSERT OR REPLACE INTO TreeDetails" +
                                        " ( " +
                                        "Key , " +
                                        "Value , " +
                                        "TreeId " +
                                        ") " +
                                        "Select " +
                                        "'NominalV' , " +
                                        "Value , " +
                                        "TEMP_TREE_ID " +
                                        "FROM TreeValue " +
                                        "Where Key = 'Nominal voltage' " +
                                        "And Value != '' " +
                                        "And length(Value) <= 10 " +
                                        "");

                        ExecuteNonQuery(cmd, "INSERT OR REPLACE INTO TreeDetails" +
                                        " ( " +
                                        "Key , " +
                                        "Value , " +
                                        "TreeId " +
                                        ") " +
                                        "Select " +
                                        "'NominalP' , " +
                                        "Value , " +
                                        "TEMP_TREE_ID " +
                                        "FROM TreeValue " +
                                        "Where Key = 'Nominal power' " +
                                        "And Value != '' " +
                                        "And length(Value) <= 10 " +
                                        "");

                        ExecuteNonQuery(cmd, "INSERT OR REPLACE INTO TreeDetails" +
                                        " ( " +
                                        "Key , " +
                                        "Value , " +
                                        "TreeId " +
                                        ") " +
                                        "Select " +
                                        "'Description' , " +
                                        "Value , " +
                                        "TEMP_TREE_ID " +
                                        "FROM TreeValue " +
                                        "Where Key = 'Description' " +
                                        "And Value != '' " +
                                        "And length(Value) <= 50 " +
                                        "");

                        ExecuteNonQuery(cmd, "INSERT OR REPLACE INTO TreeDetails" +
                                        " ( " +
                                        "Key , " +
                                        "Value , " +
                                        "TreeId " +
                                        ") " +
                                        "Select " +
                                        "'Custom1' , " +
                                        "Value , " +
                                        "TEMP_TREE_ID " +
                                        "FROM TreeValue " +
                                        "Where Key = 'Description 1' " +
                                        "And Value != '' " +
                                        "And length(Value) <= 50 " +
                                        "");

                        ExecuteNonQuery(cmd, "INSERT OR REPLACE INTO TreeDetails" +
                                        " ( " +
                                        "Key , " +
                                        "Value , " +
                                        "TreeId " +
                                        ") " +
                                        "Select " +
                                        "'Custom2' , " +
                                        "Value , " +
                                        "TEMP_TREE_ID " +
                                        "FROM TreeValue " +
                                        "Where Key = 'Description 2' " +
                                        "And Value != '' " +
                                        "And length(Value) <= 50 " +
                                        "");

                        ExecuteNonQuery(cmd, "INSERT OR REPLACE INTO TreeDetails" +
                                        " ( " +
                                        "Key , " +
                                        "Value , " +
                                        "TreeId " +
                                        ") " +
                                        "Select " +
                                        "'Custom3' , " +
                                        "Value , " +
                                        "TEMP_TREE_ID " +
                                        "FROM TreeValue " +
                                        "Where Key = 'Description 3' " +
                                        "And Value != '' " +
                                        "And length(Value) <= 50 " +
                                        "");

                        ExecuteNonQuery(cmd, "INSERT OR REPLACE INTO TreeDetails" +
                                        " ( " +
                                        "Key , " +
                                        "Value , " +
                                        "TreeId " +
                                        ") " +
                                        "Select " +
                                        "'Model' , " +
                                        "Value , " +
                                        "TEMP_TREE_ID " +
                                        "FROM TreeValue " +
                                        "Where Key = 'Model' " +
                                        "And Value != '' " +
                                        "And length(Value) <= 100 " +
                                        "");

                        // The source SequenceId becomes AutoTestMethod. The three-character cap is
                        // the only check on its value.
                        ExecuteNonQuery(cmd, "INSERT OR REPLACE INTO TreeDetails" +
                                        " ( " +
                                        "Key , " +
                                        "Value , " +
                                        "TreeId " +
                                        ") " +
                                        "Select " +
                                        "'AutoTestMethod' , " +
                                        "Value , " +
                                        "TEMP_TREE_ID " +
                                        "FROM TreeValue " +
                                        "Where Key = 'SequenceId' " +
                                        "And Value != '' " +
                                        "And length(Value) <= 3 " +
                                        "");


                        // Moves the staged tests into the target Test table, using the remapped
                        // node id and storing Date as TestDate. Tests with no date or with no
                        // matching node are left out.
                        ExecuteNonQuery(cmd, "INSERT OR REPLACE INTO Test" +
                                       " ( " +
                                       "TreeId , " +
                                       "MeterId , " +
                                       "InspectorId , " +
                                       "Evaluation , " +
                                       "Sequence , " +
                                       "Description , " +
                                       "TestDate " +
                                       ")" +
                                        "SELECT " +
                                        "NewTreeId , " +
                                        "MeterId , " +
                                        "InspectorId , " +
                                        "Evaluation , " +
                                        "Sequence, " +
                                        "Description , " +
                                        "Date " +
                                        "FROM TempTest " +
                                        "Where Date != ''" +
                                        " and NewTreeId != ''");

                        // For each node with a non-empty TestInterval, writes a Date row for every
                        // one of its tests. SQLite's date() adds the interval in months to the
                        // test date, so an interval of 12 gives a date twelve months after
                        // TestDate. The join filters on Key 'TestInterval', so the Date rows
                        // written here are not read back by the next statement.
                        ExecuteNonQuery(cmd, "INSERT OR REPLACE INTO TreeDetails"
                            + " ( "
                            + "TreeId,"
                            + "Key, "
                            + "Value "
                            + ") "
                            + "Select "
                            + " Tree.Id , "
                            + "'Date', "
                            + "date(Test.TestDate , '+' || TreeDetails.Value"
                            + "|| ' months')"
                            + "From Tree "
                            + "Inner Join Test On Tree.Id = Test.TreeId "
                            + "Inner Join TreeDetails On TreeDetails.TreeId = Tree.Id "
                            + " Where Key = 'TestInterval' "
                            + "And Value != '' "
                            + "Order By Test.TestDate DESC ");

                        // Writes a DateOfNextTest row using exactly the same expression, join and
                        // order as the Date rows above.
                        ExecuteNonQuery(cmd, "INSERT OR REPLACE INTO TreeDetails"
                            + " ( "
                            + "TreeId,"
                            + "Key, "
                            + "Value "
                            + ") "
                            + "Select "
                            + " Tree.Id , "
                            + "'DateOfNextTest', "
                            + "date(Test.TestDate , '+' || TreeDetails.Value"
                            + "|| ' months')"
                            + "From Tree "
                            + "Inner Join Test On Tree.Id = Test.TreeId "
                            + "Inner Join TreeDetails On TreeDetails.TreeId = Tree.Id "
                            + " Where Key = 'TestInterval' "
                            + "And Value != '' "
                            + "Order By Test.TestDate DESC ");

                        // Points each electrical test at its parent test's new id, TempTest.NewId,
                        // matched by old test id. Tests that match nothing get NULL.
                        ExecuteNonQuery(cmd, "Update ElectricalTestTemp Set TestId = " +
                                                "( Select NewId" +
                                                "  From TempTest" +
                                                "  Where ElectricalTestTemp.OldTestId =  OldId);");

                        // Each call replaces a textual test-type name in ElectricalTestTemp.Type
                        // with the integer code of the matching VALUE_TYPES member, written as
                        // text. The calls do not interfere with each other, because the new keys
                        // are digits and none of the old keys is all digits. These must run before
                        // the Value insert and before the import methods that filter on a.Type
                        // with these codes. Type names not listed here remain as text.
                        UpdateValue(cmd, ((int)Enums.VALUE_TYPES.ValueRISO).ToString(), "RISO");
                        UpdateValue(cmd, ((int)Enums.VALUE_TYPES.ValueIdelta).ToString(), "IDELTA");
                        UpdateValue(cmd, ((int)Enums.VALUE_TYPES.ValueRPE).ToString(), "RPE");
                        UpdateValue(cmd, ((int)Enums.VALUE_TYPES.ValueIEC).ToString(), "IEC");
                        UpdateValue(cmd, ((int)Enums.VALUE_TYPES.ValueISUB).ToString(), "ISUB");
                        UpdateValue(cmd, ((int)Enums.VALUE_TYPES.ValueIt).ToString(), "IT");
                        UpdateValue(cmd, ((int)Enums.VALUE_TYPES.ValuePower).ToString(), "POWER");
                        UpdateValue(cmd, ((int)Enums.VALUE_TYPES.ValueIPE).ToString(), "IPE");
                        UpdateValue(cmd, ((int)Enums.VALUE_TYPES.ValueVisualInspection).ToString(), "VISUALINSPECTION");
                        UpdateValue(cmd, ((int)Enums.VALUE_TYPES.ValueIClamp).ToString(), "ICLAMP");
                        UpdateValue(cmd, ((int)Enums.VALUE_TYPES.ValueIEC_Complete).ToString(), "IEC_COMPLETE");
                        UpdateValue(cmd, ((int)Enums.VALUE_TYPES.ValueRISO_LNPE).ToString(), "RISO_LNPE");
                        UpdateValue(cmd, ((int)Enums.VALUE_TYPES.ValueRISO_LNS).ToString(), "RISO_LNS");
                        UpdateValue(cmd, ((int)Enums.VALUE_TYPES.ValueRISO_PES).ToString(), "RISO_PES");
                        UpdateValue(cmd, ((int)Enums.VALUE_TYPES.ValueUP).ToString(), "UP");
                        UpdateValue(cmd, ((int)Enums.VALUE_TYPES.ValueRCD).ToString(), "RCD");
                        UpdateValue(cmd, ((int)Enums.VALUE_TYPES.ValueUR).ToString(), "UR");
                        UpdateValue(cmd, ((int)Enums.VALUE_TYPES.ValueIL).ToString(), "IL");
                        UpdateValue(cmd, ((int)Enums.VALUE_TYPES.ValueHV).ToString(), "HV");
                        UpdateValue(cmd, ((int)Enums.VALUE_TYPES.ValueU0).ToString(), "U0");


                        // Creates one Value row per staged electrical test, with the remapped
                        // TestId and the type code.
                        ExecuteNonQuery(cmd, "INSERT OR REPLACE INTO Value" +
                                       " ( " +
                                       "TestId , " +
                                       "Type " +
                                       ")" +
                                       "SELECT " +
                                       "TestId , " +
                                       "Type " +
                                       "FROM ElectricalTestTemp ");

                        // Links each staged result to its electrical test's NewId through the old
                        // id. Inside the subquery the bare OldElectricalTestId refers to
                        // ElectricalTestTemp's column. Results with no match get NULL.
                        ExecuteNonQuery(cmd, "Update ElectricalResult Set ElectricalTestId = " +
                                                 "( Select NewId" +
                                                 "  From ElectricalTestTemp" +
                                                 "  Where ElectricalResult.OldElectricalTestId =  OldElectricalTestId );");

                        // The import methods copy results into ValueDetails, keyed by
                        // ElectricalResult.ElectricalTestId. Their order matters. ImportIEC
                        // rewrites values regardless of key, so it also affects rows written
                        // before it. ImportDate and ImportVerdict must come last, because they add
                        // rows only for tests that already have details.
                        ImportClamp(cmd);
                        ImportIDelta(cmd);
                        ImportRPE(cmd);
                        ImportIt(cmd);
                        ImportRCD(cmd);
                        ImportRiso(cmd);
                        ImportISUB(cmd);
                        ImportPower(cmd);
                        ImportIPE(cmd);
                        ImportIEC(cmd);
                        ImportHV(cmd);
                        ImportVisualInspection(cmd);
                        ImportRisoWithUnom(cmd);
                        ImportPATTime(cmd);
                        ImportTime(cmd);
                        ImportRisoLNPE(cmd);
                        ImportRisoPES(cmd);
                        ImportRisoLNS(cmd);
                        ImportUR(cmd);
                        ImportIL(cmd);
                        ImportUP(cmd);
                        ImportIPESmallMeter(cmd);
                        ImportRPESmallMeter(cmd);
                        ImportRISOSmallMeter(cmd);
                        ImportISUBSmallMeter(cmd);
                        ImportIDeltaSmallMeter(cmd);
                        ImportITSmallMeter(cmd);
                        ImportRCDSmallMeter(cmd);
                        // Runs after every other import, because it joins on ValueDetails and adds
                        // the date only for tests that already have detail rows.
                        ImportDate(cmd);
                        ImportVerdict(cmd);

                        // Removes every staging table from the target once its contents have been
                        // copied into the real tables.
                        ExecuteNonQuery(cmd, "DROP TABLE TEMPTREE");
                        ExecuteNonQuery(cmd, "Drop Table TreeValue");
                        ExecuteNonQuery(cmd, "Drop Table TreeTemporary");
                        ExecuteNonQuery(cmd, "Drop Table ElectricalTestTemp");
                        ExecuteNonQuery(cmd, "Drop Table TempTest");
                        ExecuteNonQuery(cmd, "Drop Table ElectricalResult");

                        // Closes the target before the loop opens the next source file.
                        DisposeConnections();
                    }



                }
                catch(Exception ex)
                {
                    // Closes the connection first so it no longer holds the target file open when
                    // the file is deleted below.
                    DisposeConnections();
                    try
                    {

                        // Deletes the partly written target named by the current global client
                        // name, so a failed import leaves no incomplete client file behind.
                        if (File.Exists(Constants.PathToPatAnalyzeClients + @"\" + Constants.ClientIdName))
                        {
                            File.Delete(Constants.PathToPatAnalyzeClients + @"\" + Constants.ClientIdName);
                        }
                        // Records the failure in the report under the target file name. Errors
                        // during cleanup are logged and do not stop the loop.
                        notepad.ImportFailed(Constants.ClientIdName);
                    }
                    catch(Exception ex2)
                    {
                        Logger.LogError(ex2);
                    }
                    // The original error is logged after the cleanup, and the loop then goes on
                    // with the next path.
                    Logger.LogError(ex);
                }

            }
        }
        /// <summary>
        /// Handles the visual-inspection results only, that is, results whose electrical test has
        /// the visual-inspection type code. It turns FAIL and PASS into 0 and 1 and stores each
        /// result as a separator-delimited key/value pair. It depends on the UpdateValue renaming,
        /// so the type filter matches codes instead of names.
        /// </summary>
        void ImportVisualInspection(SQLiteCommand cmd)
        {
            // replace() changes every occurrence of FAIL inside the value, not only a value that
            // is exactly FAIL. The EXISTS limits the change to results of visual-inspection tests.
            ExecuteNonQuery(cmd, "Update ElectricalResult Set Value = replace( Value, 'FAIL', '0' ) " +
                                 " Where Exists  " +
                                 " (Select NewId"
                                 + "  From ElectricalTestTemp" +
                                 "  Where ElectricalResult.ElectricalTestId = NewId" +
                                 "  And Type =  " +
                                 " '" + ((int)Enums.VALUE_TYPES.ValueVisualInspection).ToString() + "')");


            // Same substitution of PASS with 1. It runs after the FAIL step, and neither
            // replacement can produce the other's text.
            ExecuteNonQuery(cmd, "Update ElectricalResult Set Value = replace( Value, 'PASS', '1' ) " +
                                 " Where Exists  " +
                                 " (Select NewId"
                                 + "  From ElectricalTestTemp" +
                                 "  Where ElectricalResult.ElectricalTestId = NewId" +
                                 "  And Type =  " +
                                 " '" + ((int)Enums.VALUE_TYPES.ValueVisualInspection).ToString() + "')");


            ExecuteNonQuery(cmd, "INSERT OR REPLACE INTO ValueDetails" + " ( " +
                                 "ValueId , " +
                                 "Key , " +
                                 "Value " + " ) " + "SELECT Distinct " +
                                 "NewId , " +
                                 "'VIS_Values' , " +
                                 "Key || '\u0001' || Value || '\u0002'" +
                                 "FROM ElectricalResult b Inner Join ElectricalTestTemp a On  a.NewId = b.ElectricalTestId Where a.Type = '" +
                                ((int)Enums.VALUE_TYPES.ValueVisualInspection).ToString() + "'");
        }

        /// <summary>
        /// Copies the high-voltage measurement, limit, nominal voltage and maximum-voltage results
        /// into ValueDetails under their target keys.
        /// </summary>
        void ImportHV(SQLiteCommand cmd)
        {
            InsertIntoValueDetails(cmd, "VAL_HV_IHV_Value", "HV_IHV");
            InsertIntoValueDetails(cmd, "VAL_HV_IHV_Limit", "HV_IHV_Limit");
            InsertIntoValueDetails(cmd, "VAL_HV_Un", "HV_Un");
            InsertIntoValueDetails(cmd, "VAL_HV_UHV_Max", "HV_UHV_Max");
        }

        /// <summary>
        /// Small-meter variant. The measured value is stored under the plain IPE key. The limit
        /// comes from results keyed LIMIT whose electrical test has the IPE type code, so this only
        /// matches after the UpdateValue renaming.
        /// </summary>
        void ImportIPESmallMeter(SQLiteCommand cmd)
        {
            InsertIntoValueDetails(cmd, "VAL_IPE_IPE_Value", "IPE");
            // DISTINCT is needed because the join can repeat a test's NewId together with the same
            // limit value.
            ExecuteNonQuery(cmd, "INSERT OR REPLACE INTO ValueDetails" + " ( " +
                            "ValueId , " +
                            "Key , " +
                            "Value " + " ) " + "SELECT Distinct " +
                            "NewId , " +
                            "'VAL_IPE_IPE_Limit' , " +
                            "Value FROM ElectricalResult b " +
                            "Inner Join ElectricalTestTemp a On  a.NewId = b.ElectricalTestId Where a.Type = '" +
                           ((int)Enums.VALUE_TYPES.ValueIPE).ToString() + "' And b.Key = 'LIMIT'");
        }

        /// <summary>
        /// Copies the UP value, and takes its limit from LIMIT results of tests with the UP type
        /// code.
        /// </summary>
        void ImportUP(SQLiteCommand cmd)
        {
            InsertIntoValueDetails(cmd, "VAL_UP_Value", "UP");
            ExecuteNonQuery(cmd, "INSERT OR REPLACE INTO ValueDetails" + " ( " +
                            "ValueId , " +
                            "Key , " +
                            "Value " + " ) " + "SELECT Distinct " +
                            "NewId , " +
                            "'VAL_UP_Limit' , " +
                            "Value FROM ElectricalResult b " +
                            "Inner Join ElectricalTestTemp a On  a.NewId = b.ElectricalTestId Where a.Type = '" +
                           ((int)Enums.VALUE_TYPES.ValueUP).ToString() + "' And b.Key = 'LIMIT'");
        }

        /// <summary>
        /// Copies the IL value, and takes its limit from LIMIT results of tests with the IL type
        /// code.
        /// </summary>
        void ImportIL(SQLiteCommand cmd)
        {
            InsertIntoValueDetails(cmd, "VAL_IL_IL", "IL");
            ExecuteNonQuery(cmd, "INSERT OR REPLACE INTO ValueDetails" + " ( " +
                            "ValueId , " +
                            "Key , " +
                            "Value " + " ) " + "SELECT Distinct " +
                            "NewId , " +
                            "'VAL_IL_IL_Limit' , " +
                            "Value FROM ElectricalResult b " +
                            "Inner Join ElectricalTestTemp a On  a.NewId = b.ElectricalTestId Where a.Type = '" +
                           ((int)Enums.VALUE_TYPES.ValueIL).ToString() + "' And b.Key = 'LIMIT'");
        }


        /// <summary>
        /// Copies the UR value, and takes its limit from LIMIT results of tests with the UR type
        /// code.
        /// </summary>
        void ImportUR(SQLiteCommand cmd)
        {
            InsertIntoValueDetails(cmd, "VAL_UR_Value", "UR");
            ExecuteNonQuery(cmd, "INSERT OR REPLACE INTO ValueDetails" + " ( " +
                            "ValueId , " +
                            "Key , " +
                            "Value " + " ) " + "SELECT Distinct " +
                            "NewId , " +
                            "'VAL_UR_Limit' , " +
                            "Value FROM ElectricalResult b " +
                            "Inner Join ElectricalTestTemp a On  a.NewId = b.ElectricalTestId Where a.Type = '" +
                           ((int)Enums.VALUE_TYPES.ValueUR).ToString() + "' And b.Key = 'LIMIT'");
        }


        /// <summary>
        /// Copies the RISO_LNS value, and takes its limit from LIMIT results of tests with the
        /// RISO_LNS type code.
        /// </summary>
        void ImportRisoLNS(SQLiteCommand cmd)
        {
            InsertIntoValueDetails(cmd, "VAL_RISO_LNS_Value", "RISO_LNS");
            ExecuteNonQuery(cmd, "INSERT OR REPLACE INTO ValueDetails" + " ( " +
                            "ValueId , " +
                            "Key , " +
                            "Value " + " ) " + "SELECT Distinct " +
                            "NewId , " +
                            "'VAL_RISO_LNS_Limit' , " +
                            "Value FROM ElectricalResult b " +
                            "Inner Join ElectricalTestTemp a On  a.NewId = b.ElectricalTestId Where a.Type = '" +
                           ((int)Enums.VALUE_TYPES.ValueRISO_LNS).ToString() + "' And b.Key = 'LIMIT'");
        }

        /// <summary>
        /// Copies the RISO_PES value, and takes its limit from LIMIT results of tests with the
        /// RISO_PES type code.
        /// </summary>
        void ImportRisoPES(SQLiteCommand cmd)
        {
            InsertIntoValueDetails(cmd, "VAL_RISO_PES_Value", "RISO_PES");
            ExecuteNonQuery(cmd, "INSERT OR REPLACE INTO ValueDetails" + " ( " +
                            "ValueId , " +
                            "Key , " +
                            "Value " + " ) " + "SELECT Distinct " +
                            "NewId , " +
                            "'VAL_RISO_PES_Limit' , " +
                            "Value FROM ElectricalResult b " +
                            "Inner Join ElectricalTestTemp a On  a.NewId = b.ElectricalTestId Where a.Type = '" +
                           ((int)Enums.VALUE_TYPES.ValueRISO_PES).ToString() + "' And b.Key = 'LIMIT'");
        }

        /// <summary>
        /// Copies the RISO_LNPE value, and takes its limit from LIMIT results of tests with the
        /// RISO_LNPE type code.
        /// </summary>
        void ImportRisoLNPE(SQLiteCommand cmd)
        {
            InsertIntoValueDetails(cmd, "VAL_RISO_LNPE_Value", "RISO_LNPE");
            ExecuteNonQuery(cmd, "INSERT OR REPLACE INTO ValueDetails" + " ( " +
                            "ValueId , " +
                            "Key , " +
                            "Value " + " ) " + "SELECT Distinct " +
                            "NewId , " +
                            "'VAL_RISO_LNPE_Limit' , " +
                            "Value FROM ElectricalResult b " +
                            "Inner Join ElectricalTestTemp a On  a.NewId = b.ElectricalTestId Where a.Type = '" +
                           ((int)Enums.VALUE_TYPES.ValueRISO_LNPE).ToString() + "' And b.Key = 'LIMIT'");
        }

        /// <summary>
        /// Copies time results stored under the key Time.
        /// </summary>
        void ImportTime(SQLiteCommand cmd)
        {
            InsertIntoValueDetails(cmd, "VAL_Time", "Time");

        }

        /// <summary>
        /// Small-meter RPE. It writes the same target keys as ImportRPE, but reads the source keys
        /// RPE and LIMIT instead of the prefixed ones.
        /// </summary>
        void ImportRPESmallMeter(SQLiteCommand cmd)
        {
            InsertIntoValueDetails(cmd, "VAL_RPE_RPE_Value", "RPE");
            ExecuteNonQuery(cmd, "INSERT OR REPLACE INTO ValueDetails" + " ( " +
                            "ValueId , " +
                            "Key , " +
                            "Value " + " ) " + "SELECT Distinct " +
                            "NewId , " +
                            "'VAL_RPE_RPE_Limit' , " +
                            "Value FROM ElectricalResult b " +
                            "Inner Join ElectricalTestTemp a On  a.NewId = b.ElectricalTestId Where a.Type = '" +
                           ((int)Enums.VALUE_TYPES.ValueRPE).ToString() + "' And b.Key = 'LIMIT'");
        }

        /// <summary>
        /// Small-meter RISO. It writes the same value and limit keys as ImportRiso, reading the
        /// plain RISO key and, for the limit, LIMIT limited to tests with the RISO type code.
        /// </summary>
        void ImportRISOSmallMeter(SQLiteCommand cmd)
        {
            InsertIntoValueDetails(cmd, "VAL_RISO_RISO_Value", "RISO");
            ExecuteNonQuery(cmd, "INSERT OR REPLACE INTO ValueDetails" + " ( " +
                            "ValueId , " +
                            "Key , " +
                            "Value " + " ) " + "SELECT Distinct " +
                            "NewId , " +
                            "'VAL_RISO_RISO_Limit' , " +
                            "Value FROM ElectricalResult b " +
                            "Inner Join ElectricalTestTemp a On  a.NewId = b.ElectricalTestId Where a.Type = '" +
                           ((int)Enums.VALUE_TYPES.ValueRISO).ToString() + "' And b.Key = 'LIMIT'");

            // Insulation voltage and current are read from the unprefixed UISO and IISO keys.
            // ImportRiso reads the RISO_-prefixed forms into the same target keys.
            InsertIntoValueDetails(cmd, "VAL_RISO_UISO", "UISO");
            InsertIntoValueDetails(cmd, "VAL_RISO_IISO", "IISO");
        }

        /// <summary>
        /// Small-meter ISUB. It reads the plain ISUB key and takes LIMIT only from tests with the
        /// ISUB type code.
        /// </summary>
        void ImportISUBSmallMeter(SQLiteCommand cmd)
        {
            InsertIntoValueDetails(cmd, "VAL_ISUB_ISUB_Value", "ISUB");
            ExecuteNonQuery(cmd, "INSERT OR REPLACE INTO ValueDetails" + " ( " +
                            "ValueId , " +
                            "Key , " +
                            "Value " + " ) " + "SELECT Distinct " +
                            "NewId , " +
                            "'VAL_ISUB_ISUB_Limit' , " +
                            "Value FROM ElectricalResult b " +
                            "Inner Join ElectricalTestTemp a On  a.NewId = b.ElectricalTestId Where a.Type = '" +
                           ((int)Enums.VALUE_TYPES.ValueISUB).ToString() + "' And b.Key = 'LIMIT'");
        }

        /// <summary>
        /// Small-meter residual-current test. It writes the same target keys that ImportIDelta
        /// fills from the prefixed source keys.
        /// </summary>
        void ImportIDeltaSmallMeter(SQLiteCommand cmd)
        {
            InsertIntoValueDetails(cmd, "VAL_Idelta_Idelta_Value", "IDELTA");
            ExecuteNonQuery(cmd, "INSERT OR REPLACE INTO ValueDetails" + " ( " +
                            "ValueId , " +
                            "Key , " +
                            "Value " + " ) " + "SELECT Distinct " +
                            "NewId , " +
                            "'VAL_Idelta_Idelta_Limit' , " +
                            "Value FROM ElectricalResult b " +
                            "Inner Join ElectricalTestTemp a On  a.NewId = b.ElectricalTestId Where a.Type = '" +
                           ((int)Enums.VALUE_TYPES.ValueIdelta).ToString() + "' And b.Key = 'LIMIT'");

        }

        /// <summary>
        /// Small-meter It test. Its limit is stored under the source key LIM, not LIMIT as in the
        /// other small-meter methods.
        /// </summary>
        void ImportITSmallMeter(SQLiteCommand cmd)
        {
            InsertIntoValueDetails(cmd, "VAL_It_It_Value", "IT");
            ExecuteNonQuery(cmd, "INSERT OR REPLACE INTO ValueDetails" + " ( " +
                            "ValueId , " +
                            "Key , " +
                            "Value " + " ) " + "SELECT Distinct " +
                            "NewId , " +
                            "'VAL_It_It_Limit' , " +
                            "Value FROM ElectricalResult b " +
                            "Inner Join ElectricalTestTemp a On  a.NewId = b.ElectricalTestId Where a.Type = '" +
                           ((int)Enums.VALUE_TYPES.ValueIt).ToString() + "' And b.Key = 'LIM'");

        }

        /// <summary>
        /// Small-meter RCD trip times. For each channel i from 1 to 4, a test's TIMEi value is
        /// written under one of four keys. The choice depends on PHASEi, 0° for positive or 180°
        /// for negative, and on x5i, 1x or 5x. For example, a test with PHASE2 = 180°, x52 = 5x and
        /// TIME2 = 25 gets a VAL_RCD_taSinNegative5x row with value 25. These inserts have no
        /// DISTINCT.
        /// </summary>
        void ImportRCDSmallMeter(SQLiteCommand cmd)
        {
            for (int i = 1; i <= 4; i++)
            {
                // Positive phase at 1x. The test must have both the phase result and the
                // multiplier result for the same channel, each checked by its own IN subquery on
                // ElectricalTestId.
                ExecuteNonQuery(cmd, "INSERT OR REPLACE INTO ValueDetails" + " ( " +
                              "ValueId , " +
                              "Key , " +
                              "Value " + " ) " + "SELECT " +
                              " ElectricalTestId , " +
                              "'VAL_RCD_taSinPositive1x' , " +
                              "Value " +
                              "FROM ElectricalResult Where " +
                              "ElectricalTestId In " +
                              "(Select ElectricalTestId From ElectricalResult " +
                              "Where Key = 'PHASE" + i.ToString() + "' And " +
                              "Value = " +
                              "'0°') " +
                              "And ElectricalTestId In " +
                              "(Select ElectricalTestId From ElectricalResult " +
                              "Where Key = 'x5" + i.ToString() + "' And " +
                              "Value = '1x') " +
                              "And Key = " +
                              "'TIME" + i.ToString() + "'");

                // Negative phase, identified by the 180° value, at the 1x multiplier.
                ExecuteNonQuery(cmd, "INSERT OR REPLACE INTO ValueDetails" + " ( " +
                              "ValueId , " +
                              "Key , " +
                              "Value " + " ) " + "SELECT " +
                              " ElectricalTestId , " +
                              "'VAL_RCD_taSinNegative1x' , " +
                              "Value " +
                              "FROM ElectricalResult Where " +
                              "ElectricalTestId In " +
                              "(Select ElectricalTestId From ElectricalResult " +
                              "Where Key = 'PHASE" + i.ToString() + "' And " +
                              "Value = " +
                              "'180°') " +
                              "And ElectricalTestId In " +
                              "(Select ElectricalTestId From ElectricalResult " +
                              "Where Key = 'x5" + i.ToString() + "' And " +
                              "Value = '1x') " +
                              "And Key = " +
                              "'TIME" + i.ToString() + "'");


                // Positive phase at the 5x multiplier.
                ExecuteNonQuery(cmd, "INSERT OR REPLACE INTO ValueDetails" + " ( " +
                              "ValueId , " +
                              "Key , " +
                              "Value " + " ) " + "SELECT " +
                              " ElectricalTestId , " +
                              "'VAL_RCD_taSinPositive5x' , " +
                              "Value " +
                              "FROM ElectricalResult Where " +
                              "ElectricalTestId In " +
                              "(Select ElectricalTestId From ElectricalResult " +
                              "Where Key = 'PHASE" + i.ToString() + "' And " +
                              "Value = " +
                              "'0°') " +
                              "And ElectricalTestId In " +
                              "(Select ElectricalTestId From ElectricalResult " +
                              "Where Key = 'x5" + i.ToString() + "' And " +
                              "Value = '5x') " +
                              "And Key = " +
                              "'TIME" + i.ToString() + "'");

                // Negative phase at the 5x multiplier.
                ExecuteNonQuery(cmd, "INSERT OR REPLACE INTO ValueDetails" + " ( " +
                              "ValueId , " +
                              "Key , " +
                              "Value " + " ) " + "SELECT " +
                              " ElectricalTestId , " +
                              "'VAL_RCD_taSinNegative5x' , " +
                              "Value " +
                              "FROM ElectricalResult Where " +
                              "ElectricalTestId In " +
                              "(Select ElectricalTestId From ElectricalResult " +
                              "Where Key = 'PHASE" + i.ToString() + "' And " +
                              "Value = " +
                              "'180°') " +
                              "And ElectricalTestId In " +
                              "(Select ElectricalTestId From ElectricalResult " +
                              "Where Key = 'x5" + i.ToString() + "' And " +
                              "Value = '5x') " +
                              "And Key = " +
                              "'TIME" + i.ToString() + "'");
            }
        }

        /// <summary>
        /// Copies clamp-meter results under their target key.
        /// </summary>
        void ImportClamp(SQLiteCommand cmd)
        {
            InsertIntoValueDetails(cmd, "VAL_Clamp", "Clamp");
        }

        /// <summary>
        /// Full-size residual-current test. It reads the Idelta_-prefixed keys into the same target
        /// keys that ImportIDeltaSmallMeter also writes.
        /// </summary>
        void ImportIDelta(SQLiteCommand cmd)
        {
            InsertIntoValueDetails(cmd, "VAL_Idelta_Idelta_Value", "Idelta_Idelta");
            InsertIntoValueDetails(cmd, "VAL_Idelta_Idelta_Limit", "Idelta_Idelta_Limit");
        }

        /// <summary>
        /// Copies the protective-earth resistance value and limit, plus the RPE_In and
        /// RPE_TestMetod results, keeping the source's spelling of TestMetod.
        /// </summary>
        void ImportRPE(SQLiteCommand cmd)
        {
            InsertIntoValueDetails(cmd, "VAL_RPE_RPE_Value", "RPE_RPE");
            InsertIntoValueDetails(cmd, "VAL_RPE_RPE_Limit", "RPE_RPE_Limit");
            InsertIntoValueDetails(cmd, "VAL_RPE_In", "RPE_In");
            InsertIntoValueDetails(cmd, "VAL_RPE_TestMetod", "RPE_TestMetod");
        }

        /// <summary>
        /// Copies the It value and limit from their It_-prefixed source keys.
        /// </summary>
        void ImportIt(SQLiteCommand cmd)
        {
            InsertIntoValueDetails(cmd, "VAL_It_It_Value", "It_It");
            InsertIntoValueDetails(cmd, "VAL_It_It_Limit", "It_It_Limit");
        }

        /// <summary>
        /// Copies the RCD trip currents for both polarities, the trip times at each multiplier for
        /// both polarities, and the method and Idn results. Each source key RCD_x maps to
        /// VAL_RCD_x.
        /// </summary>
        void ImportRCD(SQLiteCommand cmd)
        {
            InsertIntoValueDetails(cmd, "VAL_RCD_IaSinNegative", "RCD_IaSinNegative");
            InsertIntoValueDetails(cmd, "VAL_RCD_IaSinPositive", "RCD_IaSinPositive");
            InsertIntoValueDetails(cmd, "VAL_RCD_taSinPositive05x", "RCD_taSinPositive05x");
            InsertIntoValueDetails(cmd, "VAL_RCD_taSinNegative05x", "RCD_taSinNegative05x");
            InsertIntoValueDetails(cmd, "VAL_RCD_taSinPositive1x", "RCD_taSinPositive1x");
            InsertIntoValueDetails(cmd, "VAL_RCD_taSinNegative1x", "RCD_taSinNegative1x");
            InsertIntoValueDetails(cmd, "VAL_RCD_taSinPositive2x", "RCD_taSinPositive2x");
            InsertIntoValueDetails(cmd, "VAL_RCD_taSinNegative2x", "RCD_taSinNegative2x");
            InsertIntoValueDetails(cmd, "VAL_RCD_taSinPositive5x", "RCD_taSinPositive5x");
            InsertIntoValueDetails(cmd, "VAL_RCD_taSinNegative5x", "RCD_taSinNegative5x");
            InsertIntoValueDetails(cmd, "VAL_RCD_Metod", "RCD_Metod");
            InsertIntoValueDetails(cmd, "VAL_RCD_Idn", "RCD_Idn");
        }

        /// <summary>
        /// Copies the insulation resistance value and limit, the nominal voltage, and the
        /// insulation voltage and current from the RISO_-prefixed source keys.
        /// </summary>
        void ImportRiso(SQLiteCommand cmd)
        {
            InsertIntoValueDetails(cmd, "VAL_RISO_RISO_Value", "RISO_RISO");
            InsertIntoValueDetails(cmd, "VAL_RISO_RISO_Limit", "RISO_RISO_Limit");
            InsertIntoValueDetails(cmd, "VAL_RISO_Un", "RISO_Un");
            InsertIntoValueDetails(cmd, "VAL_RISO_UISO", "RISO_UISO");
            InsertIntoValueDetails(cmd, "VAL_RISO_IISO", "RISO_IISO");
        }

        /// <summary>
        /// Copies the ISUB limit and value. The value's source key ISUB_ISUB maps to the _Value
        /// target key.
        /// </summary>
        void ImportISUB(SQLiteCommand cmd)
        {
            InsertIntoValueDetails(cmd, "VAL_ISUB_ISUB_Limit", "ISUB_ISUB_Limit");
            InsertIntoValueDetails(cmd, "VAL_ISUB_ISUB_Value", "ISUB_ISUB");
        }

        /// <summary>
        /// Copies the power-measurement results. Each single-letter source key P, S, I, U, PF or E
        /// is stored under VAL_ followed by that key.
        /// </summary>
        void ImportPower(SQLiteCommand cmd)
        {
            InsertIntoValueDetails(cmd, "VAL_P", "P");
            InsertIntoValueDetails(cmd, "VAL_S", "S");
            InsertIntoValueDetails(cmd, "VAL_I", "I");
            InsertIntoValueDetails(cmd, "VAL_U", "U");
            InsertIntoValueDetails(cmd, "VAL_PF", "PF");
            InsertIntoValueDetails(cmd, "VAL_E", "E");
        }

        void ImportIPE(SQLiteCommand cmd)
        {
            InsertIntoValueDetails(cmd, "VAL_IPE_IPE_Limit", "IPE_IPE_Limit");
            InsertIntoValueDetails(cmd, "VAL_IPE_IPE_Value", "IPE_IPE");
        }

        /// <summary>
        /// Stores both TESTLN and IEC results as VAL_Status rows, then turns their status text into
        /// IEC_STATUS_TYPES codes.
        /// </summary>
        void ImportIEC(SQLiteCommand cmd)
        {
            ExecuteNonQuery(cmd, "INSERT OR REPLACE INTO ValueDetails" + " ( " +
                "ValueId , " +
                "Key , " +
                "Value " + " ) " + " SELECT " +
                "ElectricalTestId , " +
                "'" + Enums.VALUE_DETAILS_TYPES.VAL_Status.ToString() +
                "' , " +
                "Value " +
                " FROM ElectricalResult " +
                "Where Key = 'TESTLN'");

            ExecuteNonQuery(cmd, "INSERT OR REPLACE INTO ValueDetails" + " ( " +
                "ValueId , " +
                "Key , " +
                "Value " + " ) " + " SELECT " +
                "ElectricalTestId , " +
                "'" + Enums.VALUE_DETAILS_TYPES.VAL_Status.ToString() +
                "' , " +
                "Value " +
                " FROM ElectricalResult " +
                "Where Key = 'IEC'");

            // The status rewrites filter on Value only, with no key filter. Any ValueDetails row
            // whose value is exactly one of these status strings is changed, including rows
            // written by earlier import calls. Rows written by later calls are not affected.
            ExecuteNonQuery(cmd, "Update ValueDetails Set Value = '"
                + ((int)Enums.IEC_STATUS_TYPES.L_N_OK).ToString() + "' Where Value = 'L_N_OK'");

            // Both OK and L_N_OK become the L_N_OK code, so the two source spellings end up the
            // same.
            ExecuteNonQuery(cmd, "Update ValueDetails Set Value = '"
                + ((int)Enums.IEC_STATUS_TYPES.L_N_OK).ToString() + "' Where Value = 'OK'");

            ExecuteNonQuery(cmd, "Update ValueDetails Set Value = '"
                + ((int)Enums.IEC_STATUS_TYPES.L_N_SHORT).ToString() + "' Where Value = 'L_N_SHORT'");

            ExecuteNonQuery(cmd, "Update ValueDetails Set Value = '"
                + ((int)Enums.IEC_STATUS_TYPES.L_N_SWAP).ToString() + "' Where Value = 'L_N_SWAP'");

            ExecuteNonQuery(cmd, "Update ValueDetails Set Value = '"
                + ((int)Enums.IEC_STATUS_TYPES.L_OPEN).ToString() + "' Where Value = 'L_OPEN'");

            ExecuteNonQuery(cmd, "Update ValueDetails Set Value = '"
                + ((int)Enums.IEC_STATUS_TYPES.N_OPEN).ToString() + "' Where Value = 'N_OPEN'");
        }

        /// <summary>
        /// Copies the nominal-voltage result stored under UNOM.
        /// </summary>
        void ImportRisoWithUnom(SQLiteCommand cmd)
        {
            InsertIntoValueDetails(cmd, "VAL_UNOM", "UNOM");
        }

        /// <summary>
        /// Copies the PATTIME result under its target key.
        /// </summary>
        void ImportPATTime(SQLiteCommand cmd)
        {
            InsertIntoValueDetails(cmd, "VAL_PAT_Time", "PATTIME");
        }

        /// <summary>
        /// Adds one VAL_DateTime row per electrical test that already has at least one ValueDetails
        /// row and a non-empty date. DISTINCT collapses the repeats that come from joining a test
        /// to several detail rows.
        /// </summary>
        void ImportDate(SQLiteCommand cmd)
        {
            ExecuteNonQuery(cmd, "INSERT OR REPLACE INTO ValueDetails" + " ( " +
             "ValueId , " +
             "Key , " +
             "Value " + " ) " + "SELECT Distinct " +
             "NewId , " +
             "'VAL_DateTime' , " +
             "Date " +
             " FROM ElectricalTestTemp b Inner Join ValueDetails a " +
             " On  b.NewId = a.ValueId Where Date != '' ");
        }

        /// <summary>
        /// Adds the test's Evaluation as VAL_Verdict for each electrical test that already has
        /// detail rows. Because it runs after ImportDate, VAL_DateTime rows count too, but those
        /// exist only for tests that already had details.
        /// </summary>
        void ImportVerdict(SQLiteCommand cmd)
        {
            ExecuteNonQuery(cmd, "INSERT OR REPLACE INTO ValueDetails" + " ( " +
             "ValueId , " +
             "Key , " +
             "Value " + " ) " + "SELECT Distinct " +
             "NewId , " +
             "'VAL_Verdict' , " +
             "Evaluation " +
             "FROM ElectricalTestTemp b Inner Join ValueDetails a " +
             " On  b.NewId = a.ValueId");
        }

        /// <summary>
        /// Renames a test type in staging. Every ElectricalTestTemp row whose Type equals oldKey is
        /// set to newKey. Both values are placed directly inside the quoted SQL.
        /// </summary>
        void UpdateValue(SQLiteCommand cmd, string newKey, string oldKey)
        {
            ExecuteNonQuery(cmd, "Update ElectricalTestTemp Set Type = '" + newKey + "' Where Type = '" + oldKey + "'");
        }

        /// <summary>
        /// Shared helper for the import methods. Every ElectricalResult row whose Key equals oldKey
        /// becomes a ValueDetails row with ValueId set to the result's remapped ElectricalTestId,
        /// Key set to newKey, and the original Value. Results whose ElectricalTestId is NULL are
        /// inserted with a NULL ValueId.
        /// </summary>
        void InsertIntoValueDetails(SQLiteCommand cmd, string newKey, string oldKey)
        {
            ExecuteNonQuery(cmd, "INSERT OR REPLACE INTO ValueDetails" + " ( " +
                "ValueId , " +
                "Key , " +
                "Value " + " ) " + "SELECT " +
                "ElectricalTestId , " +
                "'" + newKey + "' , " +
                "Value " +
                " FROM ElectricalResult " +
                "Where Key = '" + oldKey + "'");
        }
        #endregion


        #region Client
        /// <summary>
        /// Sets up the target for the current source. It reads the client short name, reports it,
        /// and sets Constants.ClientIdName to the new target file name that the ATTACH and the
        /// reopen use.
        /// </summary>
        void CreateNewClient()
        {
            string shortName = GetClientName(SQL);

            notepad.AddClientLine(shortName);

            // The file name is built from the sanitized short name, an underscore, the current
            // date-time passed through RemoveSpecialCharactersInDate, and the client file
            // extension. If the source has no type-1 node, the name part starts empty.
            Constants.ClientIdName = shortName.RemoveSpecialCharacters() + @"_" + DateTime.Now.ToString().RemoveSpecialCharactersInDate()
                                                                              + Constants.ClientFileExtension;
            // The DatabaseConnection is created and disposed with an empty body, so any effect
            // here comes from its constructor or Dispose, with Constants.ClientIdName already
            // pointing at the new file.
            using (DatabaseConnection databaseEvent = new DatabaseConnection()) { };
        }

        /// <summary>
        /// Returns the ShortName of the first type-1 node in the source Tree, or an empty string
        /// when there is none. It reads the source's own type numbering, before any renumbering.
        /// </summary>
        string GetClientName(SQLiteConnection _sqliteConnection)
        {
            using (SQLiteCommand cmd = _sqliteConnection.CreateCommand())
            {
                // Clears the global client name before the query, so it stays empty if reading
                // fails before CreateNewClient sets it.
                Constants.ClientIdName = "";
                cmd.CommandText = "SELECT DISTINCT ShortName FROM Tree WHERE Type = '1'";

                cmd.CommandType = CommandType.Text;


                using (SQLiteDataReader dr = cmd.ExecuteReader())
                {
                    while (dr.Read())
                    {
                        // Returns on the first row, so when several type-1 nodes exist only the
                        // first row's name is used.
                        return Convert.ToString(dr["ShortName"]);
                    }
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns one pair of old and new short names for each distinct node of the given type
        /// that was shortened. The type is compared against the integer value of the TREE_TYPES
        /// member.
        /// </summary>
        List<Tuple<string, string>> GetNewId(SQLiteConnection _sqliteConnection, Enums.TREE_TYPES type)
        {
            List<Tuple<string, string>> stringValues = new List<Tuple<string, string>>();

            using (SQLiteCommand cmd = _sqliteConnection.CreateCommand())
            {
                // The query names attachedClient directly, so it only works while the target is
                // attached under that alias. The != '' test also drops rows whose ShortNameNew is
                // NULL.
                cmd.CommandText = "SELECT DISTINCT ShortName, ShortNameNew FROM attachedClient.TreeTemporary WHERE Type = '" + ((int)type).ToString()
                                 + "' And ShortNameNew != ''";

                cmd.CommandType = CommandType.Text;


                using (SQLiteDataReader dr = cmd.ExecuteReader())
                {
                    while (dr.Read())
                    {
                        stringValues.Add(
                        new Tuple<string, string>(dr["ShortName"].ToString(), dr["ShortNameNew"].ToString()));
                    }
                }
                return stringValues;
            }
        }
        #endregion


        #region Dispose
        /// <summary>
        /// Closes and disposes whatever connection SQL currently holds. Each phase then opens a
        /// fresh connection and stores it in SQL.
        /// </summary>
        void DisposeConnections()
        {
            SQL.Close();
            SQL.Dispose();
        }
        #endregion


        #region Constants
        /// <summary>
        /// Restores the global client name that Init saved, so code that reads
        /// Constants.ClientIdName afterwards sees its value from before the import.
        /// </summary>
        void SetClientIdNameBack()
        {
            Constants.ClientIdName = _clientIdName;
        }
        #endregion
    }
}
