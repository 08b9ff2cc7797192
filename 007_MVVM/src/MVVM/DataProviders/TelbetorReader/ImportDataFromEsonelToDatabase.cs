/*
 * Copies client data from meter client SQLite files into per-client SQLite databases, then shows a
 * summary of what was imported. For each source file it reads the top-level client folders. Each
 * client gets a target file name, and a new client also gets a Tree entry through
 * DatabaseConnection. The client's target file is then opened and the source tree_objects
 * hierarchy is walked recursively, matching or inserting Tree rows, writing validated TreeDetails
 * pairs, and copying tests, results and per-measure ValueDetails. The two connection fields are
 * shared state: the source connection lives for a whole file, while the target connection is
 * opened and disposed around each client and all of that client's writes share one transaction.
 * The inherited counters and the notepad collect outcomes that a final dispatch to the UI thread
 * shows; static tables at the end turn option codes, prefixes and unit names into display text.
 */
using ClosedXML.Excel;
using DataTypes;
using Database;
using DataTypes.Enums;
using Domain;
using Domain.Client;
using Domain.Settings;
using Helpers;
using Helpers.ExtensionMethod;
using LangDictionary.Properties;
using MVVM;
using MVVM.ExcelImport;
using MVVM.ExcelModel;
using MVVM.Models;
using MVVM.Validations;
using MVVM.WindowService;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Reader5.DataTypes;
using Reader5.PrzegladanieDanych;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using QRCoder;
using static Reader5.PrzegladanieDanych.EsonelValuesParser;
using Domain;
using MVVM.Validations;
using MVVM;
using Domain.Client;
using DataTypes;
using MVVM.ExcelModel;
using MVVM.Managers;
using MVVM;
using System.Data.Common;
using MVVM;

namespace MVVM.DataProviders.TelbetorReader
{
	public class ImportDataFromEsonelToDatabase : ImportDataExtension
	{
		/// <summary>
		/// Source connection to the meter client file. The constructor sets it for each path pair,
		/// every read from folders, tree_objects, tests and results goes through it, and
		/// CreateNewDatabase disposes it when a file finishes.
		/// </summary>
		private SQLiteConnection _sqliteConnectionToMeterClient;

		/// <summary>
		/// Target connection to one client's file under Constants.PathToPatAnalyzeClients.
		/// BeginImportToEachTable opens it and disposes it again for each client, so it is only
		/// usable while that client's import runs; ImportValues also opens its savepoint command on
		/// it.
		/// </summary>
		private SQLiteConnection _sqliteConnectionToPatAnalizeClient;

		/// <summary>
		/// Set to true once a source file has gone through its client loop and the summary
		/// dispatch; the outer catch in CreateNewDatabase never sets it.
		/// </summary>
		public bool DataImportedCorrectly { get; set; }

		private List<Tuple<int, int?, int>> treeIdContainer;

		private List<TreeDetails> treeDetails;

		private List<Value> _values = new List<Value>();

		/// <summary>
		/// Length and format checks for device attributes, used by the Device branch of
		/// ExamineTreeValidations.
		/// </summary>
		private DeviceFieldValidation deviceFieldValidation = new DeviceFieldValidation();

		/// <summary>
		/// Client checks: the short-name length test in CreateNewDatabase and the Client branch of
		/// ExamineTreeValidations.
		/// </summary>
		private ClientFieldValidation clientFieldValidation = new ClientFieldValidation();

		private ValidatorManager validatorManager = new ValidatorManager();

		/// <summary>
		/// Length checks for the address, city, zip code, phone and email fields in the
		/// Localization branch of ExamineTreeValidations.
		/// </summary>
		private LocalizationFieldValidation localizationFieldValidation = new LocalizationFieldValidation();

		/// <summary>
		/// Created anew at the start of each client's tree import. The summary dispatch saves and
		/// displays it when it holds a message.
		/// </summary>
		private Helpers.Notepad notepad;

		/// <summary>
		/// The whole import runs inside the constructor, one pair at a time in array order. Item2
		/// is the source file that gets opened, and Item1 is handed to CreateNewDatabase.
		/// </summary>
		public ImportDataFromEsonelToDatabase(params ValueTuple<string, string>[] pathsToClients)
		{
			for (int i = 0; i < pathsToClients.Length; i++)
			{
				// Releases any source connection still open from the previous pair, for example
				// when CreateNewDatabase failed before reaching its own dispose call.
				DisposeConnection(_sqliteConnectionToMeterClient);
				_sqliteConnectionToMeterClient = EstablishConnectionWithClientFile(pathsToClients[i].Item2);
				CreateNewDatabase(pathsToClients[i].Item1);
			}
		}

		/// <summary>
		/// Imports every top-level client folder of the current source file. Per-client errors are
		/// logged and the client name is added to a list shown at the end, so one bad client does
		/// not stop the rest. An error outside that loop, such as a missing folders table, is shown
		/// as a wrong file format instead.
		/// </summary>
		private void CreateNewDatabase(string pathToClient)
		{
			// Reset for every row; true means the current client is skipped because it has no
			// short name.
			bool accumulatedFailuresToImport = false;
			List<string> accumulatedFailedImports;
			ImportClient client = null;
			// ExistedClientIdInDirectory runs before the loop so that GetPath can answer for ids
			// seen before. New ids are recorded in clientIdWithPath once their tree has been
			// added.
			ClientIdManager clientIdManager = new ClientIdManager();
			try
			{
				clientIdManager.ExistedClientIdInDirectory();
				using (SQLiteCommand meterCommand = _sqliteConnectionToMeterClient.CreateCommand())
				{
					// Cleared before the loop. Each client that gets imported sets it before
					// BeginImportToEachTable builds the target path from it.
					Constants.ClientIdName = "";
					// Selects folders whose tree object has type 0, ordered by short name. The 0
					// is written into the SQL text as a quoted literal. Each row's root_id later
					// limits the tree walk to that client's subtree.
					meterCommand.CommandText = string.Format("SELECT short_name, name, root_id FROM folders INNER JOIN tree_objects USING(tree_object_id) WHERE tree_objects.type = '{0}' ORDER BY short_name", 0);
					meterCommand.CommandType = CommandType.Text;
					DataTable dataTable = new DataTable();
					using (SQLiteDataAdapter dataReader = new SQLiteDataAdapter(meterCommand))
					{
						dataReader.Fill(dataTable);
					}
					// The reader's rows drive the per-client loop below.
					SQLiteDataReader reader = meterCommand.ExecuteReader();
					accumulatedFailedImports = new List<string> { };
					while (reader.Read())
					{
						try
						{
							accumulatedFailuresToImport = false;
							client = new ImportClient
							{
								ClientId = Convert.ToString(reader["short_name"]),
								ClientName = Convert.ToString(reader["name"])
							};
							// Convert.ToString turns a DBNull short_name into an empty string, so
							// a missing id lands here. Example: empty short_name with name "Acme"
							// records "Acme" as not imported, and an empty name records "Unknown".
							if (client.ClientId?.Length == 0)
							{
								accumulatedFailuresToImport = true;
								accumulatedFailedImports.Add((client.ClientName.Length > 0) ? client.ClientName : "Unknown");
							}
							else if (clientFieldValidation.ExamineShortName(client.ClientId.Length))
							{
								client.ClientId = client.ClientId.Substring(0, FieldValidationConstants.MaxDeviceIdCharactersLenght);
							}
							if (!accumulatedFailuresToImport)
							{
								// An empty path from GetPath means no target file is known for
								// this id. A new file name is built from the id, an underscore,
								// the current time with special characters removed, and
								// Constants.ClientFileExtension.
								if (clientIdManager.GetPath(client.ClientId)?.Length == 0)
								{
									Constants.ClientIdName = StringReplaceHelper.RemoveSpecialCharacters(client.ClientId) + "_" + StringReplaceHelper.RemoveSpecialCharactersInDate(DateTime.Now.ToString()) + Constants.ClientFileExtension;
									using (DatabaseConnection dbControllers = new DatabaseConnection())
									{
										Tree clientTree = new Tree
										{
											ShortName = client.ClientId,
											Name = client.ClientName
										};
										// Adds the client's short name and name as a Tree through
										// the shared controllers before the file contents are
										// imported.
										dbControllers.DbClient.ClientControllerManager.TreeControllers.AddTree(clientTree);
									}
									// Records the new file name under the id, so later lookups of
									// the same id go to the else branch and reuse this name.
									clientIdManager.clientIdWithPath.Add(client.ClientId, Constants.ClientIdName);
								}
								else
								{
									// A known id reuses only the file-name part of its stored
									// path, because BeginImportToEachTable always puts
									// Constants.PathToPatAnalyzeClients in front of it.
									Constants.ClientIdName = new FileInfo(clientIdManager.GetPath(client.ClientId)).Name;
									using (DatabaseConnection dbControllers2 = new DatabaseConnection())
									{
									}
								}
								// These inherited fields identify the client being imported while
								// its subtree is processed.
								_clientId = client.ClientId;
								_clientName = client.ClientName;
								// root_id limits the first query in ImportTreeElements to this
								// client's root-level tree objects.
								BeginImportToEachTable(Convert.ToString(reader["root_id"]));
							}
						}
						catch (Exception ex2)
						{
							// If the failure came from BeginImportToEachTable, its transaction is
							// disposed without a commit. The target connection it leaves open is
							// disposed by the first step of the next client's call.
							Logger.LogError(ex2);
							accumulatedFailedImports.Add(client.ClientName);
						}
					}
					// Runs on the UI thread once all rows are done: restores the cursor, hides the
					// progress window, lists failed clients, shows the counters and then any
					// notepad messages. Example: failures "A" and "B" produce
					// Resource.ClientsNotImported followed by "A, B".
					MainWindowModel.UIDispatcher.Invoke(delegate
					{
						Mouse.OverrideCursor = Cursors.Arrow;
						MainWindowModel.progress.Hide();
						if (accumulatedFailedImports.Count > 0)
						{
							MessagePopupWindow messagePopupWindow2 = new MessagePopupWindow(Resource.Warning, Resource.ClientsNotImported + string.Join(", ", accumulatedFailedImports));
							messagePopupWindow2.ShowDialog();
						}
						DisplayImportCountings();
						if (notepad.IsMessageInNotepad)
						{
							notepad.SaveAndDisplay();
						}
					});
					// The source connection is released only after the summary; the constructor
					// also disposes it before opening the next pair.
					DisposeConnection(_sqliteConnectionToMeterClient);
					DataImportedCorrectly = true;
				}
			}
			catch (Exception ex)
			{
				// Reached when the query, the reader or the summary throws. DataImportedCorrectly
				// stays unchanged and the user sees Resource.WrongFileFormat.
				Logger.LogError(ex);
				MainWindowModel.UIDispatcher.Invoke(delegate
				{
					Mouse.OverrideCursor = Cursors.Arrow;
					MainWindowModel.progress.Hide();
					MessagePopupWindow messagePopupWindow = new MessagePopupWindow(Resource.Warning, Resource.WrongFileFormat);
					messagePopupWindow.ShowDialog();
				});
			}
		}

		/// <summary>
		/// Wraps one client's import in the life of a target connection. Constants.ClientIdName
		/// must already hold this client's file name, because the path is built from it. Any
		/// previous target connection is disposed first.
		/// </summary>
		private void BeginImportToEachTable(string rootId)
		{
			DisposeConnection(_sqliteConnectionToPatAnalizeClient);
			_sqliteConnectionToPatAnalizeClient = EstablishConnectionWithClientFile(Constants.PathToPatAnalyzeClients + "\\" + Constants.ClientIdName);
			ImportTreeAndConfigTable(rootId);
			DisposeConnection(_sqliteConnectionToPatAnalizeClient);
		}

		/// <summary>
		/// Gives each client a fresh notepad. It creates one command per connection; both are
		/// reused through the whole recursion. Every target write for the client goes into a single
		/// transaction that commits only after the full tree, its tests and its values are done.
		/// </summary>
		private void ImportTreeAndConfigTable(string rootId)
		{
			notepad = new Helpers.Notepad();
			using (SQLiteCommand sQLiteCommand = _sqliteConnectionToMeterClient.CreateCommand())
			{
				using (SQLiteCommand cmd = _sqliteConnectionToPatAnalizeClient.CreateCommand())
				{
					using (SQLiteTransaction transaction = _sqliteConnectionToPatAnalizeClient.BeginTransaction())
					{
						// "-1" tells ImportTreeElements to read the root-level objects of rootId
						// instead of the children of a parent.
						ImportTreeElements(sQLiteCommand, cmd, "-1", rootId);
						transaction.Commit();
					}
				}
			}
		}

		/// <summary>
		/// Returns the first folder_details row for the source tree object, or null when there is
		/// none. On null, ImportTreeDetails skips the address, contact and counting block.
		/// </summary>
		private DataRow DataRowFromFolderDetail(SQLiteConnection connection, string tree_object_id)
		{
			SQLiteCommand cmd = new SQLiteCommand(connection)
			{
				CommandText = "SELECT * FROM folder_details WHERE tree_object_id = @param1",
				CommandType = CommandType.Text
			};
			cmd.Parameters.Add("@param1", DbType.String).Value = tree_object_id;
			SQLiteDataAdapter dataAdapter = new SQLiteDataAdapter(cmd);
			DataTable dataTable = new DataTable();
			dataAdapter.Fill(dataTable);
			if (dataTable.Rows.Count == 0)
			{
				return null;
			}
			return dataTable.Rows[0];
		}

		/// <summary>
		/// Returns the first folders row for the source tree object, or null. On null the node
		/// keeps empty names and gets no details, device info or tests.
		/// </summary>
		private DataRow DataRowFromFolder(SQLiteConnection connection, string tree_object_id)
		{
			SQLiteCommand cmd = new SQLiteCommand(connection)
			{
				CommandText = "SELECT * FROM folders WHERE tree_object_id = @param1",
				CommandType = CommandType.Text
			};
			cmd.Parameters.Add("@param1", DbType.String).Value = tree_object_id;
			SQLiteDataAdapter dataAdapter = new SQLiteDataAdapter(cmd);
			DataTable dataTable = new DataTable();
			dataAdapter.Fill(dataTable);
			if (dataTable.Rows.Count == 0)
			{
				return null;
			}
			return dataTable.Rows[0];
		}

		/// <summary>
		/// Recursive walk of one level of the source tree. It reads the children of
		/// meterTreeParentId, or the root-level objects of rootId when the parent is "-1", and
		/// skips type 3. Each remaining object is matched to an existing Tree row or inserted under
		/// patAnalizeParentTreeId; -1 there means top level with a null ParentId. The node's
		/// details are written, types 0 and 1 are walked into, and then the node's tests are
		/// imported. Both command objects are shared down the recursion, so each use resets their
		/// command text.
		/// </summary>
		private void ImportTreeElements(SQLiteCommand cmd, SQLiteCommand patAnalizeCommand, string meterTreeParentId, string rootId, int patAnalizeParentTreeId = -1)
		{
			string tree_object_id = null;
			int patAnalizeCurrentTreeId = 0;
			int type = 0;
			string shortName = string.Empty;
			string name = string.Empty;
			// The shared source command still carries parameters from the previous query or from a
			// deeper call.
			cmd.Parameters.Clear();
			if (meterTreeParentId == "-1")
			{
				cmd.CommandText = "SELECT * FROM `tree_objects` WHERE parent_id IS NULL AND root_id = @param1";
				cmd.Parameters.AddWithValue("@param1", rootId);
			}
			else
			{
				cmd.CommandText = "SELECT * FROM `tree_objects` WHERE parent_id = @param1";
				cmd.Parameters.AddWithValue("@param1", meterTreeParentId);
			}
			cmd.CommandType = CommandType.Text;
			// The whole child level is loaded into a DataTable before the loop, so the recursive
			// calls can reuse cmd without disturbing this iteration.
			DataTable DT_tree_object = new DataTable();
			using (SQLiteDataAdapter dataReader = new SQLiteDataAdapter(cmd))
			{
				// Makes the fill skip rows that fail to load instead of throwing.
				dataReader.FillError += DataReader_FillError;
				dataReader.Fill(DT_tree_object);
			}
			for (int i = 0; i < DT_tree_object.Rows.Count; i++)
			{
				type = Convert.ToInt32(DT_tree_object.Rows[i]["type"]);
				// Type 3 objects are not tree nodes here. ImportTest reads them as tests by
				// joining tree_objects of type 3 with the tests table through their parent id.
				if (type == 3)
				{
					continue;
				}
				tree_object_id = DT_tree_object.Rows[i]["tree_object_id"].ToString();
				// Both lookups use the source connection behind cmd, keyed by the same
				// tree_object_id.
				DataRow folderDataRow = DataRowFromFolder(cmd.Connection, tree_object_id);
				DataRow folderDetailsDataRow = DataRowFromFolderDetail(cmd.Connection, tree_object_id);
				if (folderDataRow != null)
				{
					shortName = folderDataRow["short_name"]?.ToString() ?? "";
					name = folderDataRow["name"]?.ToString() ?? "";
				}
				else
				{
					shortName = "";
					name = "";
				}
				DataTable dataTable = new DataTable();
				// Finds an existing target node with the same parent, short name and type.
				// patAnalizeParentTreeId is an int and is written into the text. At top level the
				// query is replaced by one that matches type 0 and the short name only.
				patAnalizeCommand.CommandText = "SELECT DISTINCT Id FROM Tree WHERE ParentId = '" + patAnalizeParentTreeId + "' And ShortName = @param1 And Type = @param2";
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
				using (SQLiteDataReader reader = patAnalizeCommand.ExecuteReader())
				{
					dataTable.Load(reader);
				}
				// No match: inserts the node with TreeIndex 0 and State 0 and reads its new id
				// through last_insert_rowid, parsed from the scalar result.
				if (dataTable.Rows.Count == 0)
				{
					patAnalizeCommand.CommandType = CommandType.Text;
					patAnalizeCommand.CommandText = "INSERT INTO Tree(ParentId,Type,Name,ShortName,TreeIndex,State) VALUES(@param1,@param2,@param3,@param4,@param5,@param6);SELECT CAST(last_insert_rowid() as int)";
					if (patAnalizeParentTreeId.Equals(-1))
					{
						// At top level the new node gets a null ParentId rather than -1.
						patAnalizeCommand.Parameters.AddWithValue("@param1", null);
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
					patAnalizeCurrentTreeId = int.Parse(patAnalizeCommand.ExecuteScalar().ToString());
				}
				else
				{
					// Match found: the existing id is reused, so importing the same source again
					// attaches details and tests to the same node instead of duplicating it.
					patAnalizeCurrentTreeId = Convert.ToInt32(dataTable.Rows[0]["Id"]);
					patAnalizeCommand.CommandType = CommandType.Text;
					patAnalizeCommand.CommandText = "Update Tree set ShortName = @param1 Where Id = @param2;";
					patAnalizeCommand.Parameters.AddWithValue("@param1", shortName);
					patAnalizeCommand.Parameters.AddWithValue("@param2", patAnalizeCurrentTreeId);
					patAnalizeCommand.ExecuteNonQuery();
				}
				// ImportTreeDetails starts from PositiveClientValidation. Only a Device node can
				// have it raised to WithChangesDeviceValidation there, which TryLoadDeviceInfo
				// then counts.
				DataTypes.Enums.TREE_VALIDATION_TYPES treeValidation = DataTypes.Enums.TREE_VALIDATION_TYPES.PositiveClientValidation;
				// The source's integer type is converted to TREE_TYPES; ImportTreeDetails writes
				// nothing for values other than Client, Localization and Device.
				TREE_TYPES treeType = EnumTools.ParseEnum<TREE_TYPES>(type);
				if (folderDataRow != null)
				{
					// linked_procedures_data is passed on as the value TryLoadDeviceInfo checks as
					// AutoTestMethod.
					ImportTreeDetails(folderDataRow, folderDetailsDataRow, cmd, patAnalizeCommand, DT_tree_object.Rows[i]["linked_procedures_data"]?.ToString(), patAnalizeCurrentTreeId, treeType, treeValidation);
				}
				string meterTreeId = tree_object_id;
				// Only objects of type 0 or 1 have their children read. The current target id
				// becomes the parent for the next level.
				if (type.Equals(1) || type.Equals(0))
				{
					ImportTreeElements(cmd, patAnalizeCommand, meterTreeId, null, patAnalizeCurrentTreeId);
					GC.Collect();
					GC.WaitForPendingFinalizers();
				}
				if (folderDataRow != null)
				{
					// Tests are imported after the subtree, for every node that has a folders row.
					ImportTest(cmd, patAnalizeCommand, folderDataRow["tree_object_id"].ToString(), patAnalizeCurrentTreeId);
				}
				GC.Collect();
				GC.WaitForPendingFinalizers();
				// The progress counter goes up once per node handled at this level, whether or not
				// it had a folders row. It is changed through the UI dispatcher.
				MainWindowModel.UIDispatcher.Invoke(delegate
				{
					MainWindowModel.progress.model.Counter++;
				});
			}
			GC.Collect();
			GC.WaitForPendingFinalizers();
		}

		/// <summary>
		/// Setting Continue makes the adapter drop the failing row and keep filling; the handler is
		/// attached to the tree_objects, tests and results fills.
		/// </summary>
		private void DataReader_FillError(object sender, FillErrorEventArgs e)
		{
			e.Continue = true;
		}

		/// <summary>
		/// Maps the four device and localization results to their inherited counters. Any other
		/// value, including the client results, changes nothing.
		/// </summary>
		private void IncrementImportedDeviceAndObjectsCounter(DataTypes.Enums.TREE_VALIDATION_TYPES type)
		{
			switch (type)
			{
				case DataTypes.Enums.TREE_VALIDATION_TYPES.PositiveDeviceValidation:
					_importedDevices++;
					return;
				case DataTypes.Enums.TREE_VALIDATION_TYPES.PositiveLocalizationValidation:
					_importedLocalizations++;
					return;
				case DataTypes.Enums.TREE_VALIDATION_TYPES.WithChangesDeviceValidation:
					_withChangesImportedDevices++;
					return;
				case DataTypes.Enums.TREE_VALIDATION_TYPES.WithChangesLocalizationValidation:
					_withChangesImportedLocalizations++;
					return;
			}
		}

		/// <summary>
		/// Writes a node's TreeDetails according to its type. Client writes legal_form and then
		/// goes on to the shared steps; Localization and Device go straight to them; any other type
		/// returns with nothing written. The shared steps are measurement_cycle, then the address
		/// and contact fields from folder_details when that row exists, the counter update and the
		/// contact person. Device info is then loaded for all three types.
		/// </summary>
		private void ImportTreeDetails(DataRow folderDataRow, DataRow folderDetailsDataRow, SQLiteCommand meterCommand, SQLiteCommand patAnalizeCommand, string procedure, int patTreeId, TREE_TYPES type, DataTypes.Enums.TREE_VALIDATION_TYPES validationResult)
		{
			bool importedWithChanges = false;
			string value;
			DataTypes.Enums.TREE_VALIDATION_TYPES definition;
			switch (type)
			{
				case TREE_TYPES.Client:
					{
						importedWithChanges = false;
						value = Convert.ToString(folderDataRow["legal_form"]);
						// legal_form is checked through the Localization branch with localization
						// type Default. That matches no case there, so
						// PositiveLocalizationValidation comes back and legal_form is written for
						// every client.
						definition = ExamineTreeValidations(TREE_TYPES.Localization, value, TREE_DETAILS_LOCALIZATION_TYPES.Default, TREE_DETAILS_DEVICE_TYPES.TestInterval, TREE_DETAILS_CLIENT_TYPES.LegalForm);
						if (definition is DataTypes.Enums.TREE_VALIDATION_TYPES.PositiveLocalizationValidation || definition is DataTypes.Enums.TREE_VALIDATION_TYPES.PositiveClientValidation)
						{
							AddTreeDetailsToPatAnalyzeDatabase(patAnalizeCommand, value, TREE_DETAILS_CLIENT_TYPES.LegalForm.ToString(), patTreeId);
						}
						else
						{
							importedWithChanges = true;
						}
						break;
					}
				case TREE_TYPES.Localization:
				case TREE_TYPES.Device:
					break;
				default:
					return;
			}
			// Resets the flag, so only the checks below decide the counters.
			importedWithChanges = false;
			value = Convert.ToString(folderDataRow["measurement_cycle"]);
			// measurement_cycle is checked under the node's own type. For a Device a non-numeric
			// value, or one ExamineInterval flags, gives WithChangesDeviceValidation. For a
			// Localization the TestInterval type matches no case and is accepted. For a Client the
			// client branch returns PositiveClientValidation, which this condition does not
			// accept, so nothing is written and the flag is set.
			definition = ExamineTreeValidations(type, value, TREE_DETAILS_LOCALIZATION_TYPES.TestInterval, TREE_DETAILS_DEVICE_TYPES.TestInterval, TREE_DETAILS_CLIENT_TYPES.LegalForm);
			if (definition is DataTypes.Enums.TREE_VALIDATION_TYPES.PositiveLocalizationValidation || definition is DataTypes.Enums.TREE_VALIDATION_TYPES.PositiveDeviceValidation)
			{
				AddTreeDetailsToPatAnalyzeDatabase(patAnalizeCommand, value, TREE_DETAILS_LOCALIZATION_TYPES.TestInterval, patTreeId);
			}
			else
			{
				importedWithChanges = true;
			}
			if (folderDetailsDataRow != null)
			{
				// Every folder_details field is checked through the Localization branch whatever
				// the node type. Empty values count as positive and are written as empty strings.
				// A value whose length the matching validator flags is left out and sets the flag.
				// Country and VAT id match no case there, so they are always written.
				value = Convert.ToString(folderDetailsDataRow["address"]);
				definition = ExamineTreeValidations(TREE_TYPES.Localization, value, TREE_DETAILS_LOCALIZATION_TYPES.Address, TREE_DETAILS_DEVICE_TYPES.TestInterval, TREE_DETAILS_CLIENT_TYPES.LegalForm);
				if (definition is DataTypes.Enums.TREE_VALIDATION_TYPES.PositiveLocalizationValidation || definition is DataTypes.Enums.TREE_VALIDATION_TYPES.PositiveClientValidation)
				{
					AddTreeDetailsToPatAnalyzeDatabase(patAnalizeCommand, value, TREE_DETAILS_LOCALIZATION_TYPES.Address, patTreeId);
				}
				else
				{
					importedWithChanges = true;
				}
				value = Convert.ToString(folderDetailsDataRow["post_code"]);
				definition = ExamineTreeValidations(TREE_TYPES.Localization, value, TREE_DETAILS_LOCALIZATION_TYPES.ZipCode, TREE_DETAILS_DEVICE_TYPES.TestInterval, TREE_DETAILS_CLIENT_TYPES.LegalForm);
				if (definition is DataTypes.Enums.TREE_VALIDATION_TYPES.PositiveLocalizationValidation || definition is DataTypes.Enums.TREE_VALIDATION_TYPES.PositiveClientValidation)
				{
					AddTreeDetailsToPatAnalyzeDatabase(patAnalizeCommand, value, TREE_DETAILS_LOCALIZATION_TYPES.ZipCode, patTreeId);
				}
				else
				{
					importedWithChanges = true;
				}
				value = Convert.ToString(folderDetailsDataRow["city"]);
				definition = ExamineTreeValidations(TREE_TYPES.Localization, value, TREE_DETAILS_LOCALIZATION_TYPES.City, TREE_DETAILS_DEVICE_TYPES.TestInterval, TREE_DETAILS_CLIENT_TYPES.LegalForm);
				if (definition is DataTypes.Enums.TREE_VALIDATION_TYPES.PositiveLocalizationValidation || definition is DataTypes.Enums.TREE_VALIDATION_TYPES.PositiveClientValidation)
				{
					AddTreeDetailsToPatAnalyzeDatabase(patAnalizeCommand, value, TREE_DETAILS_LOCALIZATION_TYPES.City, patTreeId);
				}
				else
				{
					importedWithChanges = true;
				}
				value = Convert.ToString(folderDetailsDataRow["telephone"]);
				definition = ExamineTreeValidations(TREE_TYPES.Localization, value, TREE_DETAILS_LOCALIZATION_TYPES.PhoneNumber, TREE_DETAILS_DEVICE_TYPES.TestInterval, TREE_DETAILS_CLIENT_TYPES.LegalForm);
				if (definition is DataTypes.Enums.TREE_VALIDATION_TYPES.PositiveLocalizationValidation || definition is DataTypes.Enums.TREE_VALIDATION_TYPES.PositiveClientValidation)
				{
					AddTreeDetailsToPatAnalyzeDatabase(patAnalizeCommand, value, TREE_DETAILS_LOCALIZATION_TYPES.PhoneNumber, patTreeId);
				}
				else
				{
					importedWithChanges = true;
				}
				value = Convert.ToString(folderDetailsDataRow["email"]);
				definition = ExamineTreeValidations(TREE_TYPES.Localization, value, TREE_DETAILS_LOCALIZATION_TYPES.Email, TREE_DETAILS_DEVICE_TYPES.TestInterval, TREE_DETAILS_CLIENT_TYPES.LegalForm);
				if (definition is DataTypes.Enums.TREE_VALIDATION_TYPES.PositiveLocalizationValidation || definition is DataTypes.Enums.TREE_VALIDATION_TYPES.PositiveClientValidation)
				{
					AddTreeDetailsToPatAnalyzeDatabase(patAnalizeCommand, value, TREE_DETAILS_LOCALIZATION_TYPES.Email, patTreeId);
				}
				else
				{
					importedWithChanges = true;
				}
				value = Convert.ToString(folderDetailsDataRow["country"]);
				definition = ExamineTreeValidations(TREE_TYPES.Localization, value, TREE_DETAILS_LOCALIZATION_TYPES.Country, TREE_DETAILS_DEVICE_TYPES.TestInterval, TREE_DETAILS_CLIENT_TYPES.LegalForm);
				if (definition is DataTypes.Enums.TREE_VALIDATION_TYPES.PositiveLocalizationValidation || definition is DataTypes.Enums.TREE_VALIDATION_TYPES.PositiveClientValidation)
				{
					AddTreeDetailsToPatAnalyzeDatabase(patAnalizeCommand, value, TREE_DETAILS_LOCALIZATION_TYPES.Country, patTreeId);
				}
				else
				{
					importedWithChanges = true;
				}
				value = Convert.ToString(folderDetailsDataRow["vat_id"]);
				definition = ExamineTreeValidations(TREE_TYPES.Localization, value, TREE_DETAILS_LOCALIZATION_TYPES.IdVAT, TREE_DETAILS_DEVICE_TYPES.TestInterval, TREE_DETAILS_CLIENT_TYPES.LegalForm);
				if (definition is DataTypes.Enums.TREE_VALIDATION_TYPES.PositiveLocalizationValidation || definition is DataTypes.Enums.TREE_VALIDATION_TYPES.PositiveClientValidation)
				{
					AddTreeDetailsToPatAnalyzeDatabase(patAnalizeCommand, value, TREE_DETAILS_LOCALIZATION_TYPES.IdVAT, patTreeId);
				}
				else
				{
					importedWithChanges = true;
				}
				// Only Localization nodes are counted here: as positive when no field was flagged
				// and the incoming result is not WithChangesLocalizationValidation, otherwise as
				// with changes. A flagged Device is not counted here; validationResult is changed
				// instead so TryLoadDeviceInfo counts it as with changes. Nodes without a
				// folder_details row skip this step.
				if (!importedWithChanges && validationResult != DataTypes.Enums.TREE_VALIDATION_TYPES.WithChangesLocalizationValidation)
				{
					switch (type)
					{
						case TREE_TYPES.Localization:
							IncrementImportedDeviceAndObjectsCounter(DataTypes.Enums.TREE_VALIDATION_TYPES.PositiveLocalizationValidation);
							break;
						case TREE_TYPES.Device:
							break;
					}
				}
				else
				{
					switch (type)
					{
						case TREE_TYPES.Localization:
							IncrementImportedDeviceAndObjectsCounter(DataTypes.Enums.TREE_VALIDATION_TYPES.WithChangesLocalizationValidation);
							break;
						case TREE_TYPES.Device:
							validationResult = DataTypes.Enums.TREE_VALIDATION_TYPES.WithChangesDeviceValidation;
							break;
					}
				}
				// A non-empty full_name is matched exactly against existing persons with Status 0
				// and Type 4; if none matches, such a person is added. The person's id, not the
				// name, is stored as the ContactPerson detail.
				int contactPersonId = 0;
				string contactPersonName = Convert.ToString(folderDetailsDataRow["full_name"]);
				if (!string.IsNullOrEmpty(contactPersonName))
				{
					Person person = DatabaseConnection.DbSettings.SettingsControllerManager.PersonControllers.GetAllPersons().FirstOrDefault((Person x) => x.Status == 0 && x.Type == 4 && x.Name == contactPersonName);
					if (person != null)
					{
						contactPersonId = person.Id;
					}
					else
					{
						Person person2 = new Person
						{
							Name = contactPersonName,
							Status = 0,
							Type = 4
						};
						contactPersonId = DatabaseConnection.DbSettings.SettingsControllerManager.PersonControllers.AddPerson(person2);
					}
					AddTreeDetailsToPatAnalyzeDatabase(patAnalizeCommand, Convert.ToString(contactPersonId), TREE_DETAILS_LOCALIZATION_TYPES.ContactPerson, patTreeId);
				}
			}
			// Runs for Client, Localization and Device nodes alike. It passes on validationResult,
			// which may have been raised for a Device above.
			TryLoadDeviceInfo(folderDataRow, meterCommand, patAnalizeCommand, procedure, patTreeId, validationResult, type);
		}

		/// <summary>
		/// Writes device-level details for a node: known folder_attributes keys, the next test
		/// date, the description and the linked procedures. Each value is written only when the
		/// Device branch of ExamineTreeValidations returns PositiveDeviceValidation; otherwise
		/// importedWithChanges is set. Counters change only when the node is a Device.
		/// </summary>
		private void TryLoadDeviceInfo(DataRow meterDataRow, SQLiteCommand meterCommand, SQLiteCommand patAnalizeCommand, string procedureObj, int patTreeId, DataTypes.Enums.TREE_VALIDATION_TYPES validationResult, TREE_TYPES type)
		{
			bool importedWithChanges = false;
			DataTable folder_attributes = new DataTable();
			meterCommand.Parameters.Clear();
			meterCommand.CommandText = "SELECT * FROM folder_attributes WHERE tree_object_id = @param1";
			meterCommand.Parameters.AddWithValue("@param1", meterDataRow["tree_object_id"].ToString());
			meterCommand.CommandType = CommandType.Text;
			using (SQLiteDataAdapter dataReader = new SQLiteDataAdapter(meterCommand))
			{
				dataReader.Fill(folder_attributes);
			}
			// Each attribute row whose key is one of the eight names below is mapped to its device
			// detail type. Any other key is skipped by the default continue.
			for (int i = 0; i < folder_attributes.Rows.Count; i++)
			{
				TREE_DETAILS_DEVICE_TYPES deviceDetailsType = TREE_DETAILS_DEVICE_TYPES.TestInterval;
				switch (folder_attributes.Rows[i]["attribute_key"].ToString())
				{
					case "securityClass":
						deviceDetailsType = TREE_DETAILS_DEVICE_TYPES.DeviceClass;
						break;
					case "nominalCurrent":
						deviceDetailsType = TREE_DETAILS_DEVICE_TYPES.NominalI;
						break;
					case "nominalPower":
						deviceDetailsType = TREE_DETAILS_DEVICE_TYPES.NominalP;
						break;
					case "nominalVoltage":
						deviceDetailsType = TREE_DETAILS_DEVICE_TYPES.NominalV;
						break;
					case "producer":
						deviceDetailsType = TREE_DETAILS_DEVICE_TYPES.Manufacturer;
						break;
					case "serialNumber":
						deviceDetailsType = TREE_DETAILS_DEVICE_TYPES.SerialNumber;
						break;
					case "yearOfProduction":
						deviceDetailsType = TREE_DETAILS_DEVICE_TYPES.MadeYear;
						break;
					case "model":
						deviceDetailsType = TREE_DETAILS_DEVICE_TYPES.Model;
						break;
					default:
						continue;
				}
				string attributeValue = Convert.ToString(folder_attributes.Rows[i]["details"]);
				// In the Device branch an empty value counts as positive, so an empty attribute is
				// still written as an empty detail.
				if (ExamineTreeValidations(TREE_TYPES.Device, attributeValue, TREE_DETAILS_LOCALIZATION_TYPES.TestInterval, deviceDetailsType) == DataTypes.Enums.TREE_VALIDATION_TYPES.PositiveDeviceValidation)
				{
					AddTreeDetailsToPatAnalyzeDatabase(patAnalizeCommand, attributeValue, deviceDetailsType.ToString(), patTreeId);
				}
				else
				{
					importedWithChanges = true;
				}
			}
			// next_test_date is written twice, as Date and as DateOfNextTest, but only when it is
			// non-empty and does not start with the fixed prefix checked here. An empty or
			// prefixed value is dropped and marks the device as imported with changes.
			string nextTestDate = Convert.ToString(meterDataRow["next_test_date"]);
			if (ExamineTreeValidations(TREE_TYPES.Device, nextTestDate, TREE_DETAILS_LOCALIZATION_TYPES.TestInterval, TREE_DETAILS_DEVICE_TYPES.Date) == DataTypes.Enums.TREE_VALIDATION_TYPES.PositiveDeviceValidation)
			{
				if (!string.IsNullOrEmpty(nextTestDate) && !nextTestDate.StartsWith("01.01.1970"))
				{
					AddTreeDetailsToPatAnalyzeDatabase(patAnalizeCommand, nextTestDate, TREE_DETAILS_DEVICE_TYPES.Date.ToString(), patTreeId);
					AddTreeDetailsToPatAnalyzeDatabase(patAnalizeCommand, nextTestDate, TREE_DETAILS_DEVICE_TYPES.DateOfNextTest.ToString(), patTreeId);
				}
				else
				{
					importedWithChanges = true;
				}
			}
			else
			{
				importedWithChanges = true;
			}
			// Description matches no case in the Device branch, so it is always written.
			string description = Convert.ToString(meterDataRow["description"]);
			if (ExamineTreeValidations(TREE_TYPES.Device, description, TREE_DETAILS_LOCALIZATION_TYPES.TestInterval, TREE_DETAILS_DEVICE_TYPES.Description) == DataTypes.Enums.TREE_VALIDATION_TYPES.PositiveDeviceValidation)
			{
				AddTreeDetailsToPatAnalyzeDatabase(patAnalizeCommand, description, TREE_DETAILS_DEVICE_TYPES.Description.ToString(), patTreeId);
			}
			else
			{
				importedWithChanges = true;
			}
			// Procedure data is skipped entirely when empty or the empty JSON array "[]". A value
			// of "---" or one wrapped in "[{" and "}]" passes without ExamineAutoTestMethod;
			// anything else is decided by that method.
			if (!string.IsNullOrEmpty(procedureObj) && procedureObj != "[]")
			{
				if (ExamineTreeValidations(TREE_TYPES.Device, procedureObj, TREE_DETAILS_LOCALIZATION_TYPES.TestInterval, TREE_DETAILS_DEVICE_TYPES.AutoTestMethod) == DataTypes.Enums.TREE_VALIDATION_TYPES.PositiveDeviceValidation)
				{
					AddTreeDetailsToPatAnalyzeDatabase(patAnalizeCommand, procedureObj, TREE_DETAILS_DEVICE_TYPES.AutoTestMethod.ToString(), patTreeId);
				}
				else
				{
					importedWithChanges = true;
				}
			}
			// Client and Localization nodes get their device details but no counter change here.
			if (type != TREE_TYPES.Device)
			{
				return;
			}
			// A device counts as with changes when any field here was flagged, or when
			// ImportTreeDetails passed WithChangesDeviceValidation for a flagged address or
			// contact field.
			if (importedWithChanges || validationResult == DataTypes.Enums.TREE_VALIDATION_TYPES.WithChangesDeviceValidation)
			{
				IncrementImportedDeviceAndObjectsCounter(DataTypes.Enums.TREE_VALIDATION_TYPES.WithChangesDeviceValidation);
				return;
			}
			IncrementImportedDeviceAndObjectsCounter(DataTypes.Enums.TREE_VALIDATION_TYPES.PositiveDeviceValidation);
		}

		/// <summary>
		/// Upserts one TreeDetails pair keyed by TreeId and Key. The subquery finds the Id of an
		/// existing pair, so INSERT OR REPLACE overwrites it under the same Id. For a new pair it
		/// yields null and the table assigns the Id. The "---" placeholder is stored as an empty
		/// string.
		/// </summary>
		private void AddTreeDetailsToPatAnalyzeDatabase(SQLiteCommand patAnalizeCommand, string value, string type, int TreeId)
		{
			if (value.Equals("---"))
			{
				value = string.Empty;
			}
			patAnalizeCommand.CommandType = CommandType.Text;
			patAnalizeCommand.CommandText = "INSERT OR REPLACE INTO TreeDetails (Id,TreeId,Key,Value) Values ( (Select Id From TreeDetails Where Key = @param2 And TreeId = @param1) , @param1,@param2,@param3);";
			patAnalizeCommand.Parameters.AddWithValue("@param1", TreeId);
			patAnalizeCommand.Parameters.AddWithValue("@param2", type);
			patAnalizeCommand.Parameters.AddWithValue("@param3", value);
			patAnalizeCommand.ExecuteNonQuery();
		}

		/// <summary>
		/// Same upsert with the key given as the enum's name. This overload stores the value as
		/// given, with no "---" replacement.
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

		/// <summary>
		/// Classifies one value for a node type. A value that passes, or that has no check for its
		/// field type, gets the branch's positive result. A value its validator flags gets the
		/// branch's WithChanges result. Client and Localization check Address, City, ZipCode,
		/// PhoneNumber and Email by length. Device checks its fields by length, by content, or as a
		/// number.
		/// </summary>
		private DataTypes.Enums.TREE_VALIDATION_TYPES ExamineTreeValidations(TREE_TYPES treeType, string value, TREE_DETAILS_LOCALIZATION_TYPES localizationType, TREE_DETAILS_DEVICE_TYPES deviceType, TREE_DETAILS_CLIENT_TYPES clientType = TREE_DETAILS_CLIENT_TYPES.LegalForm)
		{
			switch (treeType)
			{
				case TREE_TYPES.Client:
					{
						DataTypes.Enums.TREE_VALIDATION_TYPES wrongValue = DataTypes.Enums.TREE_VALIDATION_TYPES.PositiveLocalizationValidation;
						// An empty client value returns PositiveLocalizationValidation, not
						// PositiveClientValidation, because the variable is set to the
						// localization result.
						if (value.Equals(string.Empty) || value.Equals(null))
						{
							return wrongValue;
						}
						switch (clientType)
						{
							case TREE_DETAILS_CLIENT_TYPES.Address:
								if (clientFieldValidation.ExamineAddress(value.Length))
								{
									return DataTypes.Enums.TREE_VALIDATION_TYPES.WithChangesClientValidation;
								}
								break;
							case TREE_DETAILS_CLIENT_TYPES.City:
								if (clientFieldValidation.ExamineCity(value.Length))
								{
									return DataTypes.Enums.TREE_VALIDATION_TYPES.WithChangesClientValidation;
								}
								break;
							case TREE_DETAILS_CLIENT_TYPES.ZipCode:
								if (clientFieldValidation.ExamineZipCode(value.Length))
								{
									return DataTypes.Enums.TREE_VALIDATION_TYPES.WithChangesClientValidation;
								}
								break;
							case TREE_DETAILS_CLIENT_TYPES.PhoneNumber:
								if (clientFieldValidation.ExaminePhoneNumber(value.Length))
								{
									return DataTypes.Enums.TREE_VALIDATION_TYPES.WithChangesClientValidation;
								}
								break;
							case TREE_DETAILS_CLIENT_TYPES.Email:
								if (clientFieldValidation.ExamineEmail(value.Length))
								{
									return DataTypes.Enums.TREE_VALIDATION_TYPES.WithChangesClientValidation;
								}
								break;
						}
						return DataTypes.Enums.TREE_VALIDATION_TYPES.PositiveClientValidation;
					}
				case TREE_TYPES.Device:
					{
						DataTypes.Enums.TREE_VALIDATION_TYPES wrongValue = DataTypes.Enums.TREE_VALIDATION_TYPES.PositiveDeviceValidation;
						if (string.IsNullOrEmpty(value))
						{
							return wrongValue;
						}
						switch (deviceType)
						{
							case TREE_DETAILS_DEVICE_TYPES.Manufacturer:
								if (deviceFieldValidation.ExamineManufacturer(value.Length))
								{
									return DataTypes.Enums.TREE_VALIDATION_TYPES.WithChangesDeviceValidation;
								}
								break;
							case TREE_DETAILS_DEVICE_TYPES.AutoTestMethod:
								// "---" and a JSON array wrapped in "[{" and "}]" are accepted
								// before ExamineAutoTestMethod is asked.
								if (value.Equals("---"))
								{
									return wrongValue;
								}
								if (value.StartsWith("[{") && value.EndsWith("}]"))
								{
									return wrongValue;
								}
								if (deviceFieldValidation.ExamineAutoTestMethod(value))
								{
									return DataTypes.Enums.TREE_VALIDATION_TYPES.WithChangesDeviceValidation;
								}
								break;
							case TREE_DETAILS_DEVICE_TYPES.TestInterval:
								// The regex test comes first and || stops there, so int.Parse only
								// sees text that matched RegexUtil.regexNumbers. Example: "abc"
								// returns WithChangesDeviceValidation without parsing.
								if (!RegexUtil.regexNumbers.IsMatch(value) || deviceFieldValidation.ExamineInterval(int.Parse(value)))
								{
									return DataTypes.Enums.TREE_VALIDATION_TYPES.WithChangesDeviceValidation;
								}
								break;
							case TREE_DETAILS_DEVICE_TYPES.Model:
								if (deviceFieldValidation.ExamineModel(value.Length))
								{
									return DataTypes.Enums.TREE_VALIDATION_TYPES.WithChangesDeviceValidation;
								}
								break;
							case TREE_DETAILS_DEVICE_TYPES.SerialNumber:
								if (deviceFieldValidation.ExamineSerialNumber(value.Length))
								{
									return DataTypes.Enums.TREE_VALIDATION_TYPES.WithChangesDeviceValidation;
								}
								break;
							case TREE_DETAILS_DEVICE_TYPES.MadeYear:
								// Same order as TestInterval: a non-matching year is flagged
								// before int.Parse, and a matching one is decided by
								// ExamineMadeYear.
								if (!RegexUtil.regexNumbers.IsMatch(value) || deviceFieldValidation.ExamineMadeYear(int.Parse(value)))
								{
									return DataTypes.Enums.TREE_VALIDATION_TYPES.WithChangesDeviceValidation;
								}
								break;
							case TREE_DETAILS_DEVICE_TYPES.DeviceClass:
								if (deviceFieldValidation.ExamineDeviceClass(value))
								{
									return DataTypes.Enums.TREE_VALIDATION_TYPES.WithChangesDeviceValidation;
								}
								break;
							case TREE_DETAILS_DEVICE_TYPES.NominalI:
								if (deviceFieldValidation.ExamineNominalI(value.Length))
								{
									return DataTypes.Enums.TREE_VALIDATION_TYPES.WithChangesDeviceValidation;
								}
								break;
							case TREE_DETAILS_DEVICE_TYPES.NominalV:
								if (deviceFieldValidation.ExamineNominalV(value.Length))
								{
									return DataTypes.Enums.TREE_VALIDATION_TYPES.WithChangesDeviceValidation;
								}
								break;
							case TREE_DETAILS_DEVICE_TYPES.NominalP:
								if (deviceFieldValidation.ExamineNominalP(value.Length))
								{
									return DataTypes.Enums.TREE_VALIDATION_TYPES.WithChangesDeviceValidation;
								}
								break;
						}
						return wrongValue;
					}
				case TREE_TYPES.Localization:
					{
						DataTypes.Enums.TREE_VALIDATION_TYPES wrongValue = DataTypes.Enums.TREE_VALIDATION_TYPES.PositiveLocalizationValidation;
						if (value.Equals(string.Empty) || value.Equals(null))
						{
							return wrongValue;
						}
						switch (localizationType)
						{
							case TREE_DETAILS_LOCALIZATION_TYPES.Address:
								if (localizationFieldValidation.ExamineAddress(value.Length))
								{
									return DataTypes.Enums.TREE_VALIDATION_TYPES.WithChangesLocalizationValidation;
								}
								break;
							case TREE_DETAILS_LOCALIZATION_TYPES.City:
								if (localizationFieldValidation.ExamineCity(value.Length))
								{
									return DataTypes.Enums.TREE_VALIDATION_TYPES.WithChangesLocalizationValidation;
								}
								break;
							case TREE_DETAILS_LOCALIZATION_TYPES.ZipCode:
								if (localizationFieldValidation.ExamineZipCode(value.Length))
								{
									return DataTypes.Enums.TREE_VALIDATION_TYPES.WithChangesLocalizationValidation;
								}
								break;
							case TREE_DETAILS_LOCALIZATION_TYPES.PhoneNumber:
								if (localizationFieldValidation.ExaminePhoneNumber(value.Length))
								{
									return DataTypes.Enums.TREE_VALIDATION_TYPES.WithChangesLocalizationValidation;
								}
								break;
							case TREE_DETAILS_LOCALIZATION_TYPES.Email:
								if (localizationFieldValidation.ExamineEmail(value.Length))
								{
									return DataTypes.Enums.TREE_VALIDATION_TYPES.WithChangesLocalizationValidation;
								}
								break;
						}

						return wrongValue;
					}
				default:
					// Any tree type other than the three handled is treated as a positive client
					// result.
					return DataTypes.Enums.TREE_VALIDATION_TYPES.PositiveClientValidation;
			}
		}

		/// <summary>
		/// Checks sqlite_master on the source connection for a table with the given name and
		/// returns true when at least one row comes back. The command is disposed on both paths.
		/// </summary>
		protected bool CheckIfTableExists(string tableName)
		{
			SQLiteCommand command = new SQLiteCommand("SELECT name FROM sqlite_master WHERE type='table' AND name=@param1;", _sqliteConnectionToMeterClient);
			command.Parameters.AddWithValue("@param1", tableName);
			SQLiteDataReader result = command.ExecuteReader();
			while (result.Read())
			{
				command.Dispose();
				return true;
			}
			command.Dispose();
			return false;
		}

		/// <summary>
		/// Copies a node's tests from the source file. Children of type 3 joined with tests are
		/// read oldest first. A test is skipped when its date does not parse, the target already
		/// has a test with that date, it has no results, or its meter name is neither "PAT-96" nor
		/// "PAT-95". A kept test gets its meter and inspector looked up or added, a Test row, a
		/// cycle calculation and its values. Returns false when the tests table is missing or the
		/// node has no tests, otherwise true.
		/// </summary>
		private bool ImportTest(SQLiteCommand meterCommand, SQLiteCommand patAnalyzeCommand, string meterTreeId, int patTreeId)
		{
			if (!CheckIfTableExists("tests"))
			{
				return false;
			}
			DateTime merTestDate = default(DateTime);
			int testId = 0;
			meterCommand.Parameters.Clear();
			meterCommand.CommandText = "SELECT tree_objects.local_created_by, tests.* FROM tree_objects INNER JOIN tests ON tree_objects.tree_object_id = tests.tree_object_id WHERE tree_objects.parent_id = @param1 AND tree_objects.type = 3 ORDER By date";
			meterCommand.Parameters.AddWithValue("@param1", meterTreeId);
			meterCommand.CommandType = CommandType.Text;
			DataTable tests = new DataTable();
			using (SQLiteDataAdapter dataReader = new SQLiteDataAdapter(meterCommand))
			{
				dataReader.FillError += DataReader_FillError;
				dataReader.Fill(tests);
			}
			if (tests.Rows.Count == 0)
			{
				return false;
			}
			for (int t = 0; t < tests.Rows.Count; t++)
			{
				// Tests whose date text DateTime.TryParse rejects are skipped and not reported.
				if (!DateTime.TryParse(tests.Rows[t]["date"].ToString(), out merTestDate))
				{
					continue;
				}
				CalculateCycle calculateCycle = new CalculateCycle();
				patAnalyzeCommand.CommandType = CommandType.Text;
				// The node's target tests are read again for every source test. A second source
				// test with the same date as one just inserted is therefore found and skipped.
				patAnalyzeCommand.CommandText = "SELECT * FROM Test WHERE TreeId = '" + patTreeId + "' ";
				DataTable existingTests = new DataTable();
				using (SQLiteDataReader reader = patAnalyzeCommand.ExecuteReader())
				{
					existingTests.Load(reader);
				}
				bool createNewTest = true;
				// Becomes the latest of this test's date and the dates of the target tests already
				// on the node, and is handed to BeginCalculateCycle. Example: importing a test
				// dated D1 onto a node that already has a later D2 passes D2.
				DateTime lastMeasureDate = merTestDate;
				for (int i = 0; i < existingTests.Rows.Count; i++)
				{
					DateTime patTestDate = default(DateTime);
					if (DateTime.TryParse(Convert.ToString(existingTests.Rows[i]["TestDate"]), out patTestDate))
					{
						if (lastMeasureDate < patTestDate)
						{
							lastMeasureDate = patTestDate;
						}
						if (DateTime.Compare(patTestDate, merTestDate) == 0)
						{
							createNewTest = false;
							break;
						}
					}
				}
				if (!createNewTest)
				{
					continue;
				}
				int meterId = 0;
				int inspectorId = 0;

				meterCommand.Parameters.Clear();
				// Newer source files group results through results_groups, so results are reached
				// by the group's test_id. Without that table results carry test_id directly. In
				// both cases the parameter is the test's tree_object_id.
				if (DatabaseController.TableExist("results_groups", meterCommand.Connection))
				{
					meterCommand.CommandText = "SELECT g.group_id, r.* FROM results r JOIN results_groups g ON r.group_id = g.group_id" + " WHERE g.test_id = @param1";
				}
				else
				{
					meterCommand.CommandText = "SELECT * FROM results WHERE test_id = @param1";
				}
				meterCommand.Parameters.AddWithValue("@param1", Convert.ToString(tests.Rows[t]["tree_object_id"]));
				meterCommand.CommandType = CommandType.Text;
				DataTable testDoneData = new DataTable();
				using (SQLiteDataAdapter dataReader2 = new SQLiteDataAdapter(meterCommand))
				{
					dataReader2.FillError += DataReader_FillError;
					dataReader2.Fill(testDoneData);
				}

				if (testDoneData.Rows.Count == 0)
				{
					continue;
				}
				// The meter is built from the first result row's device_serial_number alone; the
				// other rows are assumed to come from the same device.
				Meter metereConverted = MeterTools.Assembly(Convert.ToString(testDoneData.Rows[0]["device_serial_number"]));
				if (metereConverted.Name != "PAT-96" && metereConverted.Name != "PAT-95")
				{
					continue;
				}
				// The meter is looked up by serial number in the settings database and added only
				// when missing, so repeated imports share one meter row.
				Meter meterAddedOrGetted = DatabaseConnection.DbSettings.SettingsControllerManager.MeterControllers.GetMeterBySerialNo(metereConverted.SerialNo);
				if (meterAddedOrGetted == null)
				{
					meterId = DatabaseConnection.DbSettings.SettingsControllerManager.MeterControllers.AddMeter(metereConverted);
				}
				else
				{
					meterId = meterAddedOrGetted.Id;
				}
				string inspectorName = "";
				// local_created_by comes from the join and may be absent. The inspector name then
				// stays empty and is looked up and added under that empty name.
				if (tests.Columns.Contains("local_created_by"))
				{
					inspectorName = Convert.ToString(tests.Rows[t]["local_created_by"]);
				}
				Person inspectorPerson = DatabaseConnection.DbSettings.SettingsControllerManager.PersonControllers.GetPersonByNameAndType(inspectorName, DataTypes.Enums.PERSON_TYPES.Inspector);
				if (inspectorPerson == null)
				{
					Person person = new Person
					{
						Name = inspectorName,
						Status = 0,
						Type = 3
					};
					// A missing inspector is added with Status 0 and Type 3 and its new id is
					// used.
					inspectorId = DatabaseConnection.DbSettings.SettingsControllerManager.PersonControllers.AddPerson(person);
				}
				else
				{
					inspectorId = inspectorPerson.Id;
				}
				patAnalyzeCommand.CommandType = CommandType.Text;
				patAnalyzeCommand.CommandText = "INSERT INTO Test(TreeId,MeterId,InspectorId,Evaluation,Sequence,Description,TestDate) VALUES(@param1,@param2,@param3,@param4,@param5,@param6,@param7);SELECT CAST(last_insert_rowid() as int)";
				patAnalyzeCommand.Parameters.AddWithValue("@param1", patTreeId);
				patAnalyzeCommand.Parameters.AddWithValue("@param2", meterId);
				patAnalyzeCommand.Parameters.AddWithValue("@param3", inspectorId);
				// Example: overall_score "Bad" becomes -1, "good" becomes 1, and any other text
				// becomes 0.
				int evaluation = TranslateScore(tests.Rows[t]["overall_score"].ToString());
				patAnalyzeCommand.Parameters.AddWithValue("@param4", evaluation);
				patAnalyzeCommand.Parameters.AddWithValue("@param5", string.Empty);
				patAnalyzeCommand.Parameters.AddWithValue("@param6", null);
				patAnalyzeCommand.Parameters.AddWithValue("@param7", merTestDate);
				// The new Test id from last_insert_rowid is needed by the cycle calculation and by
				// every Value row below.
				testId = int.Parse(patAnalyzeCommand.ExecuteScalar().ToString());
				// The cycle is calculated from the new test before its values exist, using the
				// latest date worked out above.
				calculateCycle.BeginCalculateCycle(patAnalyzeCommand, testId, lastMeasureDate);
				// ImportValues handles its own failures by rolling back to its savepoint. Anything
				// that still escapes is logged here, and the Test row stays.
				try
				{
					ImportValues(meterCommand, patAnalyzeCommand, testDoneData, testId, merTestDate);
				}
				catch (Exception ex)
				{
					Logger.LogError(ex);
				}
			}
			return true;
		}

		/// <summary>
		/// Compares after ToLowerInvariant, so case does not matter. Example: "GOOD" gives 1, "bad"
		/// gives -1, and "omitted", "not applicable", "indefinable" or any unknown text give 0.
		/// </summary>
		private int TranslateScore(string score)
		{
			return score.ToLowerInvariant() switch
			{
				"good" => 1,
				"bad" => -1,
				"indefinable" => 0,
				"omitted" => 0,
				"not applicable" => 0,
				_ => 0,
			};
		}

		/// <summary>
		/// Inserts one Value row for the test with the given type and returns its new id through
		/// last_insert_rowid; ValueDetails rows hang off this id.
		/// </summary>
		private void ProduceSubTest(SQLiteCommand patAnalyzeCommand, int patTestId, int type, out int valueId)
		{
			patAnalyzeCommand.CommandType = CommandType.Text;
			patAnalyzeCommand.CommandText = "INSERT INTO Value(TestId,Type) VALUES(@param1,@param2);SELECT CAST(last_insert_rowid() as int)";
			patAnalyzeCommand.Parameters.AddWithValue("@param1", patTestId);
			patAnalyzeCommand.Parameters.AddWithValue("@param2", type);
			valueId = int.Parse(patAnalyzeCommand.ExecuteScalar().ToString());
		}

		/// <summary>
		/// Writes one Value row per result that has measures_json, each with its ValueDetails:
		/// verdict, date, option details for its measure type, measured values and maximum limits.
		/// Everything runs inside a savepoint nested in the client's transaction, so a failure
		/// removes all values of this test and keeps the Test row.
		/// </summary>
		private void ImportValues(SQLiteCommand meterCommand, SQLiteCommand patAnalyzeCommand, DataTable results, int patTestId, DateTime testDate)
		{
			using SQLiteCommand savepoint = _sqliteConnectionToPatAnalizeClient.CreateCommand();
			ExecuteNonQuery(savepoint, "SAVEPOINT import_values;");
			try
			{
				for (int i = 0; i < results.Rows.Count; i++)
				{
					// Results without measures JSON get no Value row at all.
					object measures_json = results.Rows[i]["measures_json"];
					if (measures_json == null || measures_json == DBNull.Value)
					{
						continue;
					}
					// The parser receives the parsed JSON and the result's id and returns the
					// measure key, the overall evaluation and a list of measures, each with a key
					// name, type and value.
					ResultExtract newValues = EsonelValuesParser.ParseeTelbetorJson(JObject.Parse(measures_json.ToString()), results.Rows[i]["id"].ToString());
					string newValuesMeasureKey = newValues.MeasureKey;
					VALUE_TYPES valueType = EnumTools.TryParseEnumEsonel<VALUE_TYPES>(newValuesMeasureKey);
					// Enum values from 0 to 27 are kept as the Value type and anything else
					// becomes -1. Example: a key parsed to 30, or a negative one, is stored as -1.
					int valueTypeValue = (((int)valueType > -1 && (int)valueType <= 27) ? ((int)valueType) : (-1));
					string testDateTelbetor = newValues.Measures.FirstOrDefault((MeasureValue x) => x.KeyName == "MeasureDate")?.Value;
					string testEvaluate = newValues.Evaluate;

					ProduceSubTest(patAnalyzeCommand, patTestId, valueTypeValue, out var ValueId);
					patAnalyzeCommand.CommandType = CommandType.Text;
					// This INSERT text is set once per result. Every later write for the same
					// result, including those made by HandleRisoOptions and HandleRpeOptions, only
					// swaps parameters and runs it again.
					patAnalyzeCommand.CommandText = "INSERT INTO ValueDetails(ValueId,Key,Value) VALUES(@param1,@param2,@param3)";
					patAnalyzeCommand.Parameters.AddWithValue("@param1", ValueId);
					patAnalyzeCommand.Parameters.AddWithValue("@param2", VALUE_DETAILS_TYPES.VAL_Verdict.ToString());
					patAnalyzeCommand.Parameters.AddWithValue("@param3", TranslateScore(testEvaluate));
					patAnalyzeCommand.ExecuteNonQuery();
					// The measure's own MeasureDate is used when it parses as a DateTimeOffset;
					// otherwise the test's date is stored as VAL_DateTime.
					if (testDateTelbetor != null && DateTimeOffset.TryParse(testDateTelbetor, out var testDateTelbetorDT))
					{
						patAnalyzeCommand.Parameters.Clear();
						patAnalyzeCommand.Parameters.AddWithValue("@param1", ValueId);
						patAnalyzeCommand.Parameters.AddWithValue("@param2", VALUE_DETAILS_TYPES.VAL_DateTime.ToString());
						patAnalyzeCommand.Parameters.AddWithValue("@param3", testDateTelbetorDT);
						patAnalyzeCommand.ExecuteNonQuery();
					}
					else
					{
						patAnalyzeCommand.Parameters.Clear();
						patAnalyzeCommand.Parameters.AddWithValue("@param1", ValueId);
						patAnalyzeCommand.Parameters.AddWithValue("@param2", VALUE_DETAILS_TYPES.VAL_DateTime.ToString());
						patAnalyzeCommand.Parameters.AddWithValue("@param3", testDate);
						patAnalyzeCommand.ExecuteNonQuery();
					}
					// Only the Rcd and Prcd cases change this fallback key. The value loop below
					// uses it for names it cannot map.
					VALUE_DETAILS_TYPES addedValueDetailType = VALUE_DETAILS_TYPES.Default;
					string visualValue2;
					MeasureValue[] measures;
					switch (newValuesMeasureKey)
					{
						case "WeldU":
							{
								// The weld option is split on '_' into two or three parts. A
								// second part "None" gives "first ---". Otherwise "VPeak" is cut
								// off its end and " V Peak" added, and a third part loses "VRMS"
								// and gains " V RMS". Example: "X_12VPeak_7VRMS" becomes "X 12 V
								// Peak 7 V RMS".
								visualValue2 = newValues.Measures.FirstOrDefault((MeasureValue x) => x.KeyName == "WeldUOptions")?.Value;
								if (visualValue2 == null)
								{
									break;
								}
								string[] weldBaseValues = visualValue2.Split(new char[1] { '_' });
								string optionWelValue = weldBaseValues[0];
								optionWelValue = ((!(weldBaseValues[1] == "None")) ? (optionWelValue + " " + weldBaseValues[1].Substring(0, weldBaseValues[1].Length - "VPeak".Length) + " V Peak") : (optionWelValue + " ---"));
								if (weldBaseValues.Length == 3)
								{
									optionWelValue = optionWelValue + " " + weldBaseValues[2].Substring(0, weldBaseValues[2].Length - "VRMS".Length) + " V RMS";
								}
								patAnalyzeCommand.Parameters.Clear();
								patAnalyzeCommand.Parameters.AddWithValue("@param1", ValueId);
								patAnalyzeCommand.Parameters.AddWithValue("@param2", VALUE_DETAILS_TYPES.VAL_UWELD_VOLTAGE_TYPE.ToString());
								patAnalyzeCommand.Parameters.AddWithValue("@param3", optionWelValue);
								patAnalyzeCommand.ExecuteNonQuery();
								break;
							}
						case "VisualTest":
							measures = newValues.Measures.Where((MeasureValue x) => x.Type == MeasureValue.MeaserValueType.TEXT).ToArray();
							for (int j = 0; j < measures.Length; j++)
							{
								MeasureValue valueInDatabase = measures[j];
								if (valueInDatabase.KeyName != "VisualTestCheckboxesJson")
								{
									continue;
								}
								List<EsonelJsonResultModel.VisualTestMeasure> measureList = JsonConvert.DeserializeObject<List<EsonelJsonResultModel.VisualTestMeasure>>(valueInDatabase.Value);
								string valueToDb = "";
								foreach (EsonelJsonResultModel.VisualTestMeasure item in measureList)
								{
									valueToDb += $"{item.Description}\u0001{TranslateScore(item.TestResult)}\u0002";
								}
								patAnalyzeCommand.Parameters.Clear();
								patAnalyzeCommand.Parameters.AddWithValue("@param1", ValueId);
								patAnalyzeCommand.Parameters.AddWithValue("@param2", VALUE_DETAILS_TYPES.VIS_Values.ToString());
								patAnalyzeCommand.Parameters.AddWithValue("@param3", valueToDb);
								patAnalyzeCommand.ExecuteNonQuery();
								patAnalyzeCommand.Parameters.Clear();
								patAnalyzeCommand.Parameters.AddWithValue("@param1", ValueId);
								patAnalyzeCommand.Parameters.AddWithValue("@param2", VALUE_DETAILS_TYPES.VIS_Image_Contains.ToString());
								patAnalyzeCommand.Parameters.AddWithValue("@param3", false);
								patAnalyzeCommand.ExecuteNonQuery();
								break;
							}
							// This continue applies to the outer result loop, so a visual test
							// skips the value and limit sections below.
							continue;
						case "IT":
						case "IP":
						case "IL":
						case "IPe":
						case "IDelta":
							// Leak-current options are stored raw under a key chosen by the
							// measure key. IDelta, the only one not named, falls to the last
							// branch.
							visualValue2 = newValues.Measures.FirstOrDefault((MeasureValue x) => x.KeyName == "ILeakTypeOptions")?.Value;
							if (visualValue2 == null)
							{
								break;
							}
							patAnalyzeCommand.Parameters.Clear();
							patAnalyzeCommand.Parameters.AddWithValue("@param1", ValueId);
							if (newValuesMeasureKey == "IPe")
							{
								patAnalyzeCommand.Parameters.AddWithValue("@param2", VALUE_DETAILS_TYPES.VAL_IPE_IPE_Method.ToString());
							}
							else if (newValuesMeasureKey == "IT")
							{
								patAnalyzeCommand.Parameters.AddWithValue("@param2", VALUE_DETAILS_TYPES.VAL_RCD_IECTest.ToString());
							}
							else if (newValuesMeasureKey == "IP")
							{
								patAnalyzeCommand.Parameters.AddWithValue("@param2", VALUE_DETAILS_TYPES.VAL_Ip_Ip_Method.ToString());
							}
							else if (newValuesMeasureKey == "IL")
							{
								patAnalyzeCommand.Parameters.AddWithValue("@param2", VALUE_DETAILS_TYPES.VAL_IL_IL_Method.ToString());
							}
							else
							{
								patAnalyzeCommand.Parameters.AddWithValue("@param2", VALUE_DETAILS_TYPES.VAL_Idelta_Idelta_Method.ToString());
							}
							patAnalyzeCommand.Parameters.AddWithValue("@param3", visualValue2);
							patAnalyzeCommand.ExecuteNonQuery();
							break;
						case "ISub":
							// The ISub option is stored raw under the same method key that IP
							// uses.
							visualValue2 = newValues.Measures.FirstOrDefault((MeasureValue x) => x.KeyName == "ISubOptions")?.Value;
							if (visualValue2 == null)
							{
								break;
							}
							patAnalyzeCommand.Parameters.Clear();
							patAnalyzeCommand.Parameters.AddWithValue("@param1", ValueId);
							patAnalyzeCommand.Parameters.AddWithValue("@param2", VALUE_DETAILS_TYPES.VAL_Ip_Ip_Method.ToString());
							patAnalyzeCommand.Parameters.AddWithValue("@param3", visualValue2);
							patAnalyzeCommand.ExecuteNonQuery();
							break;
						case "Riso":
						case "RisoWelderPeW":
						case "RisoWelderLNW":
							// Riso and both welder variants store only the translated test voltage
							// option.
							HandleRisoOptions(newValues, patAnalyzeCommand, ValueId);
							break;
						case "Rcd":
						case "Prcd":
							{
								// Together, the measure type and the waveform choose the key for
								// measured values that TranslateNameToDetailsType does not
								// recognise. Example: "tAMul2" with "SinPos" gives
								// VAL_RCD_taSinPositive2x, and any other wave gives the negative
								// variant. An unknown type is logged and leaves Default.
								string rcdMeasureTypeValue = newValues.Measures.FirstOrDefault((MeasureValue x) => x.KeyName == "RcdMeasureType")?.Value;
								string rcdMeasureWaveValue = newValues.Measures.FirstOrDefault((MeasureValue x) => x.KeyName == "RcdWaveOptions")?.Value;
								switch (rcdMeasureTypeValue)
								{
									case "Ia":
										addedValueDetailType = ((!(rcdMeasureWaveValue == "SinPos")) ? VALUE_DETAILS_TYPES.VAL_RCD_IaSinNegative : VALUE_DETAILS_TYPES.VAL_RCD_IaSinPositive);
										break;
									case "tAMul0_5":
										addedValueDetailType = ((rcdMeasureWaveValue == "SinPos") ? VALUE_DETAILS_TYPES.VAL_RCD_taSinPositive05x : VALUE_DETAILS_TYPES.VAL_RCD_taSinNegative05x);
										break;
									case "tAMul1":
										addedValueDetailType = ((rcdMeasureWaveValue == "SinPos") ? VALUE_DETAILS_TYPES.VAL_RCD_taSinPositive1x : VALUE_DETAILS_TYPES.VAL_RCD_taSinNegative1x);
										break;
									case "tAMul2":
										addedValueDetailType = ((rcdMeasureWaveValue == "SinPos") ? VALUE_DETAILS_TYPES.VAL_RCD_taSinPositive2x : VALUE_DETAILS_TYPES.VAL_RCD_taSinNegative2x);
										break;
									case "tAMul5":
										addedValueDetailType = ((rcdMeasureWaveValue == "SinPos") ? VALUE_DETAILS_TYPES.VAL_RCD_taSinPositive5x : VALUE_DETAILS_TYPES.VAL_RCD_taSinNegative5x);
										break;
									default:
										addedValueDetailType = VALUE_DETAILS_TYPES.Default;
										Logger.WriteError("Measure of type " + rcdMeasureTypeValue + " is not handled in current version", true);
										break;
								}
								// The Idn option and the breaker type option are stored as read,
								// without going through the translation tables.
								string visualValueIdn = newValues.Measures.FirstOrDefault((MeasureValue x) => x.KeyName == "RcdIdnOptions")?.Value;
								if (visualValueIdn != null)
								{
									patAnalyzeCommand.Parameters.Clear();
									patAnalyzeCommand.Parameters.AddWithValue("@param1", ValueId);
									patAnalyzeCommand.Parameters.AddWithValue("@param2", VALUE_DETAILS_TYPES.VAL_RCD_Idn.ToString());
									patAnalyzeCommand.Parameters.AddWithValue("@param3", visualValueIdn);
									patAnalyzeCommand.ExecuteNonQuery();
								}
								string visualValueRCD = newValues.Measures.FirstOrDefault((MeasureValue x) => x.KeyName == "RcdBreakerTypeOptions")?.Value;
								if (visualValueRCD != null)
								{
									patAnalyzeCommand.Parameters.Clear();
									patAnalyzeCommand.Parameters.AddWithValue("@param1", ValueId);
									patAnalyzeCommand.Parameters.AddWithValue("@param2", VALUE_DETAILS_TYPES.VAL_RCD_Metod.ToString());
									patAnalyzeCommand.Parameters.AddWithValue("@param3", visualValueRCD);
									patAnalyzeCommand.ExecuteNonQuery();
								}
								break;
							}
						case "Rpe":
							HandleRpeOptions(newValues, patAnalyzeCommand, ValueId);
							break;
						case "Iec":
							// An Iec measure stores both the Riso voltage option and the Rpe
							// current and cable options.
							HandleRisoOptions(newValues, patAnalyzeCommand, ValueId);
							HandleRpeOptions(newValues, patAnalyzeCommand, ValueId);
							break;
						case "Pelv":
						case "IClamps":
						case "FunctionalTest":
							// These measure types have no option details and go straight to their
							// values.
							break;
						default:
							// Unknown measure keys are printed to the console; their values are
							// still written below when their names map.
							Console.WriteLine(newValuesMeasureKey);
							break;
					}

					// UNIT and VALUE measures are stored under the key that
					// TranslateNameToDetailsType gives for their name and the measure key. An
					// unmapped name is skipped unless the RCD fallback is set, in which case every
					// unmapped name is stored under that one key.
					measures = newValues.Measures.Where((MeasureValue x) => x.Type == MeasureValue.MeaserValueType.UNIT || x.Type == MeasureValue.MeaserValueType.VALUE).ToArray();
					for (int k = 0; k < measures.Length; k++)
					{
						MeasureValue measureValue3 = measures[k];
						VALUE_DETAILS_TYPES valueDetail3 = VALUE_DETAILS_TYPES.Default;
						string name = measureValue3.KeyName;
						valueDetail3 = TranslateNameToDetailsType(name, newValuesMeasureKey);
						if (valueDetail3 == VALUE_DETAILS_TYPES.Default)
						{
							if (addedValueDetailType == VALUE_DETAILS_TYPES.Default)
							{
								continue;
							}
							valueDetail3 = addedValueDetailType;
						}
						patAnalyzeCommand.Parameters.Clear();
						patAnalyzeCommand.Parameters.AddWithValue("@param1", ValueId);
						patAnalyzeCommand.Parameters.AddWithValue("@param2", valueDetail3.ToString());
						patAnalyzeCommand.Parameters.AddWithValue("@param3", measureValue3.Value);
						patAnalyzeCommand.ExecuteNonQuery();
					}
					// A WeldU result stores its limit from WeldUPeakOptions through unValues. An
					// option missing from that table throws KeyNotFoundException, which rolls back
					// all values of the test. The continue skips the maximum-limit loop for WeldU.
					if (newValuesMeasureKey == "WeldU")
					{
						MeasureValue measureValue = newValues.Measures.FirstOrDefault((MeasureValue x) => x.KeyName == "WeldUPeakOptions");
						if (measureValue != null)
						{
							patAnalyzeCommand.Parameters.Clear();
							patAnalyzeCommand.Parameters.AddWithValue("@param1", ValueId);
							patAnalyzeCommand.Parameters.AddWithValue("@param2", VALUE_DETAILS_TYPES.VAL_UWELD_URms_Limit.ToString());
							patAnalyzeCommand.Parameters.AddWithValue("@param3", unValues[measureValue.Value]);
							patAnalyzeCommand.ExecuteNonQuery();
						}
						continue;
					}
					// MAX_VALUE measures are stored only when TranslateNameToMaxLimitType maps
					// their name to a limit key.
					measures = newValues.Measures.Where((MeasureValue x) => x.Type == MeasureValue.MeaserValueType.MAX_VALUE).ToArray();
					for (int k = 0; k < measures.Length; k++)
					{
						MeasureValue maxValueMeasure = measures[k];
						VALUE_DETAILS_TYPES maxValueDetailType = TranslateNameToMaxLimitType(maxValueMeasure.KeyName, newValuesMeasureKey);
						if (maxValueDetailType != VALUE_DETAILS_TYPES.Default)
						{
							patAnalyzeCommand.Parameters.Clear();
							patAnalyzeCommand.Parameters.AddWithValue("@param1", ValueId);
							patAnalyzeCommand.Parameters.AddWithValue("@param2", maxValueDetailType.ToString());
							patAnalyzeCommand.Parameters.AddWithValue("@param3", maxValueMeasure.Value);
							patAnalyzeCommand.ExecuteNonQuery();
						}
					}
				}
			}
			catch (Exception ex)
			{
				// Undoes every Value and ValueDetails row of this test, then releases the
				// savepoint so the outer transaction can carry on. The exception is logged and not
				// rethrown, so ImportTest goes on to the next test.
				ExecuteNonQuery(savepoint, "ROLLBACK TO import_values; RELEASE import_values;");
				Logger.WriteError(ex, "Brak wyliczenia w enumie, nowa kolumna w bazie", false);
				return;
			}
			// Releasing on success folds the values into the client transaction; the commit
			// happens in ImportTreeAndConfigTable.
			ExecuteNonQuery(savepoint, "RELEASE import_values;");
		}

		/// <summary>
		/// Stores the Riso test voltage option as readable text through unValues, keeping unknown
		/// codes as they are. Example: "Un500V" becomes "500 V". It relies on ImportValues having
		/// set the ValueDetails INSERT text.
		/// </summary>
		private void HandleRisoOptions(ResultExtract newValues, SQLiteCommand patAnalyzeCommand, int valueId)
		{
			string visualValue = newValues.Measures.FirstOrDefault((MeasureValue x) => x.KeyName == "RisoUnOptions")?.Value;
			if (visualValue != null)
			{
				patAnalyzeCommand.Parameters.Clear();
				patAnalyzeCommand.Parameters.AddWithValue("@param1", valueId);
				patAnalyzeCommand.Parameters.AddWithValue("@param2", VALUE_DETAILS_TYPES.VAL_RISO_Un.ToString());
				patAnalyzeCommand.Parameters.AddWithValue("@param3", UnValueGet(visualValue));
				patAnalyzeCommand.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Stores the Rpe current option through inValues and the cable option through
		/// testMethodValues. Example: "In10A" becomes "10 A" and "ProbeSocket" becomes "Probe -
		/// Socket". Unknown codes stay as read. Like the Riso helper, it reuses the INSERT text set
		/// by ImportValues.
		/// </summary>
		public void HandleRpeOptions(ResultExtract newValues, SQLiteCommand patAnalyzeCommand, int valueId)
		{
			string visualValueIn = newValues.Measures.FirstOrDefault((MeasureValue x) => x.KeyName == "RpeInOptions")?.Value;
			if (visualValueIn != null)
			{
				patAnalyzeCommand.Parameters.Clear();
				patAnalyzeCommand.Parameters.AddWithValue("@param1", valueId);
				patAnalyzeCommand.Parameters.AddWithValue("@param2", VALUE_DETAILS_TYPES.VAL_RPE_In.ToString());
				patAnalyzeCommand.Parameters.AddWithValue("@param3", InValueGet(visualValueIn));
				patAnalyzeCommand.ExecuteNonQuery();
			}
			string visualValueCable = newValues.Measures.FirstOrDefault((MeasureValue x) => x.KeyName == "RpeCableOptions")?.Value;
			if (visualValueCable != null)
			{
				patAnalyzeCommand.Parameters.Clear();
				patAnalyzeCommand.Parameters.AddWithValue("@param1", valueId);
				patAnalyzeCommand.Parameters.AddWithValue("@param2", VALUE_DETAILS_TYPES.VAL_RPE_TestMetod.ToString());
				patAnalyzeCommand.Parameters.AddWithValue("@param3", TestMethodGet(visualValueCable));
				patAnalyzeCommand.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Voltage option codes and their display text. HandleRisoOptions reads it through
		/// UnValueGet, which tolerates unknown codes. The WeldU limit indexes it directly, which
		/// throws on an unknown code.
		/// </summary>
		private static Dictionary<string, string> unValues = new Dictionary<string, string>
		{
			{ "Un100V", "100 V" },
			{ "Un250V", "250 V" },
			{ "Un500V", "500 V" },
			{ "Un1000V", "1000 V" },
			{ "U_113V", "113 V" },
			{ "U_None", "---" },
			{ "U_100V", "100 V" },
			{ "U_141V", "141 V" },
			{ "U_48V", "48 V" },
			{ "U_68V", "68 V" },
			{ "U_80V", "80 V" },
			{ "UL12_5V", "12 />5 V" },
			{ "UL25V", "25 V" },
			{ "UL50V", "50 V" }
		};

		/// <summary>
		/// Current option codes for the Rpe test. Example: "In200mA" becomes "200 mA".
		/// </summary>
		private static Dictionary<string, string> inValues = new Dictionary<string, string>
		{
			{ "In200mA", "200 mA" },
			{ "In10A", "10 A" },
			{ "In25A", "25 A" }
		};

		/// <summary>
		/// Idn option codes and their display text. Example: "Idn_30mA" becomes "30 mA".
		/// </summary>
		private static Dictionary<string, string> idnValues = new Dictionary<string, string>
		{
			{ "Idn_10mA", "10 mA" },
			{ "Idn_15mA", "15 mA" },
			{ "Idn_30mA", "30 mA" }
		};

		/// <summary>
		/// Method and cable option codes and their display text. The two clamp entries use
		/// localized resources and the rest are fixed text. Lookup is case-sensitive, which is why
		/// "Prcd" and "PRCD" each have an entry.
		/// </summary>
		private static Dictionary<string, string> testMethodValues = new Dictionary<string, string>
		{
			{ "ProbeSocket", "Probe - Socket" },
			{ "ProbeProbe", "Probe - Probe" },
			{ "Prcd", "PRCD" },
			{ "PRCD", "PRCD" },
			{ "Iec", "Iec" },
			{ "ISubLnPe", "LnPe" },
			{ "Normal", "Normal" },
			{ "Clamps", Resource.Clamps },
			{ "ISubProbe", "Probe" },
			{ "Adapter", "Adapter" },
			{ "ClampsVoltT1", Resource.ClampsVoltT1 },
			{ "ShortTime", "Short" },
			{ "GeneralTime", "General" }
		};

		private static Dictionary<string, Dictionary<string, string>> translateValues = new Dictionary<string, Dictionary<string, string>>
		{
			{ "RisoUnOptions", unValues },
			{ "RpeInOptions", inValues },
			{ "RpeCableOptions", testMethodValues },
			{ "RcdIdnOptions", idnValues },
			{ "ILeakTypeOptions", testMethodValues },
			{ "ISubOptions", testMethodValues },
			{ "RcdBreakerTypeOptions", testMethodValues }
		};

		private static Dictionary<string, string> results = new Dictionary<string, string>();

		/// <summary>
		/// Formats a decimal with the unit's prefix and name. A FormatResolution of "x_" followed
		/// by one more part gets one optional decimal digit per character of that part. Any other
		/// format rounds to a whole number. Example: 2.50 with "x_yy", "kilo" and "Volt" gives "2.5
		/// " followed by the kilo prefix and volt unit resources. Decimal separators follow the
		/// current culture.
		/// </summary>
		public static string FormatedValue(decimal value, string FormatResolution, string prefix, string unit)
		{
			string result = string.Empty;
			if (FormatResolution.StartsWith("x_"))
			{
				string decimalPlace = "0.";
				string[] format = FormatResolution.Split(new char[1] { '_' });
				// More than one underscore, as in "x_a_b", splits into three parts and falls back
				// to a whole number.
				if (format.Length == 2)
				{
					for (int i = 0; i < format[1].Length; i++)
					{
						decimalPlace += "#";
					}
					result += value.ToString(decimalPlace);
				}
				else
				{
					result += value.ToString("0");
				}
			}
			else
			{
				result += value.ToString("0");
			}
			return result + " " + stringToPrefix(prefix) + stringToUnit(unit);
		}

		/// <summary>
		/// Exact, case-sensitive match of a prefix name to its localized resource. Any other text
		/// gives an empty string, so the unit follows the space directly.
		/// </summary>
		public static string stringToPrefix(string value)
		{
			if (value == "none")
			{
				return Resource.Prefix_none;
			}
			if (value == "atto")
			{
				return Resource.Prefix_atto;
			}
			if (value == "femto")
			{
				return Resource.Prefix_femto;
			}
			if (value == "pico")
			{
				return Resource.Prefix_pico;
			}
			if (value == "nano")
			{
				return Resource.Prefix_nano;
			}
			if (value == "micro")
			{
				return Resource.Prefix_micro;
			}
			if (value == "mili")
			{
				return Resource.Prefix_mili;
			}
			if (value == "centy")
			{
				return Resource.Prefix_centy;
			}
			if (value == "decy")
			{
				return Resource.Prefix_decy;
			}
			if (value == "deka")
			{
				return Resource.Prefix_deka;
			}
			if (value == "hekto")
			{
				return Resource.Prefix_hekto;
			}
			if (value == "kilo")
			{
				return Resource.Prefix_kilo;
			}
			if (value == "mega")
			{
				return Resource.Prefix_mega;
			}
			if (value == "giga")
			{
				return Resource.Prefix_giga;
			}
			if (value == "tera")
			{
				return Resource.Prefix_tera;
			}
			if (value == "peta")
			{
				return Resource.Prefix_peta;
			}
			return string.Empty;
		}

		/// <summary>
		/// Exact, case-sensitive match of a unit name to its localized resource. An unknown unit
		/// gives an empty string, leaving only the number and any prefix.
		/// </summary>
		public static string stringToUnit(string value)
		{
			if (value == "Dimensionless")
			{
				return Resource.Unit_Dimensionless;
			}
			if (value == "Coulomb")
			{
				return Resource.Unit_Coulomb;
			}
			if (value == "Celsius")
			{
				return Resource.Unit_Celsius;
			}
			if (value == "Feet")
			{
				return Resource.Unit_Feet;
			}
			if (value == "Metre")
			{
				return Resource.Unit_Metre;
			}
			if (value == "Percent")
			{
				return Resource.Unit_Percent;
			}
			if (value == "VA")
			{
				return Resource.Unit_VA;
			}
			if (value == "Lux")
			{
				return Resource.Unit_Lux;
			}
			if (value == "dB")
			{
				return Resource.Unit_dB;
			}
			if (value == "Second")
			{
				return Resource.Unit_Second;
			}
			if (value == "Bit")
			{
				return Resource.Unit_Bit;
			}
			if (value == "Farad")
			{
				return Resource.Unit_Farad;
			}
			if (value == "Ampere")
			{
				return Resource.Unit_Ampere;
			}
			if (value == "Volt")
			{
				return Resource.Unit_Volt;
			}
			if (value == "Ohm_ft")
			{
				return Resource.Unit_Ohm_ft;
			}
			if (value == "Ohm_m")
			{
				return Resource.Unit_Ohm_m;
			}
			if (value == "Ohm")
			{
				return Resource.Unit_Ohm;
			}
			if (value == "Hz")
			{
				return Resource.Unit_Hz;
			}
			if (value == "Watt")
			{
				return Resource.Unit_Watt;
			}
			if (value == "Var")
			{
				return Resource.Unit_Var;
			}
			return string.Empty;
		}

		private VALUE_DETAILS_TYPES TranslateNameToMinLimitType(string name, string context)
		{
			switch (name.ToUpperInvariant())
			{
				case "U":
					if (context == "Pelv")
					{
						return VALUE_DETAILS_TYPES.VAL_PELV_Lower_Limit;
					}
					break;
				case "RISOONEPAIR":
					return VALUE_DETAILS_TYPES.VAL_RISO_RISO_Limit;
				case "RISOWELDERLNW":
					return VALUE_DETAILS_TYPES.VAL_RISO_RISO_Limit;
				case "RISOWELDERPEW":
					return VALUE_DETAILS_TYPES.VAL_RPE_RPE_Limit;
				case "IL_MAX":
					return VALUE_DETAILS_TYPES.VAL_IL_IL_Limit;
			}
			return VALUE_DETAILS_TYPES.Default;
		}

		private VALUE_DETAILS_TYPES TranslateNameToMaxLimitType(string name, string context)
		{
			switch (name.ToUpperInvariant())
			{
				case "I_MAX":
				case "I":
					if (context == "IClamps")
					{
						return VALUE_DETAILS_TYPES.VAL_Iclamp_Limit;
					}
					return VALUE_DETAILS_TYPES.Default;
				case "U_MIN":
				case "U":
					if (context == "Pelv")
					{
						return VALUE_DETAILS_TYPES.VAL_PELV_Lower_Limit;
					}
					return VALUE_DETAILS_TYPES.Default;
				case "U_MAX":
					if (context == "Pelv")
					{
						return VALUE_DETAILS_TYPES.VAL_PELV_Upper_Limit;
					}
					return VALUE_DETAILS_TYPES.Default;
				case "RISOONEPAIR":
				case "RISOONEPAIR_MIN":
					return VALUE_DETAILS_TYPES.VAL_RISO_RISO_Limit;
				case "RISOWELDERLNW":
				case "RISOWELDERLNW_MIN":
					return VALUE_DETAILS_TYPES.VAL_RISO_RISO_Limit;
				case "RISOWELDERPEW":
				case "RISOWELDERPEW_MIN":
					return VALUE_DETAILS_TYPES.VAL_RPE_RPE_Limit;
				case "ISUB":
				case "ISUB_MAX":
					return VALUE_DETAILS_TYPES.VAL_ISUB_ISUB_Limit;
				case "IDELTA":
				case "IDELTA_MAX":
					return VALUE_DETAILS_TYPES.VAL_Idelta_Idelta_Limit;
				case "IT_MAX":
				case "IT":
					return VALUE_DETAILS_TYPES.VAL_It_It_Limit;
				case "IP_MAX":
				case "IP":
				case "IPE":
				case "IPE_MAX":
					return VALUE_DETAILS_TYPES.VAL_Ip_Ip_Limit;
				case "IL_MAX":
				case "IL":
					return VALUE_DETAILS_TYPES.VAL_IL_IL_Limit;
				case "URMS":
				case "URMS_MAX":
					return VALUE_DETAILS_TYPES.VAL_UWELD_URms_Limit;
				case "UPEAK":
				case "UPEAK_MAX":
					return VALUE_DETAILS_TYPES.VAL_UWELD_UPeak_Limit;
				case "RPER":
				case "RPER_MAX":
					return VALUE_DETAILS_TYPES.VAL_RPE_RPE_Limit;
				case "ICLAMPS_MAX":
				case "ICLAMPS":
					return VALUE_DETAILS_TYPES.VAL_Iclamp_Limit;
				default:
					return VALUE_DETAILS_TYPES.Default;
			}
		}

		/// <summary>
		/// Maps a measured value's name, upper-cased first, to its detail key; Default makes
		/// ImportValues skip it or use the RCD fallback. S depends on the measure key: IPe gives
		/// the IPE key, IT and IL give the It key, IP gives the Ip key, and anything else gives
		/// Idelta. Example: "s" under "IL" gives VAL_It_It_S.
		/// </summary>
		private VALUE_DETAILS_TYPES TranslateNameToDetailsType(string name, string context)
		{
			switch (name.ToUpperInvariant())
			{
				case "POWERS":
					return VALUE_DETAILS_TYPES.VAL_S;
				case "POWERP":
					return VALUE_DETAILS_TYPES.VAL_P;
				case "POWERQ":
					return VALUE_DETAILS_TYPES.VAL_Q;
				case "POWERPF":
				case "PF":
					return VALUE_DETAILS_TYPES.VAL_PF;
				case "THDU":
					return VALUE_DETAILS_TYPES.VAL_THDu;
				case "THDI":
					return VALUE_DETAILS_TYPES.VAL_THDi;
				case "COSFI":
					return VALUE_DETAILS_TYPES.VAL_cosPhi;
				case "I":
					if (context == "IClamps")
					{
						return VALUE_DETAILS_TYPES.VAL_Iclamp_Value;
					}
					return VALUE_DETAILS_TYPES.VAL_I;
				case "U":
					if (context == "Pelv")
					{
						return VALUE_DETAILS_TYPES.VAL_PELV_U;
					}
					return VALUE_DETAILS_TYPES.VAL_U;
				case "TIME":
					return VALUE_DETAILS_TYPES.VAL_Time;
				case "RISOONEPAIR":
					return VALUE_DETAILS_TYPES.VAL_RISO_RISO_Value;
				case "RISOU":
					return VALUE_DETAILS_TYPES.VAL_RPE_RPE_Value;
				case "RISOI":
					return VALUE_DETAILS_TYPES.VAL_RPE_In;
				case "RISOWELDERLNW":
					return VALUE_DETAILS_TYPES.VAL_RISO_RISO_Value;
				case "RISOWELDERPEW":
					return VALUE_DETAILS_TYPES.VAL_RPE_RPE_Value;
				case "ISUB":
					return VALUE_DETAILS_TYPES.VAL_ISUB_ISUB_Value;
				case "IDELTA":
					return VALUE_DETAILS_TYPES.VAL_Idelta_Idelta_Value;
				case "S":
					if (context == "IPe")
					{
						return VALUE_DETAILS_TYPES.VAL_IPE_IPE_S;
					}
					if (context == "IT")
					{
						return VALUE_DETAILS_TYPES.VAL_It_It_S;
					}
					if (context == "IP")
					{
						return VALUE_DETAILS_TYPES.VAL_Ip_Ip_S;
					}
					if (context == "IL")
					{
						return VALUE_DETAILS_TYPES.VAL_It_It_S;
					}
					return VALUE_DETAILS_TYPES.VAL_Idelta_Idelta_S;
				case "IPE":
					return VALUE_DETAILS_TYPES.VAL_Ip_Ip;
				case "IT":
					return VALUE_DETAILS_TYPES.VAL_It_It_Value;
				case "IP":
					return VALUE_DETAILS_TYPES.VAL_Ip_Ip;
				case "IL":
					return VALUE_DETAILS_TYPES.VAL_IL_IL;
				case "URMS":
					return VALUE_DETAILS_TYPES.VAL_UWELD_URms_Value;
				case "UPEAK":
					return VALUE_DETAILS_TYPES.VAL_UWELD_UPeak;
				case "RPER":
					return VALUE_DETAILS_TYPES.VAL_RPE_RPE_Value;
				case "TA":
					return VALUE_DETAILS_TYPES.VAL_RCD_TA;
				default:
					return VALUE_DETAILS_TYPES.Default;
			}
		}

		/// <summary>
		/// Returns the display text for a voltage code, or the code itself when the table has no
		/// entry.
		/// </summary>
		private string UnValueGet(string value)
		{
			string result;
			if (unValues.TryGetValue(value, out result))
			{
				return result;
			}
			return value;
		}

		/// <summary>
		/// Returns the display text for a current code, or the code itself when it is not in
		/// inValues.
		/// </summary>
		private string InValueGet(string value)
		{
			string result;
			if (inValues.TryGetValue(value, out result))
			{
				return result;
			}
			return value;
		}

		/// <summary>
		/// Returns the display text for an Idn code, or the code itself when it is not in
		/// idnValues.
		/// </summary>
		private string IdnValueGet(string value)
		{
			string result;
			if (idnValues.TryGetValue(value, out result))
			{
				return result;
			}
			return value;
		}

		/// <summary>
		/// Returns the display text for a method or cable code, or the code itself when it is not
		/// in testMethodValues.
		/// </summary>
		private string TestMethodGet(string value)
		{
			string result;
			if (testMethodValues.TryGetValue(value, out result))
			{
				return result;
			}
			return value;
		}
	}
}
