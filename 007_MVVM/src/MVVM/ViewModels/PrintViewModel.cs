/*
 * Backs a report printing dialog. Nearly every bindable property passes straight through to a
 * PrintModel, and this view model adds button panels, mutually exclusive result checkboxes and
 * tree-selection tracking on top. The constructor first registers with the main window's
 * tree-selection observer to capture the current Tree. It then builds the PrintModel from that
 * Tree and the report type, asks the model for language and research-type data, builds the panels
 * and switches on two include options. The print, PDF, preview and settings buttons pass the
 * PrintRaport property to the model when clicked. Only a few setters call OnPropertyChanged; the
 * rest just write to the model.
 */
using System;
using System.Windows.Input;
using MVVM.Observer;
using MVVM.Models;
using DataTypes.Enums;
using Domain.Client;
using Helpers;
using System.Collections.ObjectModel;
using MVVM.CustomControls;
using Domain.Settings;
using System.Collections.Generic;
using MVVM.CustomControl;
using LangDictionary.Properties;
using System.Windows.Media;
using MVVM.Interfaces;

namespace MVVM.ViewModels
{
    /// <summary>
    /// Implements IObserver&lt;OBSERVER&gt; so that InitObserver can add it to the tree-selection
    /// subject; Update acts only on the TreeSelected flag.
    /// </summary>
    public class PrintViewModel : ObservableObject, Observer.IObserver<OBSERVER>
    {
        #region Fileds
        private ICommand _testCommand;
        private MainWindowModel _mainWindowModel;
        /// <summary>
        /// Public field, not a property; it holds nearly all dialog state, and every pass-through
        /// property below reads and writes this instance.
        /// </summary>
        public PrintModel _printModel;
        /// <summary>
        /// The subject this view model registers with; Update reads the current selection back from
        /// it.
        /// </summary>
        private CurrentTreeSelected _currentTreeSelected;
        /// <summary>
        /// Cached selection, filled by InitObserver and refreshed by Update.
        /// </summary>
        private Tree _treeSelected;
        #endregion

        #region Constructor
        /// <summary>
        /// When the caller omits patRaport it defaults to PatRaport2, which also keeps the PDF
        /// export button out of PrintPanel.
        /// </summary>
        public PrintViewModel(MainWindowModel mainWindowModel, DataTypes.Enums.RAPORT_TYPES patRaport = RAPORT_TYPES.PatRaport2)
        {          
            _mainWindowModel = mainWindowModel;
            // Must run before the PrintModel is created, because it fills _treeSelected; without
            // it the model's constructor would receive null.
            InitObserver(mainWindowModel);
            _printModel = new PrintModel(_treeSelected, patRaport);
            _printModel.GetCurrentLanguage();
            _printModel.GetResearchType();
            ButtonPanels(patRaport);
            // These defaults are applied only after _printModel exists because their setters write
            // straight into it; done earlier, they would throw a NullReferenceException.
            IncludeLastTestChecked = true;
            IncludeChildObjectChecked = true;
        }
        #endregion

        #region Public Properties
        public bool IsCatalogContainingPDFOpen
        {
            get => _printModel.IsCatalogContainingPDFOpen;
            set => _printModel.IsCatalogContainingPDFOpen = value;
        }
        public bool IsSavePDFAsId
        {
            get => _printModel.IsSavePDFAsId;
            set => _printModel.IsSavePDFAsId = value;
        }
        public bool IsCheckedOrderNb
        {
            get => _printModel.IsCheckedOrderNb;
            set
            {
                _printModel.IsCheckedOrderNb = value;
                // Checking the order number also makes it available, and unchecking makes it
                // unavailable; IsAvailableOrderNb's setter sends its own notification before this
                // property's.
                IsAvailableOrderNb = value;
                OnPropertyChanged(nameof(IsCheckedOrderNb));
            }
        }
        public bool IsAvailableOrderNb
        {
            get => _printModel.IsAvailableOrderNb;
            set
            {
                _printModel.IsAvailableOrderNb = value;
                OnPropertyChanged(nameof(IsAvailableOrderNb));
            }
        }
        public bool IsSavePDFAsName
        {
            get => _printModel.IsSavePDFAsName;
            set => _printModel.IsSavePDFAsName = value;
        }
        public bool ShowSetting
        {
            get => _printModel.ShowSetting;
            set => _printModel.ShowSetting = value;
        }
        public ICommand testCommand
        {
            get
            {
                // Every read of testCommand builds a fresh RelayCommand and overwrites
                // _testCommand; running the command moves the model to the next page.
                _testCommand = new RelayCommand<object>(x =>
                {
                    _printModel.NextPage();
                });
                return _testCommand;
            }
        }
        public ObservableCollection<CheckBoxExtended> SummaryCheckBoxItemsSource
        {
            get => _printModel.SummaryCheckBoxs;
            set => _printModel.SummaryCheckBoxs = value;
        }
        public ObservableCollection<CheckBoxExtended> DeviceCheckBoxItemsSource
        {
            get => _printModel.DeviceCheckBoxs;
            set => _printModel.DeviceCheckBoxs = value;
        }
        /// <summary>
        /// PrintPanel and ExitPanel are built once by ButtonPanels in the constructor.
        /// </summary>
        public CustomMenuPanel PrintPanel { get; set; }
        public CustomMenuPanel ExitPanel { get; set; }
        /// <summary>
        /// The button commands read PrintRaport only when clicked, so it may be assigned after
        /// construction; until then they pass null to the model.
        /// </summary>
        public IPrintRaport PrintRaport { get; set; }
        public bool IncludeChildObjectChecked
        {
            get => _printModel.IncludeChildObject;
            set => _printModel.IncludeChildObject = value;
        }
        public bool IncludeLastTestChecked
        {
            get => _printModel.IncludeLastTest;
            set => _printModel.IncludeLastTest = value;
        }
        public bool FilterIsChecked
        {
            get => _printModel.Filter;
            set => _printModel.Filter = value;
        }
        public bool SettingsIsChecked
        {
            get => _printModel.Settings;
            set
            {
                _printModel.Settings = value;
                OnPropertyChanged(nameof(SettingsIsChecked));
            }
        }
        public bool IsPatRaport
        {
            get => _printModel.IsPatRaport;
            set => _printModel.IsPatRaport = value;
        }
        public bool IsRaportPAT2
        {
            get => _printModel.IsRaportPAT2;
            set => _printModel.IsRaportPAT2 = value;
        }
        public bool IsVisibleSummarySection
        {
            get => _printModel.IsVisibleSummarySection;
            set => _printModel.IsVisibleSummarySection = value;
        }
        public bool AllChecked
        {
            get => _printModel.AllChecked; 
            set
            {
                _printModel.AllChecked = value;
                // Example: setting AllChecked to true stores true, then ValidCheckBox sets
                // PositiveChecked and NegativeChecked to false. Their setters call ValidCheckBox
                // with false, which changes nothing, so the chain stops after one level, and
                // AllChecked is notified last.
                ValidCheckBox(nameof(AllChecked), value);
                OnPropertyChanged(nameof(AllChecked));
            }
        }
        public bool PositiveChecked
        {
            get => _printModel.PositiveChecked; 
            set
            {
                _printModel.PositiveChecked = value;
                // Setting any of the three to true clears the other two. Setting one to false
                // leaves the others unchanged, so all three can be false at once.
                ValidCheckBox(nameof(PositiveChecked), value);
                OnPropertyChanged(nameof(PositiveChecked));
            }
        }
        public bool NegativeChecked
        {
            get => _printModel.NegativeChecked; 
            set
            {
                _printModel.NegativeChecked = value;
                ValidCheckBox(nameof(NegativeChecked), value);
                OnPropertyChanged(nameof(NegativeChecked));
            }
        }
        public DateTime StartDate
        {
            get => _printModel.StartDate;
            set => _printModel.StartDate = value; 
        }
        public DateTime EndDate
        {
            get => _printModel.EndDate;
            set => _printModel.EndDate = value; 
        }
        public bool InspectorChecked
        {
            get => _printModel.InspectorChecked;
            set => _printModel.InspectorChecked = value;
        }
        public bool IsInAccordanceChecked
        {
            get => _printModel.InAccordanceChecked;
            set => _printModel.InAccordanceChecked = value;
        }
        public List<Person> InspectorList
        {
            get => _printModel.InspectorList;
            set => _printModel.InspectorList = value;
        }
        public string DemandNumber
        {
            get => _printModel.DemandNumber;
            set => _printModel.DemandNumber = value;
        }
        public Person SelectedInspector
        {
            get => _printModel.SelectedInspector;
            set => _printModel.SelectedInspector = value;
        }
        public List<string> PrintingLanguageList
        {
            get => _printModel.PrintingLanguageList; 
            set => _printModel.PrintingLanguageList = value;
        }
        public string SelectedPrintingLanguage
        {
            get => _printModel.SelectedPrintingLanguage; 
            set => _printModel.SelectedPrintingLanguage = value;
        }
        public string SelectedMeasurementType 
        { 
            get => _printModel.SelectedMeasurementType; 
            set => _printModel.SelectedMeasurementType = value; 
        }
        public List<string> ResearchTypeList
        {
            get => _printModel.ResearchTypeList; 
            set => _printModel.ResearchTypeList = value; 
        }
        public bool IsCheckedFireDanger
        {
            get => _printModel.IsCheckedFireDanger;
            set => _printModel.IsCheckedFireDanger = value;
        }
        public bool IsCheckedElectricDanger
        {
            get => _printModel.IsCheckedElectricDanger;
            set => _printModel.IsCheckedElectricDanger = value;
        }
        public bool IsCheckedMechanicDanger
        {
            get => _printModel.IsCheckedMechanicDanger;
            set => _printModel.IsCheckedMechanicDanger = value;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Metoda tworząca panel z przyciskami
        /// </summary>
        private void ButtonPanels(RAPORT_TYPES isPatRaport)
        {
            PrintPanel = new CustomMenuPanel();
            PrintPanel.IsSecondaryButtonsEnabled = false;
            PrintPanel.BorderThickness = "0";
            var  PrintSettingsButton = new CustomMenuButton()
            {
                Content = Resource.Settings,
                CommandAction = new RelayCommand<object>(x =>
                {
                    _printModel.PageSetting(PrintRaport);
                }),
                GeometryIcon = StyleResourceDictionary._styles["FileSetting"] as Geometry
            };
            var PrintButton = new CustomMenuButton()
            {
                Content = Resource.Print,
                CommandAction = new RelayCommand<object>(x =>
                {
                    _printModel.PrintRaport(PrintRaport);                                     
                }),
                GeometryIcon = StyleResourceDictionary._styles["Print"] as Geometry
            };
            var PrintToPDF = new CustomMenuButton()
            {
                Content = Resource.ExportAsPDF,
                CommandAction = new RelayCommand<object>(x =>
                {
                    _printModel.PrintRaportToPDF(PrintRaport);
                }),
                GeometryIcon = StyleResourceDictionary._styles["PDF"] as Geometry
            };
            var PrintPreview = new CustomMenuButton()
            {
                Content = Resource.Preview,
                CommandAction = new RelayCommand<object>(x =>
                {
                    _printModel.ShowPreViewRaport(PrintRaport);
                }),
                GeometryIcon = StyleResourceDictionary._styles["ShowPreView"] as Geometry
            };
            var NextPage = new CustomMenuButton
            {
                Content = Resource.NextPage,
                CommandAction = new RelayCommand<object>(x =>
                {
                    _printModel.NextPage();
                })
            };
            PrintPanel.ButtonList.Add(PrintSettingsButton);
            PrintPanel.ButtonList.Add(PrintButton);
            // PDF export is offered for every report type except PatRaport2, so with the default
            // type PrintPanel holds three buttons.
            if (isPatRaport != RAPORT_TYPES.PatRaport2)
            {
                PrintPanel.ButtonList.Add(PrintToPDF);
            }
            PrintPanel.ButtonList.Add(PrintPreview);
            
            ExitPanel = new CustomMenuPanel();
            var ExitButton = new CustomMenuButton()
            {
                Content = Resource.Cancel,
                CommandAction = new RelayCommand<object>(x =>
                {
                    _printModel.Close();
                }),
                GeometryIcon = StyleResourceDictionary._styles["CloseCancell"] as Geometry
            };
            ExitPanel.ButtonList.Add(ExitButton);
            
        }
        /// <summary>
        /// Metoda walidująca zaznaczanie CheackBox
        /// </summary>
        private void ValidCheckBox(string propName,bool value)
        {
            // Receives nameof strings from the three checkbox setters; a false value or any other
            // name does nothing, and that is what ends the recursion between the setters.
            switch (propName)
            {
                case nameof(AllChecked):
                    if (value)
                    { 
                        PositiveChecked = false;
                        NegativeChecked = false; 
                    }
                    break;
                case nameof(NegativeChecked):
                    if (value)
                    {
                        AllChecked = false; 
                        PositiveChecked = false;
                    }
                    break;
                case nameof(PositiveChecked):
                    if (value)
                    {
                       NegativeChecked = false;
                       AllChecked = false; 
                    }
                    break;
                default:
                    break;
            }
           
        }
        #endregion Viewer

        #region Observer methods
        public void InitObserver(MainWindowModel mainWindowModel)
        {
            // Adds this instance to the main window's CurrentTreeSelected and immediately takes
            // its current selection, so _treeSelected is set before any Update arrives.
            _currentTreeSelected = mainWindowModel.GetObserverTreeSelected;
            _currentTreeSelected.Add(this);
            _treeSelected = _currentTreeSelected.GetTreeSelected;
        }

        public void Update(OBSERVER flag)
        {
            // Every other flag is ignored; only a TreeSelected notice re-reads the selection from
            // the subject.
            if (flag == OBSERVER.TreeSelected)
            {
                _treeSelected = _currentTreeSelected.GetTreeSelected;
            }
        }
        #endregion
    }
}
