/*
 * Wraps an SMTPModel for the mail settings view. Server settings, recipient flags and the reminder
 * days pass straight through to the model, and a one-button panel sends a test mail. The class
 * does not derive from ObservableObject, so its setters raise no change notification of their own.
 */
using DataTypes.Enums;
using Domain.Settings;
using Helpers;
using LangDictionary.Properties;
using MVVM.CustomControl;
using MVVM.CustomControls;
using MVVM.Interfaces;
using MVVM.Models;
using MVVM.Observer;
using System.Collections.Generic;
using System.Windows.Media;

namespace MVVM.ViewModels
{
    public class SMTPViewModel
    {
        #region Fileds
        public SMTPModel _smptModel;
        private CustomMenuButton SaveButton;
        #endregion

        #region Constructor
        public SMTPViewModel()
        {
            _smptModel = new SMTPModel();
            InitButtons();
            
        }
        #endregion

        #region Public Properties
        public System.Collections.ObjectModel.ObservableCollection<KeyValuePair> ServerSetting
        {
            get => _smptModel.ServerSetting;
            set => _smptModel.ServerSetting = value;
        }
        public bool SendToUser
        {
            get => _smptModel.SendToUser;
            set => _smptModel.SendToUser = value;
        }
        public bool SendToClient
        {
            get => _smptModel.SendToClient;
            set => _smptModel.SendToClient = value;
        }
        /// <summary>
        /// Kept as text, exactly as the model holds it; no parsing or range check happens here.
        /// </summary>
        public string DaysBeforeReminder
        {
            get => _smptModel.DaysBeforeReminder;
            set => _smptModel.DaysBeforeReminder = value;
        }

        public CustomMenuPanel ConfirmSMTPButton { get; set; }
        #endregion

        #region Private Methods
        public void InitButtons()
        {
            ConfirmSMTPButton = new CustomMenuPanel();
            // The SaveButton field holds the panel's only button, labelled with Resource.Test;
            // clicking it calls SendTestingMail on the model, which is read at click time.
            SaveButton = new CustomMenuButton
            {
                Content = Resource.Test,
                ToolTip = Resource.SendInfo,
                CommandAction = new RelayCommand<object>(x =>
                {
                    _smptModel.SendTestingMail();
                }),
                GeometryIcon = StyleResourceDictionary._styles["Send"] as Geometry
            };
            ConfirmSMTPButton.ButtonList.Add(SaveButton);
        }
        #endregion

    }
}
