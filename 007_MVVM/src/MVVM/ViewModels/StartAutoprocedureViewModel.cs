/*
 * Runs a search for measuring meters, starts a remote test procedure on the meter the user picks,
 * and saves the returned results under the tree node given to the constructor. The Search button
 * starts the search and shows a modal dialog that SearchFinished or a 5-second timer closes. Each
 * meter found becomes a button whose command starts the procedure, using settings built from the
 * details' autoprocedure entry. Replies arrive as JSON through the model's events: a "save" reply
 * builds m_testPoint and fills TestListTable, and the Save button writes that point to the
 * database and closes the window. The event handlers and commands share the test point, the meter
 * label and both dialog fields.
 */
using DaslFetcher.Meters;
using DataTypes.Enums;
using Database.Measurement;
using Domain.Client;
using Helpers;
using LangDictionary.Properties;
using MVVM.CustomControl;
using MVVM.CustomControls;
using MVVM.DataProviders;
using MVVM.Dictionary;
using MVVM.Models;
using MVVM.WindowService;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Timers;

namespace MVVM.ViewModels
{
    public class StartAutoprocedureViewModel : ObservableObject
    {
        private ObservableCollection<TestResultsDetails> m_testList;
        private StartAutoProcedureModel m_communication;
        private RemoteProcedure m_procedure;
        private Tree m_seletedTree;
        private ObservableCollection<Detail> m_details;
        /// <summary>
        /// Null until a "save" reply is parsed; onSaveTestClicked treats null as nothing to save.
        /// </summary>
        private TestPoint m_testPoint;
        private MessagePopupWindow m_testDialog;
        private MessagePopupWindow m_searchDialog;
        /// <summary>
        /// Created anew by each startSearch, then stopped and disposed either by SearchFinished or
        /// by the first tick that finds the search dialog still open.
        /// </summary>
        private Timer m_timer;

        /// <summary>
        /// Label stamped on the saved test point, set in startTest; a meter named M1 with serial
        /// 123 gives "Telbetor M1 (123)".
        /// </summary>
        private string m_meter = string.Empty;

        /// <summary>
        /// The buttons and the results table exist before the events are wired, and CreateSettings
        /// runs last because it reads the details list assigned here.
        /// </summary>
        public StartAutoprocedureViewModel(Tree selected, ObservableCollection<Detail> details)
        {
            TestListTable = new ObservableCollection<TestResultsDetails>();
            initButtons();
            m_seletedTree = selected as Tree;
            m_details = details;
            CreateMeterModel();
            CreateSettings();
        }

        public CustomMenuPanel ButtonPanel { get; set; }
        /// <summary>
        /// Null until the first search that finds meters; RefreshMeters replaces it on each such
        /// search and raises the change notification itself, since this auto-property does not.
        /// </summary>
        public CustomMenuPanel Meters { get; set; }
        public CustomMenuPanel ConfirmationPersonButtonPanel { get; set; }
        public ObservableCollection<TestResultsDetails> TestListTable
        {
            get { return m_testList; }
            set { SetProperty(ref m_testList, value, "TestListTable"); }
        }

        /// <summary>
        /// Builds the procedure passed to every startProcedure call. A numeric autoprocedure value
        /// below 500 gives "Fabrical" ("120" does) and any other number gives "Customer" ("750"
        /// does); a missing or non-numeric value also gives "Customer". The raw value is kept as
        /// TestMethod either way.
        /// </summary>
        private void CreateSettings()
        {
            m_procedure = new RemoteProcedure();
            m_procedure.ShortName = "Test";

            var value = GetAutoprocedure();

            m_procedure.Name = "Test";

            if (int.TryParse(value, out var result))
            {
                m_procedure.AutoProcedure = result < 500 ? "Fabrical" : "Customer";
            }
            else
            {
                m_procedure.AutoProcedure = "Customer";
            }

            m_procedure.TestMethod = value;
        }

        /// <summary>
        /// Returns the value of the first detail whose key equals the autoprocedure resource text,
        /// or null when none matches.
        /// </summary>
        private string GetAutoprocedure()
        {
            var result = m_details.FirstOrDefault(x => x.Key == Resource.Autoprocedure);

            return result?.Value;
        }

        /// <summary>
        /// Wires the three handlers once for each view model; the model raises them when a search
        /// ends, a reply arrives or the connection fails.
        /// </summary>
        private void CreateMeterModel()
        {
            m_communication = new StartAutoProcedureModel();

            m_communication.SearchFinished += SearchFinished;
            m_communication.ResponseReceived += ResponseReceived;
            m_communication.ConnectionErrorReceived += CommunicationError;
        }
        /// <summary>
        /// Each reply is parsed as JSON, and one with no "type" key is ignored and changes nothing.
        /// </summary>
        private void ResponseReceived(string response)
        {
            var data = JObject.Parse(response);

            if (!data.ContainsKey("type"))
            {
                return;
            }

            // Any typed reply ends the session: control is cancelled and the meter buttons and
            // earlier results are cleared before the type is handled, so an unknown type only
            // clears.
            m_communication.CancelControll();
            Meters.ButtonList.Clear();
            TestListTable.Clear();

            switch (data.GetValue("type").ToString())
            {
                case "save":
                    saveTest(data);
                    break;
                case "error":
                    var dialog = new MessagePopupWindow(Resource.Warning, Resource.NoProceduresInMeter, MESSAGE_POPUP_TYPES.Ok);
                    dialog.ShowDialog();
                    break;
            }

            // Closes the stop-test dialog opened in startTest, which would otherwise stay open
            // waiting for the user.
            if (m_testDialog != null)
            {
                m_testDialog.HideDialog();
            }
        }
        /// <summary>
        /// Builds a new test point from the "results" object, stamps it with the "inspector" text
        /// and the meter label stored by startTest, then lists its tests in the table.
        /// </summary>
        private void saveTest(JObject test)
        {
            m_testPoint = new TestPoint();
            MeasureGenerator.getDetails((JObject)test.GetValue("results"), ref m_testPoint);
            m_testPoint.setDescription("");
            m_testPoint.setInspector(test.GetValue("inspector").ToString());
            m_testPoint.setMeter(m_meter);

            addTestResultsView();
        }
        /// <summary>
        /// Closes the search dialog and stops the timeout timer before reporting. An empty list
        /// shows a fixed warning and returns, leaving the earlier meter buttons as they were.
        /// </summary>
        private void SearchFinished(List<Meter> meters)
        {
            if (m_searchDialog != null)
            {
                m_searchDialog.HideDialog();
            }
            if (m_timer != null)
            {
                m_timer.Stop();
                m_timer.Dispose();
            }

            if (meters.Count == 0)
            {
                var searchDialog = new MessagePopupWindow(Resource.Warning, "Nie znaleziono żadnego miernika!", MESSAGE_POPUP_TYPES.Ok);
                searchDialog.ShowDialog();
                return;
            }

            RefreshMeters(meters);
        }

        /// <summary>
        /// Each button's command captures its own meter, so a click starts the test on that device.
        /// </summary>
        private void RefreshMeters(List<Meter> meters)
        {
            Meters = new CustomMenuPanel();

            foreach (var meter in meters)
            {
                var _button = new CustomMenuButton()
                {
                    Content = meter.BasicInformation.MeterName,
                    ToolTip = meter.BasicInformation.MeterName + "\n" + meter.BasicInformation.SerialNumber,
                    CommandAction = new RelayCommand<object>
                    (x =>
                    {
                        startTest(meter);
                    }),
                    GeometryIcon = StyleResourceDictionary._styles["Meters"] as System.Windows.Media.Geometry
                };
                Meters.ButtonList.Add(_button);
            }

            OnPropertyChanged("Meters");
        }
        /// <summary>
        /// The label is stored first so that a later "save" reply can attach it. ShowDialog blocks
        /// until the dialog closes, and a true result is taken as the user stopping the test, which
        /// cancels control and removes the meter buttons.
        /// </summary>
        private void startTest(Meter meter)
        {
            m_meter = $"Telbetor {meter.BasicInformation.MeterName} ({meter.BasicInformation.SerialNumber})";

            m_communication.startProcedure(meter, m_procedure.ProcedureSettings);
            m_testDialog = new MessagePopupWindow(Resource.Warning, Resource.demandTestDialogMessage, MESSAGE_POPUP_TYPES.StopTest);

            if (m_testDialog.ShowDialog())
            {
                m_communication.CancelControll();
                Meters.ButtonList.Clear();
            }
        }
        /// <summary>
        /// Search goes on the main panel; Save and Cancel go on the confirmation panel, in that
        /// order.
        /// </summary>
        private void initButtons()
        {
            ButtonPanel = new CustomMenuPanel();
            ConfirmationPersonButtonPanel = new CustomMenuPanel();

            var searchMetersButton = new CustomMenuButton()
            {
                Content = Resource.Search,
                ToolTip = Resource.Search,
                CommandAction = new RelayCommand<object>
                 (x =>
                 {
                     startSearch();
                 }),
                GeometryIcon = StyleResourceDictionary._styles["Magnifer"] as System.Windows.Media.Geometry
            };
            ButtonPanel.ButtonList.Add(searchMetersButton);

            var closeWindow = new CustomMenuButton()
            {
                Content = Resource.Cancel,
                ToolTip = Resource.CancelInfo,
                CommandAction = new RelayCommand<object>
                 (x =>
                 {
                     Close();
                 }),
                GeometryIcon = StyleResourceDictionary._styles["CloseCancell"] as System.Windows.Media.Geometry
            };

            var saveTest = new CustomMenuButton()
            {
                Content = Resource.Save,
                ToolTip = Resource.Save,
                CommandAction = new RelayCommand<object>
                 (x =>
                 {
                     onSaveTestClicked();
                 }),
                GeometryIcon = StyleResourceDictionary._styles["Save"] as System.Windows.Media.Geometry
            };
            ConfirmationPersonButtonPanel.ButtonList.Add(saveTest);
            ConfirmationPersonButtonPanel.ButtonList.Add(closeWindow);
        }
        /// <summary>
        /// Adds one row for each test in the current point, after any rows already in the table.
        /// Fail maps to the negative text, Pass to the positive text, and NONE, Skip and Other to
        /// the skip text.
        /// </summary>
        private void addTestResultsView()
        {
            foreach (var item in m_testPoint.getTestsList())
            {
                TestResultsDetails details = new TestResultsDetails();
                details.Name = ValueDictionary.GetValueName(item.getMeasurmentType());

                switch (item.getVAL_Verdict())
                {
                    case EVALUATION.Fail:
                        details.Evaluate = Resource.Negative;
                        break;
                    case EVALUATION.Pass:
                        details.Evaluate = Resource.Positive;
                        break;
                    case EVALUATION.NONE:
                    case EVALUATION.Skip:
                    case EVALUATION.Other:
                        details.Evaluate = Resource.Skip;
                        break;
                }
                TestListTable.Add(details);
            }
        }
        /// <summary>
        /// Cancels control when the model exists, then raises OnClosedWindow.
        /// </summary>
        private void Close()
        {
            if (m_communication != null)
            {
                m_communication.CancelControll();
            }
            this.OnClosedWindow();
        }
        /// <summary>
        /// With no test point received, only a warning is shown and the window stays open;
        /// otherwise the point is saved and the window closes.
        /// </summary>
        private void onSaveTestClicked()
        {
            if (m_testPoint == null)
            {
                var waringDialog = new MessagePopupWindow(Resource.Warning, Resource.NoDataToSave,
                                                              MESSAGE_POPUP_TYPES.Ok);
                waringDialog.ShowDialog();
                return;
            }

            SaveTest();
            Close();
        }
        private void SaveTest()
        {
            // Stores the point under the id of the tree node passed to the constructor.
            SaveTestInDB.SaveTest(ref m_testPoint, m_seletedTree.Id);
        }
        /// <summary>
        /// The timer is armed before the modal dialog blocks, so the timeout can still close that
        /// dialog.
        /// </summary>
        private void startSearch()
        {
            m_communication.startSearchMeter();
            m_searchDialog = new MessagePopupWindow(Resource.Warning, Resource.MeterSearchingInProgress, MESSAGE_POPUP_TYPES.StopSearching);
            setTimer();
            m_searchDialog.ShowDialog();
        }
        /// <summary>
        /// Clears the meter buttons, closes any open test dialog and then reports the lost
        /// connection.
        /// </summary>
        private void CommunicationError()
        {
            Meters.ButtonList.Clear();
            if (m_testDialog != null)
            {
                m_testDialog.HideDialog();
            }

            MessagePopupWindow startCommunication = new MessagePopupWindow(Resource.Warning, Resource.noConnectionDialogMessage, MESSAGE_POPUP_TYPES.Ok);
            startCommunication.ShowDialog();
        }
        /// <summary>
        /// Fires every 5000 ms; AutoReset alone would repeat it, but OnTimedEvent stops and
        /// disposes the timer on the first tick that finds the search dialog.
        /// </summary>
        private void setTimer()
        {
            m_timer = new Timer(5000);
            m_timer.Elapsed += OnTimedEvent;
            m_timer.AutoReset = true;
            m_timer.Enabled = true;
        }
        /// <summary>
        /// Stops waiting for search results: it hides the dialog and nulls the field, so the dialog
        /// is hidden only once.
        /// </summary>
        private void OnTimedEvent(object source, ElapsedEventArgs e)
        {
            if (m_searchDialog != null)
            {
                m_searchDialog.HideDialog();
                m_searchDialog = null;
                m_timer.Stop();
                m_timer.Dispose();
            }
        }
    }
}
