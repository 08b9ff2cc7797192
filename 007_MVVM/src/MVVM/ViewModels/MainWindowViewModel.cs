using Domain;
using Helpers;
using MVVM.CustomControl;
using MVVM.Models;
using MVVM.Observer;
using MVVM.Print;
using MVVM.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using DataTypes.Enums;
using Domain.Client;
using DataTypes;
using Enums = DataTypes.Enums;

namespace MVVM.ViewModels
{
    using Properties = LangDictionary.Properties;

    public class MainWindowViewModel : ObservableObject, MVVM.Observer.IObserver<OBSERVER>
    {
        public static bool enableDateRepair;
        private string _softwareVersion;
        private MainWindowModel _mainWindowModel;
        private ICommand _openSettingCommand;
        private ICommand _openAboutProgram;
        private ICommand _openRegistrationCommand;
        private ICommand _exitCommand;
        private ICommand _updateCommand;
        private RelayCommand<object> _logOut;
        private CustomMenuButton MergineButton;
        private CustomMenuButton MoveDevice;
        private RelayCommand<object> _openHelpCommand;

        public CustomMenuButton ChangeClientButton;
        private CurrentTreeSelected _currentTreeSelected;
        private Tree _treeSelected;

        /// <summary>
        /// Constructor for mainWindowViewModel
        /// </summary>
        public MainWindowViewModel()
        {
            _mainWindowModel = new MainWindowModel();
            InitObserver(_mainWindowModel);

            CompleteButtonPanels();

            ButtonVisible(_treeSelected);
            HideChangeClientWhenNoClientFiles();
            _mainWindowModel.SoftwareVersionChanged += OnSoftwareVersionChanged;
            _mainWindowModel.CheckRegistration();

            TreeView.mainWindow = this;
        }

        private void OnSoftwareVersionChanged(object sender, EventArgs e)
        {
            DispatcherUtill.UiInvoke((System.Action) delegate { SoftwareVersion = "alala"; });
        }

        /// <summary>
        /// Gets or sets the current version of the software
        /// </summary>
        public string SoftwareVersion
        {
            get
            {
                return _mainWindowModel.SoftwareVersion;
            }
            set
            {
                SetProperty(ref _softwareVersion, value);
            }
        }

        /// <summary>
        /// Gets or sets the current logged in user name
        /// </summary>
        public string UserNameText
        {
            get
            {
                return _mainWindowModel.UserNameText;
            }
            set
            {
                _mainWindowModel.UserNameText = value;
            }
        }

        /// <summary>
        /// Gets or sets the TreeView used to show clients and devices
        /// </summary>
        public ObservableCollection<TreeViewModel> TreeViewModels
        {
            get
            {
                return _mainWindowModel.TreeViewModels;
            }
            set
            {
                _mainWindowModel.TreeViewModels = value;
            }
        }

        /// <summary>
        /// Gets or sets the selected item of the TreeView
        /// </summary>
        public TreeViewModel SelectedTreeViewModel
        {
            get
            {
                return _mainWindowModel.SelectedTreeViewModel;
            }
            set
            {
                _mainWindowModel.SelectedTreeViewModel = value;
            }
        }

        /// <summary>
        /// Gets or sets the text shown in the TreeviewHeaderPrimary component
        /// </summary>
        public string Text
        {
            get
            {
                return _mainWindowModel.Text;
            }
            set
            {
                _mainWindowModel.Text = value;
            }
        }

        /// <summary>
        /// Gets or sets the panel used to hold all the buttons in the Client ribbon button
        /// </summary>
        public CustomMenuPanel ClientPanel
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the panel used to hold all the buttons in the Report ribbon button
        /// </summary>
        public CustomMenuPanel ReportPanel
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the panel used to hold all the buttons in the Meters ribbon button
        /// </summary>
        public CustomMenuPanel MeterPanel
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the panel used to hold all the buttons in the File ribbon button
        /// </summary>
        public CustomMenuPanel FilePanel
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the panel used to hold all the buttons to create backup and restore it
        /// </summary>
        public CustomMenuPanel BackupPanel
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the panel used to hold all the buttons in the Tools ribbon button
        /// </summary>
        public CustomMenuPanel ToolsPanel
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the panel used to hold all the buttons in the Tree ribbon button
        /// </summary>
        public CustomMenuPanel TreePanel
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets to open the programs Setting menu
        /// </summary>
        public ICommand OpenSettingCommand
        {
            get
            {
                _openSettingCommand = new RelayCommand<object>(
                (x) =>
                {
                    _mainWindowModel.ShowSettings();
                });
                return _openSettingCommand;
            }
        }

        /// <summary>
        /// Gets or sets to open about window
        /// </summary>
        public ICommand OpenAboutProgram
        {
            get
            {
                _openAboutProgram = new RelayCommand<object>(
                (x) =>
                {
                    _mainWindowModel.OpenAboutProgram();
                });
                return _openAboutProgram;
            }
        }

        /// <summary>
        /// Gets or sets to open registration window
        /// </summary>
        public ICommand OpenRegistrationCommand
        {
            get
            {
                _openRegistrationCommand = new RelayCommand<object>(
                (x) =>
                {
                    _mainWindowModel.Registration();
                    OnPropertyChanged("SoftwareVersion");
                });
                return _openRegistrationCommand;
            }
        }

        /// <summary>
        /// Gets or sets to exit the program
        /// </summary>
        public ICommand ExitCommand
        {
            get
            {
                _exitCommand = new RelayCommand<object>(
                (x) =>
                {
                    _mainWindowModel.Exit();
                });
                return _exitCommand;
            }
        }

        /// <summary>
        /// Gets the command to update the program
        /// </summary>
        public ICommand UpdateCommand
        {
            get
            {
                _updateCommand = new RelayCommand<object>(
                async (x) =>
                {
                    await _mainWindowModel.Update();
                });
                return _updateCommand;
            }
        }

        /// <summary>
        /// Gets the command to log out by restarting the program
        /// </summary>
        public ICommand LogOut
        {
            get
            {
                _logOut = new RelayCommand<object>(
                (x) =>
                {
                    Process.Start(Application.ResourceAssembly.Location);
                    Application.Current.Shutdown();
                });
                return _logOut;
            }
        }

        /// <summary>
        /// Gets or sets to open help
        /// </summary>
        public ICommand OpenHelpCommand
        {
            get
            {
                _openHelpCommand = new RelayCommand<object>(
                (x) =>
                {
                    _mainWindowModel.CheckForInternetConnectivity();
                });
                return _openHelpCommand;
            }
        }

        /// <summary>
        /// Gets the panel used to hold the search button
        /// </summary>
        public CustomMenuPanel SearchPanel
        {
            get; private set;
        }
        public void InitObserver()
        {
            _mainWindowModel.InitObserver();
        }

        /// <summary>
        /// Adding buttons in various panels
        /// </summary>
        private void CompleteButtonPanels()
        {
            AddMainTabButtons();
            AddDataTabButtons();
            AddToolsTabButton();
        }

        /// <summary>
        /// Adding buttons in the main tab panel
        /// </summary>
        private void AddMainTabButtons()
        {
            ReportPanel = new CustomMenuPanel(Properties.Resource.Reports);

            var PATRaportView = new CustomMenuButton()
            {
                Content = Properties.Resource.PATReport,
                ToolTip = Properties.Resource.PATReport,
                CommandAction = new RelayCommand<object>(
                    (x) =>
                    {
                        _mainWindowModel.ShowPrint(Properties.Resource.PrintPatRaport,
                            new PatRaport(), Enums.RAPORT_TYPES.PatRaport);
                    }),
                GeometryIcon = StyleResourceDictionary._styles["PatRaport"] as Geometry
            };

            var PatRaportView2 = new CustomMenuButton()
            {
                Content = Properties.Resource.PATReport + " II",
                ToolTip = Properties.Resource.PATReport + " II",
                CommandAction = new RelayCommand<object>(
                    (x) =>
                    {
                        _mainWindowModel.ShowPrint(Properties.Resource.PrintPatRaport + " II",
                            new PATRaport2(), Enums.RAPORT_TYPES.PatRaport2);
                    }),
                GeometryIcon = StyleResourceDictionary._styles["PatRaport"] as Geometry
            };

            var GeneralRaportView = new CustomMenuButton()
            {
                Content = Properties.Resource.GeneralReport,
                ToolTip = Properties.Resource.GeneralReport,
                CommandAction = new RelayCommand<object>(
                    (x) =>
                    {
                        _mainWindowModel.ShowPrint(Properties.Resource.PrintGeneralRaport,
                            new GeneralRaport(), Enums.RAPORT_TYPES.NotPatRaport);
                    }),
                GeometryIcon = StyleResourceDictionary._styles["GeneralRaport"] as Geometry
            };

            var DetailtRaportView = new CustomMenuButton()
            {
                Content = Properties.Resource.DetailedReport,
                ToolTip = Properties.Resource.DetailedReport,
                CommandAction = new RelayCommand<object>(
                    (x) =>
                    {
                        _mainWindowModel.ShowPrint(Properties.Resource.PrintDetailRaport,
                            new DetailRaport(), Enums.RAPORT_TYPES.NotPatRaport);
                    }),
                GeometryIcon = StyleResourceDictionary._styles["DetailRaport"] as Geometry
            };

            var SummaryRaportView = new CustomMenuButton()
            {
                Content = Properties.Resource.SummaryReport,
                ToolTip = Properties.Resource.SummaryReport,
                GeometryIcon = StyleResourceDictionary._styles["SummaryRaport"] as Geometry,
                CommandAction = new RelayCommand<object>(
                    (x) =>
                    {
                        _mainWindowModel.ShowPrint(Properties.Resource.PrintSummaryRaport,
                            new SummaryRaport(), Enums.RAPORT_TYPES.NotPatRaport);
                    })
            };

            var PrintBarcode = new CustomMenuButton()
            {
                Content = Properties.Resource.Codes,
                ToolTip = Properties.Resource.PrintCodes,
                CommandAction = new RelayCommand<object>(
                    (x) =>
                    {
                        _mainWindowModel.ShowPrintBarcodeLabel(new Barcode(), Properties.Resource.PrintCodes);
                    }),
                GeometryIcon = StyleResourceDictionary._styles["PrintBarcode"] as Geometry
            };

            var PrintLabel = new CustomMenuButton()
            {
                Content = Properties.Resource.Labels,
                ToolTip = Properties.Resource.PrintLabels,
                CommandAction = new RelayCommand<object>(
                    (x) =>
                    {
                        _mainWindowModel.ShowPrintBarcodeLabel(new Label(), Properties.Resource.PrintLabels);
                    }),
                GeometryIcon = StyleResourceDictionary._styles["PrintLabel"] as Geometry
            };

            ReportPanel.ButtonList.Add(PATRaportView);
            ReportPanel.ButtonList.Add(PatRaportView2);
            ReportPanel.ButtonList.Add(GeneralRaportView);
            ReportPanel.ButtonList.Add(DetailtRaportView);
            ReportPanel.ButtonList.Add(SummaryRaportView);
            ReportPanel.ButtonList.Add(PrintBarcode);
            ReportPanel.ButtonList.Add(PrintLabel);
        }

        /// <summary>
        /// Add buttons to the data tap panel
        /// </summary>
        private void AddDataTabButtons()
        {
            MainWindowModel.UIDispatcher = Application.Current.Dispatcher;
            ClientPanel = new CustomMenuPanel(Properties.Resource.Client);

            var NewClient = new CustomMenuButton()
            {
                Content = Properties.Resource.New,
                ToolTip = Properties.Resource.New,
                CommandAction = new RelayCommand<object>(
                    (y) =>
                    {
                        _mainWindowModel.CreateNewClient();
                    }),
                GeometryIcon = StyleResourceDictionary._styles["ClientAdd"] as Geometry
            };

            ChangeClientButton = new CustomMenuButton()
            {
                Content = Properties.Resource.Change,
                ToolTip = Properties.Resource.Change,
                CommandAction = new RelayCommand<object>(
                    (y) =>
                    {
                        ChangeClient();
                    }),
                GeometryIcon = StyleResourceDictionary._styles["Update"] as Geometry
            };

            ClientPanel.ButtonList.Add(NewClient);
            ClientPanel.ButtonList.Add(ChangeClientButton);

            MeterPanel = new CustomMenuPanel(Properties.Resource.Meter);
            var ImportFromMeter = new CustomMenuButton()
            {
                Content = Properties.Resource.Download,
                ToolTip = Properties.Resource.Download,
                CommandAction = new RelayCommand<object>(
                    (x) =>
                    {
                        OpenTelbetorReaderWindow();
                    }),
                GeometryIcon = StyleResourceDictionary._styles["ImportDataFromMeter"] as Geometry
            };
            var ExportDataToMeters = new CustomMenuButton()
            {
                Content = Properties.Resource.Send,
                ToolTip = Properties.Resource.Send,
                GeometryIcon = StyleResourceDictionary._styles["ExportDataToMeter"] as Geometry,
                CommandAction = new RelayCommand<object>((x) =>
                {
                    _mainWindowModel.SendStructureToMeter();
                })
            };
            var SettingsMeter = new CustomMenuButton()
            {
                Content = Properties.Resource.Configure,
                ToolTip = Properties.Resource.Configure,
                GeometryIcon = StyleResourceDictionary._styles["MetersSetting"] as Geometry,
                CommandAction = new RelayCommand<object>((x) =>
                {
                    OpenTelbetorReaderWindow();
                })
            };

            MeterPanel.ButtonList.Add(ImportFromMeter);
            MeterPanel.ButtonList.Add(ExportDataToMeters);
            MeterPanel.ButtonList.Add(SettingsMeter);

            FilePanel = new CustomMenuPanel(Properties.Resource.Files);

            var ImportClientFromFile = new CustomMenuButton()
            {
                Content = Properties.Resource.Import,
                ToolTip = Properties.Resource.Import,
                CommandAction = new RelayCommand<object>(
                    (x) =>
                    {
                        ImportClient();
                    }),
                GeometryIcon = StyleResourceDictionary._styles["Import"] as Geometry
            };

            var ExportDataToXLS = new CustomMenuButton()
            {
                Content = Properties.Resource.ExportXLS,
                ToolTip = Properties.Resource.ExportXLSToolTip,
                GeometryIcon = StyleResourceDictionary._styles["Export"] as Geometry,
                CommandAction = new RelayCommand<object>(
                    (x) =>
                    {
                        _mainWindowModel.OpenExportXLSWindow();
                    })
            };
            var ExportClient = new CustomMenuButton
            {
                Content = Properties.Resource.ExportClient,
                ToolTip = Properties.Resource.ExportClientToolTip,
                GeometryIcon = StyleResourceDictionary._styles["ExportClient"] as Geometry,
                CommandAction = new RelayCommand<object>(
                    (x) =>
                    {
                        _mainWindowModel.ExportClient();
                    })
            };
            var ExportData = new CustomMenuButton
            {
                Content = Properties.Resource.ExportData,
                ToolTip = Properties.Resource.ExportData,
                GeometryIcon = StyleResourceDictionary._styles["Export"] as Geometry,
                CommandAction = new RelayCommand<object>(
                    (x) =>
                    {
                        _mainWindowModel.ExportData();
                    })
            };
            var ExportFromPatPlus = new CustomMenuButton
            {
                Content = Properties.Resource.ExportFromPatPlus,
                ToolTip = Properties.Resource.ExportFromPatPlus,
                GeometryIcon = StyleResourceDictionary._styles["Import"] as Geometry,
                CommandAction = new RelayCommand<object>(
                    (x) =>
                    {
                        _mainWindowModel.ExportDataFromPatPlus();
                    })
            };

            FilePanel.ButtonList.Add(ImportClientFromFile);
            FilePanel.ButtonList.Add(ExportDataToXLS);
            FilePanel.ButtonList.Add(ExportClient);
            FilePanel.ButtonList.Add(ExportData);
            FilePanel.ButtonList.Add(ExportFromPatPlus);

            if (enableDateRepair)
            {
                var FixNextTestDates = new CustomMenuButton
                {
                    Content = Properties.Resource.FixNextTestDates,
                    ToolTip = Properties.Resource.FixNextTestDates,
                    GeometryIcon = StyleResourceDictionary._styles["Import"] as Geometry,
                    CommandAction = new RelayCommand<object>(
                    (x) =>
                    {
                        _mainWindowModel.FixNextTestDates();
                    })
                };
                FilePanel.ButtonList.Add(FixNextTestDates);
            }

            TreePanel = new CustomMenuPanel(Properties.Resource.Move);

            MergineButton = new CustomMenuButton()
            {
                Content = Properties.Resource.Merge,
                CommandAction = new RelayCommand<object>(
                    (x) =>
                    {
                        _mainWindowModel.ShowMergeDevice();
                    }),
                GeometryIcon = StyleResourceDictionary._styles["Merge"] as Geometry,
                ToolTip = Properties.Resource.Merge
            };

            MoveDevice = new CustomMenuButton()
            {
                Content = Properties.Resource.Move,
                CommandAction = new RelayCommand<object>(
                    (x) =>
                    {
                        _mainWindowModel.ShowMoveDevice();
                    }),
                GeometryIcon = StyleResourceDictionary._styles["MoveDevice"] as Geometry,
                ToolTip = Properties.Resource.Move
            };

            TreePanel.ButtonList.Add(MoveDevice);
            TreePanel.ButtonList.Add(MergineButton);
        }

        /// <summary>
        /// Opens the meter reader window and refreshes the Change client button
        /// </summary>
        private void OpenTelbetorReaderWindow()
        {
            _mainWindowModel.OpenTelbetorReaderWindow();

            HideChangeClientWhenNoClientFiles();
        }

        private void ImportClient()
        {
            _mainWindowModel.ImportClient();
            HideChangeClientWhenNoClientFiles();
        }

        /// <summary>
        /// Disables the Change client button in ribbon Client panel if there are no more clients
        /// </summary>
        private void HideChangeClientWhenNoClientFiles()
        {
            try
            {
                List<string> allDtaBaseClients = Directory.GetFiles(Constants.PathToPatAnalyzeClients, Constants.PatAnalyzeFileExtension, SearchOption.TopDirectoryOnly).ToList();
                if (allDtaBaseClients.Count > 0)
                {
                    ChangeClientButton.CanActive = true;
                    CollectionViewSource.GetDefaultView(ClientPanel.ButtonList).Refresh();
                }
                else
                {
                    ChangeClientButton.CanActive = false;
                    CollectionViewSource.GetDefaultView(ClientPanel.ButtonList).Refresh();
                }
            }
            catch (Exception exc)
            {
                Logger.LogError(exc);
            }
        }

        private void ChangeClient()
        {
            _mainWindowModel.ChangeClient();
            ButtonVisible(_treeSelected);
        }

        private void ButtonVisible(Tree treeSelected)
        {
            MoveDevice.CanActive = treeSelected.Type == 2;
            MergineButton.CanActive = treeSelected.Type == 2;
            CollectionViewSource.GetDefaultView(TreePanel.ButtonList).Refresh();
        }

        /// <summary>
        /// Adds buttons to the tools tab panel
        /// </summary>
        private void AddToolsTabButton()
        {
            ToolsPanel = new CustomMenuPanel("");

            CustomMenuButton Schedule = new CustomMenuButton()
            {
                Content = Properties.Resource.Schedule,
                ToolTip = Properties.Resource.Schedule,
                CommandAction = new RelayCommand<object>((y) => { _mainWindowModel.ShowSchedule(); }),
                GeometryIcon = StyleResourceDictionary._styles["Schedule"] as Geometry
            };

            CustomMenuButton Meters = new CustomMenuButton()
            {
                Content = Properties.Resource.Meters,
                ToolTip = Properties.Resource.Meters,
                CommandAction = new RelayCommand<object>((y) => { _mainWindowModel.ShowMeters(); }),
                GeometryIcon = StyleResourceDictionary._styles["Meters"] as Geometry
            };

            CustomMenuButton Persons = new CustomMenuButton()
            {
                Content = Properties.Resource.Persons,
                ToolTip = Properties.Resource.Persons,
                CommandAction = new RelayCommand<object>((y) => { _mainWindowModel.ShowPersons(); }),
                GeometryIcon = StyleResourceDictionary._styles["Person"] as Geometry
            };

            CustomMenuButton AccountSettings = new CustomMenuButton()
            {
                Content = Properties.Resource.AccountSettings,
                ToolTip = Properties.Resource.AccountSettings,
                CommandAction = new RelayCommand<object>((y) => { _mainWindowModel.ShowAccountSettings(); }),
                GeometryIcon = StyleResourceDictionary._styles["PersonSetting"] as Geometry
            };

            ToolsPanel.ButtonList.Add(Schedule);
            ToolsPanel.ButtonList.Add(Meters);
            ToolsPanel.ButtonList.Add(Persons);
            ToolsPanel.ButtonList.Add(AccountSettings);

            BackupPanel = new CustomMenuPanel(Properties.Resource.Backup);

            var BackUpDB = new CustomMenuButton()
            {
                Content = Properties.Resource.Create,
                ToolTip = Properties.Resource.Create,
                GeometryIcon = StyleResourceDictionary._styles["BackUpDB"] as Geometry,
                CommandAction = new RelayCommand<object>(
                    (x) =>
                    {
                        _mainWindowModel.CreateBackupDB();
                    })
            };

            var RestoreDB = new CustomMenuButton()
            {
                Content = Properties.Resource.Restore,
                ToolTip = Properties.Resource.Restore,
                GeometryIcon = StyleResourceDictionary._styles["RestoreDB"] as Geometry,
                CommandAction = new RelayCommand<object>(
                    (x) =>
                    {
                        _mainWindowModel.RestoreDB();
                    })
            };

            BackupPanel.ButtonList.Add(BackUpDB);
            BackupPanel.ButtonList.Add(RestoreDB);

            SearchPanel = new CustomMenuPanel();

            var Magnifer = new CustomMenuButton()
            {
                Content = Properties.Resource.Search,
                ToolTip = Properties.Resource.SearchDevice,
                GeometryIcon = StyleResourceDictionary._styles["Magnifer"] as Geometry,
                CommandAction = new RelayCommand<object>((x) =>
                {
                    _mainWindowModel.OpenSearchDialog();
                })
            };

            SearchPanel.ButtonList.Add(Magnifer);
        }

        public void InitObserver(MainWindowModel mainWindowModel)
        {
            _currentTreeSelected = mainWindowModel.GetObserverTreeSelected;
            _currentTreeSelected.Add(this);
            _treeSelected = _currentTreeSelected.GetTreeSelected;
        }

        public void CheckUpdate()
        {
            _mainWindowModel.CheckProgramVersion();
        }

        public void Update(OBSERVER flag)
        {
            if (flag == OBSERVER.TreeSelected)
            {
                _treeSelected = _currentTreeSelected.GetTreeSelected;
                ButtonVisible(_treeSelected);
                HideChangeClientWhenNoClientFiles();
            }
        }
    }
}
