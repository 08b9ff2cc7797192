/*
 * Backs the schedule view. A ScheduleModel holds the date range, the client filters and the
 * generated ScheduleList, and this view model exposes them for binding. GenerateScheduleCommand
 * asks the model for a list and assigns it through ScheduleList, whose setter announces the
 * change. A button panel routes send, print, export and close clicks to the model. The date
 * setters store values without calling OnPropertyChanged, while the list and the three client
 * flags notify on every set.
 */
using DataTypes.Enums;
using Domain.Client;
using Domain.Settings;
using Helpers;
using MVVM.CustomControl;
using MVVM.CustomControls;
using MVVM.Interfaces;
using MVVM.Models;
using MVVM.Observer;
using System.Windows.Input;
using System.Windows.Media;

namespace MVVM.ViewModels
{
    public class ScheduleViewModel : ObservableObject
    {
        #region Fields
        /// <summary>
        /// Public field holding all schedule state; every property below reads or writes it.
        /// </summary>
        public ScheduleModel _scheduleModel;
        private MainWindowModel _mainWindowModel;
        private CustomMenuButton CloseButton;
        private CustomMenuButton PrintButton;
        private CustomMenuButton ExportButton;
        private CustomMenuButton SendNotifications;
        /// <summary>
        /// Overwritten on each read of GenerateScheduleCommand.
        /// </summary>
        private ICommand _generateScheduleCommand;
        #endregion
        #region Constructor 
        public ScheduleViewModel(MainWindowModel mainWidnowModel)
        {
            _mainWindowModel = mainWidnowModel;
            _scheduleModel = new ScheduleModel();
            
            InitButtons();
        }
        #endregion

        #region Public Properties
        public CustomMenuPanel ConfirmScheduleButton { get; set; }
        public ICommand GenerateScheduleCommand
        {
            get
            {
                // Each read builds a new RelayCommand. Running it sets ScheduleList to the result
                // of GenerateSchedule through the setter, so OnPropertyChanged fires for
                // ScheduleList.
                _generateScheduleCommand = new RelayCommand<object>(x => {
                    ScheduleList = _scheduleModel.GenerateSchedule();
                });
                return _generateScheduleCommand;
            }
        }
        public System.DateTime SelectedStartDate
        {
            get => _scheduleModel.StartDate;
            // Both date setters only store the value and call no OnPropertyChanged.
            set
            {
                _scheduleModel.StartDate = value;
            }
        }
        public System.DateTime SelectedEndDate
        {
            get => _scheduleModel.EndDate;
            set
            {
                _scheduleModel.EndDate = value;
            }
        }
        public System.Collections.ObjectModel.ObservableCollection<MVVM.CustomControls.ScheduleElement> ScheduleList
        {
            get => _scheduleModel.ScheduleList;
            set
            {
                _scheduleModel.ScheduleList = value;
                OnPropertyChanged("ScheduleList");
            }
        }

        public bool ShowOpenClient
        {
            get => _scheduleModel.ShowOpenClient;
            // The flag setters notify under literal string names, so renaming a property without
            // also changing its string would silently stop its notification.
            set
            {
                _scheduleModel.ShowOpenClient = value;
                OnPropertyChanged("ShowOpenClient");
            }
        }
        public bool ShowAllClient
        {
            get => _scheduleModel.ShowAllClient;
            set
            {

                _scheduleModel.ShowAllClient = value;
                OnPropertyChanged("ShowAllClient");

            }
        }
        public bool ShowOpenClientIsEnabled
        {
            get => _scheduleModel.ShowOpenClientIsEnabled;
            set
            {
                _scheduleModel.ShowOpenClientIsEnabled = value;
                OnPropertyChanged("ShowOpenClientIsEnabled");
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Panel order is send, print, export, close, and each lambda reads _scheduleModel at click
        /// time. The as cast leaves GeometryIcon null when a style entry is not a Geometry.
        /// </summary>
        private void InitButtons()
        {
            ConfirmScheduleButton = new CustomMenuPanel();
            CloseButton = new CustomMenuButton
            {
                Content = LangDictionary.Properties.Resource.Close,
                ToolTip = LangDictionary.Properties.Resource.Close,
                CommandAction = new RelayCommand<object>(x =>
                {
                    _scheduleModel.Close();
                }),
                GeometryIcon = StyleResourceDictionary._styles["CloseCancell"] as Geometry
            };
            PrintButton = new CustomMenuButton
            {
                Content = LangDictionary.Properties.Resource.Print,
                ToolTip = LangDictionary.Properties.Resource.Print,
                CommandAction = new RelayCommand<object>(x =>
                {
                    _scheduleModel.Print();
                }),
                GeometryIcon = StyleResourceDictionary._styles["Print"] as Geometry
            };
            ExportButton = new CustomMenuButton
            {
                Content = LangDictionary.Properties.Resource.Export,
                ToolTip = LangDictionary.Properties.Resource.Export,
                CommandAction = new RelayCommand<object>(x =>
                {
                    _scheduleModel.Export();
                }),
                GeometryIcon = StyleResourceDictionary._styles["Export"] as Geometry,
            };
            // Unlike the other buttons, whose tooltip repeats the label, this one uses the
            // extended notifications resource as its tooltip.
            SendNotifications = new CustomMenuButton
            {
                Content = LangDictionary.Properties.Resource.Send,
                ToolTip = LangDictionary.Properties.Resource.SendNotifactionsExtended,
                CommandAction = new RelayCommand<object>(x =>
                {
                    _scheduleModel.SendNotifications();
                }),
                GeometryIcon = StyleResourceDictionary._styles["Send"] as Geometry
            };
            ConfirmScheduleButton.ButtonList.Add(SendNotifications);
            ConfirmScheduleButton.ButtonList.Add(PrintButton);
            ConfirmScheduleButton.ButtonList.Add(ExportButton);
            ConfirmScheduleButton.ButtonList.Add(CloseButton);
        }

        #endregion
    }

}
