/*
 * Lists the client database files so the user can switch to one or delete it. The constructor
 * scans the clients folder. For each file with the client extension it temporarily points the
 * global ClientIdName at that file and reads the file's first Type 0 tree. Files without such a
 * tree, and files with any other extension, are deleted. Ok makes the selected file the active
 * client, saves it as the last selected file and notifies ClientChanged observers. Delete removes
 * a file, first detaching it from the main window if it is the active client. The model registers
 * with MainWindowModel's client and tree subjects and caches their values in Update.
 */
using DataTypes.Enums;
using Helpers;
using MVVM.CustomControls;
using MVVM.Observer;
using MVVM.WindowService;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using Domain.Client;
using System.Diagnostics;
using LangDictionary.Properties;
using System.Windows.Forms;

namespace MVVM.Models
{
    public class ChangeClientModel : ObservableObject, MVVM.Observer.IObserver<OBSERVER>
    {
        Tree _treeSelected;
        /// <summary>
        /// Shared subject owned by MainWindowModel. Delete sends a blank selection through it when
        /// the active client is removed.
        /// </summary>
        CurrentTreeSelected _currentTreeSelected;

        ObservableCollection<ClientWrapper> _clients;
        ClientWrapper _selectedClientWrapper;
        CurrentClientChanged _currentClientChanged;
        /// <summary>
        /// This value and _treeSelected are local copies, refreshed only by Update.
        /// </summary>
        bool _clientChanged;

        /// <summary>
        /// Kept so that Delete can clear the main window's tree view.
        /// </summary>
        MainWindowModel _mawinWindowModel;

        #region Constructor
        public ChangeClientModel(MainWindowModel m)
        {
            InitObserver(m);
            _mawinWindowModel = m;
            // The wait cursor covers only the synchronous folder scan.
            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
            Clients = new ObservableCollection<ClientWrapper>();
            RetrieveAllClientsFromDirectory();
            System.Windows.Forms.Cursor.Current = Cursors.Default;
        }

        private void RetrieveAllClientsFromDirectory()
        {
            FileInfo file = null;
            // Saved because the scan repoints ClientIdName at each file in turn; the finally block
            // puts the active client back even after an error.
            string currentActiveClient = DataTypes.Constants.ClientIdName;
            try
            {
                var files = Directory.GetFiles(DataTypes.Constants.PathToPatAnalyzeClients).ToList();
                
                int number = 1;

                Stopwatch stopWatch = new Stopwatch();
                stopWatch.Start();
                int seconds = 0;
                for (int i = 0; i < files.Count; i++)
                {
                    file = new FileInfo(files[i]);
                    if (file.Extension == DataTypes.Constants.ClientFileExtension)
                    {
                        // The DatabaseConnection created next works on the file named here, so
                        // this assignment must come first.
                        DataTypes.Constants.ClientIdName = file.Name;
                        using (Database.DatabaseConnection db = new Database.DatabaseConnection())
                        {
                            // The first Type 0 tree is the client root that AddClientModel writes.
                            // A file without one is treated as invalid.
                            Tree client = db.DbClient.ClientControllerManager.TreeControllers.GetTrees().Where(x => x.Type == 0).FirstOrDefault();
                            db.DbClient.Database.Connection.Close();
                            if (client != null)
                            {
                                Clients.Add(new ClientWrapper() { Tree = client, ClientFileName = DataTypes.Constants.ClientIdName, ClientFilePath = file.FullName, });
                                number++;
                            }
                            else
                            {
                                db.DbClient.Database.Connection.Close();
                                // Collecting and waiting for finalizers lets released connection
                                // objects drop their handles, so that File.Delete is not blocked
                                // by the file still being open.
                                GC.Collect();
                                GC.WaitForPendingFinalizers();
                                File.Delete(file.FullName);
                            }
                        }
                    }
                    else
                    {
                        // Non-client files are removed. An IOException, such as a file in use, is
                        // ignored so the scan can continue; any other exception ends the scan in
                        // the outer catch.
                        try
                        {
                            if (File.Exists(file.FullName))
                            {
                                File.Delete(file.FullName);
                            }
                        }
                        catch (IOException)
                        {
                        }
                    }
                }
                stopWatch.Stop();
                int miliseconds = stopWatch.Elapsed.Milliseconds;
                seconds += miliseconds;
            }
            catch (Exception e)
            {
                Logger.LogError(e);
            }
            finally
            {
                DataTypes.Constants.ClientIdName = currentActiveClient;
            }
        }
        #endregion
        #region Ok, Cancel
        public void Delete()
        {
            MessagePopupWindow popop = new MessagePopupWindow(Resource.Warning, Resource.DeleteElementWarning, MESSAGE_POPUP_TYPES.OK_Cancel);
            if (popop.ShowDialog())
            {
                System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
                try
                {
                    // Without a selection nothing happens, even though the confirmation has
                    // already been shown.
                    if (Clients.Any() && SelectedClientWrapper != null)
                    {
                        string currentActiveClient = DataTypes.Constants.ClientIdName;
                        // The match is by file name, the same value that ClientIdName holds.
                        if (SelectedClientWrapper.ClientFileName.Equals(currentActiveClient))
                        {
                            using (Database.DatabaseConnection db = new Database.DatabaseConnection())
                            {
                                db.DbClient.Database.Connection.Close();
                                db.Dispose();
                            }

                            // 1. db
                            SetLastSelectedClientFileInDatabaseToNull();
                            //2. drzewo w weiku glownym
                            _mawinWindowModel.TreeViewModels.Clear();
                            //3. obserwator drzewa
                            SetTreeObserverToNull();
                        }
                        // Same finalizer pass as in the scan, run so that no lingering handle
                        // blocks the delete below.
                        GC.Collect();
                        GC.WaitForPendingFinalizers();
                        // Retry loop. The exception filter increments attempts and swallows the
                        // first 19 failures with a 100 ms pause each, giving up to 20 tries and
                        // about 1.9 s of waiting. A 20th failure escapes to the outer catch, where
                        // it is logged and the entry stays in Clients.
                        bool deleted = false; int attempts = 0;
                        do
                        {
                            try
                            {
                                // A file that is already missing counts as deleted.
                                if (File.Exists(SelectedClientWrapper.ClientFilePath))
                                {
                                    File.Delete(SelectedClientWrapper.ClientFilePath);
                                }
                                deleted = true;
                            }
                            catch (Exception) when (++attempts < 20)
                            {
                                System.Threading.Thread.Sleep(100);
                            }
                        }
                        while (!deleted);
                        System.Windows.Forms.Cursor.Current = Cursors.Default;
                        // The entry leaves the list only after the file is gone.
                        Clients.Remove(SelectedClientWrapper);
                    }
                }
                catch (Exception ex)
                {
                    Logger.LogError(ex);
                }
            }
        }

        private void SetTreeObserverToNull()
        {
            // Replaces the selection with a blank Tree instead of null, which matches the initial
            // value held by CurrentTreeSelected.
            _currentTreeSelected.GetTreeSelected = new Tree();
            _currentTreeSelected.Send();
        }

        private void SetLastSelectedClientFileInDatabaseToNull()
        {
            Domain.Settings.Setting clientLastActive = Database.DatabaseConnection.DbSettings.SettingsControllerManager.SettingControllers.GetSettingByType(SETTING_TYPES.LastSelectedClientFile);
            // An empty string is stored as the last selected client file.
            clientLastActive.Value = string.Empty;
            Database.DatabaseConnection.DbSettings.SettingsControllerManager.SettingControllers.UpdateSetting(clientLastActive);
        }
        public void Close()
        {
            this.OnClosedWindow();
        }

        public void Ok()
        {
            // With no selection, Ok does nothing and the window stays open.
            if (SelectedClientWrapper == null)
            {
                return;
            }
            // The global is set before the setting is saved and observers are notified, so
            // observers that read ClientIdName in Update already see the new client.
            DataTypes.Constants.ClientIdName = SelectedClientWrapper.ClientFileName;
            Domain.Settings.Setting clientLastClientActive = Database.DatabaseConnection.DbSettings.SettingsControllerManager.SettingControllers.GetSettingByType(SETTING_TYPES.LastSelectedClientFile);
            clientLastClientActive.Value = DataTypes.Constants.ClientIdName;
            Database.DatabaseConnection.DbSettings.SettingsControllerManager.SettingControllers.UpdateSetting(clientLastClientActive);
            // The flag is set to true each time. Send then calls every registered observer,
            // including this model.
            _currentClientChanged.GetClientChanged = true;
            _currentClientChanged.Send();
            Close();          
        }
        #endregion
        #region Properties
        public ClientWrapper SelectedClientWrapper
        {
            get => _selectedClientWrapper;
            set
            {
                SetProperty(ref _selectedClientWrapper, value, nameof(SelectedClientWrapper));
            }
        }
        public ObservableCollection<ClientWrapper> Clients
        {
            get => _clients;
            set
            {
                SetProperty(ref _clients, value, nameof(Clients));
            }
        }
        #endregion
        #region observers

        /// <summary>
        /// Subscribes to both subjects and takes their current values as the starting cache.
        /// </summary>
        public void InitObserver(MainWindowModel mainWindowModel)
        {
            _currentClientChanged = mainWindowModel.GetObserverClientChanged;
            _currentClientChanged.Add(this);
            _clientChanged = _currentClientChanged.GetClientChanged;

            _currentTreeSelected = mainWindowModel.GetObserverTreeSelected;
            _currentTreeSelected.Add(this);
            _treeSelected = _currentTreeSelected.GetTreeSelected;
        }

        /// <summary>
        /// Each flag refreshes only its matching cached value; any other OBSERVER value is ignored.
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
                    break;
            }
        }
        #endregion
    }

}
