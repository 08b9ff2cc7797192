/*
 * Lets the user move a device under another location in the tree. The constructor lists every tree
 * that is not of Device type, except the device's current parent, showing each one's short name,
 * location text and id. Ok reloads the device from the database, sets its ParentId to the chosen
 * tree and saves it. It then raises MoveDeviceChangedEvent with the updated tree and closes the
 * window. A device without a parent is not moved, and a failed update is only logged, with the
 * window closed anyway.
 */
using DataTypes;
using DataTypes.EventsArgs;
using Database;
using Database.Controllers;
using DataTypes.Enums;
using Domain.Client;
using Helpers;
using LangDictionary.Properties;
using MVVM.CustomControls;
using MVVM.Interfaces;
using MVVM.Managers;
using MVVM.WindowService;
using System;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows.Forms;

namespace MVVM.Models
{
    public class MoveDeviceToOtherLocalizationModel:ObservableObject, IAddEditTreeModel
    {
        #region Fields
        private int _maxWidth;
        private ObservableCollection<Detail> _detailsList;

        /// <summary>
        /// The device being moved; only its Id and ParentId are read.
        /// </summary>
        private Tree _currentTree;
        private Detail _selectedItem;
        private bool _isValueIsReadOnly;

        private string _headerKeyName;
        private string _headerValueName;

        #endregion

        #region Properties

        public string ContactPersonToDisplay { get; set; }
        public ObservableCollection<Detail> DetailsList
        {
            get => _detailsList;
            set
            {
                SetProperty(ref _detailsList, value);
            }
        }

        public int MaxWidth
        {
            get => _maxWidth;
            set
            {
                SetProperty(ref _maxWidth, value);
            }
        }

        public Detail SelectedItem
        {
            get => _selectedItem;
            set
            {
                SetProperty(ref _selectedItem, value);
            }
        }

        public bool IsValueIsReadOnly
        {
            get => _isValueIsReadOnly;
            set
            {
                SetProperty(ref _isValueIsReadOnly, value);
            }
        }

        public string HeaderKeyName
        {
            get => _headerKeyName;
            set
            {
                SetProperty(ref _headerKeyName, value);
            }
        }

        public string HeaderValueName
        {
            get => _headerValueName;
            set
            {
                SetProperty(ref _headerValueName, value);
            }
        }
        #endregion

        public MoveDeviceToOtherLocalizationModel(Tree treeSelected)
        {
            // The wait cursor covers the synchronous load. InitValue catches its own exceptions,
            // so a load failure does not leave this cursor set.
            Cursor.Current = Cursors.WaitCursor;
            _currentTree = treeSelected;
            DetailsList = new ObservableCollection<Detail>();
            InitProperty();            
            InitValue(treeSelected);
            Cursor.Current = Cursors.Default;
        }

        private void InitProperty()
        {
            MaxWidth = 630;
            IsValueIsReadOnly = true;
            HeaderKeyName = Resource.Name;
            HeaderValueName = Resource.Localization;
        }

        /// <summary>
        /// The constructor ignores the bool result; rows added before an exception stay in the
        /// list.
        /// </summary>
        private bool InitValue(Tree currentTree)
        {
            try
            {
                using (DatabaseConnection dbConnection = new DatabaseConnection())
                {
                    TreeDatabaseManager treeManager = new TreeDatabaseManager();
                    var cm = dbConnection.DbClient.ClientControllerManager;
                    // Suppose the device sits under tree 4, trees 4 and 7 are of other types, and
                    // tree 12 is a device. Only tree 7 is listed. A current tree of Device type is
                    // also dropped by the type test.
                    var treeList = cm.TreeControllers.GetTrees().Where(x => x.Id != currentTree.ParentId && x.Type != (int)TREE_TYPES.Device).ToArray();


                    for (int i = 0; i < treeList.Length; i++)
                    {
                        DetailsList.Add(item: new Detail()
                        {
                            Key = treeList[i].ShortName,
                            Value = treeManager.GetLocationOfDevice(treeList[i].Id, ref cm),
                            Id = treeList[i].Id
                        });
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                return false;
            }
        }

        public void Close()
        {
            this.OnClosedWindow();
        }
        public void onButtonClick(ButtonType type)
        {
        }


        public void Ok()
        {
            if (SelectedItem != null)
            {
                // A device with no ParentId is not moved, and the window stays open.
                if (_currentTree.ParentId.HasValue)
                {
                    try
                    {
                        using (DatabaseConnection dbConnection = new DatabaseConnection())
                        {
                            // A fresh copy is read so that only ParentId changes on the stored
                            // record; _currentTree itself keeps the old parent.
                            Tree dbTree = dbConnection.DbClient.ClientControllerManager.TreeControllers
                                .GetTreeById(_currentTree.Id);

                            dbTree.ParentId = SelectedItem.Id;
                            dbConnection.DbClient.ClientControllerManager.TreeControllers.UpdateTree(dbTree);
                            // Raised inside the using block, with the updated database record as
                            // the element.
                            this.OnMoveDevice(dbTree);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Errors are only logged. The event is not raised if the failure comes
                        // before it, yet the window still closes.
                        Logger.LogError(ex);
                    }
                    this.Close();
                }
            }


        }

        protected virtual void OnMoveDevice(Tree tree)
        {
            MoveDeviceChangedEvent?.Invoke(this, new TreeElementArgs() { Element = tree });
        }
        public event EventHandler<TreeElementArgs> MoveDeviceChangedEvent;

        public void HelpButton()
        {
        }
    }
}
