/*
 * Backs an account settings view. It forwards the setting list and the password to an
 * AccountSettingsModel it creates, and builds a two-button panel whose commands call that model.
 * The constructor creates the model before InitButtons runs. The button lambdas capture the field
 * and call SaveChanges or Close on whatever model it holds when clicked. The main window model is
 * only stored.
 */
using MVVM.CustomControl;
using MVVM.CustomControls;
using MVVM.Models;
using System.Collections.ObjectModel;

namespace MVVM.ViewModels
{
    public class AccountSettingsViewModel : Helpers.ObservableObject
    {
        /// <summary>
        /// Public field shared by the forwarded properties and the button commands. Replacing it
        /// redirects both to the new model.
        /// </summary>
        public AccountSettingsModel _accountSettingsModel;

        private CustomMenuButton SaveChangesButton;
        private CustomMenuButton CancelButton;
        private MainWindowModel _mainWindowModel;

        public AccountSettingsViewModel( MainWindowModel mainWindowModel)
        {
            _mainWindowModel = mainWindowModel;
            _accountSettingsModel = new AccountSettingsModel();
            InitButtons();
        }

        public CustomMenuPanel AccountSettingsButtonPanel { get; set; }

        public ObservableCollection<KeyValuePair> AccountSetting
        {
            get
            {
                return _accountSettingsModel.AccountSetting;
            }
            set
            {
                _accountSettingsModel.AccountSetting = value;
            }
        }

        public string Password
        {
            get
            {
                return _accountSettingsModel.Password;
            }
            set
            {
                _accountSettingsModel.Password = value;
            }
        }



        /// <summary>
        /// Adds Save first and Cancel second to ButtonList. Icons are looked up by key in the
        /// shared style dictionary and cast with as, so an entry that is not a Geometry gives a
        /// null icon.
        /// </summary>
        private void InitButtons()
        {
            AccountSettingsButtonPanel = new CustomMenuPanel();
            SaveChangesButton = new CustomMenuButton
            {
                Content = LangDictionary.Properties.Resource.Ok,
                ToolTip = LangDictionary.Properties.Resource.OkInfo,
                CommandAction = new Helpers.RelayCommand<object>(x =>
                {
                    _accountSettingsModel.SaveChanges();
                }),
                GeometryIcon = Helpers.StyleResourceDictionary._styles["Submit"] as System.Windows.Media.Geometry
            };
            CancelButton = new CustomMenuButton
            {
                Content = LangDictionary.Properties.Resource.Cancel,
                ToolTip = LangDictionary.Properties.Resource.CancelInfo,
                CommandAction = new Helpers.RelayCommand<object>(x =>
                {
                    _accountSettingsModel.Close();
                }),
                GeometryIcon = Helpers.StyleResourceDictionary._styles["CloseCancell"] as System.Windows.Media.Geometry
            };
            AccountSettingsButtonPanel.ButtonList.Add(SaveChangesButton);
            AccountSettingsButtonPanel.ButtonList.Add(CancelButton);

        }
    }
}
