/*
 * Backs a popup with a header, a message and a result. Ok sets Result to true, starts sending a
 * notification mail when SendNotification is set, then closes the window; Cancel sets Result to
 * false and closes it. NotificationsVisibility is only stored and notified here.
 */
using DataTypes.Enums;
using DataTypes;
using Database;
using Helpers;
using LangDictionary.Properties;
using MVVM.SMTP;
using MVVM.CustomControls;
using System;
using System.Threading.Tasks;
using System.Windows.Controls;

namespace MVVM.Models
{
    public class MessagePopupWindowModel: ObservableObject
    {
        #region Fields
        private string _header;
        private string _content;
        private bool _result;
        private bool _sendNotification;
        private VISIBILITY_TYPES _notificationsVisibility;
        #endregion
        public MessagePopupWindowModel()
        {
        }

        #region Properties
        public string Header
        {
            get => _header;
            set
            {
                SetProperty(ref _header, value);
            }
        }

        public string Content
        {
            get => _content;
            set
            {
                SetProperty(ref _content, value);
                // Content raises a notification explicitly, in addition to whatever SetProperty
                // raises.
                OnPropertyChanged(nameof(Content));
            }
        }

        public bool Result
        {
            get => _result;
            set
            {
                SetProperty(ref _result, value);
            }
        }

        public bool SendNotification
        {
            get => _sendNotification;
            set
            {
                SetProperty(ref _sendNotification, value);
            }
        }

        public VISIBILITY_TYPES NotificationsVisibility
        {
            get => _notificationsVisibility;
            set
            {
                SetProperty(ref _notificationsVisibility, value);
            }
        }

        #endregion
        private void SendNotifications()
        {
            if (SendNotification)
            {
                SendNotification sn = new SendNotification();
                // The mail task is started and not awaited, so Ok closes the window without
                // waiting for it, and any exception from sendMail is not observed here.
                Task.Run(async () =>
                {
                    await sn.sendMail();
                });
            }
        }

        public void Ok()
        {
            // Result is set before closing, so a caller that reads it after the window closes sees
            // the choice.
            this.Result = true;
            SendNotifications();
            OnClosedWindow();
        }

        public void Cancel()
        {            
            this.Result = false;
            OnClosedWindow();
        }
    }
}
