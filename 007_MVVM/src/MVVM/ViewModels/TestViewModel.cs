/*
 * Drives the tests area of the window. It tracks the visibility of the gallery, the tests tab and
 * the value panel, the selected tab item, and a button panel with a Merge action. State comes in
 * two ways. TestModel raises events that copy visibility and tab selection into bindable
 * properties. Shared tree and test selection subjects call Update when the selection changes. Most
 * child view models and collections are stored on TestModel and only forwarded from here. The
 * enabled state of the Merge button follows the tree type: it is active only when the selected
 * tree is a Device.
 */
using Domain.Client;
using Helpers;
using MVVM.CustomControl;
using MVVM.CustomControls;
using MVVM.Models;
using System;
using System.Collections.ObjectModel;
using System.Windows.Data;
using System.Windows.Media;
using DataTypes.Enums;
using DataTypes.EventsArgs;
using MVVM.Observer;
using LangDictionary.Properties;
using Database;
using MVVM;
using System.Windows;
using MVVM.WindowService;

namespace MVVM.ViewModels
{
    public class TestViewModel : ObservableObject, MVVM.Observer.IObserver<OBSERVER>
    {
        private TestModel _testModel;
        public CustomMenuButton DeleteTestButton;
        public CustomMenuButton MergineButton;
        private MainWindowModel _mainWindowModel;
        private VISIBILITY_TYPES _galleryTabVisibility;
        private VISIBILITY_TYPES _testsTabVisibility;
        private VISIBILITY_TYPES _valueViewModelVisibility;
        private TESTS_TAB_ITEM_SELECTED _testsTabItemSelected;
        private CurrentTreeSelected _currentTreeSelected;
        private Tree _treeSelected;
        private CurrentTestSelected _currentTestSelected;
        private Test _testSelected;

        public TestViewModel(MainWindowModel mainWindowModel)
        {
            // InitObserver comes first. It registers this instance with both selection subjects
            // and caches the selection that is current at construction time.
            InitObserver(mainWindowModel);
            _mainWindowModel = mainWindowModel;
            _testModel = new TestModel(mainWindowModel);
            // The four model events are subscribed before GetTests runs. Any visibility or tab
            // events raised while the tests load therefore reach the handlers.
            _testModel.GalleryVisibilityTabChanged += OnGalleryTabVisibiltyChanged;
            _testModel.TestsVisibilityTabChanged += OnTestsTabVisibiltyChanged;
            _testModel.TestsTabItemSelected += OnTestsTabItemSelected;
            _testModel.ValueViewModelVisibilityChanged += OnValueViewModelVisibilityChanged;
            _testModel.GetTests();

            // Builds TestButtonPanel and MergineButton. ButtonVisible needs both of them.
            InitButtons();
        }

        public VISIBILITY_TYPES ValueViewModelVisibility
        {
            get
            {
                return _valueViewModelVisibility;
            }
            set
            {
                SetProperty(ref _valueViewModelVisibility, value);
            }
        }

        public TESTS_TAB_ITEM_SELECTED TestsTabItemSelected
        {
            get
            {
                return _testsTabItemSelected;
            }
            set
            {
                SetProperty(ref _testsTabItemSelected, value);
            }
        }

        public VISIBILITY_TYPES GalleryTabVisibility
        {
            get
            {
                return _galleryTabVisibility;
            }
            set
            {
                SetProperty(ref _galleryTabVisibility, value);
            }
        }

        public VISIBILITY_TYPES TestsTabVisibility
        {
            get
            {
                return _testsTabVisibility;
            }
            set
            {
                SetProperty(ref _testsTabVisibility, value);
            }
        }

        public GalleryViewModel GalleryViewModel
        {
            get
            {
                return _testModel.GalleryViewModel;
            }
            set
            {
                _testModel.GalleryViewModel = value;
            }
        }

        public AddEditTreeElementViewModel AddEditTreeElementViewModel
        {
            get
            {
                return _testModel.AddEditTreeElementViewModel;
            }
            set
            {
                _testModel.AddEditTreeElementViewModel = value;
            }
        }

        public ObservableCollection<TestExtended> TestExtendeds { get => _testModel.TestExtendeds; set => _testModel.TestExtendeds = value; }
        public TestExtended SelectedTest { get => _testModel.SelectedTest; set => _testModel.SelectedTest = value; }
        /// <summary>
        /// The property is exposed as ValueViewModel but is stored on the model as
        /// MeasurementsResultsViewModel.
        /// </summary>
        public ValueViewModel ValueViewModel { get => _testModel.MeasurementsResultsViewModel; set => _testModel.MeasurementsResultsViewModel = value; }
        public CustomMenuPanel TestButtonPanel { get; set; }

        private void OnTestsTabItemSelected(object sender, TestsTabItemSelectedArgs e)
        {
            TestsTabItemSelected = e.TestsTabItemSelected;
        }

        /// <summary>
        /// Enables Merge only when the tree's integer Type equals TREE_TYPES.Device. For example, a
        /// Client tree sets CanActive to false. The default collection view of ButtonList is then
        /// refreshed so that bound controls re-read the changed button.
        /// </summary>
        private void ButtonVisible(Tree treeSelected)
        {
            MergineButton.CanActive = treeSelected.Type == (int)TREE_TYPES.Device ? true : false;
            CollectionViewSource.GetDefaultView(TestButtonPanel.ButtonList).Refresh();
        }

        private void OnTestsTabVisibiltyChanged(object sender, VisibilityArgs e)
        {
            TestsTabVisibility = e.VisibilityType;
        }

        private void OnGalleryTabVisibiltyChanged(object sender, VisibilityArgs e)
        {
            GalleryTabVisibility = e.VisibilityType;
        }

        private void OnValueViewModelVisibilityChanged(object sender, VisibilityArgs e)
        {
            ValueViewModelVisibility = e.VisibilityType;
        }

        /// <summary>
        /// Creates a fresh panel that holds a single Merge button. Running the command calls
        /// ShowMergeDevice on the model and ignores the command parameter. The icon comes from the
        /// "Merge" style entry. Because of the as cast, the icon is null if that entry is not a
        /// Geometry.
        /// </summary>
        private void InitButtons()
        {
            TestButtonPanel = new CustomMenuPanel();
            MergineButton = new CustomMenuButton()
            {
                Content = Resource.Merge,
                CommandAction = new RelayCommand<object>
                 (x =>
                 {
                     _testModel.ShowMergeDevice();
                 }),
                GeometryIcon = StyleResourceDictionary._styles["Merge"] as Geometry,
                ToolTip = Resource.Merge
            };
            TestButtonPanel.ButtonList.Add(MergineButton);
        }

        /// <summary>
        /// Gets the tree-selected and test-selected subjects from the main window model and adds
        /// this instance to each, so Update is called for both kinds of change. It also takes the
        /// current selection from each subject so the cached fields start filled.
        /// </summary>
        public void InitObserver(MainWindowModel mainWindowModel)
        {
            _currentTreeSelected = mainWindowModel.GetObserverTreeSelected;
            _currentTreeSelected.Add(this);
            _treeSelected = _currentTreeSelected.GetTreeSelected;

            _currentTestSelected = mainWindowModel.GetObserverTestSelected;
            _currentTestSelected.Add(this);
            _testSelected = _currentTestSelected.GetTestSelected;
        }

        /// <summary>
        /// For a tree change, it re-reads the tree and updates the Merge button. For a test change,
        /// it re-reads the test and raises PropertyChanged for SelectedTest, so bindings fetch the
        /// value again from TestModel. Other flags do nothing.
        /// </summary>
        public void Update(OBSERVER flag)
        {
            switch (flag)
            {
                case OBSERVER.TreeSelected:
                    _treeSelected = _currentTreeSelected.GetTreeSelected;
                    ButtonVisible(_treeSelected);
                    break;
                case OBSERVER.TestSelected:
                    _testSelected = _currentTestSelected.GetTestSelected;
                    OnPropertyChanged("SelectedTest");
                    break;
            }
        }
    }
}
