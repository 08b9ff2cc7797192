/*
 * Exposes a PersonForAdminModel's person list, selection and type options to an admin person
 * editor. It forwards each property straight to the model. It also builds a panel with an Add
 * button, which calls AddPerson, and a Save button, which calls Save. Button icons come from the
 * shared StyleResourceDictionary instead of a per-instance dictionary.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using CustomMenuButton = MVVM.CustomControl.CustomMenuButton;
using CustomMenuPanel = MVVM.CustomControl.CustomMenuPanel;
using Helpers;
using LangDictionary.Properties;
using MVVM.CustomControls;
using MVVM.Models;

namespace MVVM.ViewModels {
    public class PersonForAdminViewModel {

        public PersonForAdminModel _personForAdminModel;
        private CustomMenuButton DeletePersonsButton;
        private CustomMenuButton AddPersonsButton;
        private CustomMenuButton SaveButton;

        private MainWindowModel _mainWindowModel;

        public PersonForAdminViewModel(MainWindowModel mainWindowModel) {
            _mainWindowModel = mainWindowModel;

            // Buttons are built before the model exists. Their lambdas read _personForAdminModel
            // only on click, so this order holds.
            InitButtons();

            _personForAdminModel = new PersonForAdminModel();
        }

        /// <summary>
        /// List of type names taken from the model, forwarded without copying.
        /// </summary>
        public List<string> ItemSourceType {
            get {
                return _personForAdminModel.ItemSourceType;
            }
            set {
                _personForAdminModel.ItemSourceType = value;
            }
        }

        public CustomMenuPanel ManagePersonsButtonPanel { get; set; }

        public CustomMenuPanel ConfirmationAdminPersonButtonPanel { get; set; }

        public ObservableCollection<PersonExtension> PersonsList {
            get {
                return _personForAdminModel.PersonsList;
            }
            set {
                _personForAdminModel.PersonsList = value;
            }
        }

        public PersonExtension SelectedItem {
            get {
                return _personForAdminModel.SelectedItem;
            }
            set {
                _personForAdminModel.SelectedItem = value;
            }
        }

        /// <summary>
        /// Add comes before Save in ButtonList, which is the order the panel's items receive.
        /// </summary>
        private void InitButtons() {
            ManagePersonsButtonPanel = new CustomMenuPanel();

            AddPersonsButton = new CustomMenuButton {
                Content = Resource.Add,
                ToolTip = Resource.AddUser,
                CommandAction = new RelayCommand<object>(x => {
                    _personForAdminModel.AddPerson();
                }),
                GeometryIcon = StyleResourceDictionary._styles["Add"] as System.Windows.Media.Geometry
            };

            SaveButton = new CustomMenuButton {
                Content = Resource.Save,
                ToolTip = Resource.Save,
                CommandAction = new RelayCommand<object>(x => {
                    _personForAdminModel.Save();
                }),
                GeometryIcon = StyleResourceDictionary._styles["Submit"] as System.Windows.Media.Geometry
            };



            ManagePersonsButtonPanel.ButtonList.Add(AddPersonsButton);
            ManagePersonsButtonPanel.ButtonList.Add(SaveButton);
        }
    }
}
