/*
 * Runs the main window's model: the constructor prepares the data folders and settings connection,
 * may show a welcome window, applies the stored language, registers this object with the tree,
 * client and test subjects, and then either shows a login panel or logs in directly. A successful
 * login in InitConfig loads the user and builds the tree for the last selected client, a SQLite
 * file under Constants.PathToPatAnalyzeClients named by the shared static Constants.ClientIdName.
 * Most public methods open a ModalWindow around a view model and hook the model's ClosedWindow
 * event to the window so the model can close it. Imports, search and observer updates reload the
 * tree through InitTreeViewModel or ChangeClient. Backup and restore close the settings connection
 * before touching files and reopen it afterwards.
 */
using Database;
using DataTypes;
using DataTypes.Enums;
using DataTypes.EventsArgs;
using Domain.Client;
using Domain.Settings;
using Helpers;
using LangDictionary;
using MVVM.Backups;
using MVVM.CustomControls;
using MVVM.DataProviders;
using MVVM.DataProviders.TelbetorReader;
using MVVM.DataProviders.TelbetorReader.ExportFromPatPlus;
using MVVM.Event;
using MVVM.Managers;
using MVVM.Observer;
using MVVM.ViewModels;
using MVVM.WindowService;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.OleDb;
using System.Data.SQLite;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Windows = System.Windows;
using Application = System.Windows.Application;
using Cursor = System.Windows.Forms.Cursor;
using Cursors = System.Windows.Forms.Cursors;
using DialogResult = System.Windows.Forms.DialogResult;
using FolderBrowserDialog = System.Windows.Forms.FolderBrowserDialog;
using MessageBox = System.Windows.MessageBox;
using OpenFileDialog = Microsoft.Win32.OpenFileDialog;
using SaveFileDialog = Microsoft.Win32.SaveFileDialog;
using Settings = LangDictionary.Properties.Resource;

namespace MVVM.Models
{
    /// <summary>
    /// Implements the observer interface so that the three subjects created in InitObserver can
    /// call Update with an OBSERVER flag when selection or client changes; it also keeps
    /// TreeViewModels, the static current user and the static progress window that other windows
    /// read.
    /// </summary>
    public class MainWindowModel : ObservableObject, MVVM.Observer.IObserver<OBSERVER>
    {
        #region public properties

        /// <summary>
        /// Raised only through OnSoftwareVersionChanged, which CheckRegistration calls from inside
        /// its background task, so handlers can run outside the UI thread and should re-read
        /// SoftwareVersion.
        /// </summary>
        public event EventHandler<EventArgs> SoftwareVersionChanged;

        /// <summary>
        /// Set by InitConfig to the Name of the person whose login and password matched.
        /// </summary>
        public string UserNameText
        {
            get { return _userNameText; }
            set { SetProperty(ref _userNameText, value, nameof(UserNameText)); }
        }
        /// <summary>
        /// Replaced with an empty collection on every InitConfig call; InitTreeViewModel adds a
        /// TreeViewModel only while it is empty, so the code here puts at most one item in it, and
        /// several commands treat a non-empty collection as "a client is loaded".
        /// </summary>
        public ObservableCollection<TreeViewModel> TreeViewModels
        {
            get { return _treeViewModels; }
            set { SetProperty(ref _treeViewModels, value, nameof(TreeViewModels)); }
        }
        /// <summary>
        /// Expose the subjects built in InitObserver so other view models can publish selection
        /// changes; they stay null until the constructor reaches InitObserver.
        /// </summary>
        public CurrentTestSelected GetObserverTestSelected => _currentTestSelected;
        public CurrentClientChanged GetObserverClientChanged => _currentClientChanged;
        public CurrentTreeSelected GetObserverTreeSelected => _currentTreeSelected;

        /// <summary>
        /// Cached copies of the subjects' current values, refreshed in Update; _treeSelected
        /// supplies the file name prefix in ExportData and the element passed to the merge and move
        /// windows.
        /// </summary>
        private Test _testSelected;
        private Tree _treeSelected;
        private bool _clientChanged;

        /// <summary>
        /// Builds the help view model with its fixed help link, hooks ClosedWindow so the model can
        /// close the modal window, and shows it with the localized Help title.
        /// </summary>
        public void OpenHelp()
        {
            ModalWindow window = new ModalWindow();
            HelpViewModel helpViewModel = new HelpViewModel();
            helpViewModel.HelpHyperLink = "https://help.updates.example/Home/Help?ShortName=PATAnaliza&culture=";
            helpViewModel._model.ClosedWindow += window.OnWindowClosed;
            window.ShowWindow(helpViewModel, Settings.Help, true, false, true);
        }

        /// <summary>
        /// Opens help only when the connectivity check passes; otherwise a warning popup tells the
        /// user to visit the help link later.
        /// </summary>
        public void CheckForInternetConnectivity()
        {
            if (InternetConnectivity.IsInternetConnectionOn())
            {
                OpenHelp();
            }
            else
            {
                MessagePopupWindow popup = new MessagePopupWindow(Settings.Warning, Settings.NoInternetConnectivityVisitHelpLink, MESSAGE_POPUP_TYPES.Ok);
                popup.ShowDialog();
            }
        }

        /// <summary>
        /// The tree view model that InitTreeViewModel selects after creating it; the VAL6 import
        /// windows receive it as their target.
        /// </summary>
        public TreeViewModel SelectedTreeViewModel
        {
            get { return _treeViewModel; }
            set { SetProperty(ref _treeViewModel, value, nameof(SelectedTreeViewModel)); }
        }
        /// <summary>
        /// Bound display text; the constructor sets it to the localized Example string.
        /// </summary>
        public string Text
        {
            get { return _text; }
            set { SetProperty(ref _text, value, nameof(Text)); }
        }
        /// <summary>
        /// Computed on every read: localized program title, the entry assembly version in
        /// parentheses, then "registered for" followed by the registered user name or, in demo
        /// mode, the DEMO label.
        /// </summary>
        public string SoftwareVersion
        {
            get
            {
                // Picks the user name only when the registration reports it is not a demo; any
                // other case shows the DEMO text.
                string registeredInfo = Settings.RegisteredFor + " " + (global::Registration.IsDemo == false ? global::Registration.UserName : Settings.DEMO);
                return $"{Settings.TelbetorAnalysis} ({Assembly.GetEntryAssembly().GetName().Version.ToString()}) {registeredInfo}";
            }
        }
        /// <summary>
        /// Filled by CheckRegistration with the full registration info once its background task has
        /// run.
        /// </summary>
        public string RegistrationFor { get; private set; }

        /// <summary>
        /// Downloads the newest version string and compares it with the entry assembly version as
        /// plain text, so any difference, older or newer, leads to Update, which asks the user.
        /// Every exception, including a failed request, is swallowed so startup continues silently
        /// offline.
        /// </summary>
        public async Task CheckProgramVersion()
        {
            try
            {
                var assemblyVersion = Assembly.GetEntryAssembly().GetName().Version.ToString();
                var version = await HttpController.HttpGet("https://www.updates.example/download.php?grupa=TelbetorPATAnaliza&version=true");
                if (assemblyVersion != version)
                {
                    await Update();
                }
            }
            catch (Exception)
            {
            }
        }


        protected virtual void OnSoftwareVersionChanged()
        {
            // A fresh EventArgs carries no data; listeners only learn that the version text should
            // be read again.
            SoftwareVersionChanged?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Opens the settings connection, restores the last client file name, seeds a default image
        /// if none exists, applies the language, clears the tree collection and then looks up the
        /// person by login and hashed password. Returns false if setup throws or no person matches;
        /// only on a match is the tree built and the current user stored.
        /// </summary>
        public bool InitConfig(string login, string pass)
        {
            try
            {
                // The default image is read from the Image folder beside the entry executable, and
                // only when the DefaultImage setting is missing.
                string imageFilePath = Path.Combine(Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), "Image"), "default.png");
                DatabaseConnection.EstablishConnection();
                // Writes the stored last client file name into shared state that every SQLite path
                // in this class uses; if the setting is absent, reading Value throws and the catch
                // below makes the method return false.
                Constants.ClientIdName = DatabaseConnection.DbSettings.SettingsControllerManager.SettingControllers.GetSettingByType(SETTING_TYPES.LastSelectedClientFile).Value;
                // Seeds the DefaultImage setting once: the image is resized by ImageProcessing to
                // 256 by 256, turned into a BitmapImage and stored as Base64 text under that key.
                if (DatabaseConnection.DbSettings.SettingsControllerManager.SettingControllers.GetSettingByType(SETTING_TYPES.DefaultImage) == null)
                {
                    System.Drawing.Image img = System.Drawing.Image.FromFile(imageFilePath);
                    ImageProcessing imageProc = new ImageProcessing(256, 256);
                    img = imageProc.ImageResize(img);
                    BitmapImage bitMapImage = imageProc.ConvertImageToBitMapImage(imageProc.ImageToByteArray(img));
                    Setting setting = new Setting
                    {
                        Key = "DefaultImage",
                        Value = Convert.ToBase64String(imageProc.BitMapImageToByteArray(bitMapImage))
                    };
                    SettingController controller = new SettingController();
                    controller.SaveUpdateSetting(setting);
                }
            }
            catch (Exception e)
            {
                Logger.LogError(e);
                return false;
            }
            // Only constructing LangConfigurator matters here; the instance is discarded. With no
            // Language setting the current language stays as it was.
            var langType = DatabaseConnection.DbSettings.SettingsControllerManager.SettingControllers.GetSettingByType(SETTING_TYPES.Language);
            if (langType != null)
            { LangConfigurator _ = new LangConfigurator(EnumTools.TryParseEnum<LANGUAGE_TYPES>(langType.Value)); }
            // A new empty collection makes InitTreeViewModel create a fresh TreeViewModel for this
            // login instead of refreshing an old one.
            TreeViewModels = new ObservableCollection<TreeViewModel>();
            // Any value other than this fixed hash literal goes through CreateMd5HashPassword,
            // which returns strings already recognised as MD5 unchanged, so callers may pass
            // either a typed password or the stored hash, as ShowLoginPanel does.
            if (pass != "21232f297a57a5a743894a0e4a801fc3")
            {
                pass = CreateMd5HashPassword(pass);
            }
            // Compares the login and the hashed password exactly with every stored person and
            // takes the first match.
            var user = DatabaseConnection.DbSettings.SettingsControllerManager.PersonControllers.GetAllPersons().FirstOrDefault(x => x.Login == login && x.Password == pass);
            if (user == null) { return false; }
            InitTreeViewModelOnStartup();
            _currentUser = user;
            UserNameText = user.Name;
            return true;
        }

        /// <summary>
        /// Returns the input unchanged when PasswordBoxAssistant.IsMD5 accepts it; otherwise
        /// HashUtil produces the digest with the MD5 instance created here.
        /// </summary>
        private string CreateMd5HashPassword(string password)
        {
            MD5 md5Hash = MD5.Create();
            if (PasswordBoxAssistant.IsMD5(password))
            {
                return password;
            }

            return HashUtil.GetMd5Hash(md5Hash, password);
        }

        /// <summary>
        /// Builds the tree only when the remembered client file exists on disk. A null name gives a
        /// path ending in a backslash, which File.Exists reports as false; an empty name is also
        /// rejected by the length test.
        /// </summary>
        private void InitTreeViewModelOnStartup()
        {
            if (File.Exists($"{Constants.PathToPatAnalyzeClients}\\{Constants.ClientIdName}"))
                if (Constants.ClientIdName?.Length != 0)
                    InitTreeViewModel();
        }

        /// <summary>
        /// Runs the two repair passes on the current client file first, then either creates the
        /// single TreeViewModel or refreshes the existing one; any exception is logged and not
        /// rethrown, so callers continue with the previous tree.
        /// </summary>
        private void InitTreeViewModel()
        {
            try
            {
                RepairDbFromNullIds();
                RepairInsoectorIDFromUserToInspector();
                if (!TreeViewModels.Any())
                {
                    Cursor.Current = Cursors.WaitCursor;
                    // The tree view model gets this model so it can reach the observer subjects
                    // and call back into the main window.
                    TreeViewModels.Add(new TreeViewModel(this));
                    SelectedTreeViewModel = TreeViewModels.LastOrDefault();
                    Cursor.Current = Cursors.Default;
                }
                else
                {
                    // With a tree already present, only a refresh is needed; the collection's last
                    // item is the one this class added.
                    TreeViewModels.LastOrDefault().RefreshTree();
                }
            }
            catch (Exception e)
            {
                Logger.LogError(e);
            }
        }

        /// <summary>
        /// Opens the client file directly, with UTC date handling and pooling, and removes rows
        /// that the tree cannot use. Errors are logged and swallowed so a damaged file still lets
        /// InitTreeViewModel continue.
        /// </summary>
        private void RepairDbFromNullIds()
        {
            try
            {
                using (SQLiteConnection conn = new SQLiteConnection($"Data Source={Constants.PathToPatAnalyzeClients}\\{Constants.ClientIdName}; Version=3;datetimeformat=UniversalTime;datetimekind=Utc;Pooling=true", true))
                {
                    conn.Open();
                    using (SQLiteCommand command = conn.CreateCommand())
                    {
                        command.CommandType = CommandType.Text;
                        // TreeDetails rows without a TreeId are deleted outright.
                        command.CommandText =
                            "Delete From TreeDetails where TreeId is null;";
                        command.ExecuteNonQuery();
                        command.CommandType = CommandType.Text;
                        // BETWEEN is inclusive, so Type 0 and 1000 are kept while -1 or 1001 are
                        // deleted; rows whose Type is NULL make the condition NULL and are not
                        // deleted.
                        command.CommandText =
                            "Delete from Value where Type not between 0 and 1000";
                        command.ExecuteNonQuery();
                        conn.Close();
                        // Forces a collection and waits for pending finalizers after closing, so
                        // unreferenced SQLite objects are finalized before the file is used again.
                        GC.Collect();
                        GC.WaitForPendingFinalizers();
                    }
                }
            }
            catch (Exception e)
            {
                Logger.LogError(e);
            }
        }

        /// <summary>
        /// Reassigns tests recorded under a non-inspector person to the inspector with the same
        /// name. Example: a person with Id 3 and name N has 5 tests; if an inspector named N has Id
        /// 7, those tests get InspectorId 7. With no same-named inspector the tests stay as they
        /// are; errors are logged and swallowed.
        /// </summary>
        private void RepairInsoectorIDFromUserToInspector()
        {
            try
            {
                using (SQLiteConnection conn = new SQLiteConnection($"Data Source={Constants.PathToPatAnalyzeClients}\\{Constants.ClientIdName}; Version=3;datetimeformat=UniversalTime;datetimekind=Utc;Pooling=true", true))
                {
                    conn.Open();
                    // Persons come from the settings database while the tests live in the client
                    // file opened above, so the two are joined only through these Ids.
                    var users = DatabaseConnection.DbSettings.SettingsControllerManager.PersonControllers.GetAllPersons();

                    for (int i = 0; i < users.Count; ++i)
                    {
                        // Inspectors are skipped; only other person types are checked for tests
                        // that point at them.
                        if (users[i].Type == (int)PERSON_TYPES.Inspector) { continue; }
                        using (SQLiteCommand command = conn.CreateCommand())
                        {
                            command.CommandType = CommandType.Text;
                            command.CommandText =
                                $"SELECT Count(*) FROM Test WHERE InspectorId = {users[i].Id}";
                            var value = command.ExecuteScalar();

                            // SQLite returns COUNT results as a 64-bit integer; the type test
                            // skips any other result before the cast.
                            if (value is long && (long)value > 0)
                            {
                                string name = users[i].Name;
                                var inspector = DatabaseConnection.DbSettings.SettingsControllerManager.PersonControllers.GetPersonByNameAndType(name, PERSON_TYPES.Inspector);

                                if (inspector != null)
                                {
                                    command.CommandText =
                                    $"UPDATE  Test SET InspectorId =@inspector WHERE InspectorId = {users[i].Id}";
                                    // A new command is created for every person, so this parameter
                                    // is added only once per command and does not pile up across
                                    // loop passes.
                                    command.Parameters.Add("@inspector", DbType.Int32).Value = inspector.Id;

                                    command.ExecuteNonQuery();
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Logger.LogError(e);
            }
        }

        /// <summary>
        /// Sending needs a loaded client; with an empty tree collection the user only gets the
        /// select-client warning.
        /// </summary>
        public void SendStructureToMeter()
        {
            if (TreeViewModels.Any())
            {
                TelbetorReaderLoader.SendData();
            }
            else
            {
                MessagePopupWindow popup = new MessagePopupWindow(Settings.Warning, Settings.PleaseSelectClient, MESSAGE_POPUP_TYPES.Ok);
                popup.ShowDialog();
            }
        }

        /// <summary>
        /// Loads data from the reader and, when new files arrived, chooses the importer by
        /// extension: a first file ending in val6 opens the interactive VAL6 import window;
        /// otherwise any file ending in .esonel is imported through its own importer; otherwise all
        /// files go to the client importer. A successful import opens the client chooser. With no
        /// new data it returns before the garbage collection step; exceptions are logged.
        /// </summary>
        public void OpenTelbetorReaderWindow()
        {
            try
            {
                TelbetorReaderLoader.LoadData();

                bool transferedCorrectly = false;

                if (TelbetorReaderLoader.IsNewDataLoaded)
                {
                    if (TelbetorReaderLoader.RetrivedFiles.FirstOrDefault() != null)
                    {
                        // Only the first retrieved file is tested for val6, while the next branch
                        // searches the whole list for its extension.
                        if (TelbetorReaderLoader.RetrivedFiles.FirstOrDefault().EndsWith("val6"))
                        {
                            ModalWindow window = new ModalWindow();
                            ImportDataFromVAL6ViewModel importViewModel = new ImportDataFromVAL6ViewModel(TelbetorReaderLoader.RetrivedFiles.FirstOrDefault(), this,
                                new ImportDataFromVAL6Model(TelbetorReaderLoader.RetrivedFiles.FirstOrDefault()), SelectedTreeViewModel);
                            importViewModel._model.ClosedWindow += window.OnWindowClosed;
                            window.ShowWindow(importViewModel, Settings.Import, true, false, true);
                            // The modal window blocks until closed, so the import result is read
                            // only after the user finishes the import window.
                            transferedCorrectly = importViewModel._model.DataImportedCorrectly;
                        }
                        else if (TelbetorReaderLoader.RetrivedFiles.Find(x => x.EndsWith(".esonel")) != null)
                        {
                            Cursor.Current = Cursors.WaitCursor;
                            var path = TelbetorReaderLoader.RetrivedFiles.Find(x => x.EndsWith(".esonel"));
                            // The pair holds the original and the file to read; with no archive to
                            // extract here, both are the same path.
                            ImportDataFromEsonelToDatabase import = new ImportDataFromEsonelToDatabase(new[] { (path, path) });
                            transferedCorrectly = import.DataImportedCorrectly;
                            Cursor.Current = Cursors.Default;
                        }
                        else
                        {
                            Cursor.Current = Cursors.WaitCursor;
                            ImportDataFromClientToDatabase import = new ImportDataFromClientToDatabase(TelbetorReaderLoader.RetrivedFiles.ToArray());
                            transferedCorrectly = import.DataImportedCorrectly;
                            Cursor.Current = Cursors.Default;
                        }
                        if (transferedCorrectly)
                        {
                            ChangeClient();
                        }
                    }
                }
                else
                {
                    return;
                }
                GarbageCollection();
            }
            catch (Exception e)
            {
                Logger.LogError(e);
            }
        }
        
        /// <summary>
        /// Copies the chosen .client file and rewrites the TRE_Value12 dates of its Tree table in
        /// the copy only, leaving the original untouched. Example: picking a.client creates
        /// a_Converted.client beside it and changes that file.
        /// </summary>
        public void FixNextTestDates()
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = "(*.client;)|*.client;";
            if (openFileDialog.ShowDialog() == true)
            {
                var extension = System.IO.Path.GetExtension(openFileDialog.FileName);
                var convertedFile = openFileDialog.FileName.Replace(extension, ("_Converted" + extension));
                // Overwrites an existing converted copy from an earlier run.
                File.Copy(openFileDialog.FileName, convertedFile, true);
                var SQLiteConnectionToOldDb = new SQLiteConnection($"Data Source={ convertedFile };Version=3;", true);
                
                SQLiteConnectionToOldDb.Open();
                SQLiteCommand dateCommand = new SQLiteCommand
                {
                    CommandText = "SELECT TREk_1_ID,TRE_Value12 FROM Tree WHERE TRE_Value12 NOT NULL",
                    Connection = SQLiteConnectionToOldDb
                };
                SQLiteDataReader reader = dateCommand.ExecuteReader();
                // All updates are collected into one batch between BEGIN and END TRANSACTION, so
                // they commit together in the final ExecuteNonQuery, whose affected-row count
                // appears in the success popup.
                string query = "BEGIN TRANSACTION;";
                while (reader.Read())
                {
                    int id = reader.GetInt32(0);
                    // Text is tried against every date and time pattern of the current culture; a
                    // match is rewritten in the sortable yyyy-MM-ddTHH:mm:ss form, while text that
                    // matches no pattern gives null and that row is left as it is.
                    var nextTestDate = DateTime.TryParseExact(reader.GetString(1), CultureInfo.CurrentCulture.DateTimeFormat.GetAllDateTimePatterns(), CultureInfo.InvariantCulture, DateTimeStyles.None, out var result) ? result.ToString("s") : null;
                    if (nextTestDate != null)
                    {
                        query += $"UPDATE Tree SET TRE_Value12 = '{nextTestDate}' WHERE TREk_1_ID IS {id};";
                    }
                }
                query += "END TRANSACTION;";
                var rows = new SQLiteCommand
                {
                    CommandText = query,
                    Connection = SQLiteConnectionToOldDb
                }.ExecuteNonQuery();
                MessagePopupWindow popup = new MessagePopupWindow(Settings.Ok, string.Format(Settings.DatetimeConvertSuccess, rows), MESSAGE_POPUP_TYPES.Ok);
                popup.ShowDialog();
            }
        }
        /// <summary>
        /// Asks for confirmation with the restore prompt, runs the export with a wait cursor, opens
        /// the client chooser on success and shows a warning on failure.
        /// </summary>
        public void ExportDataFromPatPlus()
        {
            MessagePopupWindow popup = new MessagePopupWindow(Settings.Restore, Settings.RestoreMessage, MESSAGE_POPUP_TYPES.OK_Cancel);
            if (popup.ShowDialog())
            {
                Cursor.Current = Cursors.WaitCursor;
                ExportDataFromPatPlus data = new ExportDataFromPatPlus();
                if (data.TryExport())
                { ChangeClient(); }
                else
                {
                    MessagePopupWindow popup2 = new MessagePopupWindow(Settings.Warning, Settings.ExportFail, MESSAGE_POPUP_TYPES.Ok);
                    popup2.ShowDialog();
                }
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Lets the user pick a file and dispatches on its lowercase extension: client, esonel,
        /// val6, xls or cpadb, each with its own format check or window. The wait cursor is set
        /// before the dialog result is checked and reset after the branches; a successful import
        /// opens the client chooser. OleDb errors, which can come from reading xls, show a specific
        /// message; anything else is only logged.
        /// </summary>
        public void ImportClient()
        {
            var TempFolder = Path.GetTempPath();
            ZipArchive archive = null;
            try
            {
                Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
                dlg.Filter = "(*.xls; *.client; *.val6; *.cpadb; *.esonel)|*.xls; *.client; *.val6; *.cpadb; *.esonel";

                bool? result = dlg.ShowDialog();
                bool dataImportCorrect = false;

                Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
                // The shared static progress window is reused, so its counter is reset and its
                // owner set to the main window before any import shows it.
                progress.model.Counter = 0;
                progress.Owner = Application.Current.MainWindow;

                if (result == true)
                {
                    string fileExtension = Path.GetExtension(dlg.FileName).ToLower();
                    if (fileExtension.EndsWith("client"))
                    {
                        // Check ImportClient databse controller.
                        var dbControllerImportCorrect = new CorrectClientFormatImport(dlg.FileName);
                        if (dbControllerImportCorrect.CheckIsDbFormatCorrect())
                        {
                            // The import runs on a task while ShowDialog keeps the UI modal; once
                            // the progress window closes, Result waits for the task if it is still
                            // running and gives the import outcome.
                            var taskInsert = Task.Factory.StartNew(() => new ImportDataFromClientToDatabase(new[] { dlg.FileName }).DataImportedCorrectly);
                            progress.ShowDialog();
                            dataImportCorrect = taskInsert.Result;
                        }
                        else
                        {
                            MessagePopupWindow popup = new MessagePopupWindow(Settings.Warning, Settings.WrongFileFormat, MESSAGE_POPUP_TYPES.Ok);
                            popup.ShowDialog();
                        }
                    }
                    else if (fileExtension.EndsWith("esonel"))
                    {
                        // These files may be zip archives; extraction goes to a random folder
                        // under the temp path, and the importer then reads the esonel.esonel
                        // inside it.
                        var tempFolder = Path.Combine(Path.GetTempPath(), "brirodor_" + Path.GetRandomFileName());
                        var originalPath = dlg.FileName;
                        try
                        {
                            ZipFile.ExtractToDirectory(dlg.FileName, tempFolder);
                            dlg.FileName = Path.Combine(tempFolder, "esonel.esonel");
                        }
                        catch (InvalidDataException)
                        {
                            // try to open as old version
                        }
                        // Check ImportClient databse controller.
                        var dbControllerImportCorrect = new CorrectEsonelFormatImport(dlg.FileName);
                        if (dbControllerImportCorrect.CheckIsDbFormatCorrect())
                        {
                            // The importer receives both the file the user chose and the file
                            // actually read, which differ only when the archive was extracted.
                            var taskInsert = Task.Factory.StartNew(() => new ImportDataFromEsonelToDatabase(new[] { (originalPath, dlg.FileName) }).DataImportedCorrectly);
                            progress.ShowDialog();
                            dataImportCorrect = taskInsert.Result;
                        }
                        else
                        {
                            // The format check separates an empty file from a wrong format, so the
                            // warning can name the right cause.
                            MessagePopupWindow popup = new MessagePopupWindow(Settings.Warning, dbControllerImportCorrect.IsEmpty ? Settings.EmptyFile : Settings.WrongFileFormat, MESSAGE_POPUP_TYPES.Ok);
                            popup.ShowDialog();
                        }

                    }
                    else if (fileExtension.EndsWith("val6"))
                    {
                        var dbControllerImportCorrect = new CorrectVAL6FormatImport(dlg.FileName);
                        if (dbControllerImportCorrect.CheckIsDbFormatCorrect())
                        {
                            ModalWindow window = new ModalWindow();
                            ImportDataFromVAL6ViewModel importViewModel = new ImportDataFromVAL6ViewModel(dlg.FileName, this,
                                new ImportDataFromVAL6Model(dlg.FileName), SelectedTreeViewModel);
                            importViewModel._model.ClosedWindow += window.OnWindowClosed;
                            window.ShowWindow(importViewModel, Settings.Import, true, false, true);
                            // After the import window closes, pending finalizers run and all
                            // pooled SQLite connections are cleared so the VAL6 file and its
                            // temporary copy are released before the delete below.
                            GarbageCollection();
                            SQLiteConnection.ClearAllPools();
                            dataImportCorrect = importViewModel._model.DataImportedCorrectly;

                            // Removes the sidecar file named after the VAL6 file with a _temp
                            // suffix, if one was left.
                            if (File.Exists(dlg.FileName + "_temp")) { File.Delete(dlg.FileName + "_temp"); }
                        }
                        else
                        {
                            MessagePopupWindow popup = new MessagePopupWindow(Settings.Warning, Settings.WrongFileFormat, MESSAGE_POPUP_TYPES.Ok);
                            popup.ShowDialog();
                        }
                    }
                    else if (fileExtension.EndsWith("xls"))
                    {
                        // Before importing a spreadsheet the user may make a backup; answering Yes
                        // runs CreateBackupDB, and the import window opens whatever the answer
                        // was.
                        MessagePopupWindow popupCopyDB = new MessagePopupWindow(Settings.Warning, Settings.ImportXLSInfo,
                            MESSAGE_POPUP_TYPES.Yes_No);
                        if (popupCopyDB.ShowDialog())
                        {
                            CreateBackupDB();
                        }

                        ModalWindow window = new ModalWindow();
                        ImportFromXLSViewModel importViewModel = new ImportFromXLSViewModel(dlg.FileName,
                            new ImportFromXLSModel(
                                dlg.FileName));
                        importViewModel._model.ClosedWindow += window.OnWindowClosed;
                        window.ShowWindow(importViewModel, Settings.ImportFromXLS, true, false, true);

                        dataImportCorrect = importViewModel._model.isDataImportedCorrectly;
                    }
                    else if (fileExtension.EndsWith("cpadb"))
                    {
                        // A cpadb file is a zip; it is extracted into a temp folder named after
                        // the file up to its first dot, so site.v2.cpadb extracts to a folder
                        // named site.
                        var dirName = Path.Combine(TempFolder, dlg.SafeFileName.Split('.')[0]);
                        var listOfClients = new List<ZipArchiveEntry>();
                        try
                        {
                            using (archive = ZipFile.Open(dlg.FileName, ZipArchiveMode.Read))
                            {
                                // Only entries under PatAnalyzeClients are client files;
                                // ExportData writes them there.
                                listOfClients = archive.Entries.Where(x => x.FullName.Contains("PatAnalyzeClients")).ToList();
                                if (Directory.Exists(dirName))
                                {
                                    // Clears the folder left by an earlier extraction of a file
                                    // with the same base name, since ExtractToDirectory fails when
                                    // a target file already exists.
                                    Directory.Delete(dirName, true);
                                }

                                archive.ExtractToDirectory(dirName);
                                archive.Dispose();
                            }

                            foreach (var item in listOfClients)
                            {
                                // Directory entries in a zip have an empty Name and are skipped;
                                // each client file is imported, then moved into the clients
                                // folder, and File.Move throws if a file with that name is already
                                // there, which the catch below logs.
                                if (!String.IsNullOrEmpty(item.Name))
                                {
                                    var importClient = new ImportDataFromDatabase(item.Name, dlg.SafeFileName.Split('.')[0]);


                                    GarbageCollection();
                                    File.Move($"{Path.Combine(dirName, "PatAnalyzeClients")}\\{item.Name}",
                                        $"{Constants.PathToPatAnalyzeClients}\\{item.Name}");
                                }
                            }
                            // dirName contains the temp path and so is non-empty here; reaching
                            // this line marks the import as correct.
                            if (dirName.Length > 0) { dataImportCorrect = true; }
                        }
                        catch (Exception ex)
                        {
                            Logger.LogError(ex);
                        }
                    }
                    else
                    {
                        MessagePopupWindow popup = new MessagePopupWindow(Settings.Warning, Settings.WrongFileFormat, MESSAGE_POPUP_TYPES.Ok);
                        popup.ShowDialog();
                    }
                }
                Mouse.OverrideCursor = System.Windows.Input.Cursors.Arrow;
                if (dataImportCorrect == true) { ChangeClient(); }
            }
            catch (OleDbException ex)
            {
                Logger.LogError(ex);
                MessagePopupWindow popup = new MessagePopupWindow(Settings.Warning, Settings.CannotImportXLS, MESSAGE_POPUP_TYPES.Ok);
                popup.ShowDialog();
            }
            catch (Exception e)
            {
                Logger.LogError(e);
            }
        }

        /// <summary>
        /// Opens the add-client window; besides closing, its TypeOfWindowClosed event goes to
        /// OnTypeOfWindowClosed, which rebuilds the tree when the window closes with Ok.
        /// </summary>
        public void CreateNewClient()
        {
            ModalWindow window = new ModalWindow();
            AddEditTreeElementViewModel addEditTreeElementViewModel = new AddEditTreeElementViewModel(new AddClientModel(), this);
            addEditTreeElementViewModel.GenerateButtonsForAddClient();
            AddClientModel addClientModel = addEditTreeElementViewModel.model as AddClientModel;
            addClientModel.ClosedWindow += window.OnWindowClosed;
            addClientModel.TypeOfWindowClosed += OnTypeOfWindowClosed;
            window.ShowWindow(addEditTreeElementViewModel, Settings.Client, true, false, true);
        }

        /// <summary>
        /// The meter model can also move the host window through the OnMove handler.
        /// </summary>
        public void ShowMeters()
        {
            ModalWindow window = new ModalWindow();
            MeterViewModel test = new MeterViewModel(this);
            test._meterModel.ClosedWindow += window.OnWindowClosed;
            test._meterModel.MoveWindow += window.OnMove;
            window.ShowWindow(test, Settings.Meters, true, false, true);
        }

        /// <summary>
        /// Opens the persons window; any exception while building or showing it is logged and the
        /// method returns normally.
        /// </summary>
        public void ShowPersons()
        {
            try
            {
                ModalWindow window = new ModalWindow();
                PersonsViewModel personViewModel = new PersonsViewModel(this);
                personViewModel._personsModel.ClosedWindow += window.OnWindowClosed;
                window.ShowWindow(personViewModel, Settings.Persons, true, false, true);
            }
            catch (Exception e)
            {
                Logger.LogError(e);
            }
        }

        /// <summary>
        /// Requires a loaded client. A collection runs before and after the modal print window, and
        /// the report printer and report type given by the caller are handed to PrintViewModel.
        /// </summary>
        public void ShowPrint(string windowTitle, Interfaces.IPrintRaport printRaport, RAPORT_TYPES raportPAT = RAPORT_TYPES.PatRaport)
        {
            if (TreeViewModels.Any())
            {
                GarbageCollection();
                ModalWindow window = new ModalWindow();
                PrintViewModel print = new PrintViewModel(this, raportPAT);
                print.PrintRaport = printRaport;
                print._printModel.ClosedWindow += window.OnWindowClosed;
                window.ShowWindow(print, windowTitle, true, false, true);
                GarbageCollection();
            }
            else
            {
                MessagePopupWindow popup = new MessagePopupWindow(Settings.Warning, Settings.PleaseSelectClient, MESSAGE_POPUP_TYPES.Ok);
                popup.ShowDialog();
            }
        }

        /// <summary>
        /// Same pattern as ShowPrint for labels and barcodes: needs a loaded client and collects
        /// garbage around the modal window.
        /// </summary>
        public void ShowPrintBarcodeLabel(Interfaces.ILabelBarcode labelBarcode, string windowName)
        {
            if (TreeViewModels.Any())
            {
                GarbageCollection();
                ModalWindow window = new ModalWindow();
                PrintLabelAndBarcodeViewModel print = new PrintLabelAndBarcodeViewModel(this, labelBarcode);
                print._printLabelAndBarcodeModel.ClosedWindow += window.OnWindowClosed;
                window.ShowWindow(print, windowName, true, false, true);
                GarbageCollection();
            }
            else
            {
                MessagePopupWindow popup = new MessagePopupWindow(Settings.Warning, Settings.PleaseSelectClient, MESSAGE_POPUP_TYPES.Ok);
                popup.ShowDialog();
            }
        }

        public void ShowAccountSettings()
        {
            try
            {
                ModalWindow window = new ModalWindow();
                AccountSettingsViewModel accountSettings = new AccountSettingsViewModel(this);
                accountSettings._accountSettingsModel.ClosedWindow += window.OnWindowClosed;
                window.ShowWindow(accountSettings, Settings.AccountSettings, true, false, true);
            }
            catch (Exception e)
            {
                Logger.LogError(e);
            }
        }

        /// <summary>
        /// Only shows the client chooser; the tree is rebuilt here when a ClientChanged
        /// notification arrives through Update.
        /// </summary>
        public void ChangeClient()
        {
            ModalWindow window = new ModalWindow();
            ChangeClientViewModel changeClient = new ChangeClientViewModel(this);
            changeClient._changeClientModel.ClosedWindow += window.OnWindowClosed;
            window.ShowWindow(changeClient, Settings.Change, true, false, true);
        }

        public void ShowSettings()
        {
            ModalWindow window = new ModalWindow();
            SettingsViewModel settings = new SettingsViewModel(this);
            settings._settingsModel.ClosedWindow += window.OnWindowClosed;
            window.ShowWindow(settings, Settings.Settings, true, false, true);
        }
        /// <summary>
        /// Opens the same settings window, with the About page chosen by setting
        /// IsAboutProgramSelected before it is shown.
        /// </summary>
        public void OpenAboutProgram()
        {
            ModalWindow window = new ModalWindow();
            SettingsViewModel settings = new SettingsViewModel(this);
            settings._settingsModel.ClosedWindow += window.OnWindowClosed;
            settings._settingsModel.IsAboutProgramSelected = true;
            window.ShowWindow(settings, Settings.Settings, true, false, true);
        }
        /// <summary>
        /// Gives the suffix added to the group name in the description request: empty when the
        /// Language setting is polish, "_en" for every other value; if the setting is missing,
        /// reading Value throws and Update shows its connection error.
        /// </summary>
        private string GetLang()
        {
            if (DatabaseConnection.DbSettings.SettingsControllerManager.SettingControllers.GetSettingByType(SETTING_TYPES.Language).Value != "polish") { return "_en"; }
            else
            {
                return string.Empty;
            }
        }
        /// <summary>
        /// Downloads the newest version and a localized description, removes &lt;br/&gt; tags from
        /// it and offers Download or Cancel; Download opens the download page with the shell. Any
        /// exception, such as no network, shows the connection error popup instead.
        /// </summary>
        public async Task Update()
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                var version = await HttpController.HttpGet("https://www.updates.example/download.php?grupa=TelbetorPATAnaliza&version=true");
                var description = await HttpController.HttpGet(" https://www.updates.example/download.php?grupa=TelbetorPATAnaliza" + GetLang() + "&opis=true");
                MessagePopupWindow popupCopyDB =
                new MessagePopupWindow(Settings.Update2, Settings.CurrentVersion + ": " + Assembly.GetEntryAssembly().GetName().Version.ToString() + "\n" +
                                                           Settings.NewestVersion + ": " + version + "\n" + description.Replace("<br/>", String.Empty), MESSAGE_POPUP_TYPES.Download_Cancel);
                Cursor.Current = Cursors.Default;
                if (popupCopyDB.ShowDialog())
                {
                    System.Diagnostics.Process.Start("https://updates.example/download.php?grupa=TelbetorPATAnaliza");
                }
            }
            catch (Exception)
            {
                MessagePopupWindow popupCopyDB =
                new MessagePopupWindow(Settings.Warning, Settings.InternetConnectionError, MESSAGE_POPUP_TYPES.Ok);
                popupCopyDB.ShowDialog();
            }
        }

        public void ShowSchedule()
        {
            ModalWindow window = new ModalWindow();
            ScheduleViewModel persons = new ScheduleViewModel(this);
            persons._scheduleModel.ClosedWindow += window.OnWindowClosed;
            window.ShowWindow(persons, Settings.Schedule, true, false, true);
        }

        public void OpenExportXLSWindow()
        {
            if (TreeViewModels.Any())
            {
                ModalWindow window = new ModalWindow();
                ExportViewModel export = new ExportViewModel(this, new ExportModel());
                export._exportModel.ClosedWindow += window.OnWindowClosed;
                window.ShowWindow(export, Settings.Export, true, false, true);
            }
            else
            {
                MessagePopupWindow popup = new MessagePopupWindow(Settings.Warning, Settings.PleaseSelectClient, MESSAGE_POPUP_TYPES.Ok);
                popup.ShowDialog();
            }
        }


        /// <summary>
        /// Counts persons whose Type is 1 or 2; with more than one, the login panel must be closed
        /// correctly or the process exits at once. With one or fewer, the first stored person is
        /// logged in with their stored hash, which InitConfig accepts unchanged.
        /// </summary>
        public bool ShowLoginPanel()
        {
            DatabaseConnection.EstablishConnection();
            if (DatabaseConnection.DbSettings.SettingsControllerManager.PersonControllers.GetAllPersons().Count(x => x.Type == 1 || x.Type == 2) > 1)
            {
                ModalWindow window = new ModalWindow();
                LoginPanelViewModel loginPanelViewModel = new LoginPanelViewModel(this);
                loginPanelViewModel._loginPanelModel.ClosedWindow += window.OnWindowClosed;
                window.ShowWindow(loginPanelViewModel, Settings.Login, true, true, true);
                if (!loginPanelViewModel._loginPanelModel.CloseCorrect)
                {
                    Environment.Exit(0);
                }
                else
                {
                    return true;
                }
            }
            else
            {
                var firstLogin = DatabaseConnection.DbSettings.SettingsControllerManager.PersonControllers.GetAllPersons().FirstOrDefault();
                InitConfig(firstLogin.Login, firstLogin.Password);
                return true;
            }
            return true;
        }

        /// <summary>
        /// Needs a loaded client; writes it to the chosen .client file and reports success or
        /// failure in a popup.
        /// </summary>
        public void ExportClient()
        {
            if (TreeViewModels.Any())
            {
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.Filter = "Client |*.client";
                if (saveFileDialog.ShowDialog() == true)
                {
                    ExportDataFromDatabaseToClient exp = new ExportDataFromDatabaseToClient();

                    MessagePopupWindow popup;
                    if (exp.ExportClient(saveFileDialog.FileName))
                    {
                        popup = new MessagePopupWindow(Settings.Export, Settings.ExportSuccess, MESSAGE_POPUP_TYPES.Ok);
                    }
                    else
                    {
                        popup = new MessagePopupWindow(Settings.Export, Settings.ExportFail, MESSAGE_POPUP_TYPES.Ok);
                    }
                    popup.ShowDialog();
                }
            }
            else
            {
                MessagePopupWindow popup = new MessagePopupWindow(Settings.Warning, Settings.PleaseSelectClient, MESSAGE_POPUP_TYPES.Ok);
                popup.ShowDialog();
            }
        }

        /// <summary>
        /// Zips the current client file and Configuration.db into the chosen folder, then renames
        /// the archive to .cpadb. The client file is stored under PatAnalyzeClients/, the folder
        /// the cpadb branch of ImportClient reads.
        /// </summary>
        public void ExportData()
        {
            if (TreeViewModels.Any())
            {
                FolderBrowserDialog fbd = new FolderBrowserDialog();
                if (fbd.ShowDialog() == DialogResult.OK)
                {
                    Dictionary<string, string> dict = new Dictionary<string, string>();
                    dict.Add($"{Constants.PathToPatAnalyzeClients}\\{Constants.ClientIdName}", "PatAnalyzeClients/" + Constants.ClientIdName);
                    dict.Add($"{Constants.PathToPatAnalyze}\\Configuration.db", "Configuration.db");
                    // The timestamp uses the sortable format with ':' and '.' turned into '_',
                    // which file names allow; the prefix is the selected tree element's ShortName.
                    var newPathFileName = $"{fbd.SelectedPath}\\{_treeSelected.ShortName}_{DateTime.Now.ToString("s").Replace(':', '_').Replace('.', '_')}.zip";
                    if (ZipFileController.CreateFileFromFiles(dict, newPathFileName))
                    {
                        // Cutting the last three characters of name.zip and appending cpadb gives
                        // name.cpadb.
                        File.Move(newPathFileName, newPathFileName.Substring(0, newPathFileName.Length - 3) + "cpadb");
                        MessagePopupWindow success = new MessagePopupWindow(Settings.Export, Settings.ExportSuccess, MESSAGE_POPUP_TYPES.Ok);
                        success.ShowDialog();
                    }
                    else
                    {
                        MessagePopupWindow fail = new MessagePopupWindow(Settings.Export, Settings.ExportFail, MESSAGE_POPUP_TYPES.Ok);
                        fail.ShowDialog();
                    }
                }
            }
            else
            {
                MessagePopupWindow popup = new MessagePopupWindow(Settings.Warning, Settings.PleaseSelectClient, MESSAGE_POPUP_TYPES.Ok);
                popup.ShowDialog();
            }
        }

        /// <summary>
        /// Passes the currently selected tree element to the merge window; MergeDeviceChangedEvent
        /// updates the tree once the merge is done.
        /// </summary>
        public void ShowMergeDevice()
        {
            ModalWindow window = new ModalWindow();
            AddEditTreeElementViewModel mergeDeviceViewModel = new AddEditTreeElementViewModel(new MergeDeviceModel(_treeSelected), this);
            mergeDeviceViewModel.GenerateButtonsForWindow();
            MergeDeviceModel mergeDeviceModel = mergeDeviceViewModel.model as MergeDeviceModel;
            mergeDeviceModel.ClosedWindow += window.OnWindowClosed;
            mergeDeviceModel.MergeDeviceChangedEvent += MergeDeviceModel_MergeDeviceChangedEvent;
            window.ShowWindow(mergeDeviceViewModel, Settings.Merge, true, false, true);
        }
        /// <summary>
        /// Same pattern for moving a device; MoveDeviceChangedEvent inserts the moved device into
        /// the tree.
        /// </summary>
        public void ShowMoveDevice()
        {
            ModalWindow window = new ModalWindow();
            AddEditTreeElementViewModel moveDeviceViewModel = new AddEditTreeElementViewModel(new MoveDeviceToOtherLocalizationModel(_treeSelected), this);
            moveDeviceViewModel.GenerateButtonsForWindow();
            MoveDeviceToOtherLocalizationModel moveDeviceModel = moveDeviceViewModel.model as MoveDeviceToOtherLocalizationModel;
            moveDeviceModel.ClosedWindow += window.OnWindowClosed;
            moveDeviceModel.MoveDeviceChangedEvent += MoveDeviceModel_MoveDeviceChangedEvent;
            window.ShowWindow(moveDeviceViewModel, Settings.Move, true, false, true);
        }

        /// <summary>
        /// The search model reports a chosen result through SearchedForItem, handled by
        /// OnSearchedForItem.
        /// </summary>
        public void OpenSearchDialog()
        {
            ModalWindow window = new ModalWindow();
            SearchDialogViewModel searchDialog = new SearchDialogViewModel();
            searchDialog._searchDialogModel.SearchedForItem += OnSearchedForItem;
            searchDialog._searchDialogModel.ClosedWindow += window.OnWindowClosed;
            window.ShowWindow(searchDialog, Settings.Search, true, false, true);
        }
        /// <summary>
        /// Switches to the client file that holds the found item, stores it as the last selected
        /// client when that setting exists, rebuilds the tree and focuses the found device by its
        /// short name. A null item changes nothing.
        /// </summary>
        private void OnSearchedForItem(object sender, SearchedItemEventArgs e)
        {
            if (e.SearchedItem != null)
            {
                Constants.ClientIdName = e.SearchedItem.ClientfileName;

                Setting clientSetting = DatabaseConnection.DbSettings.SettingsControllerManager.SettingControllers.GetSettingByType(SETTING_TYPES.LastSelectedClientFile);
                if (clientSetting != null)
                {
                    clientSetting.Value = Constants.ClientIdName;
                    DatabaseConnection.DbSettings.SettingsControllerManager.SettingControllers.UpdateSetting(clientSetting);
                }
                Cursor.Current = Cursors.WaitCursor;
                InitTreeViewModel();
                TreeViewModels.LastOrDefault()._treeModel.FocusOnProperDevice(e.SearchedItem.DeviceShortName);
            }
        }
        /// <summary>
        /// Recursively walks the tree and attaches the new node under every element whose Id equals
        /// its ParentId, at any depth. The first child turns a leaf into an expanded parent with
        /// the full-object icon; if no element matches, the node is not added anywhere.
        /// </summary>
        private void AddElementToTree(ObservableCollection<TreeExtended> element, TreeExtended tree)
        {
            foreach (var el in element)
            {
                if (el.Element.Id == tree.Element.ParentId)
                {
                    if (el.Children == null)
                    {
                        el.Children = new ObservableCollection<TreeExtended>();
                        el.GeometryIcon = StyleResourceDictionary._styles["ObjectFull"] as Geometry;
                        el.IsExpanded = true;
                    }
                    tree.Parent = el;
                    el.Children.Add(tree);
                }
                else
                {
                    if (el.Children != null)
                    {
                        AddElementToTree(el.Children, tree);
                    }
                }
            }
        }
        /// <summary>
        /// Closes the settings connection so the data folder can be zipped, writes the whole folder
        /// as a timestamped .cpadb into the chosen folder, reopens the connection and reports the
        /// result. Cancelling the dialog returns false without touching the connection.
        /// </summary>
        public bool CreateBackupDB()
        {
            FolderBrowserDialog fbd = new FolderBrowserDialog();
            if (fbd.ShowDialog() == DialogResult.OK)
            {
                DatabaseConnection.DisposeConnection();
                var result = ZipFileController.CreateFile(Constants.PathToPatAnalyze, (fbd.SelectedPath + $"\\BackUpTelbetorPatAnalyze_{DateTime.Now.ToString("s").Replace(':', '_').Replace('.', '_')}.cpadb"));
                DatabaseConnection.EstablishConnection();
                MessagePopupWindow popup = new MessagePopupWindow(Settings.Backup, Settings.BackupCreated, MESSAGE_POPUP_TYPES.Ok);
                if (result == false)
                {
                    popup = new MessagePopupWindow(Settings.Backup, Settings.Cancel, MESSAGE_POPUP_TYPES.Ok);
                }

                popup.ShowDialog();
                return result;
            }
            return false;
        }

        /// <summary>
        /// After confirmation, extracts the chosen .cpadb into a sibling folder with a random
        /// suffix and only then replaces the data folder, so a failed extraction leaves the current
        /// data in place and removes the partial folder. The application always restarts
        /// afterwards, also when the old folder cannot be deleted.
        /// </summary>
        public void RestoreDB()
        {
            try
            {
                MessagePopupWindow popup = new MessagePopupWindow(Settings.Restore, Settings.RestoreMessage, MESSAGE_POPUP_TYPES.OK_Cancel);
                if (popup.ShowDialog())
                {
                    System.Windows.Forms.OpenFileDialog fbd = new System.Windows.Forms.OpenFileDialog();
                    fbd.Filter = "DB |*.cpadb";
                    if (fbd.ShowDialog() == DialogResult.OK)
                    {
                        DatabaseConnection.DisposeConnection();
                        // Example: a data path ending in App\ gives App_ plus a random name such
                        // as xxxxxxxx.yyy beside it.
                        var restorePath = Constants.PathToPatAnalyze.TrimEnd('\\') + "_" + Path.GetRandomFileName();
                        var result = ZipFileController.UnZipFile(fbd.FileName, restorePath);
                        if (result && Directory.Exists(Constants.PathToPatAnalyze))
                        {
                            try
                            {
                                Directory.Delete(Constants.PathToPatAnalyze, true);
                            }
                            catch (IOException ex)
                            {
                                MessageBox.Show(ex.Message);
                                DatabaseConnection.EstablishConnection();
                                Process.Start(Windows::Application.ResourceAssembly.Location);
                                Windows::Application.Current.Shutdown();
                                return;
                            }
                        }
                        if (result)
                        {
                            Directory.Move(restorePath, Constants.PathToPatAnalyze);
                        }
                        else if (Directory.Exists(restorePath))
                        {
                            Directory.Delete(restorePath, true);
                        }
                        DatabaseConnection.EstablishConnection();
                        popup = new MessagePopupWindow(Settings.Restore, Settings.BackupRestored, MESSAGE_POPUP_TYPES.Ok);
                        if (result == false)
                        {
                            popup = new MessagePopupWindow(Settings.Restore, Settings.Cancel, MESSAGE_POPUP_TYPES.Ok);
                        }
                        popup.ShowDialog();
                        Process.Start(Windows::Application.ResourceAssembly.Location);
                        Windows::Application.Current.Shutdown();
                    }
                }
            }
            catch (Exception e)
            {
                Logger.LogError(e);
            }
        }
        /// <summary>
        /// Reads the resource culture and then shows the registration form.
        /// </summary>
        public void Registration()
        {
            _ = LangDictionary.Properties.Resource.Culture;
            global::Registration.ShowRegistrationForm();
        }
        public void Exit()
        {
            Environment.Exit(0);
        }

        /// <summary>
        /// Runs the registration check on a background task: initialises it with the app id and the
        /// language letters from the Language setting, stores the full info in RegistrationFor,
        /// saves the demo state as the IsDemo setting and raises SoftwareVersionChanged so the
        /// title text is read again.
        /// </summary>
        public void CheckRegistration()
        {
            Task.Factory.StartNew(() =>
            {
                var langType = DatabaseConnection.DbSettings.SettingsControllerManager.SettingControllers.GetSettingByType(SETTING_TYPES.Language);
                global::Registration.Initialise(RegistrationAppId, false, CustomControls.LanguageDetector.GetLangLetters(EnumTools.TryParseEnum<LANGUAGE_TYPES>(langType.Value)));
                global::Registration.CheckRegisterData(String.Empty);
                RegistrationFor = global::Registration.GetFullInfo();
                var isDemo = global::Registration.CheckRegistration();
                SettingController controller = new SettingController();
                var temp = new Setting
                {
                    Key = "IsDemo",
                    Value = isDemo.ToString()
                };
                controller.SaveUpdateSetting(temp);
                OnSoftwareVersionChanged();
            });
        }
        #endregion
        #region private properties

        // placeholder for the registration app id
        private const uint RegistrationAppId = 0u;

        /// <summary>
        /// Backing fields for the bindable properties and the observer subjects above.
        /// </summary>
        private TreeViewModel _treeViewModel;
        private string _text;
        private CurrentClientChanged _currentClientChanged;
        private CurrentTreeSelected _currentTreeSelected;
        private CurrentTestSelected _currentTestSelected;
        private ObservableCollection<TreeViewModel> _treeViewModels;
        private string _softwareVersion;
        /// <summary>
        /// Keeps the named mutex created in the constructor in a static field for the life of the
        /// process.
        /// </summary>
        private static System.Threading.Mutex _mutex = null;
        /// <summary>
        /// The logged-in person, set by InitConfig and shared statically.
        /// </summary>
        public static Person _currentUser;
        /// <summary>
        /// One progress window shared by every background import in ImportClient.
        /// </summary>
        public static ProgressWindowView progress = new ProgressWindowView();
        private string _userNameText;
        internal static Dispatcher UIDispatcher;

        #endregion

        #region Constructor

        /// <summary>
        /// Order matters: data paths exist before the settings connection opens; a welcome window
        /// appears only when the InitialStartup setting exists with the value False;
        /// AutomaticBackup is constructed; the language is applied; the observer subjects are
        /// created before any login so they exist when the tree is built; then login runs.
        /// </summary>
        public MainWindowModel()
        {
            FilePathTool.CreatePathsToDatabaseIfNotExist();
            DatabaseConnection.EstablishConnection();
            Setting firstStart = DatabaseConnection.DbSettings.SettingsControllerManager.SettingControllers.GetSettingByType(SETTING_TYPES.InitialStartup);
            if (firstStart != null)
            {
                if (firstStart.Value == "False")
                {
                    ModalWindow window = new ModalWindow();
                    WelcomeWindowViewModel welcomeWindowViewModel = new WelcomeWindowViewModel();
                    welcomeWindowViewModel._model.ClosedWindow += window.OnWindowClosed;
                    window.ShowWindow(welcomeWindowViewModel, Settings.WelcomeWindow, true, false, true);
                }
            }

            new AutomaticBackup();
            // With at least one stored person the stored Language setting is used; with none,
            // polish is set.
            if (DatabaseConnection.DbSettings.SettingsControllerManager.PersonControllers.GetAllPersons().Count >= 1)
            {
                var langType = DatabaseConnection.DbSettings.SettingsControllerManager.SettingControllers.GetSettingByType(SETTING_TYPES.Language);
                if (langType != null) { LangConfigurator _ = new LangConfigurator(EnumTools.TryParseEnum<LANGUAGE_TYPES>(langType.Value)); }
            }
            else { LangConfigurator _ = new LangConfigurator(LANGUAGE_TYPES.polish); }
            bool TwoProgram;
            // Creates and requests ownership of a mutex named PatAnalyze.
            _mutex = new Mutex(true, "PatAnalyze", out TwoProgram);

            var current = Process.GetCurrentProcess();
            // Looks for another running process with the same name; a popup is created for the
            // first one found and the loop stops.
            foreach (Process process in Process.GetProcessesByName(current.ProcessName))
            {
                if (process.Id != current.Id)
                {
                    MessagePopupWindow popup = new MessagePopupWindow(Settings.Cancel, Settings.Cancel,MESSAGE_POPUP_TYPES.Ok);
                    break;
                }
            }
                InitObserver();
            StyleResourceDictionary.InitStyleResourcesDictionary();
            Text = Settings.Example;

            // An existing data folder leads to the login panel; otherwise InitConfig runs with
            // fixed default credentials.
            if (Directory.Exists(Constants.PathToPatAnalyze))
            {
                ShowLoginPanel();
            }
            else
            {
                InitConfig("admin", "admin");
            }
        }
        #endregion Constructor


        #region Private Methods

        /// <summary>
        /// Creates each subject, registers this model with it and caches its current value, so
        /// Update later only re-reads the subject whose flag arrives.
        /// </summary>
        public void InitObserver()
        {
            _currentTreeSelected = new CurrentTreeSelected();
            _currentTreeSelected.Add(this);
            _treeSelected = _currentTreeSelected.GetTreeSelected;

            _currentClientChanged = new CurrentClientChanged();
            _currentClientChanged.Add(this);
            _clientChanged = _currentClientChanged.GetClientChanged;

            _currentTestSelected = new CurrentTestSelected();
            _currentTestSelected.Add(this);
            _testSelected = _currentTestSelected.GetTestSelected;
        }
        /// <summary>
        /// Refreshes only the cached value matching the flag; a client change also rebuilds or
        /// refreshes the tree for the new Constants.ClientIdName.
        /// </summary>
        public void Update(OBSERVER flag)
        {
            switch (flag)
            {
                case OBSERVER.TreeSelected:
                    _treeSelected = _currentTreeSelected.GetTreeSelected;
                    break;
                case OBSERVER.ClientChanged:
                    _clientChanged = _currentClientChanged.GetClientChanged;
                    InitTreeViewModel();
                    break;
                case OBSERVER.TestSelected:
                    _testSelected = _currentTestSelected.GetTestSelected;
                    break;
            }
        }

        /// <summary>
        /// Looks up the merge target by Id in the current tree, removes the merged devices from the
        /// tree, then expands and selects the target node.
        /// </summary>
        private void MergeDeviceModel_MergeDeviceChangedEvent(object sender, TreeElementArgs e)
        {
            TreeModel treemodel = TreeViewModels.LastOrDefault()._treeModel;
            var element = treemodel.FindElementInTreeById(treemodel.TreeElementsExtended, e.Element.Id);
            treemodel.DeleteTreeFromMergeDevice();
            var node = element;
            node.IsExpanded = true; treemodel.SelectedItem = node;
        }
        /// <summary>
        /// Builds a node for the moved device with the device icon, inserts it under the element
        /// matching its ParentId, which also sets its Parent, redraws the last used tree view,
        /// removes the old entry and selects the new node.
        /// </summary>
        private void MoveDeviceModel_MoveDeviceChangedEvent(object sender, TreeElementArgs e)
        {
            TreeModel treemodel = TreeViewModels.LastOrDefault()._treeModel;
            TreeExtended element = new TreeExtended
            {
                Element = e.Element,
                ViewedName = e.Element.Name,
                IsExpanded = true,
                IsSelected = true,
                Parent = treemodel.SelectedItem,
                RefreshTreeFlag = true,
                GeometryIcon = TreeDatabaseManager.SelectTreeIcon(TREE_TYPES.Device)
            };
            AddElementToTree(treemodel.TreeElementsExtended, element);
            treemodel.ShowTreeView(treemodel.CheckTreeView(treemodel.lastSelectedTreeView.Value));
            treemodel.DeleteTreeFromObservableCollection();
            treemodel.SelectedItem = element;
        }
        /// <summary>
        /// Forces a full collection and waits for finalizers; used around print windows and imports
        /// that open SQLite files.
        /// </summary>
        private void GarbageCollection()
        {
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }
        /// <summary>
        /// Only an Ok close of the add-client window rebuilds the tree; Close does nothing.
        /// </summary>
        public void OnTypeOfWindowClosed(object sender, WindowCloseEventArgs eventArgs)
        {
            switch (eventArgs.Type)
            {
                case WINDOW_CLOSE_TYPES.Close:
                    break;
                case WINDOW_CLOSE_TYPES.Ok:
                    Cursor.Current = Cursors.WaitCursor;
                    InitTreeViewModel();
                    Cursor.Current = Cursors.Default;
                    break;
            }
        }
        #endregion Private Methods
    }
}
