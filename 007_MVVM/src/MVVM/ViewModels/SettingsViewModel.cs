/*
 * Assembles the settings window. A SettingsModel holds one child view model per settings page
 * (heading, logo, about program, SMTP and admin card) plus a page-selection flag, and this class
 * exposes them by passing straight through. An exit panel offers OK and Cancel, which call the
 * model's Ok and Close. Nothing here raises change notification.
 */
using DataTypes.Enums;
using Domain.Client;
using Domain.Settings;
using Helpers;
using LangDictionary.Properties;
using MVVM.CustomControl;
using MVVM.CustomControls;
using MVVM.Interfaces;
using MVVM.Models;
using MVVM.Observer;
using System.Windows.Media;

namespace MVVM.ViewModels
{
    public class SettingsViewModel
    {
        #region Fields
        public SettingsModel _settingsModel;
        #endregion
        #region Constructor
        public SettingsViewModel(MainWindowModel mainWidnowModel)
        {
            // InitButtons runs before _settingsModel exists. This works because its lambdas read
            // the field only when a button is clicked, and by then the constructor has finished.
            InitButtons();
            _settingsModel = new SettingsModel();
            _settingsModel.HeadingView = new HeadingViewModel();
            _settingsModel.LogoView = new LogoViewModel();
            // Only the about-program page receives the main window model; the other pages are
            // built without arguments.
            _settingsModel.AboutProgramView = new AboutProgramViewModel(mainWidnowModel);
            _settingsModel.SMTPView = new SMTPViewModel();
            _settingsModel.AdminCardView = new AdminCardViewModel();
        }
        #endregion
        #region Public Properties
        /// <summary>
        /// Reassigning any child view model through these setters replaces it in the model, but
        /// this class calls no OnPropertyChanged for the change.
        /// </summary>
        public bool IsAboutProgramSelected { get => _settingsModel.IsAboutProgramSelected; set => _settingsModel.IsAboutProgramSelected = value; }
        public AdminCardViewModel AdminCardView { get => _settingsModel.AdminCardView; set => _settingsModel.AdminCardView = value; }
        public HeadingViewModel HeadingView { get => _settingsModel.HeadingView; set => _settingsModel.HeadingView = value; }
        public LogoViewModel LogoView { get => _settingsModel.LogoView; set => _settingsModel.LogoView = value; }
        public AboutProgramViewModel AboutProgramView { get => _settingsModel.AboutProgramView; set => _settingsModel.AboutProgramView = value; }
        public SMTPViewModel SMTPView { get => _settingsModel.SMTPView; set => _settingsModel.SMTPView = value; }
        public CustomMenuPanel ExitPanel { get; set; }
        #endregion Public Properties
        #region Private Methods

        /// <summary>
        /// The exit panel places OK before Cancel, and each button's tooltip uses a separate info
        /// resource rather than repeating its label.
        /// </summary>
        private void InitButtons()
        {
            ExitPanel = new CustomMenuPanel();
            CustomMenuButton CancelButton = new CustomMenuButton
            {
                Content = Resource.Cancel,
                ToolTip = Resource.CancelInfo,
                CommandAction = new RelayCommand<object>(x =>
                {
                    _settingsModel.Close();
                }),
                GeometryIcon = StyleResourceDictionary._styles["CloseCancell"] as Geometry
            };
            CustomMenuButton OkButton = new CustomMenuButton
            {
                Content = Resource.Ok,
                ToolTip = Resource.OkInfo,
                CommandAction = new RelayCommand<object>(x =>
                {
                    _settingsModel.Ok();
                }),
                GeometryIcon = StyleResourceDictionary._styles["Submit"] as Geometry
            };

            ExitPanel.ButtonList.Add(OkButton);
            ExitPanel.ButtonList.Add(CancelButton);
        }
        #endregion Viewer
    }
}
