/*
 * Drives one person list that is filtered to a PERSON_TYPES value, such as inspectors or contact
 * persons. The same type goes to the model and chooses the Add button's tooltip. List, selection,
 * type options and grid visibility are forwarded to PersonForNormalUsersModel. The single button
 * panel offers Add, which calls AddPerson, and Save, which calls Save.
 */
using DataTypes.Enums;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using CustomMenuButton = MVVM.CustomControl.CustomMenuButton;
using CustomMenuPanel = MVVM.CustomControl.CustomMenuPanel;
using Helpers;
using LangDictionary.Properties;
using MVVM.CustomControls;
using MVVM.Models;

namespace MVVM.ViewModels {
    public class PersonForNormalUsersViewModel {

        public PersonForNormalUsersModel _personForNormalUsersModel;
        private CustomMenuButton DeletePersonsButton;
        private CustomMenuButton AddPersonsButton;
        private CustomMenuButton SaveButton;

        private MainWindowModel _mainWindowModel;


        /// <summary>
        /// Must be set before InitButtons, because the tooltip switch there reads it.
        /// </summary>
        private PERSON_TYPES _type;
        public PersonForNormalUsersViewModel(MainWindowModel mainWindowModel, PERSON_TYPES type) {
            _mainWindowModel = mainWindowModel;
            _type = type;

            InitButtons();

            // The model receives the same type, so the list contents and the Add tooltip describe
            // the same kind of person.
            _personForNormalUsersModel = new PersonForNormalUsersModel(type);
        }

        public CustomMenuPanel ManagePersonsButtonPanel { get; set; }

        /// <summary>
        /// Stores a PERSON_TYPES value on the model for the view. It is not a bool or Visibility.
        /// </summary>
        public PERSON_TYPES DataGridTypeVisibility {
            get {
                return _personForNormalUsersModel.DataGridTypeVisibility;
            }
            set {
                _personForNormalUsersModel.DataGridTypeVisibility = value;
            }
        }

        public ObservableCollection<PersonExtension> PersonsList {
            get {
                return _personForNormalUsersModel.PersonsList;
            }
            set {
                _personForNormalUsersModel.PersonsList = value;
            }
        }

        public PersonExtension SelectedItem {
            get {
                return _personForNormalUsersModel.SelectedItem;
            }
            set {
                _personForNormalUsersModel.SelectedItem = value;
            }
        }

        public List<string> ItemSourceType {
            get {
                return _personForNormalUsersModel.ItemSourceType;
            }
            set {
                _personForNormalUsersModel.ItemSourceType = value;
            }
        }

        private void InitButtons() {
            ManagePersonsButtonPanel = new CustomMenuPanel();
            AddPersonsButton = new CustomMenuButton {
                Content = Resource.Add,
                CommandAction = new RelayCommand<object>(x => {
                    _personForNormalUsersModel.AddPerson();
                }),
                GeometryIcon = StyleResourceDictionary._styles["Add"] as System.Windows.Media.Geometry
            };

            // Only Inspector and Person get a tooltip. Any other value leaves AddPersonsButton
            // without one.
            switch(_type) {
                case PERSON_TYPES.Inspector :
                    AddPersonsButton.ToolTip = Resource.AddInspector;
                break;
                case PERSON_TYPES.Person :
                    AddPersonsButton.ToolTip = Resource.AddPerson;
                break;
            }

            SaveButton = new CustomMenuButton {
                Content = Resource.Save,
                ToolTip = Resource.Save,
                CommandAction = new RelayCommand<object>(x => {
                    _personForNormalUsersModel.Save();
                }),
                GeometryIcon = StyleResourceDictionary._styles["Submit"] as System.Windows.Media.Geometry
            };

            ManagePersonsButtonPanel.ButtonList.Add(AddPersonsButton);
            ManagePersonsButtonPanel.ButtonList.Add(SaveButton);
        }

    }
}
