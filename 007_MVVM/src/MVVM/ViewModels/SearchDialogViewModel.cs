/*
 * Backs a search dialog whose options, phrase, results and selection all live in a
 * SearchDialogModel. Most properties pass straight through; only the two date-mode flags are kept
 * mutually exclusive here. The constructor gives the results an empty collection, selects search
 * by test date and builds a panel whose buttons start a search, go to the chosen device or close.
 */
using DataTypes.Enums;
using Domain.Client;
using Helpers;
using LangDictionary.Properties;
using MVVM.CustomControl;
using MVVM.CustomControls;
using MVVM.Models;
using System;
using System.Collections.ObjectModel;
using System.Windows.Media;

namespace MVVM.ViewModels
{
    public class SearchDialogViewModel : ObservableObject
    {
        #region Fields
        /// <summary>
        /// Public field created first in the constructor, because every property below dereferences
        /// it.
        /// </summary>
        public SearchDialogModel _searchDialogModel;
        #endregion Fields

        #region Constructor
        public SearchDialogViewModel()
        {
            _searchDialogModel = new SearchDialogModel();
            // Assigns an empty result collection so that SearchedItem is not null before the first
            // search.
            SearchedItem = new ObservableCollection<SearchedItem>();
            // Goes through the setter, so SearchAfterNextTestDate becomes false at the same moment
            // and the dialog starts in test-date mode.
            SearchAfterTestDate = true;
            InitBurrons();
        }

        #endregion Constructor

        #region Public Properties
        public CustomMenuPanel SearchPanel { get; set; }
        public bool SearchInAllCustomers
        {
            get => _searchDialogModel.SearchInAllCustomers;
            set => _searchDialogModel.SearchInAllCustomers = value;
        }
        public bool IncludeDate
        {
            get => _searchDialogModel.IncludeDate;
            set => _searchDialogModel.IncludeDate = value;
        }
        public bool IncludeNotTested
        {
            get => _searchDialogModel.IncludeNotTested;
            set => _searchDialogModel.IncludeNotTested = value;
        }
        public bool IncludeMissingCycles
        {
            get => _searchDialogModel.IncludeMissingCycles;
            set => _searchDialogModel.IncludeMissingCycles = value;
        }
        /// <summary>
        /// DateFrom and DateTo are stored as given; nothing here checks their order or ties them to
        /// IncludeDate.
        /// </summary>
        public DateTime DateFrom
        {
            get => _searchDialogModel.DateFrom;
            set => _searchDialogModel.DateFrom = value;
        }
        public DateTime DateTo
        {
            get => _searchDialogModel.DateTo;
            set => _searchDialogModel.DateTo = value;
        }
        public bool SearchAfterTestDate
        {
            get => _searchDialogModel.SearchAfterTestDate;
            set
            {
                _searchDialogModel.SearchAfterTestDate = value;
                // Writes the opposite value to SearchAfterNextTestDate and notifies only that
                // partner; for example, true here makes the partner false. This property's own
                // change is not announced.
                _searchDialogModel.SearchAfterNextTestDate = !_searchDialogModel.SearchAfterTestDate;
                OnPropertyChanged(nameof(SearchAfterNextTestDate));
            }
        }
        public bool SearchAfterNextTestDate
        {
            get => _searchDialogModel.SearchAfterNextTestDate;
            set
            {
                _searchDialogModel.SearchAfterNextTestDate = value;
                // Mirror of SearchAfterTestDate, so the pair stays complementary whichever one the
                // view sets, and only the other one is notified.
                _searchDialogModel.SearchAfterTestDate = !_searchDialogModel.SearchAfterNextTestDate;
                OnPropertyChanged(nameof(SearchAfterTestDate));
            }
        }
        public bool IncludeDevices
        {
            get => _searchDialogModel.IncludeDevices;
            set => _searchDialogModel.IncludeDevices = value;
        }
        public bool IncludeContainers
        {
            get => _searchDialogModel.IncludeContainers;
            set => _searchDialogModel.IncludeContainers = value;
        }
        public bool IncludeId
        {
            get => _searchDialogModel.IncludeId;
            set => _searchDialogModel.IncludeId = value;
        }
        public bool IncludeName
        {
            get => _searchDialogModel.IncludeName;
            set => _searchDialogModel.IncludeName = value;
        }
        public bool IncludeDescriptionFields
        {
            get => _searchDialogModel.IncludeDescriptionFields;
            set => _searchDialogModel.IncludeDescriptionFields = value;
        }
        public ObservableCollection<Tree> DeviceList
        {
            get => _searchDialogModel.DeviceList;
            set => _searchDialogModel.DeviceList = value;
        }
        public string Phrase
        {
            get => _searchDialogModel.Phrase;
            set => _searchDialogModel.Phrase = value;
        }
        public ObservableCollection<SearchedItem> SearchedItem
        {
            get => _searchDialogModel.SearchedItem;
            set => _searchDialogModel.SearchedItem = value;
        }
        /// <summary>
        /// The result the view has chosen; it is stored on the model without any notification from
        /// this setter.
        /// </summary>
        public SearchedItem SelectedItem
        {
            get => _searchDialogModel.SelectedItem;
            set => _searchDialogModel.SelectedItem = value;
        }
        #endregion Public Properties

        #region Private Methods
        /// <summary>
        /// Panel order is search, OK, close, and the lambdas read _searchDialogModel at click time.
        /// OK calls GoToDevice; the cancel button is labelled Close and calls the model's Close.
        /// </summary>
        private void InitBurrons()
        {
            SearchPanel = new CustomMenuPanel();
            CustomMenuButton CancelButton = new CustomMenuButton
            {
                Content = Resource.Close,
                ToolTip = Resource.Close,
                CommandAction = new RelayCommand<object>(x =>
                {
                    _searchDialogModel.Close();

                }),
                GeometryIcon = StyleResourceDictionary._styles["CloseCancell"] as Geometry
            };
            CustomMenuButton SearchButton = new CustomMenuButton
            {
                Content = Resource.Search,
                ToolTip = Resource.Search,
                CommandAction = new RelayCommand<object>(x =>
                {
                    _searchDialogModel.Search();
                }),
                GeometryIcon = StyleResourceDictionary._styles["Binoculars"] as Geometry
            };
            CustomMenuButton OkButton = new CustomMenuButton
            {
                Content = Resource.Ok,
                ToolTip = Resource.Ok,
                CommandAction = new RelayCommand<object>(x =>
                {
                    _searchDialogModel.GoToDevice();
                }),
                GeometryIcon = StyleResourceDictionary._styles["GoTo"] as Geometry
            };
            SearchPanel.ButtonList.Add(SearchButton);
            SearchPanel.ButtonList.Add(OkButton);
            SearchPanel.ButtonList.Add(CancelButton);
        }
        #endregion Viewer
    }

}
