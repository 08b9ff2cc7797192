/*
 * Copies one or more meter client SQLite files into per-client analysis database files, and the
 * constructor runs the whole import for each source path synchronously. CreateNewDatabase reads
 * the client row from the source Tree table, which can have either of two column layouts. It then
 * registers the client in the main database if it has no file yet and chooses the target file
 * name. BeginImportToEachTable opens that target and, inside one transaction, walks the source
 * tree recursively, copying tree nodes, their detail fields, tests with their measured values, and
 * finally the Config table. Overlong short names are replaced with generated ones and recorded in
 * a notepad shown at the end, and detail fields that fail validation are left out and counted as
 * imported with changes. The two connections, the notepad and the counters are shared by these
 * methods, and the SQLiteCommand objects are reused with their CommandText set again before each
 * statement.
 */
using Database;
using DataTypes;
using Domain.Client;
using DataTypes.Enums;
using Domain.Client;
using Domain.Settings;
using Helpers;
using Helpers.ExtensionMethod;
using Helpers.Parsers;
using LangDictionary.Properties;
using MVVM.ExcelImport;
using MVVM.ExcelModel;
using MVVM.Managers;
using MVVM.Models;
using MVVM.Validations;
using MVVM.WindowService;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using MeterDatabaseSchemaTypes = DataTypes.MeterDatabaseSchemaTypes;

namespace MVVM.DataProviders.TelbetorReader
{
    /// <summary>
    /// All work happens inside the constructor. Once it returns, DataImportedCorrectly is true only
    /// if the last import reached the end of BeginImportToEachTable.
    /// </summary>
    public class ImportDataFromClientToDatabase : ImportDataExtension
    {
        #region Fields      
        /// <summary>
        /// Connection to the source meter client file. The constructor replaces it for each path,
        /// and ImportTreeElements, ImportTest, ImportValues and CheckIfTableExists all read through
        /// it. BeginImportToEachTable disposes it after a successful import.
        /// </summary>
        SQLiteConnection _sqliteConnectionToMeterClient;
        readonly List<Value> _values = new List<Value>();
        /// <summary>
        /// The three validators return true when a field fails their check, usually judged by its
        /// length. Every caller here reads true as "this value must be changed or dropped".
        /// </summary>
        DeviceFieldValidation deviceFieldValidation = new DeviceFieldValidation();
        ClientFieldValidation clientFieldValidation = new ClientFieldValidation();
        /// <summary>
        /// Connection to the target analysis file. BeginImportToEachTable opens it from
        /// Constants.ClientIdName, and ImportTreeAndConfigTable runs its transaction on it.
        /// ImportValues creates its savepoint command on it, so it must stay open until all tests
        /// are imported.
        /// </summary>
        SQLiteConnection _sqliteConnectionToPatAnalizeClient;
        ValidatorManager validatorManager = new ValidatorManager();
        LocalizationFieldValidation localizationFieldValidation = new LocalizationFieldValidation();
        List<Tuple<int, int?, int>> treeIdContainer;
        List<TreeDetails> treeDetails;
        /// <summary>
        /// Collects the old and new short names of renamed nodes for one import. It is created in
        /// ImportTreeAndConfigTable and read in the UI callback of BeginImportToEachTable, so it
        /// must be assigned before that callback runs.
        /// </summary>
        Notepad notepad;
        #endregion Fields

        #region Constructors      
        /// <summary>
        /// Each path is handled in turn: the previous source connection is closed, the new one is
        /// opened, and the full import runs before the next path. With no paths nothing is opened
        /// and DataImportedCorrectly stays false.
        /// </summary>
        public ImportDataFromClientToDatabase(params string[] pathsToClients)
        {
            foreach (string path in pathsToClients)
            {
                // Releases the connection from the previous iteration before the field is
                // overwritten. On the first pass the field has not been assigned yet.
                DisposeConnection(_sqliteConnectionToMeterClient);
                _sqliteConnectionToMeterClient = EstablishConnectionWithClientFile(path);
                // CreateNewDatabase catches its own exceptions and shows a popup for them. A
                // failing file therefore does not stop the loop from moving on to the next path.
                CreateNewDatabase(path);
            }
        }
        #endregion Constructors

        #region Methods
        /// <summary>
        /// Drops every entry in treeDetails whose TreeId equals treeId. The lambda parameter reuses
        /// the field's name but refers to a single list item.
        /// </summary>
        private void RemoveTreeDetailsOnTreeID(int treeId)
        {
            treeDetails.RemoveAll(treeDetails => treeDetails.TreeId == treeId);
        }
        /// <summary>
        /// Reads the client's short name and name from the source Tree table and decides which
        /// target file to use. A new client gets a new file name and a Tree entry in the main
        /// database, while a known client reuses its existing file name. It then starts the import.
        /// Any exception, including ones raised during the import itself, ends in the catch block,
        /// which logs it and shows the wrong-format popup.
        /// </summary>
        void CreateNewDatabase(string pathToClient)
        {
            bool wrongfileFormat = false;
            ImportClient importClient = null;
            ClientIdManager clientIdManager = new ClientIdManager();
            try
            {
                clientIdManager.ExistedClientIdInDirectory();
                using (SQLiteCommand cmd = _sqliteConnectionToMeterClient.CreateCommand())
                {
                    // Constants.ClientIdName is shared state that BeginImportToEachTable uses to
                    // build the target path. Clearing it here means an early failure leaves it
                    // empty rather than holding the previous client's file name.
                    Constants.ClientIdName = string.Empty;
                    // Probes the schema: a row is returned only if the Tree table has a
                    // TRE_ShortName column. ExecuteScalar yields null when there is no such row,
                    // which selects the older layout.
                    cmd.CommandText = "SELECT * FROM pragma_table_info('Tree') WHERE name = 'TRE_ShortName'";
                    cmd.CommandType = CommandType.Text;
                    bool newTreeStructure = cmd.ExecuteScalar() != null;
                    if (newTreeStructure)
                    {
                        // Newer layout: it selects the client rows by TRE_ElementType, sorted by
                        // short name. The enum value is written into the SQL as a quoted literal.
                        cmd.CommandText = string.Format("SELECT {0}, {1} FROM Tree WHERE {2} = '{3}' ORDER BY {4} ",
                                  MeterDatabaseSchemaTypes.METER_TREE_FIELDS.TRE_ShortName,
                                  MeterDatabaseSchemaTypes.METER_TREE_FIELDS.TRE_Name,
                                  MeterDatabaseSchemaTypes.METER_TREE_TYPES.TRE_ElementType,
                                  (int)TREE_TYPES.Client,
                                  MeterDatabaseSchemaTypes.METER_TREE_FIELDS.TRE_ShortName);

                    }
                    else
                    {
                        // Older layout: the columns are named shortName, name and typeNode. They
                        // are aliased to the newer column names so that the reader loop below can
                        // read both layouts the same way.
                        cmd.CommandText = string.Format("SELECT shortName as {0}, name as {1} FROM Tree WHERE typeNode = '{2}' ORDER BY shortName ",
                                    MeterDatabaseSchemaTypes.METER_TREE_FIELDS.TRE_ShortName,
                                    MeterDatabaseSchemaTypes.METER_TREE_FIELDS.TRE_Name,
                                   (int)TREE_TYPES.Client);

                    }

                    cmd.CommandType = CommandType.Text;

                    DataTable dataTable = new DataTable();
                    using (SQLiteDataAdapter da = new SQLiteDataAdapter(cmd))
                    {
                        da.Fill(dataTable);
                    }

                    // Each row overwrites importClient, so after the loop it holds the last row in
                    // short-name order. If the query returns no row, importClient stays null and
                    // the property access below throws into the catch block.
                    SQLiteDataReader rdr = cmd.ExecuteReader();
                    while (rdr.Read())
                    {
                        importClient = new ImportClient
                        {
                            ClientId = Convert.ToString(rdr[MeterDatabaseSchemaTypes.METER_TREE_FIELDS.TRE_ShortName]),
                            ClientName = Convert.ToString(rdr[MeterDatabaseSchemaTypes.METER_TREE_FIELDS.TRE_Name])
                        };
                    }
                }

                // Convert.ToString turns a DB NULL short name into an empty string, so a client
                // row without a short name lands here. The popup is shown on the UI thread and the
                // import is abandoned for this file.
                if (importClient.ClientId?.Length == 0)
                {
                    wrongfileFormat = true;

                    MainWindowModel.UIDispatcher.Invoke((Action)(() =>
                    {
                        Mouse.OverrideCursor = Cursors.Arrow;
                        MainWindowModel.progress.Hide();
                        MessagePopupWindow messagePopupWindow = new MessagePopupWindow(Resource.Warning, Resource.WrongFileFormat + " " + importClient.ClientId, MESSAGE_POPUP_TYPES.Ok);
                        messagePopupWindow.ShowDialog();
                    }));
                    return;
                }
                // When the short-name check reports a problem, the id is cut down to its first
                // FieldValidationConstants.MaxDeviceIdCharactersLenght characters.
                if (clientFieldValidation.ExamineShortName(importClient.ClientId.Length))
                {
                    importClient.ClientId = importClient.ClientId.Substring(0, FieldValidationConstants.MaxDeviceIdCharactersLenght);
                }
                if (!wrongfileFormat)
                {
                    // An empty path from GetPath means this client has no target file yet. The new
                    // file name is built as the cleaned-up id, an underscore, the cleaned-up
                    // current date and time, and Constants.ClientFileExtension. The client is also
                    // added as a Tree in the main database, and the id-to-name mapping is
                    // recorded.
                    if (clientIdManager.GetPath(importClient.ClientId)?.Length == 0)
                    {
                        Constants.ClientIdName = StringReplaceHelper.RemoveSpecialCharacters(importClient.ClientId) + "_" +
                            StringReplaceHelper.RemoveSpecialCharactersInDate(DateTime.Now.ToString()) + Constants.ClientFileExtension;

                        // The DatabaseConnection is disposed right after AddTree, so the main
                        // database is released before the SQLite import starts.
                        using (DatabaseConnection databaseConnection = new DatabaseConnection())
                        {
                            Tree tree = new Tree { ShortName = importClient.ClientId, Name = importClient.ClientName };
                            databaseConnection.DbClient.ClientControllerManager.TreeControllers.AddTree(tree);
                        }

                        clientIdManager.clientIdWithPath.Add(importClient.ClientId, Constants.ClientIdName);
                    }
                    else
                    {
                        // Only the file name part of the stored path is kept.
                        // BeginImportToEachTable puts Constants.PathToPatAnalyzeClients in front
                        // of it again.
                        Constants.ClientIdName = new System.IO.FileInfo(clientIdManager.GetPath(importClient.ClientId)).Name;
                    }
                    // These are set before BeginImportToEachTable so that the client's id and name
                    // are already in place while the import runs.
                    _clientId = importClient.ClientId;
                    _clientName = importClient.ClientName;
                    BeginImportToEachTable();
                }
            }
            catch (Exception ex)
            {
                // This is reached both for errors while reading the client row and for any
                // exception thrown later by the import. The transaction in
                // ImportTreeAndConfigTable is then left uncommitted.
                Logger.LogError(ex);
                MainWindowModel.UIDispatcher.Invoke((Action)(() =>
                {
                    Mouse.OverrideCursor = Cursors.Arrow;
                    MainWindowModel.progress.Hide();
                    MessagePopupWindow messagePopupWindow = new MessagePopupWindow(Resource.Warning, Resource.WrongFileFormat, MESSAGE_POPUP_TYPES.Ok);
                    messagePopupWindow.ShowDialog();
                }));
            }
        }
        /// <summary>
        /// Opens the target file, imports the tree and config in one transaction, then updates the
        /// UI and closes both connections. It relies on CreateNewDatabase having set
        /// Constants.ClientIdName and on the source connection still being open.
        /// </summary>
        void BeginImportToEachTable()
        {

            DisposeConnection(_sqliteConnectionToPatAnalizeClient);

            // The target path is the clients directory, a backslash, and the file name chosen in
            // CreateNewDatabase.
            _sqliteConnectionToPatAnalizeClient = EstablishConnectionWithClientFile(Constants.PathToPatAnalyzeClients + "\\" + Constants.ClientIdName);

            ImportTreeAndConfigTable();

            // Invoke blocks until the UI thread has reset the cursor, hidden the progress window,
            // shown the counts and, if any short names were replaced, shown the notepad.
            MainWindowModel.UIDispatcher.Invoke((Action)(() =>
            {
                Mouse.OverrideCursor = Cursors.Arrow;
                MainWindowModel.progress.Hide();
                DisplayImportCountings();

                if (notepad.IsMessageInNotepad)
                {
                    notepad.SaveAndDisplay();
                }
            }));
            // DataImportedCorrectly is set only after the UI step and the release of the source
            // connection. If the import throws earlier, the flag keeps its previous value and the
            // exception reaches CreateNewDatabase's catch.
            DisposeConnection(_sqliteConnectionToMeterClient);
            DataImportedCorrectly = true;
            DisposeConnection(_sqliteConnectionToPatAnalizeClient);
        }
        public bool DataImportedCorrectly { get; set; }

        /// <summary>
        /// Wraps the whole tree walk and the config copy in one transaction on the target
        /// connection. Either every inserted row is committed, or, if an exception leaves the using
        /// block before Commit, none of them are.
        /// </summary>
        private void ImportTreeAndConfigTable()
        {

            // A new notepad for each imported file, so rename lines from an earlier path are not
            // shown again.
            notepad = new Notepad();
            using (SQLiteCommand meterCommand = _sqliteConnectionToMeterClient.CreateCommand())
            {
                using (SQLiteCommand patAnalizeCommand = _sqliteConnectionToPatAnalizeClient.CreateCommand())
                {
                    using (SQLiteTransaction transaction = _sqliteConnectionToPatAnalizeClient.BeginTransaction())
                    {
                        // The value -1 marks the root on both sides. Source rows with TRE_ParentID
                        // -1 are top-level nodes, and a target parent of -1 switches to the root
                        // lookup and a NULL ParentId.
                        ImportTreeElements(meterCommand, patAnalizeCommand, -1, -1);
                        ImportConfigElements(meterCommand, patAnalizeCommand);
                        transaction.Commit();
                    }
                }
            }
        }

        /// <summary>
        /// Imports the children of one source node and then recurses. For each child it finds or
        /// creates the matching target Tree row, fixes overlong names, writes the detail fields,
        /// and then descends into clients and localizations or imports the tests of devices. Both
        /// commands are shared across every recursion level, so their CommandText is set again
        /// before each use.
        /// </summary>
        private void ImportTreeElements(SQLiteCommand cmd, SQLiteCommand patAnalizeCommand, int meterTreeParentId, int patAnalizeParentTreeId)
        {
            int type = 0, patTreeId = 0, treeId = 0;
            string shortName = string.Empty, name = string.Empty;

            // This writes to the source file, not the target. Empty TRE_Value12 strings among
            // these children become NULL before they are read. Convert.ToString later turns NULL
            // into an empty string, which the last-test-date check accepts.
            cmd.CommandText = "Update Tree set TRE_Value12 = NULL Where TRE_ParentID = '" + meterTreeParentId.ToString() + "' And TRE_Value12 = ''";
            cmd.CommandType = CommandType.Text;
            cmd.ExecuteNonQuery();

            // Loads all children of the given source parent into memory first. The same command is
            // then reused by the recursive calls inside the loop without disturbing this loop.
            cmd.CommandText = "SELECT * FROM Tree WHERE TRE_ParentID = '" + meterTreeParentId.ToString() + "'";
            cmd.CommandType = CommandType.Text;

            DataTable meterTreesTable = new DataTable();
            meterTreesTable.RowChanged += MeterTrees_RowChanged;

            using (SQLiteDataAdapter da = new SQLiteDataAdapter(cmd))
            {
                // Lets Fill skip rows it cannot convert instead of failing the whole read.
                da.FillError +=DataReader_FillError;
                da.Fill(meterTreesTable);
            }

            for (int j = 0; j < meterTreesTable.Rows.Count; j++)
            {

                // The source node id. It becomes the parent id for the recursive call and the
                // TRE_ID used to look up a device's tests.
                treeId = Convert.ToInt32(meterTreesTable.Rows[j]["TREk_1_ID"]);
                shortName = Convert.ToString(meterTreesTable.Rows[j]["TRE_ShortName"]);
                name = Convert.ToString(meterTreesTable.Rows[j]["TRE_Name"]);
                type = Convert.ToInt32(meterTreesTable.Rows[j]["TRE_ElementType"]);


                DataTable patTreesTable = new DataTable();

                // Looks for an existing target node with the same parent, short name and type, so
                // that re-importing into an existing file reuses nodes instead of duplicating
                // them.
                patAnalizeCommand.CommandText = "SELECT DISTINCT Id FROM Tree WHERE ParentId = '" + patAnalizeParentTreeId.ToString() + "' And ShortName = @param1 And Type = @param2";
                // For a top-level node the query is replaced: it matches any row whose Type is 0
                // by short name alone, without checking the parent, and @param2 is not bound.
                if (patAnalizeParentTreeId.Equals(-1))
                {
                    patAnalizeCommand.CommandText = "SELECT DISTINCT Id FROM Tree WHERE Type = '0' And ShortName = @param1";
                }
                else
                {
                    patAnalizeCommand.Parameters.AddWithValue("@param2", type);
                }
                patAnalizeCommand.CommandType = CommandType.Text;
                patAnalizeCommand.Parameters.AddWithValue("@param1", shortName);

                using (SQLiteDataReader dataReader = patAnalizeCommand.ExecuteReader())
                {
                    patTreesTable.Load(dataReader);
                }
                // No match was found, so the node is inserted. TreeIndex and State both start at
                // 0.
                if (patTreesTable.Rows.Count == 0)
                {
                    patAnalizeCommand.CommandType = CommandType.Text;
                    // The appended SELECT makes ExecuteScalar return the new row's id, which
                    // becomes patTreeId.
                    patAnalizeCommand.CommandText = "INSERT INTO Tree(ParentId,Type,Name,ShortName,TreeIndex,State) VALUES(@param1,@param2,@param3,@param4,@param5,@param6);SELECT CAST(last_insert_rowid() as int)";
                    if (patAnalizeParentTreeId.Equals(-1))
                    {
                        // A top-level node is stored with a NULL ParentId instead of -1.
                        patAnalizeCommand.Parameters.AddWithValue("@param1", DBNull.Value);
                    }
                    else
                    {
                        patAnalizeCommand.Parameters.AddWithValue("@param1", patAnalizeParentTreeId);
                    }
                    patAnalizeCommand.Parameters.AddWithValue("@param2", type);
                    patAnalizeCommand.Parameters.AddWithValue("@param3", name);
                    patAnalizeCommand.Parameters.AddWithValue("@param4", shortName);
                    patAnalizeCommand.Parameters.AddWithValue("@param5", 0);
                    patAnalizeCommand.Parameters.AddWithValue("@param6", 0);
                    patTreeId = int.Parse(patAnalizeCommand.ExecuteScalar().ToString());
                }
                else
                {
                    // A match was found: the first id is used, and only its Name is refreshed from
                    // the source. Its short name is kept.
                    patTreeId = Convert.ToInt32(patTreesTable.Rows[0]["Id"]);
                    patAnalizeCommand.CommandType = CommandType.Text;
                    patAnalizeCommand.CommandText = "Update Tree set Name = @param1 Where Id = @param2;";
                    patAnalizeCommand.Parameters.AddWithValue("@param1", name);
                    patAnalizeCommand.Parameters.AddWithValue("@param2", patTreeId);
                    patAnalizeCommand.ExecuteNonQuery();
                }

                // This stays PositiveClientValidation unless a rename or name clearing below
                // changes it. Only the WithChanges values trigger the UPDATE further down.
                TREE_VALIDATION_TYPES validationResult = TREE_VALIDATION_TYPES.PositiveClientValidation;
                switch (EnumTools.ParseEnum<TREE_TYPES>(type))
                {
                    case TREE_TYPES.Client:
                        {
                            // An overlong client short name is replaced by a generated one built
                            // from three letters of Resource.Client and the target id. For
                            // example, prefix "Abc" with id 42 gives "Abc00042". The old and new
                            // names are written to the notepad.
                            if (clientFieldValidation.ExamineShortName(shortName.Length))
                            {
                                string formerShortName = shortName;
                                shortName = CreateTreeShortName(patTreeId, Resource.Client.Substring(0, 3));
                                notepad.AddLine(formerShortName, shortName, TREE_TYPES.Client);
                                validationResult = TREE_VALIDATION_TYPES.WithChangesClientValidation;
                            }
                            // An overlong name is not shortened. It is cleared, and the node is
                            // marked as changed.
                            if (clientFieldValidation.ExamineName(name.Length))
                            {
                                name = string.Empty;
                                validationResult = TREE_VALIDATION_TYPES.WithChangesClientValidation;
                            }
                        }
                        break;

                    // Devices follow the same pattern as clients, but use the device validator and
                    // three letters of Resource.Device.
                    case TREE_TYPES.Device:
                        {
                            if (deviceFieldValidation.ExamineShortName(shortName.Length))
                            {
                                string formerShortName = shortName;
                                shortName = CreateTreeShortName(patTreeId, Resource.Device.Substring(0, 3));
                                notepad.AddLine(formerShortName, shortName, TREE_TYPES.Device);
                                validationResult = TREE_VALIDATION_TYPES.WithChangesDeviceValidation;
                            }
                            if (deviceFieldValidation.ExamineName(name.Length))
                            {
                                name = string.Empty;
                                validationResult = TREE_VALIDATION_TYPES.WithChangesDeviceValidation;
                            }
                        }
                        break;

                    // Localizations check their short name with the localization validator's name
                    // check and use three letters of Resource.Object for the generated name.
                    case TREE_TYPES.Localization:
                        {
                            if (localizationFieldValidation.ExamineName(shortName.Length))
                            {
                                string formerShortName = shortName;
                                shortName = CreateTreeShortName(patTreeId, Resource.Object.Substring(0, 3));
                                notepad.AddLine(formerShortName, shortName, TREE_TYPES.Localization);
                                validationResult = TREE_VALIDATION_TYPES.WithChangesDeviceValidation;
                            }
                            if (localizationFieldValidation.ExamineName(name.Length))
                            {
                                name = string.Empty;
                                validationResult = TREE_VALIDATION_TYPES.WithChangesDeviceValidation;
                            }
                        }
                        break;
                }

                // Writes the corrected name and short name back to the target row. The insert or
                // update above stored the original values.
                if (validationResult == TREE_VALIDATION_TYPES.WithChangesClientValidation ||
                    validationResult == TREE_VALIDATION_TYPES.WithChangesDeviceValidation ||
                    validationResult == TREE_VALIDATION_TYPES.WithChangesLocalizationValidation)
                {
                    patAnalizeCommand.CommandType = CommandType.Text;
                    patAnalizeCommand.CommandText = "Update Tree set Name = @param1 , ShortName = @param2 Where Id = @param3";
                    patAnalizeCommand.Parameters.AddWithValue("@param1", name);
                    patAnalizeCommand.Parameters.AddWithValue("@param2", shortName);
                    patAnalizeCommand.Parameters.AddWithValue("@param3", patTreeId);
                    patAnalizeCommand.ExecuteNonQuery();
                }

                // The detail fields are read from the untouched source row, so renaming does not
                // affect them. The validation result is passed along so the counters can reflect
                // changes made at node level.
                ImportTreeDetails(meterTreesTable.Rows[j], patAnalizeCommand, patTreeId, EnumTools.ParseEnum<TREE_TYPES>(type), validationResult);

                // Clients and localizations can contain further nodes, so their children are
                // imported with this node's source and target ids as the new parents. Devices are
                // leaves whose tests are imported instead. Other types get neither.
                if (type.Equals((int)TREE_TYPES.Client) || type.Equals((int)TREE_TYPES.Localization))
                {
                    ImportTreeElements(cmd, patAnalizeCommand, treeId, patTreeId);
                    // Forces a full collection and waits for finalizers after each subtree or test
                    // import. This blocks the importing thread for that time.
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                }
                else if (type.Equals((int)TREE_TYPES.Device))
                {
                    ImportTest(cmd, patAnalizeCommand, treeId, patTreeId);
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                }
                // Invoke runs synchronously on the UI thread, so the progress counter goes up once
                // per imported node, in import order.
                MainWindowModel.UIDispatcher.Invoke((Action)(() =>
                {
                    MainWindowModel.progress.model.Counter++;
                }));
            }
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }
        /// <summary>
        /// Copies the source Config table into the target. This happens only when the target's
        /// Config table is empty, so importing again into an existing file leaves its settings as
        /// they are.
        /// </summary>
        private void ImportConfigElements(SQLiteCommand meterCommand, SQLiteCommand patAnalizeCommand)
        {

            meterCommand.CommandType = CommandType.Text;
            meterCommand.CommandText = "SELECT * FROM Config";

            DataTable meterConfigTable = new DataTable();
            meterConfigTable.RowChanged += MeterTrees_RowChanged;

            using (SQLiteDataAdapter da = new SQLiteDataAdapter(meterCommand))
            {
                da.FillError += DataReader_FillError;
                da.Fill(meterConfigTable);
            }

            patAnalizeCommand.CommandType = CommandType.Text;
            patAnalizeCommand.CommandText = "SELECT * FROM Config";

            DataTable patConfigTable = new DataTable();
            patConfigTable.RowChanged += MeterTrees_RowChanged;
            using (SQLiteDataAdapter dataAdapter = new SQLiteDataAdapter(patAnalizeCommand))
            {
                dataAdapter.FillError += DataReader_FillError;
                dataAdapter.Fill(patConfigTable);
            }

            // If the target already has any Config row, none of the source rows are copied.
            if (patConfigTable.Rows.Count == 0)
            {

                for (int configIndex = 0; configIndex < meterConfigTable.Rows.Count; configIndex++)
                {
                    // The source id is kept as the target Id. CON_Key goes to TypeOfSettings and
                    // CON_Value to ValueOfSettings.
                    int Id = Convert.ToInt32(meterConfigTable.Rows[configIndex]["CONk_1_ID"]);
                    string Key = Convert.ToString(meterConfigTable.Rows[configIndex]["CON_Key"]);
                    string Value = Convert.ToString(meterConfigTable.Rows[configIndex]["CON_Value"]);

                    patAnalizeCommand.CommandType = CommandType.Text;
                    patAnalizeCommand.CommandText = "INSERT INTO Config(Id,TypeOfSettings,ValueOfSettings) VALUES (@id,@key,@value)";
                    patAnalizeCommand.Parameters.AddWithValue("@id", Id);
                    patAnalizeCommand.Parameters.AddWithValue("@key", Key);
                    patAnalizeCommand.Parameters.AddWithValue("@value", Value);
                    patAnalizeCommand.ExecuteNonQuery();
                }
            }
        }
        #region DataReader
        /// <summary>
        /// Setting Continue makes the adapter drop a row that raised a conversion error and keep
        /// filling with the next one.
        /// </summary>
        private void DataReader_FillError(object sender, FillErrorEventArgs e)
        {
            e.Continue = true;
        }
        #endregion DataReader
        /// <summary>
        /// Updates the import counters shown at the end. Each call raises exactly one counter.
        /// </summary>
        private void IncrementImportedDeviceAndObjectsCounter(TREE_VALIDATION_TYPES type)
        {

            switch (type)
            {
                case TREE_VALIDATION_TYPES.PositiveDeviceValidation:
                    _importedDevices++;
                    break;
                case TREE_VALIDATION_TYPES.PositiveLocalizationValidation:
                    _importedLocalizations++;
                    break;
                case TREE_VALIDATION_TYPES.WithChangesDeviceValidation:
                    _withChangesImportedDevices++;
                    break;
                case TREE_VALIDATION_TYPES.WithChangesLocalizationValidation:
                    _withChangesImportedLocalizations++;
                    break;
                // Client validation results land here and change no counter, so client nodes are
                // never counted.
                default:
                    break;
            }
        }
        /// <summary>
        /// Writes the detail fields of one node as key/value rows in TreeDetails. Each field is
        /// validated first; a field that fails is not written and marks the node as changed for the
        /// counters. The source columns TRE_Value1 onward mean different things for
        /// localization-style nodes and for devices.
        /// </summary>
        private void ImportTreeDetails(DataRow meterDataRow, SQLiteCommand patAnalizeCommand, int patTreeId, TREE_TYPES type, TREE_VALIDATION_TYPES validationResult)
        {
            switch (type)
            {
                // Clients and localizations share this branch. Their fields are always validated
                // as localization fields, but only localizations update the counters.
                case TREE_TYPES.Client:
                case TREE_TYPES.Localization:
                    {
                        bool validationProgressFailed = false;
                        // TRE_Value1 to TRE_Value5 map to address, zip code, city, phone number
                        // and email, in that order.
                        var localizationAdress = ExamineTreeValidations(TREE_TYPES.Localization, Convert.ToString(meterDataRow[MeterDatabaseSchemaTypes.METER_TREE_FIELDS.TRE_Value1]),
                                                                TREE_DETAILS_LOCALIZATION_TYPES.Address, TREE_DETAILS_DEVICE_TYPES.Default, TREE_DETAILS_CLIENT_TYPES.Default);
                        // Either positive result is accepted. With the Localization tree type the
                        // validator returns PositiveLocalizationValidation for an empty value or a
                        // value that passes.
                        if (localizationAdress == TREE_VALIDATION_TYPES.PositiveLocalizationValidation || localizationAdress == TREE_VALIDATION_TYPES.PositiveClientValidation)
                        {
                            AddTreeDetailsToPatAnalyzeDatabase(patAnalizeCommand, Convert.ToString(meterDataRow[MeterDatabaseSchemaTypes.METER_TREE_FIELDS.TRE_Value1]),
                                                                    TREE_DETAILS_LOCALIZATION_TYPES.Address, patTreeId);
                        }
                        else
                        {
                            validationProgressFailed = true;
                        }

                        var localizationZipCode = ExamineTreeValidations(TREE_TYPES.Localization, Convert.ToString(meterDataRow[MeterDatabaseSchemaTypes.METER_TREE_FIELDS.TRE_Value2]),
                                                                TREE_DETAILS_LOCALIZATION_TYPES.ZipCode, TREE_DETAILS_DEVICE_TYPES.Default, TREE_DETAILS_CLIENT_TYPES.Default);
                        if (localizationZipCode == TREE_VALIDATION_TYPES.PositiveLocalizationValidation || localizationZipCode == TREE_VALIDATION_TYPES.PositiveClientValidation)
                        {
                            AddTreeDetailsToPatAnalyzeDatabase(patAnalizeCommand, Convert.ToString(meterDataRow[MeterDatabaseSchemaTypes.METER_TREE_FIELDS.TRE_Value2]),
                                                                    TREE_DETAILS_LOCALIZATION_TYPES.ZipCode, patTreeId);
                        }
                        else
                        {
                            validationProgressFailed = true;
                        }

                        var localizationCity = ExamineTreeValidations(TREE_TYPES.Localization, Convert.ToString(meterDataRow[MeterDatabaseSchemaTypes.METER_TREE_FIELDS.TRE_Value3]),
                                                                TREE_DETAILS_LOCALIZATION_TYPES.City, TREE_DETAILS_DEVICE_TYPES.Default, TREE_DETAILS_CLIENT_TYPES.Default);
                        if (localizationCity == TREE_VALIDATION_TYPES.PositiveLocalizationValidation || localizationCity == TREE_VALIDATION_TYPES.PositiveClientValidation)
                        {
                            AddTreeDetailsToPatAnalyzeDatabase(patAnalizeCommand, Convert.ToString(meterDataRow[MeterDatabaseSchemaTypes.METER_TREE_FIELDS.TRE_Value3]),
                                                                    TREE_DETAILS_LOCALIZATION_TYPES.City, patTreeId);
                        }
                        else
                        {
                            validationProgressFailed = true;
                        }
                        var localizationPhoneNumber = ExamineTreeValidations(TREE_TYPES.Localization, Convert.ToString(meterDataRow[MeterDatabaseSchemaTypes.METER_TREE_FIELDS.TRE_Value4]),
                                                                TREE_DETAILS_LOCALIZATION_TYPES.PhoneNumber, TREE_DETAILS_DEVICE_TYPES.Default, TREE_DETAILS_CLIENT_TYPES.Default);
                        if (localizationPhoneNumber == TREE_VALIDATION_TYPES.PositiveLocalizationValidation || localizationPhoneNumber == TREE_VALIDATION_TYPES.PositiveClientValidation)
                        {
                            AddTreeDetailsToPatAnalyzeDatabase(patAnalizeCommand, Convert.ToString(meterDataRow[MeterDatabaseSchemaTypes.METER_TREE_FIELDS.TRE_Value4]),
                                                                    TREE_DETAILS_LOCALIZATION_TYPES.PhoneNumber, patTreeId);
                        }
                        else
                        {
                            validationProgressFailed = true;
                        }

                        var localizationEmail = ExamineTreeValidations(TREE_TYPES.Localization, Convert.ToString(meterDataRow[MeterDatabaseSchemaTypes.METER_TREE_FIELDS.TRE_Value5]),
                                                                TREE_DETAILS_LOCALIZATION_TYPES.Email, TREE_DETAILS_DEVICE_TYPES.Default, TREE_DETAILS_CLIENT_TYPES.Default);
                        if (localizationEmail == TREE_VALIDATION_TYPES.PositiveLocalizationValidation || localizationEmail == TREE_VALIDATION_TYPES.PositiveClientValidation)
                        {
                            AddTreeDetailsToPatAnalyzeDatabase(patAnalizeCommand, Convert.ToString(meterDataRow[MeterDatabaseSchemaTypes.METER_TREE_FIELDS.TRE_Value5]),
                                                                    TREE_DETAILS_LOCALIZATION_TYPES.Email, patTreeId);
                        }
                        else
                        {
                            validationProgressFailed = true;
                        }

                        // A localization counts as changed if any detail field was dropped or if
                        // the node-level result was WithChangesLocalizationValidation. Otherwise
                        // it counts as imported without changes.
                        if (validationProgressFailed || validationResult == TREE_VALIDATION_TYPES.WithChangesLocalizationValidation)
                        {
                            if (type == TREE_TYPES.Localization)
                            {
                                IncrementImportedDeviceAndObjectsCounter(TREE_VALIDATION_TYPES.WithChangesLocalizationValidation);
                            }
                        }
                        else
                        {
                            if (type == TREE_TYPES.Localization)
                            {
                                IncrementImportedDeviceAndObjectsCounter(TREE_VALIDATION_TYPES.PositiveLocalizationValidation);
                            }
                        }
                        // TRE_Value6 holds a contact person's name. It is stored as the id of a
                        // person record in the settings database, not as text.
                        int contactPersonId = 0;
                        string contactPersonName = Convert.ToString(meterDataRow[MeterDatabaseSchemaTypes.METER_TREE_FIELDS.TRE_Value6]);
                        if (!string.IsNullOrEmpty(contactPersonName))
                        {
                            // Reuses the first person with that exact name, Status 0 and Type 4.
                            // The name comparison is case-sensitive.
                            Person person = Database.DatabaseConnection.DbSettings.SettingsControllerManager.PersonControllers.GetAllPersons(PERSON_TYPES.Person).FirstOrDefault(x => x.Status == 0 && x.Type == 4 && x.Name == contactPersonName);
                            if (person != null)
                            {
                                contactPersonId = person.Id;
                            }
                            else
                            {
                                // No such person exists yet, so one is created with the same
                                // Status and Type. The returned id is stored.
                                Person contactPerson = new Person { Name = contactPersonName, Status = 0, Type = 4 };
                                contactPersonId = DatabaseConnection.DbSettings.SettingsControllerManager.PersonControllers.AddPerson(contactPerson);
                            }
                            AddTreeDetailsToPatAnalyzeDatabase(patAnalizeCommand, Convert.ToString(contactPersonId), TREE_DETAILS_LOCALIZATION_TYPES.ContactPerson,
                                                                    patTreeId);
                        }
                    }
                    break;

                // Device fields come from TRE_Value2 to TRE_Value17. Fields that the validator has
                // no specific check for always pass unless the value is empty, which passes as
                // well.
                case TREE_TYPES.Device:
                    {
                        bool validationProgressFailed = false;

                        // Serial number, manufacturer and model come from TRE_Value2, TRE_Value3
                        // and TRE_Value4, and each is checked by length.
                        var deviceSerialNumber = ExamineTreeValidations(TREE_TYPES.Device, Convert.ToString(meterDataRow[MeterDatabaseSchemaTypes.METER_TREE_FIELDS.TRE_Value2]),
                                                                TREE_DETAILS_LOCALIZATION_TYPES.Default, TREE_DETAILS_DEVICE_TYPES.SerialNumber, TREE_DETAILS_CLIENT_TYPES.Default);
                        if (deviceSerialNumber == TREE_VALIDATION_TYPES.PositiveDeviceValidation)
                        {
                            AddTreeDetailsToPatAnalyzeDatabase(patAnalizeCommand, Convert.ToString(meterDataRow[MeterDatabaseSchemaTypes.METER_TREE_FIELDS.TRE_Value2]),
                                                                                TREE_DETAILS_DEVICE_TYPES.SerialNumber, patTreeId);
                        }
                        else
                        {
                            validationProgressFailed = true;
                        }

                        var deviceManufacturer = ExamineTreeValidations(TREE_TYPES.Device, Convert.ToString(meterDataRow[MeterDatabaseSchemaTypes.METER_TREE_FIELDS.TRE_Value3]),
                                                                TREE_DETAILS_LOCALIZATION_TYPES.Default, TREE_DETAILS_DEVICE_TYPES.Manufacturer, TREE_DETAILS_CLIENT_TYPES.Default);
                        if (deviceManufacturer == TREE_VALIDATION_TYPES.PositiveDeviceValidation)
                        {
                            AddTreeDetailsToPatAnalyzeDatabase(patAnalizeCommand, Convert.ToString(meterDataRow[MeterDatabaseSchemaTypes.METER_TREE_FIELDS.TRE_Value3]),
                                                                                TREE_DETAILS_DEVICE_TYPES.Manufacturer, patTreeId);
                        }
                        else
                        {
                            validationProgressFailed = true;
                        }

                        var deviceModel = ExamineTreeValidations(TREE_TYPES.Device, Convert.ToString(meterDataRow[MeterDatabaseSchemaTypes.METER_TREE_FIELDS.TRE_Value4]),
                                                                TREE_DETAILS_LOCALIZATION_TYPES.Default, TREE_DETAILS_DEVICE_TYPES.Model, TREE_DETAILS_CLIENT_TYPES.Default);
                        if (deviceModel == TREE_VALIDATION_TYPES.PositiveDeviceValidation)
                        {
                            AddTreeDetailsToPatAnalyzeDatabase(patAnalizeCommand, Convert.ToString(meterDataRow[MeterDatabaseSchemaTypes.METER_TREE_FIELDS.TRE_Value4]),
                                                                                TREE_DETAILS_DEVICE_TYPES.Model, patTreeId);
                        }
                        else
                        {
                            validationProgressFailed = true;
                        }

                        // A made year of "-1" is skipped entirely: it is neither stored nor
                        // counted as a failure.
                        if (!Convert.ToString(meterDataRow[MeterDatabaseSchemaTypes.METER_TREE_FIELDS.TRE_Value5]).Equals("-1"))
                        {
                            var deviceMadeYear = ExamineTreeValidations(TREE_TYPES.Device, Convert.ToString(meterDataRow[MeterDatabaseSchemaTypes.METER_TREE_FIELDS.TRE_Value5]),
                                                                    TREE_DETAILS_LOCALIZATION_TYPES.Default, TREE_DETAILS_DEVICE_TYPES.MadeYear, TREE_DETAILS_CLIENT_TYPES.Default);
                            if (deviceMadeYear == TREE_VALIDATION_TYPES.PositiveDeviceValidation)
                            {
                                AddTreeDetailsToPatAnalyzeDatabase(patAnalizeCommand, Convert.ToString(meterDataRow[MeterDatabaseSchemaTypes.METER_TREE_FIELDS.TRE_Value5]),
                                                                                    TREE_DETAILS_DEVICE_TYPES.MadeYear, patTreeId);
                            }
                            else
                            {
                                validationProgressFailed = true;
                            }
                        }

                        // A device class of "0" is skipped the same way as a made year of "-1".
                        if (!Convert.ToString(meterDataRow[MeterDatabaseSchemaTypes.METER_TREE_FIELDS.TRE_Value6]).Equals("0"))
                        {
                            var deviceClass = ExamineTreeValidations(TREE_TYPES.Device, Convert.ToString(meterDataRow[MeterDatabaseSchemaTypes.METER_TREE_FIELDS.TRE_Value6]),
                                                                    TREE_DETAILS_LOCALIZATION_TYPES.Default, TREE_DETAILS_DEVICE_TYPES.DeviceClass, TREE_DETAILS_CLIENT_TYPES.Default);
                            if (deviceClass == TREE_VALIDATION_TYPES.PositiveDeviceValidation)
                            {
                                AddTreeDetailsToPatAnalyzeDatabase(patAnalizeCommand, Convert.ToString(meterDataRow[MeterDatabaseSchemaTypes.METER_TREE_FIELDS.TRE_Value6]),
                                                                                    TREE_DETAILS_DEVICE_TYPES.DeviceClass, patTreeId);
                            }
                            else
                            {
                                validationProgressFailed = true;
                            }
                        }

                        // The validator has no case for fabrication number, so this value is
                        // always written, including an empty one.
                        var deviceFabricationNumber = ExamineTreeValidations(TREE_TYPES.Device, Convert.ToString(meterDataRow[MeterDatabaseSchemaTypes.METER_TREE_FIELDS.TRE_Value7]),
                                                                TREE_DETAILS_LOCALIZATION_TYPES.Default, TREE_DETAILS_DEVICE_TYPES.DeviceFabricationNumber, TREE_DETAILS_CLIENT_TYPES.Default);
                        if (deviceFabricationNumber == TREE_VALIDATION_TYPES.PositiveDeviceValidation)
                        {
                            AddTreeDetailsToPatAnalyzeDatabase(patAnalizeCommand, Convert.ToString(meterDataRow[MeterDatabaseSchemaTypes.METER_TREE_FIELDS.TRE_Value7]),
                                                                                TREE_DETAILS_DEVICE_TYPES.DeviceFabricationNumber, patTreeId);
                        }
                        else
                        {
                            validationProgressFailed = true;
                        }

                        // TRE_Value8 is the test interval. It must match the digit pattern and
                        // pass the interval check, otherwise it is dropped.
                        var deviceAutoTestCycle = ExamineTreeValidations(TREE_TYPES.Device, Convert.ToString(meterDataRow[MeterDatabaseSchemaTypes.METER_TREE_FIELDS.TRE_Value8]),
                                                                TREE_DETAILS_LOCALIZATION_TYPES.Default, TREE_DETAILS_DEVICE_TYPES.TestInterval, TREE_DETAILS_CLIENT_TYPES.Default);
                        if (deviceAutoTestCycle == TREE_VALIDATION_TYPES.PositiveDeviceValidation)
                        {
                            AddTreeDetailsToPatAnalyzeDatabase(patAnalizeCommand, Convert.ToString(meterDataRow[MeterDatabaseSchemaTypes.METER_TREE_FIELDS.TRE_Value8]),
                                                                                TREE_DETAILS_DEVICE_TYPES.TestInterval, patTreeId);
                        }
                        else
                        {
                            validationProgressFailed = true;
                        }

                        var deviceNominalI = ExamineTreeValidations(TREE_TYPES.Device, Convert.ToString(meterDataRow[MeterDatabaseSchemaTypes.METER_TREE_FIELDS.TRE_Value9]),
                                                                TREE_DETAILS_LOCALIZATION_TYPES.Default, TREE_DETAILS_DEVICE_TYPES.NominalI, TREE_DETAILS_CLIENT_TYPES.Default);
                        if (deviceNominalI == TREE_VALIDATION_TYPES.PositiveDeviceValidation)
                        {
                            AddTreeDetailsToPatAnalyzeDatabase(patAnalizeCommand, Convert.ToString(meterDataRow[MeterDatabaseSchemaTypes.METER_TREE_FIELDS.TRE_Value9]),
                                                                                TREE_DETAILS_DEVICE_TYPES.NominalI, patTreeId);
                        }
                        else
                        {
                            validationProgressFailed = true;
                        }

                        var deviceNominalV = ExamineTreeValidations(TREE_TYPES.Device, Convert.ToString(meterDataRow[MeterDatabaseSchemaTypes.METER_TREE_FIELDS.TRE_Value10]),
                                                                TREE_DETAILS_LOCALIZATION_TYPES.Default, TREE_DETAILS_DEVICE_TYPES.NominalV, TREE_DETAILS_CLIENT_TYPES.Default);
                        if (deviceNominalV == TREE_VALIDATION_TYPES.PositiveDeviceValidation)
                        {
                            AddTreeDetailsToPatAnalyzeDatabase(patAnalizeCommand, Convert.ToString(meterDataRow[MeterDatabaseSchemaTypes.METER_TREE_FIELDS.TRE_Value10]),
                                                                                TREE_DETAILS_DEVICE_TYPES.NominalV, patTreeId);
                        }
                        else
                        {
                            validationProgressFailed = true;
                        }

                        var deviceNominalP = ExamineTreeValidations(TREE_TYPES.Device, Convert.ToString(meterDataRow[MeterDatabaseSchemaTypes.METER_TREE_FIELDS.TRE_Value11]),
                                                                TREE_DETAILS_LOCALIZATION_TYPES.Default, TREE_DETAILS_DEVICE_TYPES.NominalP, TREE_DETAILS_CLIENT_TYPES.Default);
                        if (deviceNominalP == TREE_VALIDATION_TYPES.PositiveDeviceValidation)
                        {
                            AddTreeDetailsToPatAnalyzeDatabase(patAnalizeCommand, Convert.ToString(meterDataRow[MeterDatabaseSchemaTypes.METER_TREE_FIELDS.TRE_Value11]),
                                                                                TREE_DETAILS_DEVICE_TYPES.NominalP, patTreeId);
                        }
                        else
                        {
                            validationProgressFailed = true;
                        }

                        // The validator has no case for LastTestDate, so every value passes here.
                        // The only real filter is the prefix check below.
                        var deviceLastTestDate = ExamineTreeValidations(TREE_TYPES.Device, Convert.ToString(meterDataRow[MeterDatabaseSchemaTypes.METER_TREE_FIELDS.TRE_Value12]),
                                                                TREE_DETAILS_LOCALIZATION_TYPES.Default, TREE_DETAILS_DEVICE_TYPES.LastTestDate, TREE_DETAILS_CLIENT_TYPES.Default);
                        if (deviceLastTestDate == TREE_VALIDATION_TYPES.PositiveDeviceValidation)
                        {
                            // A value beginning with "01.01.1970" is treated as no date: it is not
                            // stored and the device counts as changed. An empty value, which is
                            // what the earlier NULL update produces, does not match that prefix
                            // and is stored as an empty string.
                            if (!Convert.ToString(meterDataRow[MeterDatabaseSchemaTypes.METER_TREE_FIELDS.TRE_Value12]).StartsWith("01.01.1970"))
                            {
                                AddTreeDetailsToPatAnalyzeDatabase(patAnalizeCommand, Convert.ToString(meterDataRow[MeterDatabaseSchemaTypes.METER_TREE_FIELDS.TRE_Value12]),
                                                                                    TREE_DETAILS_DEVICE_TYPES.LastTestDate, patTreeId);
                                // The same date is also stored as the cycle start date.
                                AddTreeDetailsToPatAnalyzeDatabase(patAnalizeCommand, Convert.ToString(meterDataRow[MeterDatabaseSchemaTypes.METER_TREE_FIELDS.TRE_Value12]),
                                                                                    TREE_DETAILS_DEVICE_TYPES.DeviceCycleStartDate, patTreeId);
                            }
                            else
                            {
                                validationProgressFailed = true;
                            }
                        }
                        else
                        {
                            validationProgressFailed = true;
                        }

                        // TRE_Value13 to TRE_Value16 are read by literal column name and become
                        // apartment number, description, user and room. None of them has a
                        // specific check, so each is always written.
                        var deviceApartmentNumber = ExamineTreeValidations(TREE_TYPES.Device, Convert.ToString(meterDataRow["TRE_Value13"]),
                                                                TREE_DETAILS_LOCALIZATION_TYPES.Default, TREE_DETAILS_DEVICE_TYPES.DeviceApartmentNumber, TREE_DETAILS_CLIENT_TYPES.Default);
                        if (deviceApartmentNumber == TREE_VALIDATION_TYPES.PositiveDeviceValidation)
                        {
                            AddTreeDetailsToPatAnalyzeDatabase(patAnalizeCommand, Convert.ToString(meterDataRow["TRE_Value13"]),
                                                                                TREE_DETAILS_DEVICE_TYPES.DeviceApartmentNumber, patTreeId);
                        }
                        else
                        {
                            validationProgressFailed = true;
                        }

                        var deviceDescription = ExamineTreeValidations(TREE_TYPES.Device, Convert.ToString(meterDataRow["TRE_Value14"]),
                                                                TREE_DETAILS_LOCALIZATION_TYPES.Default, TREE_DETAILS_DEVICE_TYPES.Description, TREE_DETAILS_CLIENT_TYPES.Default);
                        if (deviceDescription == TREE_VALIDATION_TYPES.PositiveDeviceValidation)
                        {
                            AddTreeDetailsToPatAnalyzeDatabase(patAnalizeCommand, Convert.ToString(meterDataRow["TRE_Value14"]),
                                                                                TREE_DETAILS_DEVICE_TYPES.Description, patTreeId);
                        }
                        else
                        {
                            validationProgressFailed = true;
                        }

                        var deviceUser = ExamineTreeValidations(TREE_TYPES.Device, Convert.ToString(meterDataRow["TRE_Value15"]),
                                                                TREE_DETAILS_LOCALIZATION_TYPES.Default, TREE_DETAILS_DEVICE_TYPES.DeviceUser, TREE_DETAILS_CLIENT_TYPES.Default);
                        if (deviceUser == TREE_VALIDATION_TYPES.PositiveDeviceValidation)
                        {
                            AddTreeDetailsToPatAnalyzeDatabase(patAnalizeCommand, Convert.ToString(meterDataRow["TRE_Value15"]),
                                                                                TREE_DETAILS_DEVICE_TYPES.DeviceUser, patTreeId);
                        }
                        else
                        {
                            validationProgressFailed = true;
                        }

                        var deviceRoom = ExamineTreeValidations(TREE_TYPES.Device, Convert.ToString(meterDataRow["TRE_Value16"]),
                                                                TREE_DETAILS_LOCALIZATION_TYPES.Default, TREE_DETAILS_DEVICE_TYPES.DeviceRoom, TREE_DETAILS_CLIENT_TYPES.Default);
                        if (deviceRoom == TREE_VALIDATION_TYPES.PositiveDeviceValidation)
                        {
                            AddTreeDetailsToPatAnalyzeDatabase(patAnalizeCommand, Convert.ToString(meterDataRow["TRE_Value16"]),
                                                                                TREE_DETAILS_DEVICE_TYPES.DeviceRoom, patTreeId);
                        }
                        else
                        {
                            validationProgressFailed = true;
                        }

                        // "---" passes validation early and is stored as an empty string by
                        // AddTreeDetailsToPatAnalyzeDatabase.
                        var deviceAutoTestMethod = ExamineTreeValidations(TREE_TYPES.Device, Convert.ToString(meterDataRow["TRE_Value17"]),
                                                                TREE_DETAILS_LOCALIZATION_TYPES.Default, TREE_DETAILS_DEVICE_TYPES.AutoTestMethod, TREE_DETAILS_CLIENT_TYPES.Default);
                        if (deviceAutoTestMethod == TREE_VALIDATION_TYPES.PositiveDeviceValidation)
                        {
                            // Overwrites the stored method only if the target's current value is
                            // not in the "[{...}]" form. A value in that form is kept, and the
                            // device is not marked as changed.
                            if (CheckCurrentAutoTestMetodIsCompatibleWithPAT8x(patAnalizeCommand, patTreeId))
                            {
                                AddTreeDetailsToPatAnalyzeDatabase(patAnalizeCommand, Convert.ToString(meterDataRow["TRE_Value17"]),
                                                                                    TREE_DETAILS_DEVICE_TYPES.AutoTestMethod, patTreeId);
                            }
                        }
                        else
                        {
                            validationProgressFailed = true;
                        }

                        // Any dropped field, or a rename at node level, makes the device count as
                        // changed rather than as a clean import.
                        if (validationProgressFailed || validationResult == TREE_VALIDATION_TYPES.WithChangesDeviceValidation)
                        {
                            IncrementImportedDeviceAndObjectsCounter(TREE_VALIDATION_TYPES.WithChangesDeviceValidation);
                        }
                        else
                        {
                            IncrementImportedDeviceAndObjectsCounter(TREE_VALIDATION_TYPES.PositiveDeviceValidation);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Upserts one device detail for TreeId. The key is the enum name from Convert.ToString,
        /// and a value of "---" is stored as an empty string.
        /// </summary>
        private void AddTreeDetailsToPatAnalyzeDatabase(SQLiteCommand patAnalizeCommand, string value, TREE_DETAILS_DEVICE_TYPES type, int TreeId)
        {
            if (value.Equals("---"))
            {
                value = string.Empty;
            }
            patAnalizeCommand.CommandType = CommandType.Text;
            // The subselect finds the Id of an existing row with the same TreeId and Key. INSERT
            // OR REPLACE then rewrites that row in place, so importing again updates a key instead
            // of adding a second one. If no row exists, Id is NULL and a new row is inserted.
            patAnalizeCommand.CommandText = "INSERT OR REPLACE INTO TreeDetails (Id,TreeId,Key,Value) Values ( (Select Id From TreeDetails Where Key = @param2 And TreeId = @param1) , @param1,@param2,@param3);";
            patAnalizeCommand.Parameters.AddWithValue("@param1", TreeId);
            patAnalizeCommand.Parameters.AddWithValue("@param2", Convert.ToString(type));
            patAnalizeCommand.Parameters.AddWithValue("@param3", value);
            patAnalizeCommand.ExecuteNonQuery();
        }
        /// <summary>
        /// The same upsert for localization keys, but here "---" is stored unchanged.
        /// </summary>
        private void AddTreeDetailsToPatAnalyzeDatabase(SQLiteCommand patAnalizeCommand, string value, TREE_DETAILS_LOCALIZATION_TYPES type, int TreeId)
        {
            patAnalizeCommand.CommandType = CommandType.Text;
            patAnalizeCommand.CommandText = "INSERT OR REPLACE INTO TreeDetails (Id,TreeId,Key,Value) Values ( (Select Id From TreeDetails Where Key = @param2 And TreeId = @param1) , @param1,@param2,@param3);";
            patAnalizeCommand.Parameters.AddWithValue("@param1", TreeId);
            patAnalizeCommand.Parameters.AddWithValue("@param2", Convert.ToString(type));
            patAnalizeCommand.Parameters.AddWithValue("@param3", value);
            patAnalizeCommand.ExecuteNonQuery();
        }
        private void MeterTrees_RowChanged(object sender, DataRowChangeEventArgs e)
        {

        }

        /// <summary>
        /// Returns a Positive result when a value passes or is empty, and a WithChanges result when
        /// the matching field check reports a problem. Only the check selected by treeType is used;
        /// the other two detail-type arguments are ignored.
        /// </summary>
        private TREE_VALIDATION_TYPES ExamineTreeValidations(TREE_TYPES treeType, string value,
                                                                TREE_DETAILS_LOCALIZATION_TYPES localizationType,
                                                                TREE_DETAILS_DEVICE_TYPES deviceType, TREE_DETAILS_CLIENT_TYPES clientType)
        {
            TREE_VALIDATION_TYPES result;
            switch (treeType)
            {
                // Each client case returns WithChangesClientValidation when its check reports a
                // problem, and PositiveClientValidation otherwise. An empty value returns early
                // with PositiveLocalizationValidation.
                case TREE_TYPES.Client:
                    result = TREE_VALIDATION_TYPES.PositiveLocalizationValidation;
                    if (value.Equals(string.Empty) || value.Equals(null))
                        return result;

                    switch (clientType)
                    {
                        case TREE_DETAILS_CLIENT_TYPES.Address:
                            if (clientFieldValidation.ExamineAddress(value.Length))
                            {
                                return TREE_VALIDATION_TYPES.WithChangesClientValidation;
                            }
                            break;
                        case TREE_DETAILS_CLIENT_TYPES.City:
                            if (clientFieldValidation.ExamineCity(value.Length))
                            {
                                return TREE_VALIDATION_TYPES.WithChangesClientValidation;
                            }
                            break;
                        case TREE_DETAILS_CLIENT_TYPES.ZipCode:
                            if (clientFieldValidation.ExamineZipCode(value.Length))
                            {
                                return TREE_VALIDATION_TYPES.WithChangesClientValidation;
                            }
                            break;
                        case TREE_DETAILS_CLIENT_TYPES.PhoneNumber:
                            if (clientFieldValidation.ExaminePhoneNumber(value.Length))
                            {
                                return TREE_VALIDATION_TYPES.WithChangesClientValidation;
                            }
                            break;
                        case TREE_DETAILS_CLIENT_TYPES.Email:
                            if (clientFieldValidation.ExamineEmail(value.Length))
                            {
                                return TREE_VALIDATION_TYPES.WithChangesClientValidation;
                            }
                            break;
                    }
                    return TREE_VALIDATION_TYPES.PositiveClientValidation;
                // IsNullOrEmpty makes both null and "" pass. Detail types without a case below,
                // such as fabrication number or last test date, also end up at the final return as
                // positive.
                case TREE_TYPES.Device:
                    result = TREE_VALIDATION_TYPES.PositiveDeviceValidation;
                    if (string.IsNullOrEmpty(value))
                        return result;
                    switch (deviceType)
                    {
                        case TREE_DETAILS_DEVICE_TYPES.Manufacturer:
                            if (deviceFieldValidation.ExamineManufacturer(value.Length))
                            {
                                return TREE_VALIDATION_TYPES.WithChangesDeviceValidation;
                            }
                            break;
                        // "---" passes without calling the auto-test check.
                        case TREE_DETAILS_DEVICE_TYPES.AutoTestMethod:
                            if (value.Equals("---"))
                            {
                                return result;
                            }
                            if (deviceFieldValidation.ExamineAutoTestMethod(value))
                            {
                                return TREE_VALIDATION_TYPES.WithChangesDeviceValidation;
                            }
                            break;
                        // A non-digit value fails before int.Parse runs, so for example "12a" is
                        // reported as changed and never parsed. "12" is parsed and passed to
                        // ExamineInterval.
                        case TREE_DETAILS_DEVICE_TYPES.TestInterval:
                            if (!RegexUtil.regexNumbers.IsMatch(value) || deviceFieldValidation.ExamineInterval(int.Parse(value)))
                            {
                                return TREE_VALIDATION_TYPES.WithChangesDeviceValidation;
                            }
                            break;
                        case TREE_DETAILS_DEVICE_TYPES.Model:
                            if (deviceFieldValidation.ExamineModel(value.Length))
                            {
                                return TREE_VALIDATION_TYPES.WithChangesDeviceValidation;
                            }
                            break;
                        case TREE_DETAILS_DEVICE_TYPES.SerialNumber:
                            if (deviceFieldValidation.ExamineSerialNumber(value.Length))
                            {
                                return TREE_VALIDATION_TYPES.WithChangesDeviceValidation;
                            }
                            break;
                        // Made year follows the same digit-then-range logic as the test interval.
                        case TREE_DETAILS_DEVICE_TYPES.MadeYear:
                            if (!RegexUtil.regexNumbers.IsMatch(value) || deviceFieldValidation.ExamineMadeYear(int.Parse(value)))
                            {
                                return TREE_VALIDATION_TYPES.WithChangesDeviceValidation;
                            }
                            break;
                        // The device class check receives the whole string rather than its length.
                        case TREE_DETAILS_DEVICE_TYPES.DeviceClass:
                            if (deviceFieldValidation.ExamineDeviceClass(value))
                            {
                                return TREE_VALIDATION_TYPES.WithChangesDeviceValidation;
                            }
                            break;
                        case TREE_DETAILS_DEVICE_TYPES.NominalI:
                            if (deviceFieldValidation.ExamineNominalI(value.Length))
                            {
                                return TREE_VALIDATION_TYPES.WithChangesDeviceValidation;
                            }
                            break;
                        case TREE_DETAILS_DEVICE_TYPES.NominalV:
                            if (deviceFieldValidation.ExamineNominalV(value.Length))
                            {
                                return TREE_VALIDATION_TYPES.WithChangesDeviceValidation;
                            }
                            break;
                        case TREE_DETAILS_DEVICE_TYPES.NominalP:
                            if (deviceFieldValidation.ExamineNominalP(value.Length))
                            {
                                return TREE_VALIDATION_TYPES.WithChangesDeviceValidation;
                            }
                            break;
                    }
                    return result;
                // The localization cases check by length and return
                // WithChangesLocalizationValidation when a check reports a problem.
                case TREE_TYPES.Localization:
                    result = TREE_VALIDATION_TYPES.PositiveLocalizationValidation;
                    if (value.Equals(string.Empty) || value.Equals(null))
                        return result;
                    switch (localizationType)
                    {
                        case TREE_DETAILS_LOCALIZATION_TYPES.Address:
                            if (localizationFieldValidation.ExamineAddress(value.Length))
                            {
                                return TREE_VALIDATION_TYPES.WithChangesLocalizationValidation;
                            }
                            break;

                        case TREE_DETAILS_LOCALIZATION_TYPES.City:
                            if (localizationFieldValidation.ExamineCity(value.Length))
                            {
                                return TREE_VALIDATION_TYPES.WithChangesLocalizationValidation;
                            }
                            break;

                        case TREE_DETAILS_LOCALIZATION_TYPES.ZipCode:
                            if (localizationFieldValidation.ExamineZipCode(value.Length))
                            {
                                return TREE_VALIDATION_TYPES.WithChangesLocalizationValidation;
                            }
                            break;

                        case TREE_DETAILS_LOCALIZATION_TYPES.PhoneNumber:
                            if (localizationFieldValidation.ExaminePhoneNumber(value.Length))
                            {
                                return TREE_VALIDATION_TYPES.WithChangesLocalizationValidation;
                            }
                            break;
                        case TREE_DETAILS_LOCALIZATION_TYPES.Email:
                            if (localizationFieldValidation.ExamineEmail(value.Length))
                            {
                                return TREE_VALIDATION_TYPES.WithChangesLocalizationValidation;
                            }
                            break;
                    }
                    return TREE_VALIDATION_TYPES.PositiveLocalizationValidation;
                // Other tree types always pass as PositiveClientValidation.
                default:
                    return TREE_VALIDATION_TYPES.PositiveClientValidation;
            }
        }
        /// <summary>
        /// Builds a short name from the first three characters of text, zeros padding to five
        /// digits, and the number. For example, "Dev" with 7 gives "Dev00007", and with 12345 it
        /// gives "Dev12345". A number of more than five digits makes the padding count negative,
        /// and StringBuilder.Append then throws ArgumentOutOfRangeException.
        /// </summary>
        private string CreateTreeShortName(int number, string text)
        {
            StringBuilder builder = new StringBuilder(text.Length * 4);
            builder.Append(text, 0, 3);
            builder.Append('0', 5 - number.ToString().Length);
            builder.Append(number);

            return builder.ToString();
        }

        /// <summary>
        /// Looks the name up in sqlite_master on the source connection. The method returns true as
        /// soon as one row is read.
        /// </summary>
        protected bool CheckIfTableExists(string tableName)
        {
            SQLiteCommand sqLiteCommand = new SQLiteCommand("SELECT name FROM sqlite_master WHERE type='table' AND name=@tableName;", _sqliteConnectionToMeterClient);
            sqLiteCommand.Parameters.AddWithValue("@tableName", tableName);
            SQLiteDataReader reader = sqLiteCommand.ExecuteReader();
            while (reader.Read())
            {
                sqLiteCommand.Dispose();
                return true;
            }
            sqLiteCommand.Dispose();
            return false;
        }

        /// <summary>
        /// Copies the source tests of one device into the target Test table, skipping any whose
        /// date already exists for that node. For each inserted test it adds the meter and
        /// inspector to the settings database if needed, recalculates the cycle, and imports the
        /// listed measured values. It returns false without doing anything when the source file has
        /// no Tests table.
        /// </summary>
        private bool ImportTest(SQLiteCommand meterCommand, SQLiteCommand patAnalyzeCommand, int meterTreeId, int patTreeId)
        {
            if (CheckIfTableExists("Tests"))
            {
                DateTime date = new DateTime();
                int Id = 0;

                // The source tests are selected by the device's source tree id, given as
                // meterTreeId.
                meterCommand.CommandText = "SELECT * FROM Tests WHERE TRE_ID = '" + meterTreeId.ToString() + "'";
                meterCommand.CommandType = CommandType.Text;

                DataTable testsTable = new DataTable();

                using (SQLiteDataAdapter da = new SQLiteDataAdapter(meterCommand))
                {
                    da.FillError += DataReader_FillError;
                    da.Fill(testsTable);
                }

                for (int testsIndex = 0; testsIndex < testsTable.Rows.Count; testsIndex++)
                {
                    // A test whose TES_DateTime cannot be parsed is skipped entirely.
                    if (DateTime.TryParse(testsTable.Rows[testsIndex][MeterDatabaseSchemaTypes.METER_TEST_FIELDS.TES_DateTime.ToString()].ToString(), out date))
                    {
                        CalculateCycle calculateCycle = new CalculateCycle();
                        patAnalyzeCommand.CommandType = CommandType.Text;
                        patAnalyzeCommand.CommandText = "SELECT * FROM Test WHERE TreeId = '" + patTreeId.ToString() + "' ";

                        DataTable testTable = new DataTable();
                        using (SQLiteDataReader dataReader = patAnalyzeCommand.ExecuteReader())
                        {
                            testTable.Load(dataReader);
                        }

                        // compareDateTimeResult starts at -1 so that a node with no existing tests
                        // still gets the insert. For example, with existing dates 1 May and 3 May
                        // and a new date of 2 May, no comparison is 0, and latestBeginDate becomes
                        // 3 May.
                        int compareDateTimeResult = -1;
                        DateTime latestBeginDate = date;
                        for (int testIndex = 0; testIndex < testTable.Rows.Count; testIndex++)
                        {
                            DateTime testDateTimeInData = new DateTime();
                            if (DateTime.TryParse(Convert.ToString(testTable.Rows[testIndex]["TestDate"]), out testDateTimeInData))
                            {
                                if (latestBeginDate < testDateTimeInData)
                                {
                                    latestBeginDate = testDateTimeInData;
                                }
                                // Once an existing test has exactly the new date, the result stays
                                // 0 and later rows cannot change it.
                                if (compareDateTimeResult != 0)
                                    compareDateTimeResult = DateTime.Compare(testDateTimeInData, date);
                            }
                        }
                        // The new test is inserted only when no existing test of this node has the
                        // same date and time.
                        if (compareDateTimeResult != 0)
                        {
                            int meterId = 0, patInspectorId = 0;

                            // The meter is built from the TES_Meter text and matched by serial
                            // number. An existing meter is reused, otherwise it is added and its
                            // new id is used.
                            var meter = MeterTools.Assembly(Convert.ToString(testsTable.Rows[testsIndex][MeterDatabaseSchemaTypes.METER_TEST_FIELDS.TES_Meter]));
                            Meter existedMeter = DatabaseConnection.DbSettings.SettingsControllerManager.MeterControllers.GetMeterBySerialNo(meter.SerialNo);
                            if (existedMeter == null)
                            {
                                meterId = DatabaseConnection.DbSettings.SettingsControllerManager.MeterControllers.AddMeter(meter);
                            }
                            else
                            {
                                meterId = existedMeter.Id;
                            }
                            string inspectorValue = Convert.ToString(testsTable.Rows[testsIndex][MeterDatabaseSchemaTypes.METER_TEST_FIELDS.TES_Inspector]);
                            // The inspector is looked up by name. If none is found, a person is
                            // created with Status 0 and Type 3.
                            Person inspector = DatabaseConnection.DbSettings.SettingsControllerManager.PersonControllers.GetPersonByNameAndType(inspectorValue, PERSON_TYPES.Inspector);

                            if (inspector == null)
                            {
                                Person person = new Person { Name = inspectorValue, Status = 0, Type = 3 };
                                patInspectorId = DatabaseConnection.DbSettings.SettingsControllerManager.PersonControllers.AddPerson(person);
                            }
                            else
                            {
                                patInspectorId = inspector.Id;
                            }
                            patAnalyzeCommand.CommandType = CommandType.Text;
                            // Sequence is stored empty, and the appended SELECT returns the new
                            // test id.
                            patAnalyzeCommand.CommandText = "INSERT INTO Test(TreeId,MeterId,InspectorId,Evaluation,Sequence,Description,TestDate) " +
                           "VALUES(@param1,@param2,@param3,@param4,@param5,@param6,@param7);SELECT CAST(last_insert_rowid() as int)";
                            patAnalyzeCommand.Parameters.AddWithValue("@param1", patTreeId);
                            patAnalyzeCommand.Parameters.AddWithValue("@param2", meterId);
                            patAnalyzeCommand.Parameters.AddWithValue("@param3", patInspectorId);
                            patAnalyzeCommand.Parameters.AddWithValue("@param4",
                                    Convert.ToInt32(testsTable.Rows[testsIndex][MeterDatabaseSchemaTypes.METER_TEST_FIELDS.TES_Evaluate]));
                            patAnalyzeCommand.Parameters.AddWithValue("@param5", string.Empty);
                            patAnalyzeCommand.Parameters.AddWithValue("@param6",
                                    Convert.ToString(testsTable.Rows[testsIndex][MeterDatabaseSchemaTypes.METER_TEST_FIELDS.TES_Description]));
                            patAnalyzeCommand.Parameters.AddWithValue("@param7", date);
                            Id = int.Parse(patAnalyzeCommand.ExecuteScalar().ToString());

                            // Runs with the new test's id and the latest test date known for this
                            // node, which may be later than the test being inserted.
                            calculateCycle.BeginCalculateCycle(patAnalyzeCommand, Id, latestBeginDate);
                            string valueList = Convert.ToString(testsTable.Rows[testsIndex][MeterDatabaseSchemaTypes.METER_TEST_FIELDS.TES_TestList]);
                            // Convert.ToString turns a NULL list into "", so a missing
                            // TES_TestList imports no values.
                            if (valueList?.Length != 0)
                            {
                                // For example, "A;B;" splits into "A", "B" and "". The empty entry
                                // is skipped, and each other entry must parse as a VALUE_TYPES
                                // name.
                                var values = valueList.Split(';').ToList();
                                for (int index = 0; index < values.Count; index++)
                                {
                                    try
                                    {
                                        if (values[index]?.Length != 0)
                                        {
                                            int valueType = -1;
                                            var nullableValueType = EnumTools.TryParseEnum<VALUE_TYPES>(values[index]);
                                            valueType = (int)nullableValueType != -1 ? (int)nullableValueType : -1;
                                            if (valueType != -1)
                                            {
                                                int valueId = 0;
                                                patAnalyzeCommand.CommandType = CommandType.Text;
                                                patAnalyzeCommand.CommandText = "INSERT INTO Value(TestId,Type) VALUES(@param1,@param2);SELECT CAST(last_insert_rowid() as int)";
                                                patAnalyzeCommand.Parameters.AddWithValue("@param1", Id);
                                                patAnalyzeCommand.Parameters.AddWithValue("@param2", valueType);
                                                valueId = int.Parse(patAnalyzeCommand.ExecuteScalar().ToString());
                                                // Each value type gets its own Value row first.
                                                // ImportValues then fills that row's details from
                                                // the source table of the same name, filtered by the
                                                // source test id TESk_1_ID.
                                                ImportValues(meterCommand, patAnalyzeCommand, valueId,
                                                    Convert.ToInt32(testsTable.Rows[testsIndex][$"{MeterDatabaseSchemaTypes.METER_TEST_FIELDS.TESk_1_ID}"]), valueType);
                                            }
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        // A failure for one list entry is logged, and the loop
                                        // continues with the next entry.
                                        Logger.LogError(ex);
                                    }
                                }
                            }
                        }
                    }
                }
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Copies every non-null column of the source rows for one test and value type into
        /// ValueDetails, one key/value row per column. A savepoint inside the surrounding
        /// transaction lets any failure undo only this value's detail rows; the Value row inserted
        /// by ImportTest stays.
        /// </summary>
        private void ImportValues(SQLiteCommand meterCommand, SQLiteCommand patAnalyzeCommand, int valueId, int meterTestId, int valueType)
        {
            // The source table name is the enum name of valueType. For this to work, the source
            // file must have a table with exactly that name and a TES_ID column.
            meterCommand.CommandText = "SELECT * FROM " + EnumTools.ParseEnum<VALUE_TYPES>(valueType).ToString() + " WHERE TES_ID = '" + meterTestId.ToString() + "'";
            meterCommand.CommandType = CommandType.Text;

            using SQLiteCommand savepoint = _sqliteConnectionToPatAnalizeClient.CreateCommand();
            // The savepoint is nested inside the transaction opened in ImportTreeAndConfigTable,
            // so releasing it does not commit anything by itself.
            ExecuteNonQuery(savepoint, "SAVEPOINT ImportValues");
            ValueDetailsParser valueDetailsParser = new ValueDetailsParser();
            using (SQLiteDataReader dataReader = meterCommand.ExecuteReader())
            {
                try
                {
                    while (dataReader.Read())
                    {
                        for (int index = 0; index < dataReader.FieldCount; index++)
                        {
                            if (!dataReader.IsDBNull(index))
                            {
                                // The row's own id and its test link are not copied as details.
                                if (dataReader.GetName(index) == "VALk_1_ID")
                                {
                                    continue;
                                }
                                if (dataReader.GetName(index) == "TES_ID")
                                {
                                    continue;
                                }

                                string key = dataReader.GetName(index);
                                // The column name is mapped through ValueDetailsParser. If the
                                // parser gives "Default", the raw column name is used as the key
                                // instead.
                                string parsedKey = valueDetailsParser.ParseValue(EnumTools.TryParseEnum<MeterDatabaseSchemaTypes.METER_VALUE_TYPES>(key)).ToString() == "Default" ?
                                    key : valueDetailsParser.ParseValue(EnumTools.TryParseEnum<MeterDatabaseSchemaTypes.METER_VALUE_TYPES>(key)).ToString();

                                string value = string.Empty;
                                // The production-from date is read as a DateTime, converted to
                                // UTC, and stored as its default string form. All other columns
                                // are stored through ToString.
                                if (EnumTools.TryParseEnum<MeterDatabaseSchemaTypes.METER_VALUE_TYPES>(dataReader.GetName(index)).Equals(MeterDatabaseSchemaTypes.METER_VALUE_TYPES.VAL_DateProductionFrom))
                                {
                                    var data = dataReader.GetValue(index);
                                    var parsedDate = dataReader.GetDateTime(index).ToUniversalTime();
                                    value = parsedDate.ToString();
                                }
                                else
                                {
                                    value = dataReader.GetValue(index).ToString();
                                }

                                patAnalyzeCommand.CommandType = CommandType.Text;
                                patAnalyzeCommand.CommandText = "INSERT INTO ValueDetails(ValueId,Key,Value) VALUES(@param1,@param2,@param3)";
                                patAnalyzeCommand.Parameters.AddWithValue("@param1", valueId);
                                patAnalyzeCommand.Parameters.AddWithValue("@param2", parsedKey);
                                patAnalyzeCommand.Parameters.AddWithValue("@param3", value);
                                patAnalyzeCommand.ExecuteNonQuery();
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The reader is closed before the rollback is run on the same connection.
                    if (!dataReader.IsClosed)
                    {
                        dataReader.Close();
                    }

                    // Undoes every ValueDetails insert made since the savepoint and then removes
                    // the savepoint. The method returns, and ImportTest carries on with the next
                    // value type.
                    ExecuteNonQuery(savepoint, "ROLLBACK TO ImportValues");
                    ExecuteNonQuery(savepoint, "RELEASE ImportValues");
                    Logger.WriteError(ex, "Brak wyliczenia w enumie, nowa kolumna w bazie", false);
                    return;
                }
            }
            // On success the savepoint is released, and its inserts become part of the outer
            // transaction.
            ExecuteNonQuery(savepoint, "RELEASE ImportValues");
        }
        /// <summary>
        /// Opens the given file on its own connection and returns the short name of its client Tree
        /// row. If there are several, the last one read is returned; if there are none, the result
        /// is null.
        /// </summary>
        private string GetClientId(string path)
        {
            string clienId = null;
            // The connection string asks for UTC date handling. The second constructor argument is
            // passed as true.
            using (SQLiteConnection dataBaseConnection = new SQLiteConnection("Data Source=" + path + "; Version=3;datetimeformat=UniversalTime;datetimekind=Utc", true))
            {
                using (SQLiteCommand command = dataBaseConnection.CreateCommand())
                {
                    command.CommandText = "SELECT DISTINCT ShortName FROM Tree WHERE Type = '" + ((int)TREE_TYPES.Client).ToString() + "'";
                    command.CommandType = CommandType.Text;
                    dataBaseConnection.Open();
                    SQLiteDataReader dataReader = command.ExecuteReader();
                    {
                        while (dataReader.Read())
                        {
                            clienId = Convert.ToString(dataReader["ShortName"]);
                        }
                    }
                }
            }
            return clienId;
        }
        /// <summary>
        /// Reads the last AUTOINCREMENT value recorded for Tree from sqlite_sequence on the given
        /// connection. It returns 0 when there is no row, for example when nothing has been
        /// inserted yet.
        /// </summary>
        private int GetNextTreeIdFromDb(SQLiteConnection _sqLiteConnetion)
        {
            SQLiteCommand command = _sqLiteConnetion.CreateCommand();
            command.CommandText = "SELECT seq FROM sqlite_sequence where name=@Tree";
            SQLiteParameter parameter = new SQLiteParameter("@Tree", DbType.String);
            parameter.Value = "Tree".Trim();
            command.Parameters.Add(parameter);
            var result = command.ExecuteScalar();
            command.Dispose();
            // ExecuteScalar returns the value boxed as long, so it is unboxed to long before the
            // narrowing cast to int.
            return result == null ? 0 : (int)(long)result;
        }

        /// <summary>
        /// The valueId argument is the target tree id. The method returns false only when that node
        /// already stores an auto-test method in the "[{...}]" form; a missing value, any other
        /// value, or an id of 0 or less gives true.
        /// </summary>
        private bool CheckCurrentAutoTestMetodIsCompatibleWithPAT8x(SQLiteCommand patAnalizeCommand, int valueId)
        {
            if (valueId > 0)
            {
                // Clears parameters that earlier statements added to the shared command before
                // binding @TreeId and @Key.
                patAnalizeCommand.Parameters.Clear();

                patAnalizeCommand.CommandType = CommandType.Text;
                patAnalizeCommand.CommandText = "SELECT Value FROM TreeDetails WHERE TreeId=@TreeId AND Key=@Key;";
                patAnalizeCommand.Parameters.AddWithValue("@TreeId", valueId);
                patAnalizeCommand.Parameters.AddWithValue("@Key", Convert.ToString(TREE_DETAILS_DEVICE_TYPES.AutoTestMethod));
                string autoTestValue = patAnalizeCommand.ExecuteScalar() as string;
                // The "as string" cast yields null when no row exists or the stored value is not
                // text, and that case returns true.
                if (autoTestValue != null && autoTestValue.StartsWith("[{") && autoTestValue.EndsWith("}]"))
                {
                    return false;
                }
                return true;
            }
            return true;
        }
        #endregion Methods
    }
}
