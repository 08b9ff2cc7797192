/*
 * Loads the SMTP server settings and reminder options from the settings store into bindable
 * properties, can send a test message with the current values, and writes them all back on Ok. The
 * constructor fills ServerSetting with four entries in a fixed order: server, port, login,
 * password. SendTestingMail and Ok both read those entries by position 0 to 3, so that order must
 * stay as InitSetting builds it. Ok saves each value under the same string key that InitSetting
 * reads it from.
 */
using DaslFetcher;
using Database;
using Domain.Settings;
using Helpers;
using LangDictionary.Properties;
using MVVM.CustomControls;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace MVVM.Models
{
    public class SMTPModel : ObservableObject
    {
        #region Filds
        /// <summary>
        /// Four label/value rows for the view. Labels come from localized resources, while the
        /// storage keys are fixed strings in InitSetting and Ok.
        /// </summary>
        private ObservableCollection<KeyValuePair> _serverSetting;
        private bool _sendToUser;
        private bool _sendToClient;
        /// <summary>
        /// Kept as text, not a number: the raw stored string is loaded and saved unchanged.
        /// </summary>
        private string _daysBeforeReminder;
        #endregion

        #region Constructor
        public SMTPModel()
        {
            // The collection must exist before InitSetting runs, because InitSetting adds to it
            // rather than assigning a new one.
            ServerSetting = new ObservableCollection<KeyValuePair>();
            InitSetting();
        }
        #endregion

        #region Properties
        public bool SendToUser
        {
            get => _sendToUser;
            set => SetProperty(ref _sendToUser, value);
        }

        public bool SendToClient
        {
            get => _sendToClient;
            set => SetProperty(ref _sendToClient, value);
        }

        public string DaysBeforeReminder
        {
            get => _daysBeforeReminder;
            set => SetProperty(ref _daysBeforeReminder, value);
        }

        public ObservableCollection<KeyValuePair> ServerSetting
        {
            get => _serverSetting;
            set => SetProperty(ref _serverSetting, value);
        }
        #endregion

        #region Methods

        /// <summary>
        /// Reads all stored settings once, then looks up each key by exact match. A missing key
        /// gives an empty string for text values and false for the two flags. A present flag goes
        /// through Convert.ToBoolean, so stored text other than "True" or "False" (in any case)
        /// throws here, inside the constructor.
        /// </summary>
        private void InitSetting()
        {
            var setting = DatabaseConnection.DbSettings.SettingsControllerManager.SettingControllers.GetAllSettings();
            // The order of these four Add calls fixes indexes 0 to 3, which SendTestingMail and Ok
            // rely on.
            ServerSetting.Add(new KeyValuePair() { Key = Resource.ServerEmial, Value = setting.FirstOrDefault(x => x.Key == "ServerEmail") != null ? setting.FirstOrDefault(x => x.Key == "ServerEmail").Value : string.Empty });
            ServerSetting.Add(new KeyValuePair() { Key = Resource.PortServer, Value = setting.FirstOrDefault(x => x.Key == "ServerPort") != null ? setting.FirstOrDefault(x => x.Key == "ServerPort").Value : string.Empty });
            ServerSetting.Add(new KeyValuePair() { Key = Resource.LoginEmail, Value = setting.FirstOrDefault(x => x.Key == "EmailLogin") != null ? setting.FirstOrDefault(x => x.Key == "EmailLogin").Value : string.Empty });
            ServerSetting.Add(new KeyValuePair() { Key = Resource.PasswordEmail, Value = setting.FirstOrDefault(x => x.Key == "EmailPass") != null ? setting.FirstOrDefault(x => x.Key == "EmailPass").Value : string.Empty });

            SendToUser = setting.FirstOrDefault(x => x.Key == "SendToUser") != null ? Convert.ToBoolean(setting.FirstOrDefault(x => x.Key == "SendToUser").Value) : false;
            SendToClient = setting.FirstOrDefault(x => x.Key == "SendToClient") != null ? Convert.ToBoolean(setting.FirstOrDefault(x => x.Key == "SendToClient").Value) : false;
            DaysBeforeReminder = setting.FirstOrDefault(x => x.Key == "DayBeforeReminder") != null ? setting.FirstOrDefault(x => x.Key == "DayBeforeReminder").Value : string.Empty;

        }

        /// <summary>
        /// Uses the current, possibly unsaved values and mails a "Test" message to the login
        /// address; index 2 is both the username and the recipient. Any exception is logged and not
        /// rethrown, so the awaiting caller never sees a failure. Messages from the send itself go
        /// to DisplaySMTPExceptionMessage.
        /// </summary>
        public async Task SendTestingMail()
        {
            try
            {
                // Only shows a warning; the send continues after the popup is dismissed.
                CheckIfHostBelongsToGoogleDomena(ServerSetting[0].Value);
                var host = ServerSetting[0].Value;
                var portString = ServerSetting[1].Value;
                var password = ServerSetting[3].Value;
                var username = ServerSetting[2].Value;
                var email = ServerSetting[2].Value;

                int port;
                // The TryParse result is not checked. A blank or non-numeric port such as "abc"
                // leaves port at 0.
                int.TryParse(portString, out port);
                Helpers.SMTP smtp = new Helpers.SMTP(host, username, port, password);
                await smtp.SendMail(email, "Test", "Test", DisplaySMTPExceptionMessage);
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
            }
        }

        /// <summary>
        /// Passed to SendMail as a callback; shows the given text in a modal warning popup with an
        /// Ok button.
        /// </summary>
        private void DisplaySMTPExceptionMessage(string message)
        {
            var messagePopupWindow = new WindowService.MessagePopupWindow(Resource.Warning, message, DataTypes.Enums.MESSAGE_POPUP_TYPES.Ok);
            messagePopupWindow.ShowDialog();
        }

        /// <summary>
        /// Case-sensitive substring test: "smtp.gmail.com" shows the warning, but "SMTP.GMAIL.COM"
        /// does not. A null host throws, and the exception is logged by SendTestingMail's catch.
        /// </summary>
        private void CheckIfHostBelongsToGoogleDomena(string host)
        {
            if (host.Contains("gmail"))
            {
                var messagePopupWindow = new WindowService.MessagePopupWindow(Resource.Warning, Resource.WarningGoogleMail, DataTypes.Enums.MESSAGE_POPUP_TYPES.Ok);
                messagePopupWindow.ShowDialog();
            }
        }

        /// <summary>
        /// Persists all seven values under the keys InitSetting reads; renaming a key here without
        /// changing it there means the value is not found on the next load. The flags are stored
        /// with ToString as "True"/"False", which Convert.ToBoolean reads back.
        /// </summary>
        public void Ok()
        {
            var settingController = new SettingController();

            settingController.SaveUpdateSetting(new Setting { Key = "ServerEmail", Value = ServerSetting[0].Value });
            settingController.SaveUpdateSetting(new Setting { Key = "ServerPort", Value = ServerSetting[1].Value });
            settingController.SaveUpdateSetting(new Setting { Key = "EmailLogin", Value = ServerSetting[2].Value });
            settingController.SaveUpdateSetting(new Setting { Key = "EmailPass", Value = ServerSetting[3].Value });
            settingController.SaveUpdateSetting(new Setting { Key = "SendToClient", Value = SendToClient.ToString() });
            settingController.SaveUpdateSetting(new Setting { Key = "SendToUser", Value = SendToUser.ToString() });
            settingController.SaveUpdateSetting(new Setting { Key = "DayBeforeReminder", Value = DaysBeforeReminder });

        }
        #endregion
    }
}
