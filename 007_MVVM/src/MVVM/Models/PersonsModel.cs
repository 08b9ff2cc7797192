/*
 * Backs a persons window whose tabs depend on the signed-in user. The constructor derives admin
 * and normal-user flags from the current user's Type. It then builds one view model for contact
 * persons, one for inspectors and, only for admins, one for administration. Ok saves these in a
 * fixed order and stops at the first save that reports failure, so the window stays open. Only
 * after every save succeeds does it close the window and show a confirmation popup.
 */
using Helpers;
using Database;
using DataTypes.Enums;
using MVVM.ViewModels;
using System.Windows;
using System;
using MVVM.WindowService;
using DataTypes.Enums;
using LangDictionary.Properties;

namespace MVVM.Models
{
    public class PersonsModel : ObservableObject
    {

        private PersonForAdminViewModel _personForAdminContent;
        private PersonForNormalUsersViewModel _contactPersonsContent;
        private PersonForNormalUsersViewModel _inspectorsContent;
        private MainWindowModel _mainWindowModel;
        private bool _adminPermission;
        private bool _normalPermission;
        private bool _selectAdminTab;
        private bool _selectNormalTab;
        public PersonsModel(MainWindowModel mainWindowModel)
        {

            _mainWindowModel = mainWindowModel;
            // Type 0 or 1 grants admin rights. A null current user makes both comparisons false,
            // so that session gets the normal-user view.
            if (MainWindowModel._currentUser?.Type == 1 || MainWindowModel._currentUser?.Type == 0)
            {
                SelectAdminTab = AdminPermission = true;
            }
            else
            {
                SelectAdminTab = AdminPermission = false;
                AdminPermission = false;
            }
            // The normal flags are always the inverse of the admin flag, so exactly one kind of
            // tab is enabled and selected.
            NormalPermission = SelectNormalTab = !AdminPermission;

            InitViewModel();
        }

        public bool SelectAdminTab
        {
            get => _selectAdminTab;
            set => SetProperty(ref _selectAdminTab, value);
        }
        public bool SelectNormalTab
        {
            get => _selectNormalTab;
            set => SetProperty(ref _selectNormalTab, value);
        }

        public bool AdminPermission
        {
            get => _adminPermission;
            set => SetProperty(ref _adminPermission, value);
        }
        public bool NormalPermission
        {
            get => _normalPermission;
            set => SetProperty(ref _normalPermission, value);
        }

        public PersonForAdminViewModel PersonForAdminContent
        {
            get => _personForAdminContent;
            set => SetProperty(ref _personForAdminContent, value);
        }


        public PersonForNormalUsersViewModel ContactPersonsContent
        {
            get => _contactPersonsContent;
            set => SetProperty(ref _contactPersonsContent, value);
        }

        public PersonForNormalUsersViewModel InspectorsContent
        {
            get => _inspectorsContent;
            set => SetProperty(ref _inspectorsContent, value);
        }

        private void InitViewModel()
        {

            // Without admin permission, PersonForAdminContent stays null; Ok checks
            // AdminPermission before using it.
            if (AdminPermission)
            {
                PersonForAdminContent = new PersonForAdminViewModel(_mainWindowModel);
            }
            // Both normal-user view models share the main window model and differ only in the
            // person type passed in.
            InspectorsContent = new PersonForNormalUsersViewModel(_mainWindowModel, PERSON_TYPES.Inspector);
            ContactPersonsContent = new PersonForNormalUsersViewModel(_mainWindowModel, PERSON_TYPES.Person);

        }

        public void Ok()
        {
            // A false result from Save ends Ok without closing, so the user can correct the data.
            // The later saves are not attempted.
            if (!ContactPersonsContent._personForNormalUsersModel.Save())
            { 
                return; 
            }

            if (!InspectorsContent._personForNormalUsersModel.Save())
            {
                return;
            }
            if (AdminPermission)
            {
                if (!PersonForAdminContent._personForAdminModel.Save())
                {
                    return;
                }
            }

            // Close runs before the popup, so the confirmation is shown after the window has been
            // asked to close.
            Close();
            var messagePopupWindow = new MessagePopupWindow(Resource.Update, Resource.CorrectUpdate,
                MESSAGE_POPUP_TYPES.Ok);
            messagePopupWindow.ShowDialog();
        }

        public void Close()
        {
            this.OnClosedWindow();
        }


    }
}
