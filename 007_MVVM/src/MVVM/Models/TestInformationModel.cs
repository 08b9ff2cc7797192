/*
 * Builds the label/value rows shown for the tree element selected in the main window, and tells
 * listeners which tree type is selected. The model registers with the shared tree-selection
 * observer and reads its current selection. On every TreeSelected notification it reloads the rows
 * from the database. Rows come from the element itself (ID, name) plus a fixed set of stored
 * details chosen by the element's numeric type.
 */
using DataTypes;
using DataTypes.EventsArgs;
using MVVM.Observer;
using Domain.Client;
using Helpers;
using MVVM.CustomControls;
using MVVM.Dictionary;
using Helpers;
using MVVM.ViewModels;
using MVVM.WindowService;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Enums = DataTypes.Enums;

namespace MVVM.Models
{
    public class TestInformationModel : ObservableObject, Observer.IObserver<Enums.OBSERVER>
    {

        #region Fields

        public ObservableCollection<Detail> _detailsList;
        private string _treeNameDetails;
        private Observer.CurrentTreeSelected _currentTreeSelected;
        private Tree _treeSelected;

        #endregion

        #region ctor

        public TestInformationModel(MainWindowModel mainWindowModel)
        {
            // The list is created before InitObserver and the first load, so
            // GetTreeElementInformation can clear and fill it using the selection that
            // InitObserver reads.
            DetailsList = new ObservableCollection<Detail>();
            InitObserver(mainWindowModel);
            GetTreeElementInformation();
        }

        #endregion

        #region Properties

        public ObservableCollection<Detail> DetailsList
        {
            get { return _detailsList; }
            set { SetProperty(ref _detailsList, value); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Get info details for the Tree element selected
        /// </summary>
        private void GetTreeElementInformation()
        {
            // The event is raised before the database read. During construction no handler can be
            // attached yet, so that first raise reaches nobody.
            ChangeTreeNameOnInformationBar();
            using (var databaseConnection = new Database.DatabaseConnection())
            {
                if (_treeSelected != null && _treeSelected != null)
                {
                    if (DetailsList != null)
                    {
                        DetailsList.Clear();
                    }

                    // Only the selected element's details are kept, without the "Image" entry, in
                    // ascending Id order. AddTreeDetails takes the first entry for each key, so
                    // among duplicate keys the lowest Id wins.
                    List<TreeDetails> treeDetailsList = databaseConnection.DbClient.ClientControllerManager.TreeDetailsControllers.GetTreeDetails().Where(x => x.TreeId == _treeSelected.Id && x.Key != "Image").OrderBy(x => x.Id).ToList();

                    // Type 2 gets ID, name and three device details, then returns so no location
                    // rows are added. Types 0 and 1 differ only in their name rows, and any other
                    // type gets just the five location rows.
                    if (_treeSelected.Type == 2)
                    {
                        DetailsList.Add(new Detail { Key = LangDictionary.Properties.Resource.ID, Value = _treeSelected.ShortName });
                        DetailsList.Add(new Detail { Key = LangDictionary.Properties.Resource.Name, Value = _treeSelected.Name });

                        AddTreeDetails(Enums.TREE_DETAILS_DEVICE_TYPES.DateOfNextTest, treeDetailsList);
                        AddTreeDetails(Enums.TREE_DETAILS_DEVICE_TYPES.Date, treeDetailsList);
                        AddTreeDetails(Enums.TREE_DETAILS_DEVICE_TYPES.SerialNumber, treeDetailsList);
                        return;
                    }

                    if (_treeSelected.Type == 1)
                    {
                        // Type 1 gets a single Name row, filled from ShortName rather than Name.
                        DetailsList.Add(new Detail { Key = LangDictionary.Properties.Resource.Name, Value = _treeSelected.ShortName });
                    }

                    if (_treeSelected.Type == 0)
                    {
                        DetailsList.Add(new Detail { Key = LangDictionary.Properties.Resource.ID, Value = _treeSelected.ShortName });
                        DetailsList.Add(new Detail { Key = LangDictionary.Properties.Resource.Name, Value = _treeSelected.Name });
                    }

                    // Each call adds exactly one row, so these five rows always appear in this
                    // order even when nothing is stored.
                    AddTreeDetails(Enums.TREE_DETAILS_LOCALIZATION_TYPES.Address, treeDetailsList);
                    AddTreeDetails(Enums.TREE_DETAILS_LOCALIZATION_TYPES.LOCATION_BUILDING, treeDetailsList);
                    AddTreeDetails(Enums.TREE_DETAILS_LOCALIZATION_TYPES.City, treeDetailsList);
                    AddTreeDetails(Enums.TREE_DETAILS_LOCALIZATION_TYPES.LOCATION_LEVEL, treeDetailsList);
                    AddTreeDetails(Enums.TREE_DETAILS_LOCALIZATION_TYPES.LOCATION_ROOM, treeDetailsList);
                }
            }
        }

        public void ChangeTreeNameOnInformationBar()
        {
            if (_treeSelected == null)
            {
                return;
            }

            // The numeric tree type is parsed into TREE_TYPES and sent in TreeTypesArgs. With no
            // selection nothing is raised.
            OnTreeNameChanged(_treeSelected.Type.ParseEnum<Enums.TREE_TYPES>());
        }

        public event EventHandler<TreeTypesArgs> TreeNameChanged;
        protected virtual void OnTreeNameChanged(Enums.TREE_TYPES type)
        {
            TreeNameChanged?.Invoke(this, new TreeTypesArgs() { Type = type });
        }

        /// <summary>
        /// Adds one row whose label comes from the tree type and the enum member's name, and whose
        /// value comes from the first stored detail keyed with that name. Example: SerialNumber
        /// matches a detail keyed "SerialNumber"; if there is none, the row still appears with an
        /// empty value.
        /// </summary>
        private void AddTreeDetails<T>(T Type, List<TreeDetails> detailList)
        {
            if (detailList.FirstOrDefault(x => x.Key == Type.ToString()) != null)
            {
                DetailsList.Add(new Detail { Key = TreeDetailsDictionary.GetTreeDetailName(_treeSelected.Type, Type.ToString()), Value = detailList.FirstOrDefault(x => x.Key == Type.ToString()).Value });
            }
            else // if Device data not exist in database
            {
                DetailsList.Add(new Detail { Key = TreeDetailsDictionary.GetTreeDetailName(_treeSelected.Type, Type.ToString()), Value = "" });
            }
        }

        #endregion

        #region Observers

        public void InitObserver(MainWindowModel mainWindowModel)
        {

            // Registers on the observer shared through MainWindowModel and copies its current
            // selection, so the load in the constructor already sees the selected tree.
            _currentTreeSelected = mainWindowModel.GetObserverTreeSelected;
            _currentTreeSelected.Add(this);
            _treeSelected = _currentTreeSelected.GetTreeSelected;
        }

        public void Update(Enums.OBSERVER flag)
        {
            // Only TreeSelected is handled; any other flag leaves the rows unchanged.
            switch (flag)
            {
                case Enums.OBSERVER.TreeSelected:
                    {
                        _treeSelected = _currentTreeSelected.GetTreeSelected;
                        GetTreeElementInformation();
                        break;
                    }
            }
        }


        #endregion
    }
}
