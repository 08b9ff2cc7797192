/*
 * Backs the tree pane: it forwards tree data and selection to a TreeModel, offers commands that
 * switch how tree nodes are labelled and sorted, and owns a panel of add and delete buttons. Each
 * view or sort command passes the new setting to the model, sets one of three matching Checked
 * flags true and clears the other two, so the bound menu shows one active choice per group. At
 * startup the model raises a highlight event that SetMenuItemHighlights turns into initial checked
 * flags. The view model also observes the current tree selection and disables the add-object
 * button when the model says the selected tree cannot take a new child.
 */
using DataTypes;
using DataTypes.Enums;
using Domain.Client;
using Helpers;
using LangDictionary.Properties;
using MVVM.CustomControl;
using MVVM.Event;
using MVVM.Models;
using MVVM.Observer;
using System;
using System.Collections.ObjectModel;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

namespace MVVM.ViewModels
{
    public class TreeViewModel : ObservableObject, Observer.IObserver<OBSERVER>
    {
        /// <summary>
        /// Created only in the constructor taking MainWindowModel; it stays null after the other
        /// two constructors, and every pass-through property and command reads it.
        /// </summary>
        public TreeModel _treeModel;

        /// <summary>
        /// Each command field holds the instance last returned by its getter; the getters build a
        /// new RelayCommand on every read.
        /// </summary>
        private ICommand _showTreeViewByIDCommand;
        private ICommand _showTreeViewByNameCommand;
        private ICommand _showTreeViewByIDAndNameCommand;

        private ICommand _sortTreeElementsByDefaultCommand;
        private ICommand _sortTreeElementsByIDCommand;
        private ICommand _sortTreeElementsByNameCommand;

        /// <summary>
        /// Kept as fields so EnableButtons, DisableButtons and Update can change their CanActive
        /// state after the panel is built.
        /// </summary>
        private CustomMenuButton DeleteTreeButton;
        private CustomMenuButton AddLocalizationButton;
        private CustomMenuButton AddDeviceButton;
        private CustomMenuButton MoveDevice;

        private MainWindowModel _mainWindowModel;

        /// <summary>
        /// Each group of three flags mirrors one menu: 1, 2 and 3 are ShortName, Name and
        /// NameAndShortName for the view, and type, short name and name for sorting.
        /// </summary>
        private bool _isShowTreeViewChecked1 = false;
        private bool _isShowTreeViewChecked2 = false;
        private bool _isShowTreeViewChecked3 = false;

        private bool _isSortTreeChecked1 = false;
        private bool _isSortTreeChecked2 = false;
        private bool _isSortTreeChecked3 = false;

        /// <summary>
        /// _currentTreeSelected is the observed subject; _treeSelected caches the selection it last
        /// reported.
        /// </summary>
        private CurrentTreeSelected _currentTreeSelected;

        private Tree _treeSelected;

        public TreeViewModel() { }

        /// <summary>
        /// Handler for TreeModel.SetMenuItemHighlightsChanged; passes the event's view type and
        /// sort type on.
        /// </summary>
        public void OnSetMenuItemHighlights(object o, MenuItemHighlightsEventArgs e)
        {
            SetMenuItemHighlights(e.TreeViewType, e.SortTreeElementsType);
        }

        /// <summary>
        /// Order matters: the observer is registered before _treeModel exists, which is why Update
        /// checks it for null. The highlight handler is attached before
        /// InvokeMenuItemHighlightEvent so that the event sets the checked flags, and the buttons
        /// are built last.
        /// </summary>
        public TreeViewModel(MainWindowModel mainWindowModel)
        {
            InitObserver(mainWindowModel);
            _mainWindowModel = mainWindowModel;
            _treeModel = new TreeModel(mainWindowModel);
            _treeModel.SetMenuItemHighlightsChanged += OnSetMenuItemHighlights;
            _treeModel.InvokeMenuItemHighlightEvent();
            InitTreeButtons();
        }

        public TreeViewModel(TreeViewModel parent, string name, bool lazyLoadChildren, bool createDummyChild = true)
        {
        }

        /// <summary>
        /// Switches node labels to the short name and checks only the first view flag, clearing the
        /// other two so the three menu items act as one choice.
        /// </summary>
        public ICommand ShowTreeViewByIDCommand
        {
            get
            {
                _showTreeViewByIDCommand = new RelayCommand<object>((x) =>
                {
                    _treeModel.ShowTreeView(TREE_VIEW_TYPES.ShortName);
                    IsShowTreeViewChecked1 = true;
                    IsShowTreeViewChecked2 = false;
                    IsShowTreeViewChecked3 = false;
                });
                return _showTreeViewByIDCommand;
            }
        }

        public ICommand ShowTreeViewByNameCommand
        {
            get
            {
                _showTreeViewByNameCommand = new RelayCommand<object>((x) =>
                {
                    _treeModel.ShowTreeView(TREE_VIEW_TYPES.Name);
                    IsShowTreeViewChecked1 = false;
                    IsShowTreeViewChecked2 = true;
                    IsShowTreeViewChecked3 = false;
                });
                return _showTreeViewByNameCommand;
            }
        }

        public ICommand ShowTreeViewByIDAndNameCommand
        {
            get
            {
                _showTreeViewByIDAndNameCommand = new RelayCommand<object>((x) =>
                {
                    _treeModel.ShowTreeView(TREE_VIEW_TYPES.NameAndShortName);
                    IsShowTreeViewChecked1 = false;
                    IsShowTreeViewChecked2 = false;
                    IsShowTreeViewChecked3 = true;
                });
                return _showTreeViewByIDAndNameCommand;
            }
        }

        /// <summary>
        /// Each sort command stores the new order in the model through
        /// UpdateSortTreeElementByTypeSetting and checks exactly one of the three sort flags; this
        /// one selects sorting by type.
        /// </summary>
        public ICommand SortTreeElementsByDefaultCommand
        {
            get
            {
                _sortTreeElementsByDefaultCommand = new RelayCommand<object>((x) =>
                {
                    _treeModel.UpdateSortTreeElementByTypeSetting(SORT_TREE_ELEMENTS_TYPE.SortTreeElementsByType);
                    IsSortTreeChecked1 = true;
                    IsSortTreeChecked2 = false;
                    IsSortTreeChecked3 = false;
                });
                return _sortTreeElementsByDefaultCommand;
            }
        }

        public ICommand SortTreeElementsByIDCommand
        {
            get
            {
                _sortTreeElementsByIDCommand = new RelayCommand<object>((x) =>
                {
                    _treeModel.UpdateSortTreeElementByTypeSetting(SORT_TREE_ELEMENTS_TYPE.SortTreeElementsByShortName);
                    IsSortTreeChecked1 = false;
                    IsSortTreeChecked2 = true;
                    IsSortTreeChecked3 = false;
                });
                return _sortTreeElementsByIDCommand;
            }
        }

        public ICommand SortTreeElementsByNameCommand
        {
            get
            {
                _sortTreeElementsByNameCommand = new RelayCommand<object>((x) =>
                {
                    _treeModel.UpdateSortTreeElementByTypeSetting(SORT_TREE_ELEMENTS_TYPE.SortTreeElementsByName);
                    IsSortTreeChecked1 = false;
                    IsSortTreeChecked2 = false;
                    IsSortTreeChecked3 = true;
                });
                return _sortTreeElementsByNameCommand;

            }
        }

        /// <summary>
        /// Setters go through SetProperty so bound menu items update; the command handlers always
        /// set all three flags of a group together.
        /// </summary>
        public bool IsShowTreeViewChecked1
        {
            get { return _isShowTreeViewChecked1; }
            set { SetProperty(ref _isShowTreeViewChecked1, value); }
        }

        public bool IsShowTreeViewChecked2
        {
            get { return _isShowTreeViewChecked2; }
            set { SetProperty(ref _isShowTreeViewChecked2, value); }
        }

        public bool IsShowTreeViewChecked3
        {
            get { return _isShowTreeViewChecked3; }
            set { SetProperty(ref _isShowTreeViewChecked3, value); }
        }

        public bool IsSortTreeChecked1
        {
            get { return _isSortTreeChecked1; }
            set { SetProperty(ref _isSortTreeChecked1, value); }
        }

        public bool IsSortTreeChecked2
        {
            get { return _isSortTreeChecked2; }
            set { SetProperty(ref _isSortTreeChecked2, value); }
        }

        public bool IsSortTreeChecked3
        {
            get { return _isSortTreeChecked3; }
            set { SetProperty(ref _isSortTreeChecked3, value); }
        }

        /// <summary>
        /// Pass-through to the model; these setters do not call SetProperty, so this class raises
        /// no change notification for them.
        /// </summary>
        public TreeContentViewModel TreeContentViewModel
        {
            get { return _treeModel.TreeContentViewModel; }
            set { _treeModel.TreeContentViewModel = value; }
        }

        public ObservableCollection<CustomControls.TreeExtended> TreeElementsExtended
        {
            get { return _treeModel.TreeElementsExtended; }
            set { _treeModel.TreeElementsExtended = value; }
        }

        /// <summary>
        /// Setting the selection first re-enables all four buttons, then stores the item in the
        /// model, then refreshes the default view of the button list so the panel re-reads each
        /// button's CanActive.
        /// </summary>
        public CustomControls.TreeExtended SelectedItem
        {
            get { return _treeModel.SelectedItem; }
            set
            {
                EnableButtons();
                _treeModel.SelectedItem = value;
                CollectionViewSource.GetDefaultView(TreeButtonPanel.ButtonList).Refresh();
            }
        }

        public string IdAndName
        {
            get { return _treeModel.IdAndName; }
            set { _treeModel.IdAndName = value; }
        }

        public bool IsEnable
        {
            get { return _treeModel.IsEnable; }
            set { _treeModel.IsEnable = value; }
        }

        public ObservableCollection<CustomControls.ContextMenuItem> ContextMenuItem
        {
            get
            {
                return _treeModel.ContextMenuItem;
            }
        }

        public CustomMenuPanel TreeButtonPanel { get; set; }

        /// <summary>
        /// Diese Methode setzt den highlight für menu item das zur entsprechende client/localizationsansicht/sortierung gehört.
        /// </summary>
        /// <param name="tREE_VIEW_TYPES"></param>
        /// <param name="sortTreeElementsType"></param>
        public void SetMenuItemHighlights(TREE_VIEW_TYPES tREE_VIEW_TYPES, SORT_TREE_ELEMENTS_TYPE sortTreeElementsType)
        {
            // Unlike the commands, this only sets the matching flag true and never clears the
            // other two; a value matching no case leaves that group unchanged.
            switch (tREE_VIEW_TYPES)
            {
                case TREE_VIEW_TYPES.ShortName:
                    IsShowTreeViewChecked1 = true;
                    break;
                case TREE_VIEW_TYPES.Name:
                    IsShowTreeViewChecked2 = true;
                    break;
                case TREE_VIEW_TYPES.NameAndShortName:
                    IsShowTreeViewChecked3 = true;
                    break;
            }

            switch (sortTreeElementsType)
            {
                case SORT_TREE_ELEMENTS_TYPE.SortTreeElementsByType:
                    IsSortTreeChecked1 = true;
                    break;
                case SORT_TREE_ELEMENTS_TYPE.SortTreeElementsByShortName:
                    IsSortTreeChecked2 = true;
                    break;
                case SORT_TREE_ELEMENTS_TYPE.SortTreeElementsByName:
                    IsSortTreeChecked3 = true;
                    break;
            }
        }

        /// <summary>
        /// Each button's command forwards to the model, and icons are looked up by key in
        /// StyleResourceDictionary; an entry that is not a Geometry becomes null through the as
        /// cast. The panel lists add-object, add-device and delete in that order.
        /// </summary>
        private void InitTreeButtons()
        {
            TreeButtonPanel = new CustomMenuPanel();

            AddLocalizationButton = new CustomMenuButton()
            {
                Content = LangDictionary.Properties.Resource.Object,
                CommandAction = new RelayCommand<object>((x) =>
                {
                    _treeModel.AddTree(TREE_TYPES.Localization, LangDictionary.Properties.Resource.Object);
                }),
                ToolTip = LangDictionary.Properties.Resource.AddObject,
                GeometryIcon = StyleResourceDictionary._styles["ObjectAdd"] as Geometry
            };

            AddDeviceButton = new CustomMenuButton()
            {
                Content = LangDictionary.Properties.Resource.Device,
                CommandAction = new RelayCommand<object>((x) =>
                {
                    _treeModel.AddTree(TREE_TYPES.Device, LangDictionary.Properties.Resource.Device);
                }),
                ToolTip = LangDictionary.Properties.Resource.AddDevice,
                GeometryIcon = StyleResourceDictionary._styles["EquipmentAdd"] as Geometry

            };

            DeleteTreeButton = new CustomMenuButton()
            {
                Content = LangDictionary.Properties.Resource.Delete,
                CommandAction = new RelayCommand<object>(async (x) =>
                {
                    await _treeModel.DeleteTree();
                }),
                GeometryIcon = StyleResourceDictionary._styles["Delete"] as Geometry,
                ToolTip = LangDictionary.Properties.Resource.DeleteElement,
            };

            MoveDevice = new CustomMenuButton()
            {
                Content = LangDictionary.Properties.Resource.Move,
                CommandAction = new RelayCommand<object>((x) =>
                {
                    _treeModel.ShowMoveDevice();
                }),
                GeometryIcon = StyleResourceDictionary._styles["MoveDevice"] as Geometry,
                ToolTip = LangDictionary.Properties.Resource.Move
            };

            TreeButtonPanel.ButtonList.Add(this.AddLocalizationButton);
            TreeButtonPanel.ButtonList.Add(this.AddDeviceButton);
            TreeButtonPanel.ButtonList.Add(this.DeleteTreeButton);
        }

        /// <summary>
        /// Needs a selected item, since its Element.Type is read. The delete button is disabled
        /// only for a Client node, while the move button is disabled in every case; unlike the
        /// selection setter, no view refresh follows.
        /// </summary>
        public void DisableButtons()
        {
            if (_treeModel.SelectedItem.Element.Type == (int)TREE_TYPES.Client)
            {
                DeleteTreeButton.CanActive = false;
            }
            MoveDevice.CanActive = false;
        }

        /// <summary>
        /// Turns all four buttons back on; the selection setter calls it on every change, so
        /// restrictions from DisableButtons or Update last only until the next selection.
        /// </summary>
        public void EnableButtons()
        {
            DeleteTreeButton.CanActive = true;
            AddLocalizationButton.CanActive = true;
            AddDeviceButton.CanActive = true;
            MoveDevice.CanActive = true;
        }

        public void RefreshTree()
        {
            _treeModel.RefreshTree();
        }

        /// <summary>
        /// Registers this instance with the selection subject held by the main window model and
        /// caches its current selection, so Update has a subject to read from.
        /// </summary>
        public void InitObserver(MainWindowModel mainWindowModel)
        {
            _currentTreeSelected = mainWindowModel.GetObserverTreeSelected;
            _currentTreeSelected.Add(this);
            _treeSelected = _currentTreeSelected.GetTreeSelected;
        }

        /// <summary>
        /// Reacts only to TreeSelected. It refreshes the cached selection, and when the model
        /// reports that nothing can be added under it, disables the add-object button and refreshes
        /// the panel view; it never re-enables the button, which is left to EnableButtons.
        /// </summary>
        public void Update(OBSERVER flag)
        {
            if (flag == OBSERVER.TreeSelected)
            {
                _treeSelected = _currentTreeSelected.GetTreeSelected;
                if (_treeModel != null && !_treeModel.CanAddTree(_treeSelected))
                {
                    AddLocalizationButton.CanActive = false;
                    CollectionViewSource.GetDefaultView(TreeButtonPanel.ButtonList).Refresh();
                }
            }
        }
    }
}
