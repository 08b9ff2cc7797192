/*
 * Top-level view model for the persons dialog. It forwards tab selection, permission flags and the
 * three child view models (admin persons, contact persons, inspectors) to a PersonsModel built
 * from the main window model. Its own work is limited to an Ok/Cancel panel whose buttons call the
 * model's Ok and Close.
 */
using CustomMenuButton = MVVM.CustomControl.CustomMenuButton;
using CustomMenuPanel = MVVM.CustomControl.CustomMenuPanel;
using Helpers;
using LangDictionary.Properties;
using MVVM.Models;

namespace MVVM.ViewModels {
    public class PersonsViewModel {

        private CustomMenuButton CloseButton;
        private CustomMenuButton OkButton;

        public PersonsModel _personsModel;

        private MainWindowModel _mainWindowModel;
        public PersonsViewModel(MainWindowModel mainWindowModel) {
            _mainWindowModel = mainWindowModel;

            // Runs before the model is created. That is safe because the button lambdas
            // dereference _personsModel only when clicked.
            InitButtons();

            // The main window model is passed on, so PersonsModel works with the same shared
            // main-window state.
            _personsModel = new PersonsModel(mainWindowModel);
        }

        public CustomMenuPanel ConfirmationPersonButtonPanel { get; set; }

        /// <summary>
        /// Tab selection flags live on the model. Reading or setting these properties reads or
        /// changes the model's values directly.
        /// </summary>
        public bool SelectAdminTab {
            get {
                return _personsModel.SelectAdminTab;
            }
            set {
                _personsModel.SelectAdminTab = value;
            }
        }

        public bool SelectNormalTab {
            get {
                return _personsModel.SelectNormalTab;
            }
            set {
                _personsModel.SelectNormalTab = value;
            }
        }

        /// <summary>
        /// Permission flags are forwarded as-is. Any rule that links them to tabs or child content
        /// is in PersonsModel.
        /// </summary>
        public bool AdminPermission {
            get {
                return _personsModel.AdminPermission;
            }
            set {
                _personsModel.AdminPermission = value;
            }
        }
        public bool NormalPermission {
            get {
                return _personsModel.NormalPermission;
            }
            set {
                _personsModel.NormalPermission = value;
            }
        }

        /// <summary>
        /// The child view models are held by PersonsModel. Assigning through this setter replaces
        /// the model's instance.
        /// </summary>
        public PersonForAdminViewModel PersonForAdminContent {
            get {
                return _personsModel.PersonForAdminContent;
            }
            set {
                _personsModel.PersonForAdminContent = value;
            }
        }

        public PersonForNormalUsersViewModel ContactPersonsContent {
            get {
                return _personsModel.ContactPersonsContent;
            }
            set {
                _personsModel.ContactPersonsContent = value;
            }
        }

        public PersonForNormalUsersViewModel InspectorsContent {
            get {
                return _personsModel.InspectorsContent;
            }
            set {
                _personsModel.InspectorsContent = value;
            }
        }

        private void InitButtons() {
            ConfirmationPersonButtonPanel = new CustomMenuPanel();

            CloseButton = new CustomMenuButton {
                Content = Resource.Cancel,
                ToolTip = Resource.CancelInfo,
                CommandAction = new RelayCommand<object>(x => {
                    _personsModel.Close();
                }),
                GeometryIcon = StyleResourceDictionary._styles["CloseCancell"] as System.Windows.Media.Geometry
            };

            OkButton = new CustomMenuButton {
                Content = Resource.Ok,
                ToolTip = Resource.OkInfo,
                CommandAction = new RelayCommand<object>(x => {
                    _personsModel.Ok();
                }),
                GeometryIcon = StyleResourceDictionary._styles["Submit"] as System.Windows.Media.Geometry
            };

            // Ok is added before Close, so it comes first in the panel's ButtonList, even though
            // Close is built first above.
            ConfirmationPersonButtonPanel.ButtonList.Add(OkButton);
            ConfirmationPersonButtonPanel.ButtonList.Add(CloseButton);
        }
    }
}
