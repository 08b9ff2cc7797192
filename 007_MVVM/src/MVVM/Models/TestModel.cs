/*
 * Keeps the list of tests for the currently selected tree element in step with the shared tree and
 * test selection, and tells the view which tabs to show. It registers with the main window's
 * tree-selection and test-selection subjects. A tree change reaches Update, which reloads the
 * tests from the database through GetTests. Picking a test publishes that choice through the test
 * subject. GetTests also raises events that set tab visibility and the selected tab. Each row
 * carries its own delete command, which removes the test from both the database and the list.
 */
using Database;
using Helpers;
using MVVM.CustomControls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using MVVM.Observer;
using DataTypes.Enums;
using MVVM.WindowService;
using LangDictionary.Properties;
using MVVM.ViewModels;
using DataTypes.EventsArgs;
using MVVM.Dictionary;

namespace MVVM.Models
{
    public class TestModel : ObservableObject, Observer.IObserver<OBSERVER>
    {
        #region Filds
        private ValueViewModel _valueViewModel;
        private GalleryViewModel _galleryViewModel;
        private AddEditTreeElementViewModel _addEditTreeElementViewModel;
        private ObservableCollection<TestExtended> _testExtendeds;
        /// <summary>
        /// Shared test-selection subject from the main window model; SelectedTest writes the chosen
        /// test into it and calls Send.
        /// </summary>
        private CurrentTestSelected _currentTestSelected;
        private Domain.Client.Test _testSelected;
        private TestExtended _selectedTest;
        /// <summary>
        /// Raised from GetTests so the view can show or hide the gallery, values and tests tabs.
        /// </summary>
        public event EventHandler<VisibilityArgs> GalleryVisibilityTabChanged;
        public event EventHandler<VisibilityArgs> ValueViewModelVisibilityChanged;
        public event EventHandler<VisibilityArgs> TestsVisibilityTabChanged;
        public event EventHandler<TestsTabItemSelectedArgs> TestsTabItemSelected;
        private MainWindowModel _mainWindowModel;
        #endregion

        #region Observer
        /// <summary>
        /// Shared tree-selection subject; after a merge its Send is called again to re-broadcast
        /// the current tree.
        /// </summary>
        private CurrentTreeSelected _currentTreeSelected;
        private Domain.Client.Tree _treeSelected;
        #endregion

        #region Constructor
        /// <summary>
        /// TestExtendeds is created here; GetTests clears and fills it, so it must exist before
        /// Update runs GetTests.
        /// </summary>
        public TestModel(MainWindowModel mainWindowModel)
        {
            _mainWindowModel = mainWindowModel;
            InitObserver(mainWindowModel);
            AddEditTreeElementViewModel = new AddEditTreeElementViewModel(new EditTreeElementModel(mainWindowModel), mainWindowModel);
            AddEditTreeElementViewModel.GenerateButtonsForTab();
            _valueViewModel = new ValueViewModel(mainWindowModel);
            GalleryViewModel = new GalleryViewModel(mainWindowModel);
            TestExtendeds = new ObservableCollection<TestExtended>();
        }
        #endregion

        #region Properties
        public GalleryViewModel GalleryViewModel
        {
            get => _galleryViewModel;
            set => SetProperty(ref _galleryViewModel, value);
        }
        public AddEditTreeElementViewModel AddEditTreeElementViewModel
        {
            get => _addEditTreeElementViewModel;
            set => SetProperty(ref _addEditTreeElementViewModel, value);
        }
        public TestExtended SelectedTest
        {
            get => _selectedTest;
            // A non-null selection is published as the shared selected test so other observers
            // follow it. Setting null publishes nothing and leaves the previous shared selection
            // in place.
            set
            {
                SetProperty(ref _selectedTest, value);
                if (SelectedTest != null)
                {
                    _currentTestSelected.GetTestSelected = _selectedTest.Element;
                    _currentTestSelected.Send();
                }                
            }
        }
        public ObservableCollection<TestExtended> TestExtendeds
        {
            get => _testExtendeds;
            set => SetProperty(ref _testExtendeds, value);

        }
        public ValueViewModel MeasurementsResultsViewModel
        {
            get => _valueViewModel;
            set => SetProperty(ref _valueViewModel, value);
        }
        #endregion

        #region Methods
        /// <summary>
        /// Clears the list first, so a null tree leaves it empty and skips the database, tab and
        /// selection updates.
        /// </summary>
        public void GetTests() // Get all iunfimation about test
        {
            TestExtendeds.Clear();
            if (_treeSelected == null) return;
            using (var dbClient = new DatabaseConnection())
            {
                // All tests are fetched and then filtered in memory to the selected tree's id.
                var tests = dbClient.DbClient.ClientControllerManager.TestControllers.GetTests().Where(x => x.TreeId == _treeSelected.Id).ToList();

                if (tests.Count > 0)
                {
                    // The AutoTestMethod detail belongs to the tree, so it is looked up once and
                    // the same value is shown on every row.
                    var autoprocedureTreeDetails = dbClient.DbClient.ClientControllerManager.TreeDetailsControllers.GetTreeDetails().Where(x => x.TreeId == _treeSelected.Id).ToList().FirstOrDefault(x => x.Key == "AutoTestMethod");

                    for (int i = 0; i < tests.Count; i++)
                    {
                        var deviceName = DatabaseConnection.DbSettings.SettingsControllerManager.MeterControllers.GetMeterById(tests[i].MeterId);
                        var inspectorName = DatabaseConnection.DbSettings.SettingsControllerManager.PersonControllers.GetPersonById(tests[i].InspectorId, DataTypes.Enums.PERSON_TYPES.Inspector);

                        string resultInspectorName = string.Empty;
                        string resultAutoprocedureValue = string.Empty;
                        string result = null;

                        if (deviceName != null)
                        {
                            // A serial number that already contains "(" is appended as it is;
                            // otherwise it is wrapped. For example, Name "M1" with SerialNo "123"
                            // gives "M1 (123)", and with SerialNo "(123)" gives the same text.
                            // With no meter found, DeviceName stays null rather than empty.
                            result = deviceName.SerialNo.Contains("(") ? deviceName.Name + " " + deviceName.SerialNo : deviceName.Name + " (" + deviceName.SerialNo + ")";
                        }
                        if (inspectorName != null)
                            resultInspectorName = inspectorName.Name;

                        if (autoprocedureTreeDetails != null)
                            resultAutoprocedureValue = autoprocedureTreeDetails.Value;

                        // Copied into a local so each row's delete lambda captures its own test
                        // and not the loop index, which would be past the end by the time the
                        // command runs.
                        var currentTest = tests[i];

                        // Id is a 1-based row number for display, not the database id; deletion
                        // works from Element.Id. Evaluation is parsed from the stored text into
                        // EVALUATION and then given a localized name.
                        TestExtendeds.Add(new TestExtended
                        {
                            Id = i + 1,
                            DeviceName = result,
                            Inspector = resultInspectorName,
                            Element = tests[i],
                            Evaluation = VerdictDictionary.GetValueName(tests[i].Evaluation.ParseEnum<EVALUATION>()),
                            Autoprocedure = resultAutoprocedureValue,
                            DeleteCommand = new RelayCommand<object>(x => DeleteOnId(currentTest.Id))
                        });
                    }

                    // Selecting the first row also publishes it through the test subject.
                    SelectedTest = TestExtendeds[0];
                }
                else
                {
                    SelectedTest = null;
                    // Clears the values still shown from the previous test, since no test is
                    // selected now.
                    _valueViewModel._valueModel.ValueExtendeds.Clear();
                }

                // A tree node of Type 2 keeps the tests and gallery tabs visible even with no
                // tests. Any other node without tests collapses the tabs and the values view and
                // switches to the edit tab.
                if (tests.Count == 0 && _treeSelected.Type != 2)
                {
                    SelectedTest = null;
                    VisibilityOfTestsAndGalleryTabs(VISIBILITY_TYPES.Collapsed);
                    OnTestsTabItemSelected(TESTS_TAB_ITEM_SELECTED.EditTabSelected);
                    OnValueViewModelVisibilityChanged(VISIBILITY_TYPES.Collapsed);
                    _valueViewModel._valueModel.ValueExtendeds.Clear();
                }
                else
                {
                    OnValueViewModelVisibilityChanged(VISIBILITY_TYPES.Visible);
                    VisibilityOfTestsAndGalleryTabs(VISIBILITY_TYPES.Visible);
                    OnTestsTabItemSelected(TESTS_TAB_ITEM_SELECTED.TestsTabSelected);
                }
            }
        }

        private void VisibilityOfTestsAndGalleryTabs(VISIBILITY_TYPES type)
        {
            OnGalleryVisibilityTabChanged(type);
            OnTestsVisibilityTabChanged(type);
        }

        /// <summary>
        /// Removes the test from the database by id, then removes the row whose Element.Id matches.
        /// Any exception is logged; if it occurs during the database step, the list and values stay
        /// as they were. The remaining rows keep their original row numbers.
        /// </summary>
        private void DeleteOnId(int testId)
        {
            try

            {
                using (var dbClient = new DatabaseConnection())
                {
                    var test = dbClient.DbClient.ClientControllerManager.TestControllers.GetTestById(testId);
                    dbClient.DbClient.ClientControllerManager.TestControllers.RemoveTest(test);
                }
                DeleteTestFromObservableCollection(TestExtendeds.FirstOrDefault(x => x.Element.Id == testId));
                _valueViewModel._valueModel.ValueExtendeds.Clear();

            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
            }
        }

        private void DeleteTestFromObservableCollection(TestExtended selectedTest)
        {
            TestExtendeds.Remove(selectedTest);
        }

        /// <summary>
        /// Opens a modal window for merging devices into the current tree. The model's ClosedWindow
        /// event is wired to the window's OnWindowClosed. MergeDeviceChangedEvent re-broadcasts the
        /// tree selection, so observers reload.
        /// </summary>
        public void ShowMergeDevice()
        {
            var createPerson = new ModalWindow();
            var mergeDeviceViewModel = new AddEditTreeElementViewModel(new MergeDeviceModel(_treeSelected), _mainWindowModel);
            mergeDeviceViewModel.GenerateButtonsForWindow();
            var model = mergeDeviceViewModel.model as MergeDeviceModel;
            model.ClosedWindow += createPerson.OnWindowClosed;
            model.MergeDeviceChangedEvent += MergeDeviceModel_MergeDeviceChangedEvent;
            createPerson.ShowWindow(mergeDeviceViewModel, Resource.Merge, true, false, true);
        }

        /// <summary>
        /// Each On* helper raises its event only when a handler is attached.
        /// </summary>
        protected virtual void OnValueViewModelVisibilityChanged(VISIBILITY_TYPES type)
        {
            ValueViewModelVisibilityChanged?.Invoke(this, new VisibilityArgs { VisibilityType = type });
        }

        protected virtual void OnTestsTabItemSelected(TESTS_TAB_ITEM_SELECTED type)
        {
            TestsTabItemSelected?.Invoke(this, new TestsTabItemSelectedArgs { TestsTabItemSelected = type });
        }

        protected virtual void OnGalleryVisibilityTabChanged(VISIBILITY_TYPES type)
        {
            GalleryVisibilityTabChanged?.Invoke(this, new VisibilityArgs { VisibilityType = type });
        }

        protected virtual void OnTestsVisibilityTabChanged(VISIBILITY_TYPES type)
        {
            TestsVisibilityTabChanged?.Invoke(this, new VisibilityArgs { VisibilityType = type });
        }

        private void MergeDeviceModel_MergeDeviceChangedEvent(object sender, EventArgs e)
        {
            _currentTreeSelected.Send();
        }


        /// <summary>
        /// Registers with both subjects and copies their current values, so the model starts in
        /// sync without waiting for a notification.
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
        /// Acts only on TreeSelected notifications; other flags are ignored. Exceptions from the
        /// reload are logged and are not passed back to the subject that called Update.
        /// </summary>
        public void Update(OBSERVER flag)
        {
            if (flag == OBSERVER.TreeSelected)
            {
                _treeSelected = _currentTreeSelected.GetTreeSelected;
                try
                {
                    GetTests();
                }
                catch (Exception ex)
                {
                    Logger.LogError(ex);
                }
            }

        }
        #endregion
    }
}
