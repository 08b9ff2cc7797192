/*
 * Groups the view models of several settings sections into one window model. Ok saves the SMTP,
 * heading and logo sections in that order and then closes the window. It shows a success or
 * failure popup afterwards. The constructor assigns nothing, so the section view models have to be
 * set before Ok is called.
 */
using Helpers;
using LangDictionary.Properties;
using MVVM.ViewModels;
using MVVM.WindowService;
using System;
using System.Windows;

namespace MVVM.Models
{
    public class SettingsModel : ObservableObject
    {
        HeadingViewModel _headingView;
        LogoViewModel _logoView;
        AboutProgramViewModel _aboutProgramView;
        SMTPViewModel _smtpView;
        AdminCardViewModel _adminCardView;
        bool _isAboutProgramSelected;

        public SettingsModel()
        {

        }

        public bool IsAboutProgramSelected
        {
            get => _isAboutProgramSelected;
            set => SetProperty(ref _isAboutProgramSelected, value);
        }
        /// <summary>
        /// Its setter writes the field directly, so unlike the other properties it does not go
        /// through SetProperty.
        /// </summary>
        public AdminCardViewModel AdminCardView
        {
            get => _adminCardView;
            set => _adminCardView = value;
        }
        public SMTPViewModel SMTPView
        {
            get => _smtpView;
            set => SetProperty(ref _smtpView, value);
        }
        public HeadingViewModel HeadingView
        {
            get => _headingView;
            set => SetProperty(ref _headingView, value);
        }
        public LogoViewModel LogoView
        {
            get => _logoView;
            set => SetProperty(ref _logoView, value);
        }
        public AboutProgramViewModel AboutProgramView
        {
            get => _aboutProgramView;
            set => SetProperty(ref _aboutProgramView, value);
        }


        public void Close()
        {
            OnClosedWindow();
        }
        /// <summary>
        /// If any save throws, the saves after it are skipped and the window stays open. The
        /// exception is logged and a failure popup is shown instead. A section view model that is
        /// still null also throws here and takes the same path. The finally block shows whichever
        /// popup was created.
        /// </summary>
        public void Ok()
        {
            MessagePopupWindow message = null;
            try
            {
                SMTPView._smptModel.Ok();
                HeadingView._headingModel.Save();
                LogoView._logoModel.SaveImage();
                // The window closes only after all three saves have succeeded.
                OnClosedWindow();
                message = new MessagePopupWindow(Resource.Update, Resource.CorrectUpdate, DataTypes.Enums.MESSAGE_POPUP_TYPES.Ok);
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                message = new MessagePopupWindow(Resource.Warning, Resource.FailUpdate, DataTypes.Enums.MESSAGE_POPUP_TYPES.Ok);
            }
            finally
            {
                message.ShowDialog();
            }
        }
    }
}
