/*
 * Backs a meter management view by exposing the MeterModel's list and selection. It builds two
 * button panels: Add/Delete for editing the list and Ok/Cancel for saving or closing. The Delete
 * button's active state follows the selection. Every selection change re-enables Delete, then
 * disables it when nothing is selected, and finally refreshes the panel's view.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using Domain.Settings;
using CustomMenuButton = MVVM.CustomControl.CustomMenuButton;
using CustomMenuPanel = MVVM.CustomControl.CustomMenuPanel;
using Helpers;
using LangDictionary.Properties;
using MVVM.Models;
using System.Windows.Data;

namespace MVVM.ViewModels {
    public class MeterViewModel {

        public MeterModel _meterModel;

        private CustomMenuButton DeleteMeterButton;
        private CustomMenuButton AddMeterButton;
        private CustomMenuButton ConfirmButton;
        private CustomMenuButton CancelButton;

        private MainWindowModel _mainWindowModel;

        private ICommand _MouseEnterCommand;

        public MeterViewModel(MainWindowModel mainWidnowModel) {
            _mainWindowModel = mainWidnowModel;

            // Runs before _meterModel is created. That is safe because the button lambdas touch
            // the model only when clicked.
            InitButtons();
            _meterModel = new MeterModel();

            // Must follow model creation, because the SelectedItem getter it calls reads
            // _meterModel. With no initial selection, Delete starts inactive.
            DisableButtons();
        }

        /// <summary>
        /// Every read of this property builds a new RelayCommand. The field only holds the latest
        /// one.
        /// </summary>
        public ICommand MouseEnterCommand {
            get {
                _MouseEnterCommand = new RelayCommand<object>(x => {
                    _meterModel.Header_MouseDown();
                });
                return _MouseEnterCommand;
            }
        }

        public ObservableCollection<Meter> MeterList {
            get {
                return _meterModel.MeterList;
            }
            set {
                _meterModel.MeterList = value;
            }
        }

        public CustomMenuPanel ManageMeterButtonPanel { get; set; }

        public CustomMenuPanel ConfirmationMeterButtonPanel { get; set; }

        public Meter SelectedItem {
            get {
                return _meterModel.SelectedItem;
            }
            // Enable, assign, then conditionally disable. Selecting a meter leaves Delete active.
            // Setting null turns it back off, because DisableButtons reads the value just stored.
            set {
                EnableButtons();
                _meterModel.SelectedItem = value;
                DisableButtons();
                // Refreshes the default collection view of the button list so bound items re-read
                // CanActive after the change.
                CollectionViewSource.GetDefaultView(ManageMeterButtonPanel.ButtonList).Refresh();

            }
        }

        private void InitButtons() {
            ManageMeterButtonPanel = new CustomMenuPanel();

            AddMeterButton = new CustomMenuButton {
                Content = Resource.Add,
                ToolTip = Resource.AddMeter,
                CommandAction = new RelayCommand<object>(x => {
                    _meterModel.AddMeter();
                }),
                GeometryIcon = StyleResourceDictionary._styles["Add"] as System.Windows.Media.Geometry
            };

            DeleteMeterButton = new CustomMenuButton {
                Content = Resource.Delete,
                ToolTip = Resource.DeleteMeter,
                CommandAction = new RelayCommand<object>(x => {
                    _meterModel.DeleteMeter();
                }),
                GeometryIcon = StyleResourceDictionary._styles["Delete"] as System.Windows.Media.Geometry
            };

            ManageMeterButtonPanel.ButtonList.Add(AddMeterButton);
            ManageMeterButtonPanel.ButtonList.Add(DeleteMeterButton);


            // Second panel for the whole dialog. Ok saves through the model, and Cancel closes
            // without saving.
            ConfirmationMeterButtonPanel = new CustomMenuPanel();


            ConfirmButton = new CustomMenuButton {
                Content = Resource.Ok,
                ToolTip = Resource.OkInfo,
                CommandAction = new RelayCommand<object>(x => {
                    _meterModel.Save();
                }),
                GeometryIcon = StyleResourceDictionary._styles["Submit"] as System.Windows.Media.Geometry
            };

            CancelButton = new CustomMenuButton {
                Content = Resource.Cancel,
                ToolTip = Resource.CancelInfo,
                CommandAction = new RelayCommand<object>(x => {
                    _meterModel.Close();
                }),
                GeometryIcon = StyleResourceDictionary._styles["CloseCancell"] as System.Windows.Media.Geometry
            };

            ConfirmationMeterButtonPanel.ButtonList.Add(ConfirmButton);
            ConfirmationMeterButtonPanel.ButtonList.Add(CancelButton);

        }

        /// <summary>
        /// Only ever deactivates. Re-activation is done solely by EnableButtons in the SelectedItem
        /// setter.
        /// </summary>
        private void DisableButtons() {
            if (SelectedItem == null) {
                DeleteMeterButton.CanActive = false;
            }
        }

        private void EnableButtons() {
            DeleteMeterButton.CanActive = true;
        }


    }
}
