/*
 * Lets the user choose another device tree into which the current device is merged. The
 * constructor loads every Device-type tree except the current one into DetailsList, and each row
 * carries the tree name, its location text and its id. It also sets fixed column headers. Ok moves
 * all tests of the current tree to the chosen tree in the database, raises MergeDeviceChangedEvent
 * with the chosen id and closes the window. A load failure is only logged, while a merge failure
 * is logged, shown in a message box and leaves the window open.
 */
using DataTypes;
using Database;
using DataTypes.EventsArgs;
using Database.Controllers;
using DataTypes.Enums;
using Domain.Client;
using Helpers;
using LangDictionary.Properties;
using MVVM.CustomControls;
using MVVM.Interfaces;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using MVVM.Managers;
using System.Windows.Forms;

namespace MVVM.Models
{
    public class MergeDeviceModel : ObservableObject, IAddEditTreeModel
    {
        #region Fields
        private int _maxWidth;
        private ObservableCollection<Detail> _detailsList;

        /// <summary>
        /// The device being merged away; its Id excludes it from the list and selects the tests
        /// that Ok re-points.
        /// </summary>
        private Tree _currentTree;
        private Detail _selectedItem;
        private bool _isValueIsReadOnly;

        private string _headerKeyName;
        private string _headerValueName;
        #endregion

        public MergeDeviceModel(Tree currentTree)
        {
            // The wait cursor covers the synchronous database load. InitValue catches its own
            // exceptions, so a load failure does not leave this cursor set.
            Cursor.Current = Cursors.WaitCursor;
            // Created before InitValue runs, because InitValue appends to it.
            DetailsList = new ObservableCollection<Detail>();
            _currentTree = currentTree;

            InitValue(currentTree);
            InitProperty();
            Cursor.Current = Cursors.Default;

        }

        #region Properties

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

        private void InitProperty()
        {
            MaxWidth = 630;
            IsValueIsReadOnly = true;
            HeaderKeyName = Resource.Name;
            HeaderValueName = Resource.Localization;
        }

        /// <summary>
        /// The constructor ignores the bool result; after an exception the list keeps the rows
        /// added before it.
        /// </summary>
        private bool InitValue(Tree currentTree)
        {
            try
            {
                using (DatabaseConnection dbConnection = new DatabaseConnection())
                {
                    TreeDatabaseManager treeManager = new TreeDatabaseManager();
                    var cm = dbConnection.DbClient.ClientControllerManager;
                    // For trees 1 (Device), 2 (Device, the current one) and 3 (another type), only
                    // tree 1 is listed.
                    var treeList = cm.TreeControllers.GetTrees().Where(x => x.Id != currentTree.Id && x.Type == (int)TREE_TYPES.Device).ToArray();


                    for (int i = 0; i < treeList.Length; i++)
                    {
                        // The row Id is the tree id that Ok later uses as the merge target.
                        DetailsList.Add(item: new Detail()
                        {
                            Key = treeList[i].Name,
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
        public void onButtonClick(ButtonType type)
        {
        }


        public void Close()
        {
            this.OnClosedWindow();
        }

        public void Ok()
        {
            // With nothing selected, Ok does nothing and the window stays open.
            if(SelectedItem != null)
            {
                try
                {
                    Tree treeOut;

                    using (DatabaseConnection dbConnection = new DatabaseConnection())
                    {
                        // All tests are read and filtered in memory, then each one is updated
                        // separately. If an update throws, the tests updated before it keep the
                        // new TreeId.
                        var testSelected = dbConnection.DbClient.ClientControllerManager.TestControllers.GetTests().Where(x => x.TreeId == _currentTree.Id).ToArray();
                        for (int i = 0; i < testSelected.Length; i++)
                        {
                            testSelected[i].TreeId = SelectedItem.Id;
                            dbConnection.DbClient.ClientControllerManager.TestControllers.UpdateTest(testSelected[i]);
                        }

                    }

                    // Only Id is filled on the Tree passed to subscribers.
                    treeOut = new Tree { Id = SelectedItem.Id };
                    OnMergeDevice(treeOut);
                }
                catch (Exception ex)
                {
                    Logger.LogError(ex);
                    MessageBox.Show(ex.Message);
                    // Returning here skips Close, so the user can pick again after the error.
                    return;
                }
                this.Close();
            }
            
        }

        protected virtual void OnMergeDevice(Tree treeElement)
        {
            // Raised after the database connection is disposed and before the window closes.
            MergeDeviceChangedEvent?.Invoke(this, new TreeElementArgs() { Element = treeElement });
        }
        public event EventHandler<TreeElementArgs> MergeDeviceChangedEvent;

        public void HelpButton()
        {
        }
    }
}
