/*
 * Exports every test in the client database to an Excel workbook, with the user choosing the
 * columns through four checkbox collections bound to the view. ExportToXls_New asks for a target
 * file, creates a workbook with one sheet, and has TryExport write one row per test from row 2
 * down. Each row gets one AddParameters call for the client columns and one for each checkbox
 * collection; that overload picks its data source from the first item's caption and hands each
 * checked item to GetDeviceData, GetTest or GetValue. GetColumn assigns column positions the first
 * time a header name is seen, so the header row is written from columnMapper only after all rows
 * are done. After each row, progress and the enabled flag are pushed to the UI thread, and a popup
 * reports success or failure once the file is saved.
 */
using ClosedXML.Excel;
using DataTypes;
using DataTypes.Enums;
using Database;
using Database.Controllers;
using Domain.Client;
using Domain.Settings;
using Helpers;
using LangDictionary.Properties;
using MVVM.CustomControls;
using MVVM.Dictionary;
using MVVM.WindowService;
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Forms;
using System.Threading.Tasks;
using System.Linq;
using System.Data;

namespace MVVM.Models
{
    public class ExportModel : ObservableObject
    {
        #region Fields

        /// <summary>
        /// Element-level columns (location, export date, next test date). For every item, IsChecked
        /// decides whether the column is exported, and Content serves both as the header text and
        /// as the key that selects the data.
        /// </summary>
        private ObservableCollection<CheckBoxExtended> _elementItemSource;
        /// <summary>
        /// Device description columns. The first item's caption, Resource.ID, makes AddParameters
        /// read tree and tree-detail data for this list.
        /// </summary>
        private ObservableCollection<CheckBoxExtended> _elementDescriptionItemSource;
        /// <summary>
        /// Test record columns. These items carry no Value, because GetTest matches them by Content
        /// alone.
        /// </summary>
        private ObservableCollection<CheckBoxExtended> _testItemSource;
        /// <summary>
        /// Measurement columns. Each Value holds a VALUE_TYPES code as a decimal string, which
        /// GetValue parses back with Convert.ToInt16.
        /// </summary>
        private ObservableCollection<CheckBoxExtended> _testTypItemSource;

        private ExportExcelFile exportExcelFile;

        private StringBuilder commandBuilder;

        /// <summary>
        /// Group-level flags, all set to true by the constructor. The export itself reads only the
        /// IsChecked flag of each individual item.
        /// </summary>
        private bool _elementDescriptionChecked;
        private bool _elementChecked;
        private bool _testChecked;
        private bool _testTypChecked;

        /// <summary>
        /// Export progress in whole percent, from 0 to 100, written by TryExport through the
        /// Dispatcher after each row.
        /// </summary>
        private double _progressBarValue;

        /// <summary>
        /// Language setting, reloaded on every GetDeviceData call and used to choose the culture
        /// for parsing stored dates.
        /// </summary>
        Domain.Settings.Setting _currentLanguge;
        /// <summary>
        /// Workbook for the current export, created fresh each time the user confirms the save
        /// dialog.
        /// </summary>
        private XLWorkbook document;
        /// <summary>
        /// Starts as true and is set to false from the first exported row on, so bound controls can
        /// be disabled during the run.
        /// </summary>
        private bool _isEnabledValue;
        /// <summary>
        /// Captured when the model is constructed so that work running on pool threads can still
        /// reach the UI Dispatcher.
        /// </summary>
        System.Windows.Application application = System.Windows.Application.Current;

        #endregion

        #region Constructor

        /// <summary>
        /// Builds the four checkbox lists before setting the flags, so every bound list exists by
        /// the time the setters raise their notifications.
        /// </summary>
        public ExportModel()
        {
            InitItemSource();

            ElementDescriptionChecked = true;
            ElementChecked = true;
            TestChecked = true;
            TestTypChecked = true;
            ProgressBarValue = 0;
            IsEnabledValue = true;

        }

        #endregion

        #region PropertyChanged

        /// <summary>
        /// Like every property below, the setter stores the value and raises PropertyChanged even
        /// when the value has not changed.
        /// </summary>
        public bool ElementDescriptionChecked
        {
            get => _elementDescriptionChecked;
            set
            {
                _elementDescriptionChecked = value;
                OnPropertyChanged("ElementDescriptionChecked");
            }
        }

        public bool ElementChecked
        {
            get => _elementChecked;
            set
            {
                _elementChecked = value;
                OnPropertyChanged("ElementChecked");
            }
        }

        public bool TestChecked
        {
            get => _testChecked;
            set
            {
                _testChecked = value;
                OnPropertyChanged("TestChecked");
            }
        }

        public bool TestTypChecked
        {
            get => _testTypChecked;
            set
            {
                _testTypChecked = value;
                OnPropertyChanged("TestTypChecked");
            }
        }

        /// <summary>
        /// Replacing a whole collection raises a notification, so bound views switch to the new
        /// instance. Changes inside the collection are reported by the collection itself.
        /// </summary>
        public ObservableCollection<CheckBoxExtended> ElementItemSource
        {
            get => _elementItemSource;
            set
            {
                _elementItemSource = value;
                OnPropertyChanged("ElementItemSource");
            }
        }
        public ObservableCollection<CheckBoxExtended> ElementDescriptionItemSource
        {
            get => _elementDescriptionItemSource;
            set
            {
                _elementDescriptionItemSource = value;
                OnPropertyChanged("ElementDescriptionItemSource");
            }
        }
        public ObservableCollection<CheckBoxExtended> TestItemSource
        {
            get => _testItemSource;
            set
            {
                _testItemSource = value;
                OnPropertyChanged("TestItemSource");
            }
        }
        public ObservableCollection<CheckBoxExtended> TestTypItemSource
        {
            get => _testTypItemSource;
            set
            {
                _testTypItemSource = value;
                OnPropertyChanged("TestTypItemSource");
            }
        }
        /// <summary>
        /// Holds a percentage, not a fraction; for example, row 3 of 4 gives 75.
        /// </summary>
        public double ProgressBarValue
        {
            get => _progressBarValue;
            set
            {
                _progressBarValue = value;
                OnPropertyChanged("ProgressBarValue");
            }
        }

        public bool IsEnabledValue
        {
            get => _isEnabledValue;
            set
            {
                _isEnabledValue = value;
                OnPropertyChanged("IsEnabledValue");
            }
        }

        #endregion

        #region Methodes

        /// <summary>
        /// Fills the lists in the same order in which TryExport later passes them to AddParameters,
        /// and that order decides the left-to-right order of new columns.
        /// </summary>
        private void InitItemSource()
        {
            InitElement();
            InitElementDescription();
            InitTest();
            InitTestTyp();
        }
        /// <summary>
        /// All three items are checked by default. Because the first caption is
        /// Resource.Localization, AddParameters uses the device branch, and GetDeviceData answers
        /// by matching Content, not Value.
        /// </summary>
        private void InitElement()
        {
            ElementItemSource = new ObservableCollection<CheckBoxExtended>();
            ElementItemSource.Add(new CheckBoxExtended { IsChecked = true, Content = Resource.Localization, Value = "Loc" });
            ElementItemSource.Add(new CheckBoxExtended { IsChecked = true, Content = Resource.DateExport, Value = "Date" });
            ElementItemSource.Add(new CheckBoxExtended { IsChecked = true, Content = Resource.TestNextDate, Value = "Next" });
        }
        /// <summary>
        /// GetDeviceData maps the IDs and names by caption. Every other caption is translated into
        /// a tree-detail key through TreeDetailsDictionary, so the Value strings here are not read
        /// during export.
        /// </summary>
        private void InitElementDescription()
        {
            ElementDescriptionItemSource = new ObservableCollection<CheckBoxExtended>();
            ElementDescriptionItemSource.Add(new CheckBoxExtended { IsChecked = true, Content = Resource.ID, Value = "ShortName" });
            ElementDescriptionItemSource.Add(new CheckBoxExtended { IsChecked = true, Content = Resource.Name, Value = "Name" });
            ElementDescriptionItemSource.Add(new CheckBoxExtended { IsChecked = true, Content = Resource.SerialNumber, Value = "SerialNumber" });
            ElementDescriptionItemSource.Add(new CheckBoxExtended { IsChecked = true, Content = Resource.Manufacturer, Value = "Manufacturer" });
            ElementDescriptionItemSource.Add(new CheckBoxExtended { IsChecked = true, Content = Resource.Model, Value = "Model" });
            ElementDescriptionItemSource.Add(new CheckBoxExtended { IsChecked = true, Content = Resource.YearOfManufacture, Value = "MadeYear" });
            ElementDescriptionItemSource.Add(new CheckBoxExtended { IsChecked = true, Content = Resource.Class, Value = "DeviceClass" });
            ElementDescriptionItemSource.Add(new CheckBoxExtended { IsChecked = true, Content = Resource.Cycle, Value = "TestInterval" });
            ElementDescriptionItemSource.Add(new CheckBoxExtended { IsChecked = true, Content = Resource.Voltage, Value = "NominalV" });
            ElementDescriptionItemSource.Add(new CheckBoxExtended { IsChecked = true, Content = Resource.NominalI, Value = "NominalI" });
            ElementDescriptionItemSource.Add(new CheckBoxExtended { IsChecked = true, Content = Resource.Power, Value = "NominalP" });
            ElementDescriptionItemSource.Add(new CheckBoxExtended { IsChecked = true, Content = Resource.Description, Value = "Description" });
            ElementDescriptionItemSource.Add(new CheckBoxExtended { IsChecked = true, Content = Resource.Description1, Value = "Custom1" });
            ElementDescriptionItemSource.Add(new CheckBoxExtended { IsChecked = true, Content = Resource.Description2, Value = "Custom2" });
            ElementDescriptionItemSource.Add(new CheckBoxExtended { IsChecked = true, Content = Resource.Description3, Value = "Custom3" });
            ElementDescriptionItemSource.Add(new CheckBoxExtended { IsChecked = true, Content = Resource.Autoprocedure, Value = "AutoTestMethod" });

        }
        /// <summary>
        /// Resource.Verdict must stay the first item, because AddParameters switches to GetTest
        /// only when list[0] contains that caption.
        /// </summary>
        private void InitTest()
        {
            TestItemSource = new ObservableCollection<CheckBoxExtended>();
            TestItemSource.Add(new CheckBoxExtended { IsChecked = true, Content = Resource.Verdict });
            TestItemSource.Add(new CheckBoxExtended { IsChecked = true, Content = Resource.TestingDevice });
            TestItemSource.Add(new CheckBoxExtended { IsChecked = true, Content = Resource.Inspector });
            TestItemSource.Add(new CheckBoxExtended { IsChecked = true, Content = Resource.TestDate });
        }

        /// <summary>
        /// The first caption matches none of the AddParameters branch checks, so every item here
        /// goes to GetValue. The captions also become the column headers of the measurement
        /// columns.
        /// </summary>
        private void InitTestTyp()
        {
            TestTypItemSource = new ObservableCollection<CheckBoxExtended>();
            TestTypItemSource.Add(new CheckBoxExtended { IsChecked = true, Content = Resource.VisualTest, Value = ((short)VALUE_TYPES.ValueVisualInspection).ToString() });
            TestTypItemSource.Add(new CheckBoxExtended { IsChecked = true, Content = "RISO", Value = ((short)VALUE_TYPES.ValueRISO).ToString() });
            TestTypItemSource.Add(new CheckBoxExtended { IsChecked = true, Content = "ISUB", Value = ((short)VALUE_TYPES.ValueISUB).ToString() });
            TestTypItemSource.Add(new CheckBoxExtended { IsChecked = true, Content = "IT", Value = ((short)VALUE_TYPES.ValueIt).ToString() });
            TestTypItemSource.Add(new CheckBoxExtended { IsChecked = true, Content = "P", Value = ((short)VALUE_TYPES.ValuePower).ToString() });
            TestTypItemSource.Add(new CheckBoxExtended { IsChecked = true, Content = "RPE", Value = ((short)VALUE_TYPES.ValueRPE).ToString() });
            TestTypItemSource.Add(new CheckBoxExtended { IsChecked = true, Content = "IPE", Value = ((short)VALUE_TYPES.ValueIPE).ToString() });
            TestTypItemSource.Add(new CheckBoxExtended { IsChecked = true, Content = "IDELTA", Value = ((short)VALUE_TYPES.ValueIdelta).ToString() });
            TestTypItemSource.Add(new CheckBoxExtended { IsChecked = true, Content = "HV", Value = ((short)VALUE_TYPES.ValueHV).ToString() });
            TestTypItemSource.Add(new CheckBoxExtended { IsChecked = true, Content = "IClamp", Value = ((short)VALUE_TYPES.ValueIClamp).ToString() });
            TestTypItemSource.Add(new CheckBoxExtended { IsChecked = true, Content = "IEC", Value = ((short)VALUE_TYPES.ValueIEC).ToString() });
            TestTypItemSource.Add(new CheckBoxExtended { IsChecked = true, Content = "IEC_Complete", Value = ((short)VALUE_TYPES.ValueIEC_Complete).ToString() });
            TestTypItemSource.Add(new CheckBoxExtended { IsChecked = true, Content = "RCD", Value = ((short)VALUE_TYPES.ValueRCD).ToString() });
            TestTypItemSource.Add(new CheckBoxExtended { IsChecked = true, Content = "RCDIEC", Value = ((short)VALUE_TYPES.ValueRCDIEC).ToString() });
            TestTypItemSource.Add(new CheckBoxExtended { IsChecked = true, Content = "UP", Value = ((short)VALUE_TYPES.ValueUP).ToString() });
            TestTypItemSource.Add(new CheckBoxExtended { IsChecked = true, Content = "UR", Value = ((short)VALUE_TYPES.ValueUR).ToString() });
            TestTypItemSource.Add(new CheckBoxExtended { IsChecked = true, Content = "RISO_LNPE", Value = ((short)VALUE_TYPES.ValueRISO_LNPE).ToString() });
            TestTypItemSource.Add(new CheckBoxExtended { IsChecked = true, Content = "RISO_LNS", Value = ((short)VALUE_TYPES.ValueRISO_LNS).ToString() });
            TestTypItemSource.Add(new CheckBoxExtended { IsChecked = true, Content = "RISO_PES", Value = ((short)VALUE_TYPES.ValueRISO_PES).ToString() });
            TestTypItemSource.Add(new CheckBoxExtended { IsChecked = true, Content = "IL", Value = ((short)VALUE_TYPES.ValueIL).ToString() });
            TestTypItemSource.Add(new CheckBoxExtended { IsChecked = true, Content = "IP", Value = ((short)VALUE_TYPES.ValueIP).ToString() });
        }

        /// <summary>
        /// Returns true whenever the user confirmed the save dialog, whether or not the export
        /// succeeded, and false only when the dialog was cancelled. The outcome is reported to the
        /// user through the popup.
        /// </summary>
        public async Task<bool> ExportToXls_New()
        {
            var save = new SaveFileDialog();

            MessagePopupWindow notificationPopUp = new MessagePopupWindow(Resource.Export, Resource.ExportFail);

            exportExcelFile = new ExportExcelFile();

            // Restricts the dialog to .xlsx files, the format that ClosedXML writes.
            save.Filter = "XLSX |*.xlsx";

            if (save.ShowDialog() == DialogResult.OK)
            {
                System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
                // A new workbook is created for each run, with one sheet named PATExport.
                document = new XLWorkbook();
                var worksheet = document.Worksheets.Add("PATExport");
                worksheet.ShowRowColHeaders = true;

                // Rows are written first, because the set of columns is only known once every row
                // has passed through GetColumn.
                var res = await TryExport(worksheet);
                if (res)
                {
                    // Row 1 is filled last from columnMapper, which by now holds every header in
                    // the order it was first used.
                    ExportColumnNameToFirstRow(worksheet);
                    // Saving needs at least one worksheet, so a blank one is added if none exists.
                    if (document.Worksheets.Count == 0)
                    {
                        document.AddWorksheet();
                    }
                    try
                    {
                        // Any save error, for example a file held open by another program, is
                        // logged and turns the result into a failure.
                        document.SaveAs(save.FileName);
                        
                    }
                    catch (Exception ex)
                    {
                        Logger.WriteError(ex, null, false);
                        res = false;
                    }
                }
                
                // Close runs in both branches before the popup is shown, so the result message
                // appears after the export window has been asked to close.
                if (!res)
                {
                    notificationPopUp = new MessagePopupWindow(Resource.Export, Resource.ExportFail);
                    Close();
                    
                } 
                else
                {
                    notificationPopUp = new MessagePopupWindow(Resource.Export, 
                        Resource.ExportSuccess);
                    Close(); 
                }
                notificationPopUp.ShowDialog();
                Cursor.Current = System.Windows.Forms.Cursors.Default;
                return true;
            }
            Cursor.Current = System.Windows.Forms.Cursors.Default;
            return false;
        }

        /// <summary>
        /// Returns a 1-based column index, adding the name on first use. Starting from an empty
        /// list, GetColumn("No") returns 1 and GetColumn("ClientID") returns 2; calling
        /// GetColumn("No") again finds index 0 and returns 1. Names must match exactly, including
        /// case, to share a column.
        /// </summary>
        private int GetColumn(string name)
        {
            int index = columnMapper.IndexOf(name);
            if (index > -1) return index + 1;

            columnMapper.Add(name);
            return columnMapper.Count;
        }

        /// <summary>
        /// Header i of columnMapper goes to column i+1, the same position GetColumn returned for
        /// it.
        /// </summary>
        private void ExportColumnNameToFirstRow(IXLWorksheet worksheet)
        {
            for (int i = 0; i < columnMapper.Count; i++)
            {
                worksheet.Column(i + 1).Cell(1).Value = columnMapper[i];
            }
        }

        /// <summary>
        /// The list lives as long as the model does, so a later export on the same instance reuses
        /// the column positions already assigned.
        /// </summary>
        private readonly List<string> columnMapper = new List<string>();

        int iterations = 1;

        /// <summary>
        /// Opens one database connection for the whole run, loads all tests, and writes them in
        /// order. Each row runs in Task.Run and is awaited before the next one starts, so only one
        /// row is being written at a time. An exception that reaches this method ends the export
        /// with false; the list overloads of AddParameters catch their own errors, but the
        /// client-column overload does not.
        /// </summary>
        private async Task<bool> TryExport(IXLWorksheet worksheet)
        {

            try
            {
                using (var dbCon = new DatabaseConnection())
                {

                    var dbController = dbCon.DbClient.ClientControllerManager;
                    var testsRaw = dbController.TestControllers.GetTests();

                    var tests = testsRaw.ToArray();
                    for (int i = 0; i < tests.Length; i++)
                    {
                        // The lambda is awaited before i advances, so the captured loop variable
                        // still holds this row's index while the row is written.
                        await Task.Run(() =>
                        {
                            double maxValue = tests.Length;
                            // Progress after finishing this row. With 4 tests, i = 0 gives 0.25
                            // and i = 3 gives 1.0, which becomes 25 and 100 after scaling and
                            // rounding.
                            double percentage = (i + 1) / maxValue;

                            // Row i+2 is used because row 1 is reserved for the headers written
                            // after the loop.
                            AddParameters(worksheet, dbController, i + 2);
                            AddParameters(worksheet, ElementItemSource, tests[i], dbController, i + 2);
                            AddParameters(worksheet, ElementDescriptionItemSource, tests[i], dbController, i + 2);
                            AddParameters(worksheet, TestItemSource, tests[i], dbController, i + 2);
                            AddParameters(worksheet, TestTypItemSource, tests[i], dbController, i + 2);


                            GC.Collect();
                            GC.WaitForPendingFinalizers();

                            // The bound properties are set on the UI thread. Invoke blocks until
                            // that update has been applied, then the next row starts.
                            application.Dispatcher.Invoke(() =>
                            {
                                ProgressBarValue = (int)System.Math.Round(percentage * 100);
                                IsEnabledValue = false;
                            });

                        });
                    }


                    return true;
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                return false;
            }
        }

        /// <summary>
        /// Writes the running number (rowIndex - 1, so row 2 gets 1) and the short name and name of
        /// the first tree node of type Client. The tree table is queried again for every row.
        /// </summary>
        private void AddParameters(IXLWorksheet worksheet, ClientControllerManager dbController, int rowIndex)
        {
            worksheet.Column(GetColumn(Resource.No)).Cell(rowIndex).Value = rowIndex - 1;

            var client = dbController.TreeControllers.GetTrees().Where(x => x.Type == (short)TREE_TYPES.Client).FirstOrDefault();
            worksheet.Column(GetColumn(Resource.ClientID)).Cell(rowIndex).Value = client.ShortName;
            worksheet.Column(GetColumn(Resource.ClientName)).Cell(rowIndex).Value = client.Name;
        }
        /// <summary>
        /// Chooses one data source for the whole list by looking at the first item's caption:
        /// device data for the element and description lists, the test record for the test list,
        /// and measurement values otherwise. Any exception, including an empty list failing at
        /// list[0], is logged, and the rest of this list is skipped for the row while cells already
        /// written remain.
        /// </summary>
        private void AddParameters(IXLWorksheet worksheet, ObservableCollection<CheckBoxExtended> list, Test testElement, ClientControllerManager dbController, int rowIndex)
        {
            try
            {
                TreeDetails[] deviceDetail = null;
                Tree treeElement = null;
                Test test = null;

                // Contains is used rather than equality, so any caption that includes these
                // resource texts also selects the device branch.
                if ((list[0].Content.Contains(Resource.Localization) || list[0].Content.Contains(Resource.ID)))
                {
                    deviceDetail = dbController.TreeDetailsControllers.GetTreeDetails().Where(x => x.TreeId == testElement.TreeId).ToArray();
                    treeElement = dbController.TreeControllers.GetTreeById(testElement.TreeId);

                    // Replaces a null name with an empty string, so the Name column receives text.
                    if (String.IsNullOrEmpty(treeElement.Name))
                        treeElement.Name = String.Empty;
                }
                else if (list[0].Content.Contains(Resource.Verdict))
                {
                    test = testElement;
                }

                for (int valueIndex = 0; valueIndex < list.Count; valueIndex++)
                {
                    if (list[valueIndex].IsChecked)
                    {

                        string data = String.Empty;
                        // Exactly one source is set, checked in this order; when both are null,
                        // the measurement lookup is used.
                        if (deviceDetail != null)
                        {
                            data = GetDeviceData(list[valueIndex], dbController, treeElement, deviceDetail);
                        }
                        else if (test != null)
                        {
                            data = GetTest(list[valueIndex], test);
                        }
                        else
                        {
                            data = GetValue(list[valueIndex], testElement, dbController);
                        }
                        // Builds the header from the caption by trimming, removing all spaces,
                        // then removing unit tags. For example, a caption "Nominal I [A]" becomes
                        // "NominalI". Captions that are equal after this share a column.
                        var columnName = list[valueIndex].Content.Trim().Replace(" ", "")
                                .Replace("[V]", "")
                                .Replace("[A]", "")
                                .Replace("[W]", "");

                        worksheet.Column(GetColumn(columnName)).Cell(rowIndex).Value = data;
                    }
                }

            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
            }
        }

        /// <summary>
        /// Answers by matching the caption exactly against known resource texts: location path,
        /// today's date, short name, or name. Any other caption is translated into a tree-detail
        /// key, and the first detail of this tree with that key supplies the text. Errors are
        /// logged and yield an empty cell.
        /// </summary>
        private string GetDeviceData(CheckBoxExtended element, ClientControllerManager dbController, Tree treeElement, TreeDetails[] deviceDetail)
        {
            _currentLanguge = DatabaseConnection.DbSettings.SettingsControllerManager.SettingControllers.GetSettingByType(SETTING_TYPES.Language);
            string cultureInfoString = LanguageDictionary.GetCultureInfo(_currentLanguge.Value.ParseEnum<LANGUAGE_TYPES>());

            try
            {
                if (element.Content == Resource.Localization)
                    return GetLocationOfDevice(treeElement.Id, dbController);
                else if (element.Content == Resource.DateExport)
                    return DateTime.Now.ToString(Constants.DateFormat);
                else if (element.Content == Resource.ID)
                    return treeElement.ShortName;
                else if (element.Content == Resource.Name)
                    return treeElement.Name;
                else if (TreeDetailsDictionary.TreeDetailsStrToEnumDictionary(element.Content)?.Length != 0)
                {
                    var detailType = TreeDetailsDictionary.TreeDetailsStrToEnumDictionary(element.Content);
                    var el = deviceDetail.FirstOrDefault(x => x.Key == detailType);

                    // Next-test dates are stored as text and are parsed using the culture of the
                    // configured language, then rewritten in Constants.DateFormat so that all
                    // exported dates share one format.
                    if (detailType == "DateOfNextTest")
                    {
                        DateTime dt = DateTime.Now;
                        try
                        {
                            dt = DateTime.Parse(el.Value, new System.Globalization.CultureInfo(cultureInfoString));
                        }
                        catch (System.FormatException)
                        {

                            dt = DateTime.Now;
                        }
                        // An empty stored value gives an empty cell. A non-empty value that could
                        // not be parsed is exported as today's date, the fallback taken in the
                        // catch above.
                        return (el != null ? (String.IsNullOrEmpty(el.Value) ? String.Empty : dt.ToString(Constants.DateFormat)) : String.Empty);
                    }

                    return (el != null ? el.Value : String.Empty);
                }

                return String.Empty;
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                return String.Empty;
            }
        }

        /// <summary>
        /// Loads the inspector and the measuring device for every item, even when the caption asks
        /// for neither, then picks the field by exact caption match. A missing person or meter
        /// yields an empty cell.
        /// </summary>
        private string GetTest(CheckBoxExtended element, Test test)
        {
            try
            {
                var inspector = DatabaseConnection.DbSettings.SettingsControllerManager.PersonControllers.GetPersonById(test.InspectorId, PERSON_TYPES.Inspector);
                var tDevice = DatabaseConnection.DbSettings.SettingsControllerManager.MeterControllers.GetMeterById(test.MeterId);
                if (element.Content.Equals(Resource.Verdict))
                    return VerdictDictionary.GetValueName((EVALUATION)test.Evaluation);
                else if (element.Content.Equals(Resource.TestDate))
                    return test.TestDate.ToString(Constants.DateFormat);
                else if (element.Content.Equals(Resource.Inspector))
                    return (inspector != null ? inspector.Name : String.Empty);
                else if (element.Content.Equals(Resource.TestingDevice))
                    return (tDevice != null ? tDevice.Name : String.Empty);
                return String.Empty;

            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                return String.Empty;
            }

        }
        /// <summary>
        /// Finds the first stored measurement of the requested type for this test, then picks one
        /// detail entry of it by a type-specific key. For RISO_LNS, RISO_PES and UP, a missing
        /// record is looked up again under its alternative type code (RISOLNS, RISOPES, U0).
        /// </summary>
        private string GetValue(CheckBoxExtended element, Test testElement, ClientControllerManager dbController)
        {
            try
            {
                short valueTyp = Convert.ToInt16(element.Value);
                Domain.Client.Value value = dbController.ValueControllers.GetValues().Where(x => x.TestId == testElement.Id && x.Type == valueTyp).FirstOrDefault();
                string data = String.Empty;
                ValueDetails valueItem = null;
                if(value == null)
                {
                    if(valueTyp == ((short)VALUE_TYPES.ValueRISO_LNS))
                    {
                        value = dbController.ValueControllers.GetValues().Where(x => x.TestId == testElement.Id && 
                                                                                x.Type == ((short)VALUE_TYPES.ValueRISOLNS)).FirstOrDefault();
                    }
                    if (valueTyp == ((short)VALUE_TYPES.ValueRISO_PES))
                    {
                        value = dbController.ValueControllers.GetValues().Where(x => x.TestId == testElement.Id 
                        && x.Type == ((short)VALUE_TYPES.ValueRISOPES)).FirstOrDefault();
                    }
                    if (valueTyp == ((short)VALUE_TYPES.ValueUP))
                    {
                        value = dbController.ValueControllers.GetValues().Where(x => x.TestId == testElement.Id 
                        && x.Type == ((short)VALUE_TYPES.ValueU0)).FirstOrDefault();
                    }
                }

                if (value != null)
                {
                    var details = dbController.ValueDetailsControllers.GetValueDetails().Where(x => x.ValueId == value.Id).ToList();

                    // Switches on the type of the record actually found, which after the lookups
                    // above can be the alternative type code, so those alternative codes need
                    // their own cases here.
                    switch ((VALUE_TYPES)value.Type)
                    {
                        case VALUE_TYPES.ValueVisualInspection:
                            valueItem = details.Where(x => x.Key == "VAL_Verdict").FirstOrDefault();
                            break;
                        case VALUE_TYPES.ValueRISO:
                            valueItem = details.Where(x => x.Key == "VAL_RISO_RISO_Value").FirstOrDefault();
                            break;
                        case VALUE_TYPES.ValueISUB:
                            valueItem = details.Where(x => x.Key == "VAL_ISUB_ISUB_Value").FirstOrDefault();
                            break;
                        case VALUE_TYPES.ValueIt:
                            valueItem = details.Where(x => x.Key == "VAL_It_It_Value").FirstOrDefault();
                            break;
                        case VALUE_TYPES.ValuePower:
                            valueItem =  details.Where(x => x.Key == "VAL_P").FirstOrDefault();
                            break;
                        case VALUE_TYPES.ValueRPE:
                            valueItem =  details.Where(x => x.Key == "VAL_RPE_RPE_Value").FirstOrDefault();
                            break;
                        case VALUE_TYPES.ValueIPE:
                            valueItem =  details.Where(x => x.Key == "VAL_IPE_IPE_Value").FirstOrDefault();
                            break;
                        case VALUE_TYPES.ValueIdelta:
                            valueItem =  details.Where(x => x.Key == "VAL_Idelta_Idelta_Value").FirstOrDefault();
                            break;
                        case VALUE_TYPES.ValueHV:
                            valueItem =  details.Where(x => x.Key == "VAL_HV_IHV_Value").FirstOrDefault();
                            break;
                        case VALUE_TYPES.ValueIClamp:
                            valueItem =  details.Where(x => x.Key == "VAL_Iclamp_Value").FirstOrDefault();
                            break;
                        case VALUE_TYPES.ValueIEC:
                        case VALUE_TYPES.ValueIEC_Complete:
                            valueItem =  details.Where(x => x.Key == "VAL_Verdict").FirstOrDefault();

                            if (valueItem != null)
                            {
                                int val = 0;
                                // A numeric verdict string goes straight to GetStatus. Otherwise
                                // the text is parsed as an IEC_STATUS_TYPES name and its numeric
                                // value is used. The result replaces the detail's Value in the
                                // loaded object.
                                var result = Int32.TryParse(valueItem.Value, out val) ? ValueDetailsDictionary.GetStatus(Convert.ToInt16(valueItem.Value)) : ValueDetailsDictionary.GetStatus((Int32)valueItem.Value.TryParseEnum<IEC_STATUS_TYPES>());
                                valueItem.Value = result;
                            }
                            break;
                        case VALUE_TYPES.ValueRCD:
                        case VALUE_TYPES.ValueRCDIEC:
                            valueItem =  details.Where(x => x.Key == "VAL_RCD_taSinPositive1x").FirstOrDefault();
                            break;
                        case VALUE_TYPES.ValueUP:
                        case VALUE_TYPES.ValueU0:
                            valueItem = details.Where(x => x.Key == "VAL_UP_Value").FirstOrDefault();
                            // Accepts either detail key, so a record of type UP or type U0 still
                            // yields a voltage.
                            if (valueItem == null)
                            {
                                valueItem = details.Where(x => x.Key == "VAL_U0_U0").FirstOrDefault();
                            }
                            break;
                        case VALUE_TYPES.ValueUR:
                            valueItem = details.Where(x => x.Key == "VAL_UR_Value").FirstOrDefault();
                            if (valueItem == null)
                            {
                                valueItem = details.Where(x => x.Key == "VAL_UR_UR").FirstOrDefault();
                            }
                            break;
                        case VALUE_TYPES.ValueRISO_LNPE:
                            valueItem = details.Where(x => x.Key == "VAL_RISO_LNPE_Value").FirstOrDefault();
                            break;
                        case VALUE_TYPES.ValueRISO_LNS:
                            valueItem = details.Where(x => x.Key == "VAL_RISO_LNS_Value").FirstOrDefault();
                            break;
                        case VALUE_TYPES.ValueRISO_PES:
                            valueItem = details.Where(x => x.Key == "VAL_RISO_PES_Value").FirstOrDefault();
                            break;
                        case VALUE_TYPES.ValueIL:
                            valueItem = details.Where(x => x.Key == "VAL_IL_IL").FirstOrDefault();
                            break;
                        case VALUE_TYPES.ValueIP:
                            valueItem = details.Where(x => x.Key == "VAL_Ip_Ip").FirstOrDefault();
                            break;
                        case VALUE_TYPES.ValueRISOLNS:
                        case VALUE_TYPES.ValueRISOPES:
                            valueItem = details.Where(x => x.Key == "VAL_RISO_RISO_Value").FirstOrDefault();
                            break;
                        default:
                            break;

                    }
                    // Tests the requested type rather than the found one. Visual inspection has no
                    // alternative type, so the two are the same here, and its numeric verdict is
                    // turned into a readable name.
                    if(valueTyp == ((short)VALUE_TYPES.ValueVisualInspection))
                    {
                        data = valueItem != null ? VerdictDictionary.GetValueName((EVALUATION)Convert.ToInt16(valueItem.Value)) : String.Empty;
                    }
                    else
                    {
                        // Every other type is exported as the raw stored text. An unmatched type
                        // or a missing detail gives an empty cell.
                        data = valueItem != null ? valueItem.Value : String.Empty;
                    }
                }
                return data;
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                return String.Empty;
            }
        }
        /// <summary>
        /// Builds the slash-separated path by recursing up to the root. The root adds "Name/", each
        /// non-device node adds "Name/", and a device adds its name without a trailing slash. For
        /// root A, group B and device C, the calls return "A/", then "A/B/", then "A/B/C". The
        /// recursion depth equals the depth of the tree.
        /// </summary>
        private string GetLocationOfDevice(int id, ClientControllerManager dbController)
        {
            string tempValue = null;

            var tmpElement = dbController.TreeControllers.GetTreeById(id);
            if (tmpElement.ParentId == null)
                tempValue = tmpElement.ShortName + "/";
            else
            {
                tempValue = GetLocationOfDevice((int)tmpElement.ParentId, dbController);
                if (tmpElement.Type == (int)TREE_TYPES.Device)
                    tempValue += tmpElement.ShortName;
                else
                    tempValue = tempValue + tmpElement.ShortName + "/";
            }
            return tempValue;

        }

        /// <summary>
        /// Sets IsChecked on every item in place and returns a new collection that holds the same
        /// item objects, so the items of the list passed in change as well.
        /// </summary>
        public ObservableCollection<CheckBoxExtended> ValidElement(ObservableCollection<CheckBoxExtended> list, bool value)
        {
            return new ObservableCollection<CheckBoxExtended>(list.Select(x =>
            {
                x.IsChecked = value;
                return x;
            }).ToList());
        }

        /// <summary>
        /// ExportToXls_New calls this before showing its result popup.
        /// </summary>
        public void Close()
        {
            OnClosedWindow();
        }
        #endregion



    }
}
