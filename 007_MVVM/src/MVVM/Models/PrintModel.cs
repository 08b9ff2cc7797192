/*
 * Holds the settings of a print dialog and turns them into a PrintSettingExtension that an
 * IPrintRaport uses to preview, print or export to PDF. The constructor takes the selected Tree
 * and a RAPORT_TYPES value. For PAT report types it builds device and summary checkbox lists whose
 * checked states come from the stored settings. The PDF naming choice, the catalog-opening choice
 * and the printing language are written to the settings store as soon as they change.
 * GetCurrentLanguage must run before Close, PrintRaport or PrintRaportToPDF, because those read
 * _currentLanguge to restore the saved language. NextPage forwards to the PreviewNextPage of the
 * report most recently passed to one of the print methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataTypes.Enums;
using Domain.Settings;
using Database;
using Domain.Client;
using Helpers;
using LangDictionary;
using LangDictionary.Properties;
using System.Collections.ObjectModel;
using MVVM.CustomControls;
using MVVM.Dictionary;
using System.Windows.Input;
using MVVM.Interfaces;

namespace MVVM.Models
{
    /// <summary>
    /// View-facing state for the print dialog; most properties go through SetProperty from
    /// ObservableObject, while a few assign their backing field directly.
    /// </summary>
    public class PrintModel : ObservableObject
    {

        /// <summary>
        /// Set once in the constructor. It is copied into every PrintSettingExtension built here,
        /// and GenerateSetting reads its ShortName and Name as checkbox values.
        /// </summary>
        Tree _treeSelected;



        bool _includeLastTest;
        bool _includeChildObject;

        bool _filter;
        bool _settings;
        bool _showSetting = true;

        ObservableCollection<CheckBoxExtended> _deviceCheckBoxs;
        ObservableCollection<CheckBoxExtended> _summaryCheckBoxs;

        bool _isPatRaport;
        bool _isCheckedOrderNb;
        bool _isAvailableOrderNb;

        bool _allChecked;
        bool _positiveChecked;
        bool _negativeChecked;
        bool _isVisibleSummarySection;

        /// <summary>
        /// Bound to the PreviewNextPage of the last report given to ShowPreViewRaport,
        /// PrintRaportToPDF or PrintRaport, and raised by NextPage. It stays null until one of
        /// those methods runs.
        /// </summary>
        private event EventHandler changePage;
        DateTime _startDate, _endDate;

        List<Person> _inspectorList;
        bool _inspectorChecked;
        bool _inAccordanceChecked;
        Person _selectedInspector;
        private List<string> _printingLanguage;
        private string _selectedPrintingLanguage;
        private List<string> _researchType;
        /// <summary>
        /// The stored Language setting as read by GetCurrentLanguage. Close and the print methods
        /// dereference it to undo language changes made through SelectedPrintingLanguage, so it
        /// must be loaded first.
        /// </summary>
        private Setting _currentLanguge;

        private bool _isSavePDFAsId;
        private bool _isSavePDFAsName;
        private bool _isCatalogContainingPDFOpen;
        /// <summary>
        /// Backing field of IsRaportPAT2, despite its name.
        /// </summary>
        private bool _isVisibleResearchComboBox;
        private string _demandNumber;
        private string _measurementType;
        private bool _isElectricDanger;
        private bool _isMechanicDanger;
        private bool _isFireDanger;

        public bool IsCatalogContainingPDFOpen
        {
            get => _isCatalogContainingPDFOpen;
            // Every assignment writes the value to the store as "True" or "False", including the
            // one InitPDFSettings makes with the value it just read. The looked-up setting is used
            // without a null check, so the row must exist before this setter runs.
            set
            {
                Setting ss = DatabaseConnection.DbSettings.SettingsControllerManager.SettingControllers.GetSettingByType(SETTING_TYPES.IsCatalogContainingPDFOpen);
                ss.Value = value.ToString();
                DatabaseConnection.DbSettings.SettingsControllerManager.SettingControllers.UpdateSetting(ss);
                SetProperty(ref _isCatalogContainingPDFOpen, value);
            }

        }

        public bool IsSavePDFAsName
        {
            get => _isSavePDFAsName;
            // Keeps the two naming options exclusive: setting this to true clears IsSavePDFAsId
            // and stores "Name". Clearing the other property does not loop back here, because that
            // setter only acts when its value is true. Setting false writes nothing to the store.
            set
            {
                if (value)
                {
                    IsSavePDFAsId = false;
                    Setting ss = DatabaseConnection.DbSettings.SettingsControllerManager.SettingControllers.GetSettingByType(SETTING_TYPES.PDFFileNameType);
                    ss.Value = "Name";
                    DatabaseConnection.DbSettings.SettingsControllerManager.SettingControllers.UpdateSetting(ss);
                }
                SetProperty(ref _isSavePDFAsName, value);
            }
        }

        public bool IsSavePDFAsId
        {
            get => _isSavePDFAsId;
            // Mirror of IsSavePDFAsName. Setting true clears IsSavePDFAsName and stores "ID" under
            // PDFFileNameType; setting false only changes the field.
            set
            {
                if (value)
                {
                    IsSavePDFAsName = false;
                    Setting ss = DatabaseConnection.DbSettings.SettingsControllerManager.SettingControllers.GetSettingByType(SETTING_TYPES.PDFFileNameType);
                    ss.Value = "ID";
                    DatabaseConnection.DbSettings.SettingsControllerManager.SettingControllers.UpdateSetting(ss);
                }
                SetProperty(ref _isSavePDFAsId, value);
            }
        }

        /// <summary>
        /// This property and the three danger flags below assign their field directly instead of
        /// calling SetProperty like the other properties.
        /// </summary>
        public bool ShowSetting 
        {
            get
            {
                return _showSetting;
            }
            set
            {
                _showSetting = value;
            }
        }


        /// <summary>
        /// The three danger flags are read only in the PAT branch of the print methods. There each
        /// checked flag adds one DANGER_INFO_EVALUATE entry.
        /// </summary>
        public bool IsCheckedFireDanger
        {
            get
            {
                return _isFireDanger;
            }
            set
            {
                _isFireDanger = value;
            }
        }

        public bool IsCheckedElectricDanger
        {
            get
            {
                return _isElectricDanger;
            }
            set
            {
                _isElectricDanger = value;
            }
        }

        public bool IsCheckedMechanicDanger
        {
            get
            {
                return _isMechanicDanger;
            }
            set
            {
                _isMechanicDanger = value;
            }
        }

        public string DemandNumber
        {
            get
            {
                return _demandNumber;
            }
            set
            {
                SetProperty(ref _demandNumber, value);
            }
        }

        /// <summary>
        /// Filled by GetResearchType. The print methods prefix it with the research-type header
        /// resource and a space.
        /// </summary>
        public string SelectedMeasurementType
        {
            get
            {
                return _measurementType;
            }
            set
            {
                _measurementType = value;
            }
        }

        public Person SelectedInspector
        {
            get
            {
                return _selectedInspector;
            }
            set
            {
                SetProperty(ref _selectedInspector, value);
            }
        }

        public bool InAccordanceChecked
        {
            get
            {
                return _inAccordanceChecked;
            }
            set
            {
                SetProperty(ref _inAccordanceChecked, value);
            }
        }

        public bool InspectorChecked
        {
            get
            {
                return _inspectorChecked;
            }
            set
            {
                SetProperty(ref _inspectorChecked, value);
            }
        }

        public List<Person> InspectorList
        {
            get
            {
                return _inspectorList;
            }
            set
            {
                SetProperty(ref _inspectorList, value);
            }
        }

        public DateTime StartDate
        {
            get
            {
                return _startDate;
            }
            set
            {
                SetProperty(ref _startDate, value);
            }
        }

        public DateTime EndDate
        {
            get
            {
                return _endDate;
            }
            set
            {
                SetProperty(ref _endDate, value);
            }
        }

        public bool IsCheckedOrderNb
        {
            get => _isCheckedOrderNb;
            set => SetProperty(ref _isCheckedOrderNb, value);
        }

        public bool IsAvailableOrderNb
        {
            get => _isAvailableOrderNb;
            set => SetProperty(ref _isAvailableOrderNb, value);
        }
        
        public bool AllChecked
        {
            get => _allChecked;
            set => SetProperty(ref _allChecked, value);
        }

        public bool PositiveChecked
        {
            get => _positiveChecked;
            set => SetProperty(ref _positiveChecked, value);
        }

        public bool NegativeChecked
        {
            get => _negativeChecked;
            set => SetProperty(ref _negativeChecked, value);
        }

        public bool IncludeChildObject
        {
            get => _includeChildObject;
            set => SetProperty(ref _includeChildObject, value);
        }

        public bool IncludeLastTest
        {
            get => _includeLastTest;
            set => SetProperty(ref _includeLastTest, value);
        }

        public bool Filter
        {
            get => _filter;
            set => SetProperty(ref _filter, value);
        }

        public bool Settings
        {
            get => _settings;
            set => SetProperty(ref _settings, value);
        }

        public ObservableCollection<CheckBoxExtended> SummaryCheckBoxs
        {
            get => _summaryCheckBoxs;
            set => SetProperty(ref _summaryCheckBoxs, value);
        }
        public ObservableCollection<CheckBoxExtended> DeviceCheckBoxs
        {
            get => _deviceCheckBoxs;
            set => SetProperty(ref _deviceCheckBoxs, value);
        }

        /// <summary>
        /// True only for PatRaport2 reports. Together with IsPatRaport it gates the PAT-specific
        /// settings in the print methods.
        /// </summary>
        public bool IsRaportPAT2
        {
            get => _isVisibleResearchComboBox;
            set => SetProperty(ref _isVisibleResearchComboBox, value);
        }

        public bool IsPatRaport
        {
            get => _isPatRaport;
            set => SetProperty(ref _isPatRaport, value);
        }
        public bool IsVisibleSummarySection
        {
            get => _isVisibleSummarySection;
            set => SetProperty(ref _isVisibleSummarySection, value);
        }

        public List<string> PrintingLanguageList
        {
            get => _printingLanguage;
            set => SetProperty(ref _printingLanguage, value);
        }

        public string SelectedPrintingLanguage
        {
            get => _selectedPrintingLanguage;
            // Stores the display name, then maps it back to LANGUAGE_TYPES and calls
            // ChangeLanguage. Choosing a printing language therefore reconfigures the language and
            // saves it as the Language setting right away. Close and the print methods later
            // restore _currentLanguge.
            set
            {
                SetProperty(ref _selectedPrintingLanguage, value);
                ChangeLanguage(EnumTools.ParseEnum<LANGUAGE_TYPES>(LanguageDictionary.GetLanguageType(_selectedPrintingLanguage).ToString()));
            }
        }

        public List<string> ResearchTypeList
        {
            get => _researchType;
            set => SetProperty(ref _researchType, value);
        }


        /// <summary>
        /// Order matters. PAT flags are set before GenerateSetting, which builds the checkbox
        /// lists. For NotPatRaport the lists stay null, which is safe because the print methods
        /// only touch them when IsPatRaport or IsRaportPAT2 is set. For PatRaport2 both flags end
        /// true and the summary section is hidden.
        /// </summary>
        public PrintModel(Tree treeSelected, RAPORT_TYPES PatRaport = RAPORT_TYPES.NotPatRaport)
        {
            _treeSelected = treeSelected;
            AllChecked = true;
            if (PatRaport != RAPORT_TYPES.NotPatRaport)
            {
                IsPatRaport = true;
                IsVisibleSummarySection = true;
                IsRaportPAT2 = false;
                if(PatRaport == RAPORT_TYPES.PatRaport2)
                {
                    IsRaportPAT2 = true;
                    IsVisibleSummarySection = false;
                }
                GenerateSetting(PatRaport);
            }
            // Both ends of the date range start at the current moment.
            StartDate = EndDate = DateTime.Now;
            InspectorChecked = false;
            // The result of InitInspector is ignored here. If it fails, the error is logged and
            // InspectorList stays null.
            InitInspector();
            InitPDFSettings();
        }


        /// <summary>
        /// Loads the PDF options from the store, creating each missing setting with a default
        /// before assigning the property. The property setters look the row up and update it, so
        /// the row has to exist first.
        /// </summary>
        void InitPDFSettings()
        {
            Setting pdfFileNameType = DatabaseConnection.DbSettings.SettingsControllerManager.SettingControllers.GetSettingByType(SETTING_TYPES.PDFFileNameType);
            if (pdfFileNameType != null)
            {
                // A stored value other than "ID" or "Name" matches neither case, so both options
                // stay false and nothing is written.
                switch (pdfFileNameType.Value)
                {
                    case "ID":
                        IsSavePDFAsId = true;
                        break;
                    case "Name":
                        IsSavePDFAsName = true;
                        break;
                }
            }
            else
            {
                // Missing setting: save "ID" first, then select the ID option, whose setter then
                // finds and rewrites the row.
                DatabaseConnection.DbSettings.SettingsControllerManager.SettingControllers.AddSetting(new Setting()
                {
                    Key = "PDFFileNameType",
                    Value = "ID"
                });
                IsSavePDFAsId = true;
            }

            Setting isCatalogOpen = DatabaseConnection.DbSettings.SettingsControllerManager.SettingControllers.GetSettingByType(SETTING_TYPES.IsCatalogContainingPDFOpen);
            if (isCatalogOpen != null)
            {
                // Convert.ToBoolean accepts "True" or "False" in any letter case. Other text
                // throws, and no catch exists here, so the exception reaches the constructor.
                IsCatalogContainingPDFOpen = Convert.ToBoolean(isCatalogOpen.Value);
            }
            else
            {
                // Missing setting defaults to opening the catalog, stored as true.ToString().
                DatabaseConnection.DbSettings.SettingsControllerManager.SettingControllers.AddSetting(new Setting()
                {
                    Key = "IsCatalogContainingPDFOpen",
                    Value = true.ToString()
                });
                IsCatalogContainingPDFOpen = true;
            }
        }

        /// <summary>
        /// Builds the fixed list of five language display names and selects the one for the stored
        /// Language setting. That selection goes through the SelectedPrintingLanguage setter, so
        /// ChangeLanguage runs and saves the same language back.
        /// </summary>
        public void GetCurrentLanguage()
        {
            PrintingLanguageList = new List<string>();
            PrintingLanguageList.Add(LanguageDictionary.GetLanguageName(LANGUAGE_TYPES.english));
            PrintingLanguageList.Add(LanguageDictionary.GetLanguageName(LANGUAGE_TYPES.ru_RU));
            PrintingLanguageList.Add(LanguageDictionary.GetLanguageName(LANGUAGE_TYPES.polish));
            PrintingLanguageList.Add(LanguageDictionary.GetLanguageName(LANGUAGE_TYPES.german));
            PrintingLanguageList.Add(LanguageDictionary.GetLanguageName(LANGUAGE_TYPES.es_ES));

            _currentLanguge = DatabaseConnection.DbSettings.SettingsControllerManager.SettingControllers.GetSettingByType(SETTING_TYPES.Language);
            // The stored value must parse as a LANGUAGE_TYPES name; _currentLanguge is kept so
            // later calls can restore it.
            SelectedPrintingLanguage = LanguageDictionary.GetLanguageName(EnumTools.ParseEnum<LANGUAGE_TYPES>(_currentLanguge.Value));
        }

        /// <summary>
        /// Leaves ResearchTypeList empty and preselects the periodic-test research type from the
        /// resources.
        /// </summary>
        public void GetResearchType()
        {
            ResearchTypeList = new List<string>();

            SelectedMeasurementType = Resource.PATRaport2ResearchTypePeriodicTest;
        }

        /// <summary>
        /// Creates a LangConfigurator for the language, whose instance is not kept, and saves the
        /// language under the "Language" key through a fresh SettingController.
        /// </summary>
        public void ChangeLanguage(LANGUAGE_TYPES language)
        {
            LangConfigurator _lang = new LangConfigurator(language);

            SettingController sc = new SettingController();
            Setting a = new Setting() { Key = "Language", Value = language.ToString() };
            sc.SaveUpdateSetting(a);
        }

        /// <summary>
        /// Undoes any printing-language change by reapplying the saved language, resyncs the
        /// selection (which calls ChangeLanguage once more), then raises OnClosedWindow.
        /// </summary>
        public void Close()
        {
            ChangeLanguage(EnumTools.ParseEnum<LANGUAGE_TYPES>(_currentLanguge.Value));
            SelectedPrintingLanguage = LanguageDictionary.GetLanguageName(EnumTools.ParseEnum<LANGUAGE_TYPES>(_currentLanguge.Value));
            OnClosedWindow();
        }

        /// <summary>
        /// Fills InspectorList with the inspector persons that appear as InspectorId on at least
        /// one test. Returns true on success; on any exception it logs it and returns false,
        /// leaving the list unchanged.
        /// </summary>
        bool InitInspector()
        {
            try
            {
                // Tests are read through a new connection disposed at the end of the block, while
                // persons come from the static DbSettings store.
                using (DatabaseConnection db = new DatabaseConnection())
                {
                    var testsList = db.DbClient.ClientControllerManager.TestControllers.GetTests();
                    var inspectorList = DatabaseConnection.DbSettings.SettingsControllerManager.PersonControllers.GetAllPersons(PERSON_TYPES.Inspector);

                    // The join yields one copy of an inspector per matching test, and Distinct
                    // collapses them. For example, inspector 5 with three tests appears three
                    // times before Distinct and once after it. Inspectors with no tests are left
                    // out, and tests whose InspectorId is null match no one, because Id is cast to
                    // int? for the comparison.
                    InspectorList = inspectorList.Join(testsList, p => (int?)p.Id, t => t.InspectorId, (p, t) => p).Distinct().ToList();

                }

                return true;
            }
            catch (Exception e)
            {
                Logger.LogError(e);
                return false;
            }
        }

        /// <summary>
        /// Copies the dialog state into a new PrintSettingExtension and opens the print preview.
        /// Unlike the print methods, it does not restore the saved language afterwards. It returns
        /// false on both the success and the exception path, and exceptions are only logged.
        /// </summary>
        public bool ShowPreViewRaport(IPrintRaport printRaport)
        {
            try
            {
                printRaport.printSettingExtension = new PrintSettingExtension();

                printRaport.printSettingExtension.IncludeChildObject = IncludeChildObject;
                printRaport.printSettingExtension.IncludeLastTest = IncludeLastTest;
                printRaport.printSettingExtension.TreeSelected = _treeSelected;

                // The three result-filter flags are passed through as they are. AllChecked starts
                // true from the constructor.
                printRaport.printSettingExtension.Filter = new PrintFilter() { All = AllChecked, Pass = PositiveChecked, Fail = NegativeChecked };

                printRaport.printSettingExtension.StartDate = StartDate;
                printRaport.printSettingExtension.EndDate = EndDate;

                printRaport.printSettingExtension.InAccordanceWithLaw = InAccordanceChecked;

                // When InspectorChecked is false, the Inspector on the new extension is never
                // assigned.
                if (InspectorChecked)
                {
                    printRaport.printSettingExtension.Inspector = SelectedInspector;
                }


                // Plain assignment replaces any earlier handler, so NextPage only reaches this
                // report.
                this.changePage = printRaport.PreviewNextPage;
                // The checkbox lists exist only for PAT report types. DeviceCheckBoxs is null
                // otherwise, so this guard also protects the ToList call.
                if (IsPatRaport || IsRaportPAT2)
                {
                    // ToList makes a new list, so the AddRange below does not add summary boxes to
                    // DeviceCheckBoxs itself.
                    printRaport.printSettingExtension.Settings = DeviceCheckBoxs.ToList();
                    // A null demand number is sent as an empty string.
                    printRaport.printSettingExtension.DemandNumber = DemandNumber == null ? "" : DemandNumber;
                    // Header resource, one space, then the selected type. With the type left unset
                    // the result is the header followed by a trailing space.
                    printRaport.printSettingExtension.MeasurementType = Resource.PATRaport2HederResearchType + " " + SelectedMeasurementType;

                    // Entries are added in a fixed order: fire, electrocution, mechanic. With only
                    // the electric and mechanic flags checked, the list is Electrocution,
                    // MechanicDanger.
                    List<DANGER_INFO_EVALUATE> dangerInfos = new List<DANGER_INFO_EVALUATE>();
                    if (IsCheckedFireDanger)
                    {
                        dangerInfos.Add(DANGER_INFO_EVALUATE.FireDanger);
                    }
                    if (IsCheckedElectricDanger)
                    {
                        dangerInfos.Add(DANGER_INFO_EVALUATE.Electrocution);
                    }
                    if (IsCheckedMechanicDanger)
                    {
                        dangerInfos.Add(DANGER_INFO_EVALUATE.MechanicDanger);
                    }

                    printRaport.printSettingExtension.DangerInfo = dangerInfos;

                    // Summary boxes follow the device boxes in Settings. For PatRaport2 nothing is
                    // added, because GenerateSetting returns before filling SummaryCheckBoxs.
                    printRaport.printSettingExtension.Settings.AddRange(SummaryCheckBoxs);
                }
                printRaport.ShowPrintPreView();

                return false;
            }
            catch (Exception e)
            {
                Logger.LogError(e);
                return false;
            }
        }

        /// <summary>
        /// Same settings transfer as ShowPreViewRaport, then exports to PDF and restores the saved
        /// language. Returns false in every case; exceptions are logged.
        /// </summary>
        public bool PrintRaportToPDF(IPrintRaport printRaport)
        {
            try
            {
                printRaport.printSettingExtension = new PrintSettingExtension();

                printRaport.printSettingExtension.IncludeChildObject = IncludeChildObject;
                printRaport.printSettingExtension.IncludeLastTest = IncludeLastTest;
                printRaport.printSettingExtension.TreeSelected = _treeSelected;

                printRaport.printSettingExtension.Filter = new PrintFilter() { All = AllChecked, Pass = PositiveChecked, Fail = NegativeChecked };

                printRaport.printSettingExtension.StartDate = StartDate;
                printRaport.printSettingExtension.EndDate = EndDate;

                printRaport.printSettingExtension.InAccordanceWithLaw = InAccordanceChecked;

                if (InspectorChecked)
                {
                    printRaport.printSettingExtension.Inspector = SelectedInspector;
                }


                this.changePage = printRaport.PreviewNextPage;
                if (IsPatRaport || IsRaportPAT2)
                {
                    printRaport.printSettingExtension.Settings = DeviceCheckBoxs.ToList();
                    printRaport.printSettingExtension.DemandNumber = DemandNumber == null ? "" : DemandNumber;
                    printRaport.printSettingExtension.MeasurementType = Resource.PATRaport2HederResearchType + " " + SelectedMeasurementType;
                    List<DANGER_INFO_EVALUATE> dangerInfos = new List<DANGER_INFO_EVALUATE>();
                    if (IsCheckedFireDanger)
                    {
                        dangerInfos.Add(DANGER_INFO_EVALUATE.FireDanger);
                    }
                    if (IsCheckedElectricDanger)
                    {
                        dangerInfos.Add(DANGER_INFO_EVALUATE.Electrocution);
                    }
                    if (IsCheckedMechanicDanger)
                    {
                        dangerInfos.Add(DANGER_INFO_EVALUATE.MechanicDanger);
                    }
                    printRaport.printSettingExtension.DangerInfo = dangerInfos;
                    printRaport.printSettingExtension.Settings.AddRange(SummaryCheckBoxs.ToList());
                }

                printRaport.PrintToPDF();

                // Reapplies the saved language after the export and resyncs the selection. This
                // needs GetCurrentLanguage to have run; otherwise _currentLanguge is null, and the
                // exception lands in the catch after the export.
                ChangeLanguage(EnumTools.ParseEnum<LANGUAGE_TYPES>(_currentLanguge.Value));
                SelectedPrintingLanguage = LanguageDictionary.GetLanguageName(EnumTools.ParseEnum<LANGUAGE_TYPES>(_currentLanguge.Value));
                return false;
            }
            catch (Exception e)
            {
                Logger.LogError(e);
                return false;
            }
        }

        /// <summary>
        /// Same settings transfer as PrintRaportToPDF, but sends the report to the printer. It also
        /// restores the saved language afterwards and returns false in every case.
        /// </summary>
        public bool PrintRaport(IPrintRaport printRaport)
        {
            try
            {
                printRaport.printSettingExtension = new PrintSettingExtension();

                printRaport.printSettingExtension.IncludeChildObject = IncludeChildObject;
                printRaport.printSettingExtension.IncludeLastTest = IncludeLastTest;
                printRaport.printSettingExtension.TreeSelected = _treeSelected;

                printRaport.printSettingExtension.Filter = new PrintFilter() { All = AllChecked, Pass = PositiveChecked, Fail = NegativeChecked };

                printRaport.printSettingExtension.StartDate = StartDate;
                printRaport.printSettingExtension.EndDate = EndDate;

                printRaport.printSettingExtension.InAccordanceWithLaw = InAccordanceChecked;

                if (InspectorChecked)
                {
                    printRaport.printSettingExtension.Inspector = SelectedInspector;
                }

                this.changePage = printRaport.PreviewNextPage;
                if (IsPatRaport || IsRaportPAT2)
                {
                    printRaport.printSettingExtension.Settings = DeviceCheckBoxs.ToList();
                    printRaport.printSettingExtension.DemandNumber = DemandNumber == null ? "" : DemandNumber;
                    printRaport.printSettingExtension.MeasurementType = Resource.PATRaport2HederResearchType + " " + SelectedMeasurementType;
                    List<DANGER_INFO_EVALUATE> dangerInfos = new List<DANGER_INFO_EVALUATE>();
                    if (IsCheckedFireDanger)
                    {
                        dangerInfos.Add(DANGER_INFO_EVALUATE.FireDanger);
                    }
                    if (IsCheckedElectricDanger)
                    {
                        dangerInfos.Add(DANGER_INFO_EVALUATE.Electrocution);
                    }
                    if (IsCheckedMechanicDanger)
                    {
                        dangerInfos.Add(DANGER_INFO_EVALUATE.MechanicDanger);
                    }
                    printRaport.printSettingExtension.DangerInfo = dangerInfos;
                    printRaport.printSettingExtension.Settings.AddRange(SummaryCheckBoxs.ToList());
                }
                printRaport.Print();

                // Restores the language after printing. The SelectedPrintingLanguage assignment
                // calls ChangeLanguage a second time with the same value.
                ChangeLanguage(EnumTools.ParseEnum<LANGUAGE_TYPES>(_currentLanguge.Value));
                SelectedPrintingLanguage = LanguageDictionary.GetLanguageName(EnumTools.ParseEnum<LANGUAGE_TYPES>(_currentLanguge.Value));
                return false;
            }
            catch (Exception e)
            {
                Logger.LogError(e);
                return false;
            }
        }

        /// <summary>
        /// Delegates page setup to the report and always returns false.
        /// </summary>
        public bool PageSetting(IPrintRaport printRaport)
        {
            printRaport.PageSetting();
            return false;
        }

        /// <summary>
        /// Does nothing until a print method has bound changePage; the sender passed on is this
        /// model.
        /// </summary>
        public void NextPage()
        {
            changePage?.Invoke(this, new EventArgs());
        }
        /// <summary>
        /// Builds the device checkbox list for every PAT type and the summary list only for the
        /// first PAT report. Each checkbox's checked state comes from the stored setting whose key
        /// equals the checkbox Key.
        /// </summary>
        void GenerateSetting(RAPORT_TYPES raportPAT)
        {
            // All settings are read once and searched in memory for each checkbox, so one store
            // query serves every lookup.
            List<Setting> settings = DatabaseConnection.DbSettings.SettingsControllerManager.SettingControllers.GetAllSettings();
            DeviceCheckBoxs = new ObservableCollection<CheckBoxExtended>();

            // The ID and Name boxes carry the selected tree's own values in Value. The other
            // device boxes carry a TREE_DETAILS_DEVICE_TYPES in Typ instead.
            DeviceCheckBoxs.Add(new CheckBoxExtended()
            {
                IsChecked = CheckValueChecked("ShortName", ref settings),
                Content = Resource.ID,
                Value = _treeSelected.ShortName,
                Key = "ShortName"
            });
            DeviceCheckBoxs.Add(new CheckBoxExtended()
            {
                IsChecked = CheckValueChecked("Name", ref settings),
                Content = Resource.Name,
                Value = _treeSelected.Name,
                Key = "Name"
            });
            DeviceCheckBoxs.Add(new CheckBoxExtended()
            {
                IsChecked = CheckValueChecked("SerialNumber", ref settings),
                Content = Resource.SerialNumber,
                Typ = TREE_DETAILS_DEVICE_TYPES.SerialNumber,
                Key = "SerialNumber"
            });
            DeviceCheckBoxs.Add(new CheckBoxExtended()
            {
                IsChecked = CheckValueChecked("Manufacturer", ref settings),
                Content = Resource.Manufacturer,
                Typ = TREE_DETAILS_DEVICE_TYPES.Manufacturer,
                Key = "Manufacturer"
            });
            DeviceCheckBoxs.Add(new CheckBoxExtended()
            {
                IsChecked = CheckValueChecked("Model", ref settings),
                Content = Resource.Model,
                Typ = TREE_DETAILS_DEVICE_TYPES.Model,
                Key = "Model"
            });
            DeviceCheckBoxs.Add(new CheckBoxExtended()
            {
                IsChecked = CheckValueChecked("MadeYear", ref settings),
                Content = Resource.YearOfManufacture,
                Typ = TREE_DETAILS_DEVICE_TYPES.MadeYear,
                Key = "MadeYear"
            });
            DeviceCheckBoxs.Add(new CheckBoxExtended()
            {
                IsChecked = CheckValueChecked("DeviceClass", ref settings),
                Content = Resource.Class,
                Typ = TREE_DETAILS_DEVICE_TYPES.DeviceClass,
                Key = "DeviceClass"
            });
            DeviceCheckBoxs.Add(new CheckBoxExtended()
            {
                IsChecked = CheckValueChecked("TestInterval", ref settings),
                Content = Resource.Cycle,
                Typ = TREE_DETAILS_DEVICE_TYPES.TestInterval,
                Key = "TestInterval"
            });
            DeviceCheckBoxs.Add(new CheckBoxExtended()
            {
                IsChecked = CheckValueChecked("NominalI", ref settings),
                Content = Resource.NominalIWithUnit,
                Typ = TREE_DETAILS_DEVICE_TYPES.NominalI,
                Key = "NominalI"
            });
            DeviceCheckBoxs.Add(new CheckBoxExtended()
            {
                IsChecked = CheckValueChecked("NominalV", ref settings),
                Content = Resource.VoltageWithUnit,
                Typ = TREE_DETAILS_DEVICE_TYPES.NominalV,
                Key = "NominalV"
            });
            DeviceCheckBoxs.Add(new CheckBoxExtended()
            {
                IsChecked = CheckValueChecked("NominalP", ref settings),
                Content = Resource.PowerWithUnit,
                Typ = TREE_DETAILS_DEVICE_TYPES.NominalP,
                Key = "NominalP"
            });
            DeviceCheckBoxs.Add(new CheckBoxExtended()
            {
                IsChecked = CheckValueChecked("Description", ref settings),
                Content = Resource.Description,
                Typ = TREE_DETAILS_DEVICE_TYPES.Description,
                Key = "Description"
            });
            DeviceCheckBoxs.Add(new CheckBoxExtended()
            {
                IsChecked = CheckValueChecked("Custom1", ref settings),
                Content = Resource.Description1,
                Typ = TREE_DETAILS_DEVICE_TYPES.Custom1,
                Key = "Custom1"
            });
            DeviceCheckBoxs.Add(new CheckBoxExtended()
            {
                IsChecked = CheckValueChecked("Custom2", ref settings),
                Content = Resource.Description2,
                Typ = TREE_DETAILS_DEVICE_TYPES.Custom2,
                Key = "Custom2"
            });
            DeviceCheckBoxs.Add(new CheckBoxExtended()
            {
                IsChecked = CheckValueChecked("Custom3", ref settings),
                Content = Resource.Description3,
                Typ = TREE_DETAILS_DEVICE_TYPES.Custom3,
                Key = "Custom3"
            });
            DeviceCheckBoxs.Add(new CheckBoxExtended()
            {
                IsChecked = CheckValueChecked("AutoTestMethod", ref settings),
                Content = Resource.Autoprocedure,
                Typ = TREE_DETAILS_DEVICE_TYPES.AutoTestMethod,
                Key = "AutoTestMethod"
            });
            // Attachments is the only device box flagged Ignore.
            DeviceCheckBoxs.Add(new CheckBoxExtended()
            {
                IsChecked = CheckValueChecked("Attachments", ref settings),
                Content = Resource.Attachments,
                Ignore = true,
                Key = "Attachments"
            });

            // The collection is created even for PatRaport2, so the print methods' AddRange always
            // receives an empty collection rather than null.
            SummaryCheckBoxs = new ObservableCollection<CheckBoxExtended>();

            // PatRaport2 stops here with no summary boxes, matching the hidden summary section set
            // in the constructor.
            if (raportPAT == RAPORT_TYPES.PatRaport2) return;

            // Summary boxes default to unchecked when no setting exists, except
            // InspectorPrintSetting, which uses CheckValueChecked and defaults to checked. Each
            // label falls back to an English literal when its resource string is null or empty.
            SummaryCheckBoxs.Add(new CheckBoxExtended()
            {
                IsChecked = CheckValueUnchecked("MeterPrintSetting", ref settings),
                Content = string.IsNullOrEmpty(Resource.Meter) ? "Meter" : Resource.Meter,
                Key = "MeterPrintSetting"
            });
            SummaryCheckBoxs.Add(new CheckBoxExtended()
            {
                IsChecked = CheckValueUnchecked("DateOfNextCalibrationPrintSetting", ref settings),
                Content = string.IsNullOrEmpty(Resource.DateOfNextCalibration) ? "Date of next calibration" : Resource.DateOfNextCalibration,
                Key = "DateOfNextCalibrationPrintSetting"
            });
            SummaryCheckBoxs.Add(new CheckBoxExtended()
            {
                IsChecked = CheckValueChecked("InspectorPrintSetting", ref settings),
                Content = string.IsNullOrEmpty(Resource.Inspector) ? "Inspector" : Resource.Inspector,
                Key = "InspectorPrintSetting"
            });
            SummaryCheckBoxs.Add(new CheckBoxExtended()
            {
                IsChecked = CheckValueUnchecked("InspectorPermissionNumberPrintSetting", ref settings),
                Content = string.IsNullOrEmpty(Resource.PermitID) ? "Permit ID" : Resource.PermitID,
                Key = "InspectorPermissionNumberPrintSetting"
            });
            SummaryCheckBoxs.Add(new CheckBoxExtended()
            {
                IsChecked = CheckValueUnchecked("InspectorPermissionsTermOfValidityPrintSetting", ref settings),
                Content = string.IsNullOrEmpty(Resource.ExpirationDateOfPermit) ? "Expiration date Of permit" : Resource.ExpirationDateOfPermit,
                Key = "InspectorPermissionsTermOfValidityPrintSetting"
            });
            SummaryCheckBoxs.Add(new CheckBoxExtended()
            {
                IsChecked = CheckValueUnchecked("InspectorEmailPrintSetting", ref settings),
                Content = string.IsNullOrEmpty(Resource.Email) ? "Email" : Resource.Email,
                Key = "InspectorEmailPrintSetting"
            });
            SummaryCheckBoxs.Add(new CheckBoxExtended()
            {
                IsChecked = CheckValueUnchecked("InspectorPhoneNumberPrintSetting", ref settings),
                Content = string.IsNullOrEmpty(Resource.PhoneNumber) ? "Phone number" : Resource.PhoneNumber,
                Key = "InspectorPhoneNumberPrintSetting"
            });
            SummaryCheckBoxs.Add(new CheckBoxExtended()
            {
                IsChecked = CheckValueUnchecked("InspectorStampPrintSetting", ref settings),
                Content = string.IsNullOrEmpty(Resource.Stamp) ? "Stamp" : Resource.Stamp,
                Key = "InspectorStampPrintSetting"
            });
            SummaryCheckBoxs.Add(new CheckBoxExtended()
            {
                IsChecked = CheckValueUnchecked("Approved", ref settings),
                Content = string.IsNullOrEmpty(Resource.Approved) ? "Approved" : Resource.Approved,
                Key = "Approved"
            });
        }

        /// <summary>
        /// Reads a stored flag that defaults to checked: a missing key gives true. A setting with
        /// unparseable text also gives true after the exception is logged.
        /// </summary>
        private bool CheckValueChecked(string key,ref List<Setting> setting)
        {
            try
            {
                // The first setting with an exactly matching key wins when duplicates exist.
                Setting value = setting.FirstOrDefault(x => x.Key == key);

                if (value != null)
                {
                    // Convert.ToBoolean of a null string returns false. Text other than "true" or
                    // "false" (any case) throws and lands in the catch.
                    return Convert.ToBoolean(value.Value);
                }

                return true;
            }
            catch (Exception e)
            {
                Logger.LogError(e);
                return true;
            }
        }

        /// <summary>
        /// Reads a stored flag that defaults to unchecked: a missing key gives false.
        /// </summary>
        private bool CheckValueUnchecked(string key,ref List<Setting> setting)
        {
            try
            {
                Setting value = setting.FirstOrDefault(x => x.Key == key);

                if (value != null)
                {
                    return Convert.ToBoolean(value.Value);
                }

                return false;
            }
            catch (Exception e)
            {
                Logger.LogError(e);
                // On a parse exception this method returns true, the same as CheckValueChecked,
                // not its false default for a missing key.
                return true;
            }
        }
    }
}
