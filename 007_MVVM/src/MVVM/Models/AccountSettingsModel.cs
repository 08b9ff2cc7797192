/*
 * Lets the signed-in user edit their own account. At construction the current user held by
 * MainWindowModel is copied into key/value rows keyed by localized labels, plus a separate
 * password field. SaveChanges first looks for a different person with the same login whose Status
 * is not 1, and if it finds one it refuses with a popup. Otherwise it copies the rows back into
 * the same Person object, writes it through the settings controllers, closes the window and shows
 * a success popup. Any exception is only logged, and the window then stays open.
 */
using DataTypes;
using DataTypes.Enums;
using Domain.Settings;
using Helpers;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Security.Cryptography;
using MVVM.CustomControls;
using MVVM.WindowService;
using LangDictionary.Properties;

namespace MVVM.Models
{
    public class AccountSettingsModel : ObservableObject
    {
        public AccountSettingsModel()
        {
            // The collection has to exist before InitAccountSetting adds rows to it.
            AccountSetting = new ObservableCollection<KeyValuePair>();
            InitAccountSetting();
        }

        public ObservableCollection<KeyValuePair> AccountSetting
        {
            get => _accountSetting;
            set
            {
                SetProperty(ref _accountSetting, value, nameof(AccountSetting));
            }
        }
        public string Password
        {
            get => _password;
            set
            {
                SetProperty(ref _password, value, nameof(Password));
            }
        }
        public void SaveChanges()
        {
            try
            {
                // Rows are found by their localized key text, so each Key must equal the Resource
                // string exactly. The search skips the edited account itself (same Id) and persons
                // with Status 1, and compares logins with ordinal equality.
                Person person = Database.DatabaseConnection.DbSettings.SettingsControllerManager.PersonControllers.GetAllPersons(PERSON_TYPES.ALL).FirstOrDefault(x => x.Id != _currentAccount.Id && x.Status != 1 && x.Login == AccountSetting.FirstOrDefault(y => y.Key == Resource.Login).Value);
                if (person != null)
                {
                    MessagePopupWindow popop = new MessagePopupWindow(Resource.Update, Resource.FailUpdate + "\n" + Resource.Login + ": " + person.Login, MESSAGE_POPUP_TYPES.Ok);
                    popop.ShowDialog();
                }
                else
                {
                    
                    // The MD5 instance lives for the whole update and is disposed at the end of
                    // the block, though it is used only when the password changed.
                    using (MD5 md5Hash = MD5.Create()) 
                    {
                        _currentAccount.Name = AccountSetting.FirstOrDefault(x => x.Key == Resource.Name).Value;
                        _currentAccount.Email = AccountSetting.FirstOrDefault(x => x.Key == Resource.Email).Value;
                        _currentAccount.PhoneNumber = AccountSetting.FirstOrDefault(x => x.Key == Resource.Telephone).Value;
                        _currentAccount.Login = AccountSetting.FirstOrDefault(x => x.Key == Resource.Login).Value;
                        // Password starts equal to the stored value, so an untouched field fails
                        // this test and the stored hash is kept instead of being hashed a second
                        // time.
                        if (Password != _currentAccount.Password)
                        {
                            _currentAccount.Password = HashUtil.GetMd5Hash(md5Hash, Password);
                        }
                        Database.DatabaseConnection.DbSettings.SettingsControllerManager.PersonControllers.UpdatePerson(_currentAccount);
                        // The edit window closes before the success popup appears.
                        Close();
                        MessagePopupWindow window = new MessagePopupWindow(Resource.Update, Resource.CorrectUpdate, MESSAGE_POPUP_TYPES.Ok);
                        window.ShowDialog();
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
            }

        }
        public void Close()
        {
            this.OnClosedWindow();
        }

        private void InitAccountSetting()
        {
            // Reads the static current user. If it is null, no rows are added and Password stays
            // null. SaveChanges then fails on _currentAccount.Id, and that error is logged.
            _currentAccount = MainWindowModel._currentUser;
            if (_currentAccount != null)
            {
                AccountSetting.Add(new KeyValuePair() { Key = Resource.Name, Value = _currentAccount.Name });
                AccountSetting.Add(new KeyValuePair() { Key = Resource.Login, Value = _currentAccount.Login });
                AccountSetting.Add(new KeyValuePair() { Key = Resource.Telephone, Value = _currentAccount.PhoneNumber });
                AccountSetting.Add(new KeyValuePair() { Key = Resource.Email, Value = _currentAccount.Email });
                Password = _currentAccount.Password;
            }
        }
        private ObservableCollection<KeyValuePair> _accountSetting;
        private Person _currentAccount;
        private string _password;
    }
}
