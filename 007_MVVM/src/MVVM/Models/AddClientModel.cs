/*
 * Backs the dialog that creates a new client. Init fills an editable grid with an ID row, a name
 * row and client detail rows whose labels come from resources and TreeDetailsDictionary. Ok
 * validates the rows and stops with a warning if a file for that ID already exists. It then calls
 * CreateDatabase, which sets the global client file name and saves it, together with a tree column
 * setting. Next it writes one root Tree plus one TreeDetails row per detail field through a fresh
 * DatabaseConnection. Closing raises the generic closed notification and also TypeOfWindowClosed
 * carrying Ok or Close, so the caller can tell how the dialog ended.
 */
using DataTypes;
using DataTypes.Enums;
using DataTypes.EventsArgs;
using Domain.Client;
using Helpers;
using LangDictionary.Properties;
using MVVM.CustomControls;
using MVVM.Dictionary;
using MVVM.Interfaces;
using MVVM.Managers;
using MVVM.Validations;
using MVVM.WindowService;
using System;
using System.Collections.ObjectModel;
using System.Windows;

namespace MVVM.Models
{
    public class AddClientModel : ObservableObject, IAddEditTreeModel
    {
        public AddClientModel()
        {
            Init();
            InitProperty();
        }

        #region Properties
        /// <summary>
        /// Subscribers learn how the dialog ended from WindowCloseEventArgs.Type: Ok after a
        /// successful save, Close after a cancel.
        /// </summary>
        public event EventHandler<WindowCloseEventArgs> TypeOfWindowClosed;
        protected virtual void OnTypeOfWindowClosed(WINDOW_CLOSE_TYPES type)
        {
            TypeOfWindowClosed?.Invoke(this, new WindowCloseEventArgs() { Type = type });
        }

        public int MaxWidth
        {
            get => _maxWidth;
            set
            {
                SetProperty(ref _maxWidth, value, nameof(MaxWidth));
            }
        }
        public ObservableCollection<Detail> DetailsList
        {
            get => _detailsList;
            set
            {
                SetProperty(ref _detailsList, value, nameof(DetailsList));
            }
        }
        public string Name
        {
            get => _name;
            set
            {
                SetProperty(ref _name, value, nameof(Name)); 
            }
        }
        public string Id
        {
            get => _id;
            set
            {
                SetProperty(ref _id, value, nameof(Id));
            }
        }



        public Detail SelectedItem
        {
            get => _selectedItem;
            set
            {
                SetProperty(ref _selectedItem, value, nameof(SelectedItem));
            }
        }
        public bool IsValueIsReadOnly
        {
            get => _isValueIsReadOnly;
            set
            {
                SetProperty(ref _isValueIsReadOnly, value, nameof(IsValueIsReadOnly));
            }
        }

        public string HeaderKeyName
        {
            get => _headerKeyName;
            set
            {
                SetProperty(ref _headerKeyName, value, nameof(HeaderKeyName));
            }
        }
        public string HeaderValueName
        {
            get => _headerValueName;
            set
            {
                SetProperty(ref _headerValueName, value, nameof(HeaderValueName));
            }
        }
        #endregion
        private void InitProperty()
        {
            MaxWidth = 630;
            // Keeps the value column editable so every row, including ID and name, can be typed
            // into.
            IsValueIsReadOnly = false;
            HeaderKeyName = Resource.Attributes;
            HeaderValueName = Resource.Values;
        }
        /// <summary>
        /// Builds the new file name from the ID row, an underscore, the current timestamp and the
        /// client extension. Characters not allowed in Windows file names are replaced with '_' in
        /// the ID. In the timestamp, slashes, dots and spaces become '_' and colons become '-', so
        /// a time like 14:05:09 turns into 14-05-09. DateTime.ToString follows the current culture,
        /// so the separators that get replaced vary by machine.
        /// </summary>
        private void CreateDatabase()
        {
            // ClientIdName is process-wide. Ok opens its DatabaseConnection right after this with
            // the new name already set, which is the same pattern ChangeClientModel uses to open
            // each client file.
            Constants.ClientIdName = DetailsList[0].Value.Replace('\\', '_').Replace('/', '_').Replace('*', '_').Replace('"', '_').Replace('?', '_').Replace('>', '_').Replace('<', '_').Replace('|', '_')
            + "_"
            + DateTime.Now.ToString().Replace('\\', '_').Replace('/', '_').Replace('.', '_').Replace(':', '-').Replace(' ', '_')
            .Replace('|', '_').Replace('>', '_').Replace('<', '_').Replace('"', '_').Replace('*', '_')
            + Constants.ClientFileExtension;
            
            // Records the new file as the last selected client in the settings database.
            Domain.Settings.Setting clientId = Database.DatabaseConnection.DbSettings.SettingsControllerManager.SettingControllers.GetSettingByType(SETTING_TYPES.LastSelectedClientFile);
            clientId.Value = Constants.ClientIdName;
            Database.DatabaseConnection.DbSettings.SettingsControllerManager.SettingControllers.UpdateSetting(clientId);

            Domain.Settings.Setting column = Database.DatabaseConnection.DbSettings.SettingsControllerManager.SettingControllers.GetSettingByType(SETTING_TYPES.LastSelectedTreeView);
            // Resets the tree view column setting to "Name" for the new client.
            column.Value = "Name";
            Database.DatabaseConnection.DbSettings.SettingsControllerManager.SettingControllers.UpdateSetting(column);
        }

        #region Commands methods

        public void onButtonClick(ButtonType type)
        {

        }
        /// <summary>
        /// Unlike Ok, reports WINDOW_CLOSE_TYPES.Close to subscribers.
        /// </summary>
        public void Close()
        {
            this.OnClosedWindow();
            OnTypeOfWindowClosed(WINDOW_CLOSE_TYPES.Close);
        }

        private void Init()
        {
            // Name and Id start out as the localized labels themselves, so the ID and name rows
            // show label text as their values until the user edits them.
            Name = Resource.Client;
            Id = Resource.ID;

            DetailsList = new ObservableCollection<Detail>();
            // Row order is part of the contract. Ok reads index 0 as the ID and index 1 as the
            // name, and treats every row from index 2 on as a tree detail, so new rows must be
            // added after these two.
            DetailsList.Add(new Detail() { Key = Resource.ID, Value = Id });
            DetailsList.Add(new Detail() { Key = Resource.Name, Value = Name });
            // Detail keys are display names from TreeDetailsDictionary. Ok maps them back with
            // TreeDetailsStrToEnumDictionary, so both lookups must agree for every key added here.
            DetailsList.Add(new Detail() { Key = TreeDetailsDictionary.GetTreeDetailName((int)TREE_TYPES.Client, "Address"), Value = "" });
            DetailsList.Add(new Detail() { Key = TreeDetailsDictionary.GetTreeDetailName((int)TREE_TYPES.Client, "City"), Value = "" });
            DetailsList.Add(new Detail() { Key = TreeDetailsDictionary.GetTreeDetailName((int)TREE_TYPES.Client, "ZipCode"), Value = "" });
            DetailsList.Add(new Detail() { Key = TreeDetailsDictionary.GetTreeDetailName((int)TREE_TYPES.Client, "PhoneNumber"), Value = "" });
            DetailsList.Add(new Detail() { Key = TreeDetailsDictionary.GetTreeDetailName((int)TREE_TYPES.Client, "Email"), Value = "" });
        }
        public void Ok()
        {
            try
            {

                ClientIdManager clientManager = new ClientIdManager();
                clientManager.ExistedClientIdInDirectory();
                
                ClientFieldValidation fieldValidation = new ClientFieldValidation();
                // Invalid fields end Ok here with no popup from this method; any feedback comes
                // from ClientFieldValidation.
                if (!fieldValidation.IsFieldsValidated(DetailsList))
                {
                    return;
                }
                // A non-empty path means a file for this ID is already on disk. Only the ID is
                // checked, so two clients may share a name.
                if (!string.IsNullOrEmpty(clientManager.GetPath(DetailsList[0].Value)))
                {
                    MessagePopupWindow window = new MessagePopupWindow(Resource.Warning, Resource.ThisIDalreadyExist, MESSAGE_POPUP_TYPES.Ok);
                    window.ShowDialog();
                    return;
                }
                CreateDatabase(); //tworzenie nowego pliku bazy danych
                using (Database.DatabaseConnection dbHistory = new Database.DatabaseConnection()) //tabela klienta
                {
                    // Type 0 marks the client root; ChangeClientModel recognises a client file by
                    // its first Type 0 tree. ParentId null makes it the top of the hierarchy.
                    Tree clientTree = new Tree()
                    {
                        ShortName = DetailsList[0].Value, // id
                        Name = DetailsList[1].Value, //name
                        ParentId = null,
                        Type = 0
                    };
                    
                    // The detail rows below take TreeId from clientTree.Id after this call, so the
                    // root must be added first.
                    dbHistory.DbClient.ClientControllerManager.TreeControllers.AddTree(clientTree);
                    // Starts at 2 because the ID and name are already stored on the root Tree.
                    for (int i = 2; i < DetailsList.Count; i++)
                    {
                        TreeDetails treeAttr = new TreeDetails()
                        {
                            TreeId = clientTree.Id,
                            Key = TreeDetailsDictionary.TreeDetailsStrToEnumDictionary(DetailsList[i].Key),
                            Value = DetailsList[i].Value
                        };
                        dbHistory.DbClient.ClientControllerManager.TreeDetailsControllers.AddTreeDetails(treeAttr);
                    }
                }              
                // If an exception occurs earlier, neither close notification fires: the dialog
                // stays open and the error is only logged.
                this.OnClosedWindow();
                OnTypeOfWindowClosed(WINDOW_CLOSE_TYPES.Ok);

            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
            }
        }

        public void HelpButton()
        {
        }
        #endregion

        #region Fields
        private string _name;
        private string _id;
        private ObservableCollection<Detail> _detailsList;
        private int _maxWidth;
        private Detail _selectedItem;
        private bool _isValueIsReadOnly;
        private string _headerKeyName;
        private string _headerValueName;
        #endregion
    }
}
