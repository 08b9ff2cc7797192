/*
 * Imports client and device records from the first sheet of an Excel workbook into per-client
 * SQLite files, after the user has mapped spreadsheet columns to client and device traits on two
 * XLSPanel instances. The constructor reads the sheet's header names through OLE DB and hands them
 * to the XLSClient and XLSDevice row sets, and AddXLSColumnToHiddenColumns keeps a shared list of
 * chosen headers in step as selections change. ImportDataFromXLS checks the mapping, builds a
 * trait-to-header dictionary, then reads every row that has a ClientId on a worker task. For each
 * row it validates the client and device, creates missing databases and devices, and merges
 * differing values. Conflicts between stored and spreadsheet values are settled in modal dialogs
 * whose decisions can be reused for later rows, and writes are grouped into one SQLite transaction
 * per run of consecutive rows for the same client file.
 */
using DataTypes;
using DataTypes.Enums;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Data.SQLite;
using System.Linq;
using LangDictionary.Properties;
using MVVM.CustomControl;
using MVVM.CustomControls;
using MVVM.DataProviders.TelbetorReader.ImportFromXLS;
using MVVM.DataProviders.TelbetorReader.ImportFromXLS.ExcelImport;
using MVVM.WindowService;
using MVVM.ViewModels;
using System.Windows;
using System.Collections.ObjectModel;
using MVVM.Interfaces;
using Helpers;
using MVVM.Managers;
using System.Media;
using System.Threading.Tasks;
using MVVM.ExcelModel;
using System.Data.Common;
using MVVM.ExcelImport;
using MVVM.Dictionary;
using System.Windows.Media;
using System.Linq.Expressions;

namespace MVVM.Models
{
    /// <summary>
    /// Holds the mapping state for one workbook path. The panel and progress properties raise
    /// change notifications through ObservableObject, while conflictDecision and
    /// _traitWithSelectedXLSColumn are rebuilt at the start of each import run.
    /// </summary>
    public class ImportFromXLSModel : ObservableObject
    {
        protected XLS_MERGE_TYPES xlsMergeType;
        private double _progressBarValue;
        private bool _isEnabledValue;
        private Visibility _isVisibilityValue;
        private int _maxValueOfProgressBar;
        /// <summary>
        /// Starts false. After a run over a sheet with data rows, it records whether every row got
        /// through the UI-thread write step without an exception. When the query returns no rows,
        /// it keeps its previous value.
        /// </summary>
        public bool isDataImportedCorrectly;
        /// <summary>
        /// Captured at construction so the worker task in GetDataFromXLSAndInsertToPatAnalyzeDb can
        /// run progress updates, database writes and conflict dialogs on the UI thread through its
        /// Dispatcher.
        /// </summary>
        private Application application = Application.Current;
        /// <summary>
        /// Maps each spreadsheet header name to its zero-based column position, built once in the
        /// constructor by CreateXLSHeaderDictionary.
        /// </summary>
        private Dictionary<string, int> _XLSHeadersDictionary;
        private string _path;
        private XLSBase _xlsDevice;
        private XLSBase _xlsClient;
        private XLSPanel _clientXLSPanel;
        /// <summary>
        /// Transaction on the currently open client database. It is replaced each time the import
        /// switches to another client file, and it is committed either by
        /// DecideAboutTransactionCommit or after the last row.
        /// </summary>
        private SQLiteTransaction transaction;
        private List<string> _clientPathList = new List<string>();
        /// <summary>
        /// Decisions the user made in conflict dialogs during the current run; the list is cleared
        /// at the start of each run. An entry with IsUsedInAllNextConflict set makes later
        /// conflicts on the same trait reuse its Decision without showing a dialog.
        /// </summary>
        public List<ResolveConflictDecision> conflictDecision = new List<ResolveConflictDecision>();
        private XLSPanel _deviceXLSPanel;
        /// <summary>
        /// Headers currently chosen by some row. The list is passed to both XLSBase instances
        /// through RefreshColumnHeaders whenever a selection changes.
        /// </summary>
        public ObservableCollection<string> HiddenXLSColumnHeaders { get; set; }
        public CustomMenuButton ChangeClientButton;

        #region Properties    

        public XLSPanel DeviceXLSPanel
        {
            get => _deviceXLSPanel;
            set => SetProperty(ref _deviceXLSPanel, value);
        }
        public XLSPanel ClientXLSPanel
        {
            get => _clientXLSPanel;
            set => SetProperty(ref _clientXLSPanel, value);
        }

        /// <summary>
        /// During an import this holds the zero-based index of the row being processed, measured
        /// against MaxValueOfProgressBar.
        /// </summary>
        public double ProgressBarValue
        {
            get => _progressBarValue;
            set
            {
                _progressBarValue = value;
                OnPropertyChanged(nameof(ProgressBarValue));
            }
        }
        /// <summary>
        /// True after construction. It is set to false on the UI thread as soon as the first row is
        /// processed, and nothing in this class sets it back to true.
        /// </summary>
        public bool IsEnabledValue
        {
            get => _isEnabledValue;
            set
            {
                _isEnabledValue = value;
                OnPropertyChanged(nameof(IsEnabledValue));
            }
        }
        /// <summary>
        /// Hidden after construction and switched to Visible once row processing starts.
        /// </summary>
        public Visibility IsVisibilityValue
        {
            get => _isVisibilityValue;
            set
            {
                _isVisibilityValue = value;
                OnPropertyChanged(nameof(IsVisibilityValue));
            }
        }
        /// <summary>
        /// Stays at 100 until an import run replaces it with the count from GetNumberOfRowsInXLS.
        /// </summary>
        public int MaxValueOfProgressBar
        {
            get => _maxValueOfProgressBar;
            set
            {
                _maxValueOfProgressBar = value;
                OnPropertyChanged(nameof(MaxValueOfProgressBar));
            }
        }
        #endregion

        /// <summary>
        /// The path is stored first because GetColumnHeadersFromXLS opens the workbook from _path.
        /// Each XLSBase goes through GetXLSRows, which registers AddXLSColumnToHiddenColumns as its
        /// callback, before it receives the header list. Each panel gets its icon from the style
        /// dictionary and its caption from the resource strings.
        /// </summary>
        public ImportFromXLSModel(string path)
        {
            isDataImportedCorrectly = false;
            HiddenXLSColumnHeaders = new ObservableCollection<string>();
            GetXLSPath(path);
            _xlsClient = new XLSClient();
            ClientXLSPanel = new XLSPanel();
            InitXLSPanel(ClientXLSPanel, Helpers.StyleResourceDictionary._styles["Client"] as Geometry, Resource.ClientData);
            GetXLSRows(_xlsClient, ClientXLSPanel.XLSRowBuilder);
            _xlsDevice = new XLSDevice();
            DeviceXLSPanel = new XLSPanel();
            InitXLSPanel(DeviceXLSPanel, Helpers.StyleResourceDictionary._styles["Equipment"] as Geometry, Resource.DeviceData);
            GetXLSRows(_xlsDevice, DeviceXLSPanel.XLSRowBuilder);
            // The list holds an empty entry followed by the sheet's header names in column order.
            // Both row sets receive the same list.
            ObservableCollection<string> columnHeadersFromXLS = GetColumnHeadersFromXLS();
            FillColumnHeadersWithData(_xlsClient, columnHeadersFromXLS);
            FillColumnHeadersWithData(_xlsDevice, columnHeadersFromXLS);
            _XLSHeadersDictionary = CreateXLSHeaderDictionary(columnHeadersFromXLS);
            ProgressBarValue = 0;
            IsEnabledValue = true;
            IsVisibilityValue = Visibility.Hidden;
            MaxValueOfProgressBar = 100;
        }

        /// <summary>
        /// Skips index 0, the empty entry that GetColumnHeadersFromXLS puts first, and shifts the
        /// rest down by one so the stored values are real column positions. Example: ["", "Id",
        /// "Name"] gives Id→0 and Name→1.
        /// </summary>
        private Dictionary<string, int> CreateXLSHeaderDictionary(ObservableCollection<string> xlsHeaders)
        {
            Dictionary<string, int> xlsHeadersDictionary = new Dictionary<string, int>();
            for (int i = 1; i < xlsHeaders.Count; ++i)
            {
                xlsHeadersDictionary.Add(xlsHeaders[i], i - 1);
            }
            return xlsHeadersDictionary;
        }

        /// <summary>
        /// Passed to each XLSBase as a callback in GetXLSRows; it handles a header choice changing
        /// from oldHeader to newHeader. A null oldHeader counts as empty. Going from empty to a
        /// header adds that header. Going from one header to another swaps the old one for the new
        /// one. Going from a header to empty removes it.
        /// </summary>
        public void AddXLSColumnToHiddenColumns(string oldHeader, string newHeader)
        {
            if (oldHeader == null) { oldHeader = string.Empty; }

            if (oldHeader == string.Empty && newHeader != string.Empty)
            {
                HiddenXLSColumnHeaders.Add(newHeader);
            }
            else if (oldHeader.Length != 0 && newHeader?.Length != 0)
            {
                HiddenXLSColumnHeaders.Remove(oldHeader);
                HiddenXLSColumnHeaders.Add(newHeader);
            }
            else if (oldHeader.Length != 0 && newHeader == "")
            {
                HiddenXLSColumnHeaders.Remove(oldHeader);
            }
            // Both row sets are refreshed, not only the one that changed, because the client and
            // device panels share the hidden list.
            RefreshColumnHeaders(_xlsClient);
            RefreshColumnHeaders(_xlsDevice);
        }

        private void RefreshColumnHeaders(XLSBase _xlsBase)
        {
            _xlsBase.RefreshColumnHeaders(HiddenXLSColumnHeaders);
        }


        public void GetXLSPath(string path)
        {
            _path = path;
        }

        private void InitXLSPanel(XLSPanel xlsPanel, Geometry icon, string dataText)
        {
            xlsPanel.DataIcon = icon;
            xlsPanel.DataText = dataText;
        }

        /// <summary>
        /// Loads the row definitions from the XLSBase, registers the hidden-column callback, and
        /// assigns the same collection instance to the panel's XLSRowBuilder. The panel and the row
        /// set therefore see the same rows, which GetOnlyImportRow later reads.
        /// </summary>
        private void GetXLSRows(XLSBase xlsBase, XLSRowBuilder rowBuilder)
        {
            ObservableCollection<XLSrow> xLSRow = xlsBase.GetXLSRows();
            xlsBase.AlocateMemoryToColumnHeaders(this.AddXLSColumnToHiddenColumns);
            rowBuilder.XLSrows = xLSRow;
        }

        private void FillColumnHeadersWithData(XLSBase xlsBase, ObservableCollection<string> input)
        {
            xlsBase.FillColumnHeadersWithData(input);
        }

        /// <summary>
        /// Reads only one data row with TOP 1, because only the column names of the filled
        /// DataTable are needed. If the query throws, the error is logged and the caller still gets
        /// the list holding just the leading empty entry.
        /// </summary>
        public ObservableCollection<string> GetColumnHeadersFromXLS()
        {
            ObservableCollection<string> outputDataTable = new ObservableCollection<string>();
            // Index 0 stays empty. CreateXLSHeaderDictionary relies on this position to compute
            // zero-based column numbers.
            outputDataTable.Add(string.Empty);

            ExcelConnection excelConnection = new ExcelConnection(_path);
            using (var conn = excelConnection.GetConnection())
            {
                try
                {
                    var connection = excelConnection.GetConnection();
                    // The query targets the first sheet reported by the OLE DB schema, which is
                    // the same sheet the import later reads.
                    string oReader = GetNameOfExcelSheet(excelConnection);
                    object value = null;
                    DataTable oTable = new DataTable();
                    using (OleDbCommand cmd = connection.CreateCommand())
                    {
                        cmd.CommandText = "Select TOP 1 * FROM [" + oReader + "]";
                        var adapter = new OleDbDataAdapter(cmd);
                        adapter.Fill(oTable);
                    }

                    for (int i = 0; i < oTable.Columns.Count; ++i)
                    {
                        if (!(value is DBNull))
                            outputDataTable.Add(oTable.Columns[i].ColumnName);
                    }
                }
                catch (Exception exception)
                {
                    Logger.LogError(exception);
                }
            }
            return outputDataTable;
        }

        /// <summary>
        /// Returns the first row of the given trait type on the panel, or null when there is none.
        /// </summary>
        private XLSrow GetXLSRow(XLSTypes type, XLSPanel XLSPanel)
        {
            return XLSPanel.XLSRowBuilder.XLSrows.FirstOrDefault(x => x.type == type);
        }

        /// <summary>
        /// Returns the rows ticked for import as a new list, so callers may append to it, as
        /// CreateListOfImportRowForClientAndDevices does.
        /// </summary>
        private List<XLSrow> GetOnlyImportRow(XLSPanel XLSPanel)
        {
            return XLSPanel.XLSRowBuilder.XLSrows.Where(x => x.IsImport == true).ToList();
        }

        /// <summary>
        /// Returns the header names chosen on the ticked rows, in row order. Entries may be null or
        /// empty, which is what IsImportWithEmptySelectedHeader checks for.
        /// </summary>
        private List<string> GetSelectedXLSColumnHeader(XLSPanel XLSPanel)
        {
            return XLSPanel.XLSRowBuilder.XLSrows.Where(x => x.IsImport == true).Select(y => y.SelectedXLSColumnHeader).ToList();
        }

        /// <summary>
        /// Maps each ticked row's trait to its chosen header name across both panels, and is
        /// rebuilt by each ImportDataFromXLS call. The row readers use it to pick columns by name,
        /// and ShowConflictInfo uses it to label the column in the dialog.
        /// </summary>
        private Dictionary<XLSTypes, string> _traitWithSelectedXLSColumn { get; set; }

        /// <summary>
        /// Refuses to start if any ticked row on either panel lacks a header; in that case it shows
        /// a warning dialog and returns false. Otherwise it prepares the helpers, builds
        /// _traitWithSelectedXLSColumn before anything reads rows, and awaits the row loop. It
        /// returns true once the loop has finished; whether the rows went through is recorded in
        /// isDataImportedCorrectly.
        /// </summary>
        public async Task<bool> ImportDataFromXLS()
        {
            bool isEmptyClientDataInPanel = IsImportWithEmptySelectedHeader(ClientXLSPanel);
            bool isEmptyDeviceDataInPanel = IsImportWithEmptySelectedHeader(DeviceXLSPanel);

            if (isEmptyClientDataInPanel | isEmptyDeviceDataInPanel)
            {
                MessagePopupWindow messagePopupWindow = new MessagePopupWindow(Resource.Warning, Resource.XLSRowsSelected);
                messagePopupWindow.ShowDialog();
                return false;
            }

            ExcelConnection excelConnection = new ExcelConnection(_path);
            Notepad raportChanges = new Notepad();
            ClientIdManager clientIdManager = new ClientIdManager();
            // Called before the row loop, which reads clientIdWithPath and GetPath from this same
            // manager.
            clientIdManager.ExistedClientIdInDirectory();
            // Built before the loop because GetNumberOfRowsInXLS and the row readers index into
            // this dictionary.
            _traitWithSelectedXLSColumn = GetDataFromPanelAndCreateTraitWithSelectedXLSColumnDictionary();
            string sheetNameXLS = GetNameOfExcelSheet(excelConnection);

            await GetDataFromXLSAndInsertToPatAnalyzeDb(excelConnection, sheetNameXLS, clientIdManager, raportChanges);
            // Runs only after the import task has finished, so the close notification and the
            // cursor reset come after the last write.
            excelConnection.CloseConnection();
            OnClosedWindow();
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            return true;
        }

        /// <summary>
        /// Counts rows whose ClientId column is not null. This is the same filter the row loop
        /// uses, so the count matches the number of rows the loop reads. A ClientId row must be
        /// ticked, because without that key the dictionary lookup throws KeyNotFoundException. The
        /// count drives both the progress bar maximum and the last-row test in
        /// DecideAboutTransactionCommit.
        /// </summary>
        private int GetNumberOfRowsInXLS(ExcelConnection connection, string sheetName)
        {
            int rowCount = 1;
            using (var conn = connection.GetConnection())
            {
                var traitWithSelectedClientIdNameNonNull = _traitWithSelectedXLSColumn[XLSTypes.ClientId];
                OleDbCommand countQuery = new OleDbCommand("SELECT COUNT(*) FROM [" + sheetName + "] WHERE [" + traitWithSelectedClientIdNameNonNull + "] IS NOT NULL", conn);
                rowCount = (int)countQuery.ExecuteScalar();
            }
            return rowCount;
        }

        /// <summary>
        /// Runs the row loop. The required traits are fixed: ClientId and ClientName for clients,
        /// DeviceId for devices. Every other ticked trait is optional and is handed to validation
        /// separately. Reading happens on a worker task, while each row's database work runs on the
        /// UI thread through the Dispatcher, one row at a time. The method returns false when a
        /// row's write step threw; in that case the current transaction has been rolled back and
        /// the loop has stopped.
        /// </summary>
        private async Task<bool> GetDataFromXLSAndInsertToPatAnalyzeDb(ExcelConnection excelConnection, string sheetNameXLS, ClientIdManager clientIdManager, Notepad raportChanges)
        {
            // Clearing here limits any apply-to-all conflict choice to this run.
            conflictDecision.Clear();
            CreatorImportXLSClientAndDevice importXLSValidation = new CreatorImportXLSClientAndDevice();
            ImportXLSDevice importXLSDeviceAfterValidation = null;
            ImportXLSManager importXLSManager = new ImportXLSManager();
            // This is the same instance as clientIdManager.clientIdWithPath, so entries added
            // below change the manager's dictionary.
            Dictionary<string, string> _paths = clientIdManager.clientIdWithPath;

            List<XLSTypes> requiedTraitInClientPanel = new List<XLSTypes>{
            XLSTypes.ClientId,
            XLSTypes.ClientName
            };
            List<XLSTypes> requiedTraitInDevicePanel = new List<XLSTypes>{
            XLSTypes.DeviceId
            };
            // Except removes the required traits, so the optional dictionary never repeats a
            // required one. Example: with ClientId, ClientName and ClientCity ticked, only
            // ClientCity remains here.
            List<XLSTypes> nonrequiedAndSelectedTraitInClientPanelArray = GetDataFromPanelAndCreateImportTraitList(GetOnlyImportRow(_clientXLSPanel)).Except(requiedTraitInClientPanel).ToList();
            List<XLSTypes> nonrequiedAndSelectedTraitInDevicePanelArray = GetDataFromPanelAndCreateImportTraitList(GetOnlyImportRow(_deviceXLSPanel)).Except(requiedTraitInDevicePanel).ToList();

            int rowCount = GetNumberOfRowsInXLS(excelConnection, sheetNameXLS);
            MaxValueOfProgressBar = rowCount;
            // The row reader gets its own ExcelConnection rather than reusing the one the row
            // count went through.
            excelConnection = new ExcelConnection(_path);

            // Starts as an unopened placeholder with no client path in its connection string, so
            // the first valid row opens its client file in the check below.
            SQLiteConnection sqliteConnection = new SQLiteConnection();
            SQLiteCommand cmd = sqliteConnection.CreateCommand();
            List<string> clientIdPathList = new List<string>();
            // Set inside the Dispatcher callback and read on the worker after each awaited
            // callback; this is how a failure stops the loop.
            bool importFailed = false;
            await Task.Run(async () =>
            {
                using (var conn = excelConnection.GetConnection())
                {
                    var traitWithSelectedClientIdNameNonNull = _traitWithSelectedXLSColumn[XLSTypes.ClientId];
                    OleDbCommand countQuery = new OleDbCommand("SELECT * FROM [" + sheetNameXLS + "] WHERE [" + traitWithSelectedClientIdNameNonNull + "] IS NOT NULL", conn);
                    DbDataReader dataReader = await countQuery.ExecuteReaderAsync();

                    DbDataReader reader = dataReader;
                    List<string> listOfDevices = new List<string>();
                    int iterationCounter = 0;
                    if (reader.HasRows)
                    {
                        while (await reader.ReadAsync())
                        {
                            // Spreadsheet row number of this record, with the header as row 1, so
                            // the first data row is 2. It counts only the rows the query returns,
                            // so it matches the sheet's numbering only while no earlier row has an
                            // empty ClientId. It is passed to validation along with the report,
                            // and used for the last-row test, rowNumber == rowCount + 1.
                            int rowNumber = iterationCounter + 2;

                            ImportClient importXLSClient = CreateImportXLSClient(ref reader);
                            Dictionary<XLSTypes, string> requiedTraitWithValueFromXLSPanelInClient = this.CreateDictionaryWithTraitFromPanelAndValueFromXLS(importXLSClient, requiedTraitInClientPanel);
                            Dictionary<XLSTypes, string> nonrequiedAndSelectedTraitWithValueFromXLSPanelInClient = this.CreateDictionaryWithTraitFromPanelAndValueFromXLS(importXLSClient, nonrequiedAndSelectedTraitInClientPanelArray);
                            // A null result means the client failed validation. Such a row still
                            // updates progress below but writes nothing, because the write step
                            // requires a validated client.
                            ImportClient importXLSClientAfterValidation = importXLSValidation.CheckImportXLSElement(ref reader, importXLSClient, requiedTraitWithValueFromXLSPanelInClient, nonrequiedAndSelectedTraitWithValueFromXLSPanelInClient, this._traitWithSelectedXLSColumn, ref raportChanges, rowNumber);

                            if (importXLSClientAfterValidation != null)
                            {
                                // Creates the client's database file when it is missing. A
                                // non-empty returned path is recorded under the ClientId.
                                string newClientPath = importXLSManager.CreateClientDbIfNotExist(importXLSClientAfterValidation, clientIdManager);

                                if (newClientPath?.Length != 0)
                                {
                                    _paths.Add(importXLSClientAfterValidation.ClientId, newClientPath);
                                }

                                // The device is read from the same reader row, so its values come
                                // from the same spreadsheet line as the client.
                                ImportXLSDevice importXLSDevice = CreateImportXLSDevice(ref reader);
                                Dictionary<XLSTypes, string> requiedTraitWithValueFromXLSPanelInDevice = this.CreateDictionaryWithTraitFromPanelAndValueFromXLS(importXLSDevice, requiedTraitInDevicePanel);
                                Dictionary<XLSTypes, string> nonrequiedAndSelectedTraitWithValueFromXLSPanelInDevice = this.CreateDictionaryWithTraitFromPanelAndValueFromXLS(importXLSDevice, nonrequiedAndSelectedTraitInDevicePanelArray);

                                importXLSDeviceAfterValidation = importXLSValidation.CheckImportXLSElement(ref reader, importXLSDevice, requiedTraitWithValueFromXLSPanelInDevice, nonrequiedAndSelectedTraitWithValueFromXLSPanelInDevice, this._traitWithSelectedXLSColumn, ref raportChanges, rowNumber);
                            }

                            // Awaited, so rows are written strictly in order and the worker does
                            // not read ahead. Conflict dialogs opened from ResolveAllConflict also
                            // run inside this callback, on the UI thread.
                            await application.Dispatcher.InvokeAsync(() =>
                            {
                                ProgressBarValue = iterationCounter;
                                IsEnabledValue = false;
                                IsVisibilityValue = Visibility.Visible;
                                try
                                {
                                    if (importXLSDeviceAfterValidation != null && importXLSClientAfterValidation != null)
                                    {
                                        string path = clientIdManager.GetPath(importXLSClientAfterValidation.ClientId);
                                        clientIdPathList.Add(path);
                                        int count = clientIdPathList.Count;
                                        // Runs before any connection switch, so a commit triggered
                                        // by a path change still acts on the previous client's
                                        // transaction. Example with paths A, A, B: on the third
                                        // row the last two entries differ, so A's transaction
                                        // commits, and then the check below opens B and begins a
                                        // new transaction.
                                        DecideAboutTransactionCommit(count, rowNumber, rowCount, clientIdPathList);
                                        // Detects a client change by checking whether the current
                                        // connection string contains this row's path. Rows for the
                                        // same client reuse the open connection, command and
                                        // transaction.
                                        if (sqliteConnection.ConnectionString == null || !sqliteConnection.ConnectionString.Contains(path))
                                        {
                                            // The old command and connection are disposed before
                                            // this.transaction is replaced by a transaction on the
                                            // new file.
                                            cmd.Dispose();
                                            sqliteConnection.Dispose();
                                            sqliteConnection = importXLSManager.EstablishConnectionWithClientFile(path);
                                            this.transaction = sqliteConnection.BeginTransaction();
                                            cmd = sqliteConnection.CreateCommand();
                                            cmd.Connection = sqliteConnection;
                                        }
                                        // listOfDevices is passed by ref and kept across all rows
                                        // of the run.
                                        importXLSManager.CreateDeviceIfNotExist(cmd, importXLSDeviceAfterValidation, ref listOfDevices);
                                        ResolveAllConflict(importXLSClientAfterValidation, importXLSDeviceAfterValidation, iterationCounter, cmd, importXLSManager, this._traitWithSelectedXLSColumn);

                                    }
                                }
                                catch (Exception exception)
                                {
                                    Logger.LogError(exception);
                                    importFailed = true;
                                    try
                                    {
                                        if (transaction != null) { transaction.Rollback(); }
                                    }
                                    catch (Exception exc)
                                    {
                                        Logger.WriteError(exc, $"Rollback Exception Type '{exc.GetType()}'");
                                    }
                                }
                            });
                            // Stops reading after the first failed row.
                            if (importFailed) { break; }
                            iterationCounter++;
                        }
                        // The report is saved and shown only if validation wrote something to it,
                        // and only when the sheet had rows.
                        if (raportChanges.IsMessageInNotepad) { raportChanges.SaveAndDisplay(); }
                        isDataImportedCorrectly = !importFailed;
                    }
                    reader.Close();
                    // The final Commit covers the last client's rows when
                    // DecideAboutTransactionCommit has not already committed them. Any exception
                    // it raises, such as for a transaction that is already finished, is discarded.
                    try
                    {
                        this.transaction?.Commit();
                    }
                    catch (Exception)
                    {
                    }
                    // Releases the last transaction and connection; earlier connections were
                    // disposed as the loop switched files.
                    this.transaction?.Dispose();
                    sqliteConnection.Dispose();
                }

            });
            return !importFailed;
        }

        /// <summary>
        /// Commits the current transaction when this row's client file differs from the previous
        /// row's, or when this is the last row. With fewer than two entries the path cannot have
        /// changed yet. On the very first row, transaction is still null, because it is begun only
        /// after this call; hence the null checks. Example with rowCount 1: the only row has
        /// rowNumber 2, which equals rowCount + 1, but transaction is null at that point, so the
        /// commit after the loop finishes it.
        /// </summary>
        private void DecideAboutTransactionCommit(int count, int rowNumber, int rowCount, List<string> clientIdPathList)
        {

            if (clientIdPathList.Count < 2)
            {
                if (rowNumber == rowCount + 1)
                {
                    if (transaction != null) { transaction.Commit(); }
                }
                return;
            }

            if (count >= 2 && clientIdPathList[count - 1] != clientIdPathList[count - 2] && transaction != null)
            {
                transaction.Commit();
                return;
            }

            if (rowNumber == rowCount + 1)
            {
                transaction.Commit();
            }
        }


        /// <summary>
        /// Reads each client field from the column mapped to its trait, by header name. Traits
        /// without a ticked row become empty strings, and DBNull cells also give empty strings
        /// through ToString.
        /// </summary>
        private ImportClient CreateImportXLSClient(ref DbDataReader reader)
        {
            return new ImportClient
            {
                ClientId = _traitWithSelectedXLSColumn.ContainsKey(XLSTypes.ClientId) ? reader[_traitWithSelectedXLSColumn[XLSTypes.ClientId]].ToString() : string.Empty,
                ClientName = _traitWithSelectedXLSColumn.ContainsKey(XLSTypes.ClientName) ? reader[_traitWithSelectedXLSColumn[XLSTypes.ClientName]].ToString() : string.Empty,
                ClientAddress = _traitWithSelectedXLSColumn.ContainsKey(XLSTypes.ClientAddress) ? reader[_traitWithSelectedXLSColumn[XLSTypes.ClientAddress]].ToString() : string.Empty,
                ClientZipCode = _traitWithSelectedXLSColumn.ContainsKey(XLSTypes.ClientZipCode) ? reader[_traitWithSelectedXLSColumn[XLSTypes.ClientZipCode]].ToString() : string.Empty,
                ClientCity = _traitWithSelectedXLSColumn.ContainsKey(XLSTypes.ClientCity) ? reader[_traitWithSelectedXLSColumn[XLSTypes.ClientCity]].ToString() : string.Empty,
                ClientEmail = _traitWithSelectedXLSColumn.ContainsKey(XLSTypes.ClientEmail) ? reader[_traitWithSelectedXLSColumn[XLSTypes.ClientEmail]].ToString() : string.Empty,
                ClientPhoneNumber = _traitWithSelectedXLSColumn.ContainsKey(XLSTypes.ClientPhoneNumber) ? reader[_traitWithSelectedXLSColumn[XLSTypes.ClientPhoneNumber]].ToString() : string.Empty
            };
        }

        /// <summary>
        /// Follows the same scheme as CreateImportXLSClient for the device traits, reading from the
        /// same row, which carries both client and device columns.
        /// </summary>
        private ImportXLSDevice CreateImportXLSDevice(ref DbDataReader reader)
        {
            return new ImportXLSDevice
            {
                DeviceId = _traitWithSelectedXLSColumn.ContainsKey(XLSTypes.DeviceId) ? reader[_traitWithSelectedXLSColumn[XLSTypes.DeviceId]].ToString() : string.Empty,
                DeviceName = _traitWithSelectedXLSColumn.ContainsKey(XLSTypes.DeviceName) ? reader[_traitWithSelectedXLSColumn[XLSTypes.DeviceName]].ToString() : string.Empty,
                DeviceManufacturer = _traitWithSelectedXLSColumn.ContainsKey(XLSTypes.DeviceManufacturer) ? reader[_traitWithSelectedXLSColumn[XLSTypes.DeviceManufacturer]].ToString() : string.Empty,
                DeviceAutoprocedure = _traitWithSelectedXLSColumn.ContainsKey(XLSTypes.DeviceAutoprocedure) ? reader[_traitWithSelectedXLSColumn[XLSTypes.DeviceAutoprocedure]].ToString() : string.Empty,
                DeviceCycle = _traitWithSelectedXLSColumn.ContainsKey(XLSTypes.DeviceCycle) ? reader[_traitWithSelectedXLSColumn[XLSTypes.DeviceCycle]].ToString() : string.Empty,
                DeviceModel = _traitWithSelectedXLSColumn.ContainsKey(XLSTypes.DeviceModel) ? reader[_traitWithSelectedXLSColumn[XLSTypes.DeviceModel]].ToString() : string.Empty,
                DeviceSerialNumer = _traitWithSelectedXLSColumn.ContainsKey(XLSTypes.DeviceSerialNumer) ? reader[_traitWithSelectedXLSColumn[XLSTypes.DeviceSerialNumer]].ToString() : string.Empty,
                DeviceYearOfProduction = _traitWithSelectedXLSColumn.ContainsKey(XLSTypes.DeviceYearOfProduction) ? reader[_traitWithSelectedXLSColumn[XLSTypes.DeviceYearOfProduction]].ToString() : string.Empty,
                DeviceClass = _traitWithSelectedXLSColumn.ContainsKey(XLSTypes.DeviceClass) ? reader[_traitWithSelectedXLSColumn[XLSTypes.DeviceClass]].ToString() : string.Empty,
                DeviceVoltage = _traitWithSelectedXLSColumn.ContainsKey(XLSTypes.DeviceVoltage) ? reader[_traitWithSelectedXLSColumn[XLSTypes.DeviceVoltage]].ToString() : string.Empty,
                DeviceTension = _traitWithSelectedXLSColumn.ContainsKey(XLSTypes.DeviceTension) ? reader[_traitWithSelectedXLSColumn[XLSTypes.DeviceTension]].ToString() : string.Empty,
                DevicePower = _traitWithSelectedXLSColumn.ContainsKey(XLSTypes.DevicePower) ? reader[_traitWithSelectedXLSColumn[XLSTypes.DevicePower]].ToString() : string.Empty,
                DeviceDescription = _traitWithSelectedXLSColumn.ContainsKey(XLSTypes.DeviceDescription) ? reader[_traitWithSelectedXLSColumn[XLSTypes.DeviceDescription]].ToString() : string.Empty,
                DeviceDescription1 = _traitWithSelectedXLSColumn.ContainsKey(XLSTypes.DeviceDescription1) ? reader[_traitWithSelectedXLSColumn[XLSTypes.DeviceDescription1]].ToString() : string.Empty,
                DeviceDescription2 = _traitWithSelectedXLSColumn.ContainsKey(XLSTypes.DeviceDescription2) ? reader[_traitWithSelectedXLSColumn[XLSTypes.DeviceDescription2]].ToString() : string.Empty,
                DeviceDescription3 = _traitWithSelectedXLSColumn.ContainsKey(XLSTypes.DeviceDescription3) ? reader[_traitWithSelectedXLSColumn[XLSTypes.DeviceDescription3]].ToString() : string.Empty
            };
        }

        /// <summary>
        /// Looks up the stored client through the open command, compares it with the spreadsheet
        /// client and merges them, then does the same for the device. Exceptions are logged and not
        /// rethrown, so they neither mark the run as failed nor trigger the caller's rollback.
        /// </summary>
        private void ResolveAllConflict(ImportClient importXLSClient, ImportXLSDevice importXLSDevice, int iterationCounter, SQLiteCommand cmd, ImportXLSManager importXLSManager, Dictionary<XLSTypes, string> _traitWithSelectedXLSColumn)
        {
            try
            {
                var clientSaveInDatabase = importXLSManager.CheckIfClientExistInDb(importXLSClient, iterationCounter, cmd, importXLSManager, _traitWithSelectedXLSColumn);
                // The stored record goes first and the spreadsheet record second, and
                // ResolveXLSDataConflict passes them to DetailedCompare in that order.
                List<ImportClient> compareTwoClients = new List<ImportClient>() { clientSaveInDatabase, importXLSClient };
                ResolveXLSDataConflict(compareTwoClients, clientSaveInDatabase, null, _traitWithSelectedXLSColumn, cmd, importXLSManager);
                if (importXLSDevice != null)
                {
                    var deviceSaveInDatabase = importXLSManager.CheckIfDeviceExistInDb(importXLSClient, iterationCounter, cmd, importXLSManager, _traitWithSelectedXLSColumn, importXLSDevice);
                    List<ImportXLSDevice> compareTwoDevices = new List<ImportXLSDevice>() { deviceSaveInDatabase, importXLSDevice };
                    ResolveXLSDataConflict(compareTwoDevices, clientSaveInDatabase, deviceSaveInDatabase, _traitWithSelectedXLSColumn, cmd, importXLSManager);
                }
            }
            catch (Exception exception)
            {
                Logger.LogError(exception);
            }
        }

        /// <summary>
        /// Turns the differences between a stored record and a spreadsheet record into an update.
        /// Each differing trait is taken from the spreadsheet without asking, skipped, or settled
        /// by GetDecisionOfConflict, and the chosen values collect in updateDbValueFromXLS. The
        /// merged record built from that dictionary is empty for every trait not being changed, and
        /// the update methods drop entries with empty values, so only the chosen traits are
        /// written. Nothing is written when DetailedCompare reports no differences.
        /// </summary>
        private void ResolveXLSDataConflict<T>(List<T> compareTwoClients, ImportClient clientSaveInDatabase, ImportXLSDevice deviceSaveInDatabase, Dictionary<XLSTypes, string> _traitWithSelectedXLSColumn, SQLiteCommand cmd, ImportXLSManager importXLSManager) where T : IImportExcel
        {
            Dictionary<XLSTypes, string> updateDbValueFromXLS = new Dictionary<XLSTypes, string>();

            try
            {
                Type typeParameterType = typeof(T);
                // A single Variance is reused for every difference, and its fields are overwritten
                // at the top of each iteration.
                Variance vari = new Variance();
                ImportClient updateClient = null;
                ImportXLSDevice updateDevice = null;
                bool message = true;

                List<Variance> diffs = ExtenstionMethodToDetailedCompare.DetailedCompare(compareTwoClients.ElementAt(0), compareTwoClients.ElementAt(1), _traitWithSelectedXLSColumn);
                if (diffs.Count != 0)
                {
                    foreach (var item in diffs)
                    {
                        vari.NameOfTrait = item.NameOfTrait;
                        vari.ValueFromDataBase = item.ValueFromDataBase;
                        vari.ValueFromXLS = item.ValueFromXLS;
                        string nameOfColumn = XLSImportDictionary.GetTrait(vari.NameOfTrait);

                        // Three cases need no dialog. When the stored value is empty and the
                        // spreadsheet value is filled, the spreadsheet value is taken. When both
                        // are empty, or the stored value is filled and the spreadsheet value is
                        // empty, the stored value stays. Example: a stored city that is empty with
                        // a filled spreadsheet city goes straight into the update.
                        if ((vari.ValueFromDataBase.ToString()?.Length == 0) && (vari.ValueFromXLS.ToString()?.Length != 0))
                        {
                            updateDbValueFromXLS.Add(vari.NameOfTrait, vari.ValueFromXLS.ToString());
                            continue;
                        }
                        if ((vari.ValueFromDataBase.ToString()?.Length == 0) && (vari.ValueFromXLS.ToString()?.Length == 0))
                        {
                            continue;
                        }
                        if ((vari.ValueFromDataBase.ToString()?.Length != 0) && (vari.ValueFromXLS.ToString()?.Length == 0))
                        {
                            continue;
                        }

                        // A dialog is shown only when no earlier decision for this trait was
                        // marked for all following conflicts.
                        message = conflictDecision.FirstOrDefault(x => x.NameOfTrait == item.NameOfTrait && x.IsUsedInAllNextConflict == true) == null;
                        GetDecisionOfConflict(message, typeParameterType, vari, nameOfColumn, vari.NameOfTrait, item, clientSaveInDatabase, deviceSaveInDatabase, updateDbValueFromXLS);
                    }
                    // The generic type is identified by its type name. Anything other than
                    // ImportClient is treated as a device, which then needs deviceSaveInDatabase.
                    if (typeParameterType.Name == "ImportClient")
                    {
                        updateClient = CreateMergeImportClient(clientSaveInDatabase, updateDbValueFromXLS, vari.NameOfTrait);
                        UpdateDataForClient(updateClient, cmd, importXLSManager, _traitWithSelectedXLSColumn);
                    }
                    else
                    {
                        updateDevice = CreateMergeImportDevice(deviceSaveInDatabase, updateDbValueFromXLS);
                        UpdateDataForDevice(updateDevice, cmd, importXLSManager);
                    }
                }
                compareTwoClients.Clear();
            }
            catch (Exception exception)
            {
                Logger.LogError(exception);
            }
        }

        /// <summary>
        /// When message is true, it shows the conflict dialog for a client or device, records the
        /// user's decision and apply-to-all flag in conflictDecision, and adds the spreadsheet
        /// value when the choice is KeepXLSValue. When message is false, it reuses the first stored
        /// apply-to-all decision for the trait; the caller sets message to false only when such a
        /// decision exists, so First finds one. Any other decision leaves the stored value.
        /// </summary>
        private void GetDecisionOfConflict(bool message, Type typeParameterType, Variance variance, string nameOfColumn, XLSTypes nameOfTrait, Variance item, ImportClient clientSaveInDatabase, ImportXLSDevice deviceSaveInDatabase, Dictionary<XLSTypes, string> updateDbValueFromXLS)
        {
            if (message)
            {
                MergeChangesXLSViewModel mergeChangesXLSViewModel = null;
                if (typeParameterType.Name == "ImportClient")
                {
                    mergeChangesXLSViewModel = ShowConflictInfo(clientSaveInDatabase.ClientId, clientSaveInDatabase.ClientName, string.Empty, string.Empty, variance, nameOfColumn, nameOfTrait, Resource.client2);
                }
                else
                {
                    mergeChangesXLSViewModel = ShowConflictInfo(clientSaveInDatabase.ClientId, clientSaveInDatabase.ClientName, deviceSaveInDatabase.DeviceId, deviceSaveInDatabase.DeviceName, variance, nameOfColumn, nameOfTrait, Resource.Device2);
                }

                // Every shown dialog adds an entry, including those without the apply-to-all flag;
                // only flagged entries are consulted later.
                conflictDecision.Add(new ResolveConflictDecision
                {
                    NameOfTrait = item.NameOfTrait,
                    Decision = mergeChangesXLSViewModel._model._dialogResult,
                    IsUsedInAllNextConflict = mergeChangesXLSViewModel._model.IsUsedInAllNextConflicts,
                    Value = item.ValueFromXLS
                });

                switch (mergeChangesXLSViewModel._model._dialogResult)
                {
                    case XLS_MERGE_TYPES.KeepXLSValue:
                        updateDbValueFromXLS.Add(nameOfTrait, variance.ValueFromXLS.ToString());
                        break;
                }
            }
            else if (conflictDecision.First(x => x.NameOfTrait == nameOfTrait && x.IsUsedInAllNextConflict).Decision == XLS_MERGE_TYPES.KeepXLSValue)
            {
                updateDbValueFromXLS.Add(nameOfTrait, variance.ValueFromXLS.ToString());
            }
        }

        /// <summary>
        /// Keeps the stored ClientId and fills only the traits present in updateDbValueFromXLS. The
        /// remaining traits stay empty and are skipped by the empty-value filter in
        /// UpdateDataForClient.
        /// </summary>
        private ImportClient CreateMergeImportClient(ImportClient clientSaveInDatabase, Dictionary<XLSTypes, string> updateDbValueFromXLS, XLSTypes nameOfTrait)
        {
            return new ImportClient()
            {
                ClientId = clientSaveInDatabase.ClientId,
                ClientName = updateDbValueFromXLS.TryGetValue(XLSTypes.ClientName, out string clientName) ? clientName : string.Empty,
                ClientCity = updateDbValueFromXLS.TryGetValue(XLSTypes.ClientCity, out string clientCity) ? clientCity : string.Empty,
                ClientEmail = updateDbValueFromXLS.TryGetValue(XLSTypes.ClientEmail, out string clientEmail) ? clientEmail : string.Empty,
                ClientAddress = updateDbValueFromXLS.TryGetValue(XLSTypes.ClientAddress, out string clientAddress) ? clientAddress : string.Empty,
                ClientPhoneNumber = updateDbValueFromXLS.TryGetValue(XLSTypes.ClientPhoneNumber, out string clientPhoneNumber) ? clientPhoneNumber : string.Empty,
                ClientZipCode = updateDbValueFromXLS.TryGetValue(XLSTypes.ClientZipCode, out string clientZipCode) ? clientZipCode : string.Empty,
            };
        }

        /// <summary>
        /// Keeps the stored DeviceId, which UpdateDataForDevice matches against ShortName. The
        /// other traits come from updateDbValueFromXLS or stay empty.
        /// </summary>
        private ImportXLSDevice CreateMergeImportDevice(ImportXLSDevice deviceSaveInDatabase, Dictionary<XLSTypes, string> updateDbValueFromXLS)
        {
            return new ImportXLSDevice()
            {
                DeviceId = deviceSaveInDatabase.DeviceId,
                DeviceName = updateDbValueFromXLS.TryGetValue(XLSTypes.DeviceName, out string deviceName) ? deviceName : string.Empty,
                DeviceManufacturer = updateDbValueFromXLS.TryGetValue(XLSTypes.DeviceManufacturer, out string deviceManufacturer) ? deviceManufacturer : string.Empty,
                DeviceAutoprocedure = updateDbValueFromXLS.TryGetValue(XLSTypes.DeviceAutoprocedure, out string deviceAutoprocedure) ? deviceAutoprocedure : string.Empty,
                DeviceCycle = updateDbValueFromXLS.TryGetValue(XLSTypes.DeviceCycle, out string deviceCycle) ? deviceCycle : string.Empty,
                DeviceModel = updateDbValueFromXLS.TryGetValue(XLSTypes.DeviceModel, out string deviceModel) ? deviceModel : string.Empty,
                DeviceSerialNumer = updateDbValueFromXLS.TryGetValue(XLSTypes.DeviceSerialNumer, out string deviceSerialNumer) ? deviceSerialNumer : string.Empty,
                DeviceYearOfProduction = updateDbValueFromXLS.TryGetValue(XLSTypes.DeviceYearOfProduction, out string deviceYearOfProduction) ? deviceYearOfProduction : string.Empty,
                DeviceClass = updateDbValueFromXLS.TryGetValue(XLSTypes.DeviceClass, out string deviceClass) ? deviceClass : string.Empty,
                DeviceVoltage = updateDbValueFromXLS.TryGetValue(XLSTypes.DeviceVoltage, out string deviceVoltage) ? deviceVoltage : string.Empty,
                DeviceTension = updateDbValueFromXLS.TryGetValue(XLSTypes.DeviceTension, out string deviceTension) ? deviceTension : string.Empty,
                DevicePower = updateDbValueFromXLS.TryGetValue(XLSTypes.DevicePower, out string devicePower) ? devicePower : string.Empty,
                DeviceDescription = updateDbValueFromXLS.TryGetValue(XLSTypes.DeviceDescription, out string deviceDescription) ? deviceDescription : string.Empty,
                DeviceDescription1 = updateDbValueFromXLS.TryGetValue(XLSTypes.DeviceDescription1, out string deviceDescription1) ? deviceDescription1 : string.Empty,
                DeviceDescription2 = updateDbValueFromXLS.TryGetValue(XLSTypes.DeviceDescription2, out string deviceDescription2) ? deviceDescription2 : string.Empty,
                DeviceDescription3 = updateDbValueFromXLS.TryGetValue(XLSTypes.DeviceDescription3, out string deviceDescription3) ? deviceDescription3 : string.Empty,

            };
        }

        /// <summary>
        /// Writes each non-empty merged value into the client database the command is connected to.
        /// The name goes to the Tree row with Id '1', and every other trait goes to the TreeDetails
        /// row with the same Key under TreeId '1'; an Update changes nothing when no such detail
        /// row exists. Parameters are cleared before and after each statement because the same
        /// command serves every write on this connection.
        /// </summary>
        private void UpdateDataForClient(ImportClient updateXLSClient, SQLiteCommand cmd, ImportXLSManager importXLSManager, Dictionary<XLSTypes, string> _traitWithSelectedXLSColumn)
        {
            Dictionary<string, string> updateCol = importXLSManager.CreateClientInsertValueDictionary(updateXLSClient).Where(k => k.Value?.Length != 0).ToDictionary(x => x.Key, x => x.Value);
            string sql = string.Empty;

            foreach (var item in updateCol)
            {
                cmd.Parameters.Clear();
                cmd.Parameters.AddWithValue("@value", item.Value ?? string.Empty);
                cmd.Parameters.AddWithValue("@key", item.Key);
                if (item.Key == XLSTypes.ClientName.ToString())
                {
                    sql = "Update Tree Set Name = @value Where Id = '1'";
                    importXLSManager.ExecuteNonQuery(cmd, sql);
                }
                else
                {
                    sql = "Update TreeDetails Set Value = @value Where Key = @key And TreeId = '1'";
                    importXLSManager.ExecuteNonQuery(cmd, sql);
                }
                cmd.Parameters.Clear();
            }
        }

        /// <summary>
        /// Follows the same pattern as UpdateDataForClient, but the device is found by a ShortName
        /// equal to its DeviceId. The name updates the Tree row. Other traits go through Insert Or
        /// Replace, with the row Id and TreeId taken from subqueries on that ShortName.
        /// </summary>
        private void UpdateDataForDevice(ImportXLSDevice importXLSDevice, SQLiteCommand cmd, ImportXLSManager importXLSManager)
        {
            Dictionary<string, string> updateCol = importXLSManager.CreateDeviceInsertValueDictionary(importXLSDevice).Where(k => k.Value?.Length != 0).ToDictionary(x => x.Key, x => x.Value);
            string sql = string.Empty;

            foreach (var item in updateCol)
            {
                cmd.Parameters.Clear();
                cmd.Parameters.AddWithValue("@value", item.Value ?? string.Empty);
                cmd.Parameters.AddWithValue("@key", item.Key);
                cmd.Parameters.AddWithValue("@deviceId", importXLSDevice.DeviceId ?? string.Empty);
                if (item.Key == XLSTypes.DeviceName.ToString())
                {
                    sql = "Update Tree Set Name = @value Where ShortName = @deviceId";
                    importXLSManager.ExecuteNonQuery(cmd, sql);
                }
                else
                {
                    sql = "Insert Or Replace Into TreeDetails (Id, TreeId, Key, Value) " +
                        "Values ((Select Id From TreeDetails Where TreeId = (Select Id From Tree Where ShortName = @deviceId" + " And Key = @key)), " +
                        "(Select Id From Tree Where ShortName = @deviceId" + ")," +
                        " @key, @value)";
                    importXLSManager.ExecuteNonQuery(cmd, sql);
                }
                cmd.Parameters.Clear();
            }
        }

        /// <summary>
        /// Opens the modal merge dialog for one conflicting trait. The dialog is labelled with the
        /// client, the device when there is one, the chosen spreadsheet header and both values.
        /// ClosedWindow is subscribed before showing, so raising it on the model calls the window's
        /// OnWindowClosed. The view model is returned, and the caller reads _dialogResult and
        /// IsUsedInAllNextConflicts from its _model as soon as this returns.
        /// </summary>
        private MergeChangesXLSViewModel ShowConflictInfo(string clientId, string clientName, string deviceId, string deviceName, Variance variance, string nameOfColumn, XLSTypes nameOfTrait, string treeElementType)
        {
            ModalWindow modalWindow = new ModalWindow();
            MergeChangesXLSViewModel mergeChangesXLSViewModel = new MergeChangesXLSViewModel();

            mergeChangesXLSViewModel._model.ClosedWindow += modalWindow.OnWindowClosed;
            mergeChangesXLSViewModel._model.InitValues(clientId, clientName, deviceId, deviceName, _traitWithSelectedXLSColumn[nameOfTrait], variance.ValueFromDataBase.ToString(), variance.ValueFromXLS.ToString(), treeElementType, nameOfColumn);
            modalWindow.ShowWindow(mergeChangesXLSViewModel, Resource.Warning, true, false, true);

            return mergeChangesXLSViewModel;
        }

        /// <summary>
        /// Client rows come first, then device rows; the result maps each ticked trait to its
        /// chosen header.
        /// </summary>
        private Dictionary<XLSTypes, string> GetDataFromPanelAndCreateTraitWithSelectedXLSColumnDictionary()
        {
            List<XLSrow> selectedHeaderInXLSPanel = CreateListOfImportRowForClientAndDevices();
            return CreateTraitWithSelectedXLSColumnDictionary(selectedHeaderInXLSPanel);
        }

        /// <summary>
        /// Uses reflection to read, for each trait in the list, the property of importXLS whose
        /// name equals the trait's enum name; for example, XLSTypes.ClientCity reads ClientCity. A
        /// trait with no matching property is left out rather than causing a failure. This is
        /// called with both the required and the optional trait lists before validation.
        /// </summary>
        private Dictionary<XLSTypes, string> CreateDictionaryWithTraitFromPanelAndValueFromXLS<T>(T importXLS, List<XLSTypes> nonrequiedAndSelectedTraitInPanelArray) where T : IImportExcel
        {
            Dictionary<XLSTypes, string> traitFromPanelXLS = new Dictionary<XLSTypes, string>();
            foreach (var item in nonrequiedAndSelectedTraitInPanelArray)
            {
                foreach (var prop in importXLS.GetType().GetProperties().Where(x => x.Name == item.ToString()))
                {
                    traitFromPanelXLS.Add(item, prop.GetValue(importXLS).ToString());
                }
            }
            return traitFromPanelXLS;
        }

        /// <summary>
        /// Appends to the new list returned by GetOnlyImportRow, so the panels' own row collections
        /// are left untouched.
        /// </summary>
        private List<XLSrow> CreateListOfImportRowForClientAndDevices()
        {
            List<XLSrow> traitWithSelectedClientImportPanel = GetOnlyImportRow(_clientXLSPanel);
            List<XLSrow> traitWithSelectedDeviceImportPanel = GetOnlyImportRow(_deviceXLSPanel);

            traitWithSelectedClientImportPanel.AddRange(traitWithSelectedDeviceImportPanel);
            return traitWithSelectedClientImportPanel;
        }

        private List<XLSTypes> GetDataFromPanelAndCreateImportTraitList(List<XLSrow> _XLSPanel)
        {
            List<XLSTypes> xlsTraitList = new List<XLSTypes>();
            foreach (var item in _XLSPanel)
            {
                xlsTraitList.Add(item.type);
            }
            return xlsTraitList;
        }

        /// <summary>
        /// Takes the first entry of type TABLE in the OLE DB schema, so only the first sheet the
        /// provider lists is imported. Rows[0] throws when the workbook lists none.
        /// </summary>
        private string GetNameOfExcelSheet(ExcelConnection connection)
        {
            return connection.GetConnection().GetOleDbSchemaTable(OleDbSchemaGuid.Tables, new object[] { null, null, null, "TABLE" }).Rows[0].Field<string>("TABLE_NAME");
        }

        /// <summary>
        /// Adds one entry per ticked row; Add throws if two rows share a trait type.
        /// </summary>
        private Dictionary<XLSTypes, string> CreateTraitWithSelectedXLSColumnDictionary(List<XLSrow> selectedHeaderInXLSPanel)
        {
            Dictionary<XLSTypes, string> traitWithSelectedXLSColumnHeader = new Dictionary<XLSTypes, string>();

            foreach (var temp in selectedHeaderInXLSPanel)
            {
                traitWithSelectedXLSColumnHeader.Add(temp.type, temp.SelectedXLSColumnHeader);
            }
            return traitWithSelectedXLSColumnHeader;
        }

        /// <summary>
        /// Returns true when any ticked row has a null or empty header; unticked rows are not
        /// checked.
        /// </summary>
        private bool IsImportWithEmptySelectedHeader(XLSPanel XLSPanel)
        {
            if (XLSPanel.XLSRowBuilder.XLSrows.Where(x => x.IsImport == true).ToList().FirstOrDefault(x => x.SelectedXLSColumnHeader?.Length == 0 || x.SelectedXLSColumnHeader == null) != null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Calls OnClosedWindow, as ImportDataFromXLS does after a finished import, but without
        /// importing anything.
        /// </summary>
        public void Close()
        {
            OnClosedWindow();
        }
    }
}
