/*
 * Backs the first-run welcome window: it offers the available languages, applies the chosen one
 * and finishes the initial setup. The constructor fills the language list and then picks a default
 * from the OS culture. Setting SelectedIndex reconfigures the language and pushes freshly read
 * texts into the view model. A notice is shown when export source files are present. StartProgram
 * optionally runs that export, connects to the database, records that initial startup is done and
 * which language was chosen, then closes the window.
 */
using System.Collections.Generic;
using Database;
using MVVM.ViewModels;
using DataTypes.Enums;
using LangDictionary;
using Helpers;
using System.Globalization;
using MVVM.WindowService;
using System.Collections.ObjectModel;
using MVVM.DataProviders.TelbetorReader.ExportFromPatPlus;
using System;
using System.Windows.Forms;
using DataTypes;
using Database.Controllers;
using Domain.Settings;

namespace MVVM.Models
{
    public class WelcomeWindowModel : ObservableObject
    {
        /// <summary>
        /// Receives the localized texts each time the selected language changes.
        /// </summary>
        private WelcomeWindowViewModel _viewModel;
        /// <summary>
        /// Runs parallel to Languages: the same index in both refers to the same language, which is
        /// how SelectedIndex maps back to an enum value.
        /// </summary>
        private List<LANGUAGE_TYPES> _languageEnums;
        private ExportDataFromPatPlus _importDataFromPatPlus;

        private bool _importFromPatPlus;

        private string _selectedLanguage;
        private string _previousVersionDetectedVisibility;
        private string _hyperLinkText;

        private ObservableCollection<string> _languages;
        private int _selectedIndex;

        public WelcomeWindowModel(WelcomeWindowViewModel w)
        {
            _viewModel = w;
            Languages = new ObservableCollection<string>(); 
            _languageEnums = new List<LANGUAGE_TYPES>();
            ImportFromPatPlus = true;

            // Order matters: SetLang assigns SelectedIndex, whose setter indexes _languageEnums,
            // so the list must be filled first or the lookup throws.
            GetLanguages();
            SetLang();

            // Must exist before SetImportFromPatPlusVisibility, which asks it whether the export
            // files exist.
            _importDataFromPatPlus = new ExportDataFromPatPlus();
            SetImportFromPatPlusVisibility();
        }

        private void SetLang()
        {
            // Uses the installed UI culture, not the current thread culture. A name containing pl
            // selects index 0 and anything else index 1, so pl-PL gives 0 and en-US gives 1.
            CultureInfo systemLanguage = CultureInfo.InstalledUICulture;
            if (systemLanguage.Name != null)
            {
                if (systemLanguage.Name.Contains("pl"))
                {
                    SelectedIndex = 0;
                }
                else
                {
                    SelectedIndex = 1;
                }
            }
            else
            {
                SelectedIndex = 0;
            }
        }

        private void GetLanguages()
        {
            List<LANGUAGE_TYPES> enumList = EnumTools.GetEnumList<LANGUAGE_TYPES>();
            // The loop starts at 1, so the first enum value is never offered: list index 0 maps to
            // enum position 1 and list index 1 to position 2.
            for (int i = 1; i < enumList.Count; i++)
            {
                Languages.Add(EnumTools.GetDescription(enumList[i]));
                _languageEnums.Add(enumList[i]);
            }
        }

        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                SetProperty(ref _selectedIndex, value);

                // The configurator instance is not kept; only constructing it is used. The
                // resource texts are read after it, so any language switch it performs shows up in
                // the texts sent to the view model. This runs on every set, and an index outside
                // _languageEnums throws.
                new LangConfigurator(_languageEnums[SelectedIndex]);
                _viewModel.HyperLinkText = LangDictionary.Properties.Resource.HelpUse;
                _viewModel.WelcomeWindowText = LangDictionary.Properties.Resource.WelcomeWindowText;
                _viewModel.ChooseLang = LangDictionary.Properties.Resource.ChooseLang;
                _viewModel.PreviousVersionDetected = LangDictionary.Properties.Resource.PreviousVersionDetected;
                _viewModel.WelcomeWindowHelpText = LangDictionary.Properties.Resource.WelcomeWindowHelpText;
                _viewModel.TitleName = LangDictionary.Properties.Resource.WelcomeWindow;
            }
        }

        /// <summary>
        /// Holds the WPF Visibility names Visible or Collapsed as strings.
        /// </summary>
        public string PreviousVersionDetectedVisibility 
        {
            get => _previousVersionDetectedVisibility;
            set 
            { 
                SetProperty(ref _previousVersionDetectedVisibility, value); 
            }
        }
      
        /// <summary>
        /// Starts as true; when set, StartProgram runs the export before connecting to the
        /// database.
        /// </summary>
        public bool ImportFromPatPlus
        {
            get => _importFromPatPlus;
            set 
            { 
                SetProperty(ref _importFromPatPlus, value); 
            }
        }
    
        public ObservableCollection<string> Languages
        {
            get => _languages;
            set 
            { 
                SetProperty(ref _languages, value); 
            }
        }
    
        public string SelectedLanguage
        {
            get => _selectedLanguage;
            set 
            { 
                SetProperty(ref _selectedLanguage, value); 
            }
        }
        
        private void SetImportFromPatPlusVisibility()
        {
            // The PreviousVersionDetected notice is shown only when the export source files are
            // found.
            if(_importDataFromPatPlus.IsPatPlusFilesExists())
            {
                PreviousVersionDetectedVisibility = "Visible";
            }
            else
            {
                PreviousVersionDetectedVisibility = "Collapsed";
            }
        }

        public void StartProgram()
        {
            try
            {
                if (ImportFromPatPlus)
                {
                    // The wait cursor is shown only while the export runs.
                    Cursor.Current = Cursors.WaitCursor;
                    _importDataFromPatPlus.TryExport();
                    Cursor.Current = Cursors.Default;
                }

                // The connection must be up before the settings below are read, and the language
                // is applied again once it is.
                DatabaseConnection.EstablishConnection();
                new LangConfigurator(_languageEnums[SelectedIndex]);

                // Marks initial startup as done by storing bool.TrueString, the text True.
                Setting setting = DatabaseConnection.DbSettings.SettingsControllerManager.SettingControllers.GetSettingByType(SETTING_TYPES.InitialStartup);
                setting.Value = bool.TrueString;
                DatabaseConnection.DbSettings.SettingsControllerManager.SettingControllers.UpdateSetting(setting);

                Setting setting2 = DatabaseConnection.DbSettings.SettingsControllerManager.SettingControllers.GetSettingByType(SETTING_TYPES.Language);
                // Stores the enum name of the chosen language, not the list index or the display
                // text.
                setting2.Value = _languageEnums[SelectedIndex].ToString();
                DatabaseConnection.DbSettings.SettingsControllerManager.SettingControllers.UpdateSetting(setting2);
            }
            catch (Exception e)
            {
                Logger.LogError(e);
            }
            // Sits outside the try, so the window closes even when the export, the connection or a
            // settings update failed.
            OnClosedWindow();
        }

        public void CheckForInternetConnectivity()
        {
            // Help opens only when a connection is detected; otherwise a warning popup is shown
            // and nothing else happens.
            if (InternetConnectivity.IsInternetConnectionOn())
            {
                OpenHelpHyperLink();
            }
            else
            {
                var window2 = new MessagePopupWindow(LangDictionary.Properties.Resource.Warning, LangDictionary.Properties.Resource.NoInternetConnectivityVisitHelpLink, MESSAGE_POPUP_TYPES.Ok);
                window2.ShowDialog();
            }
        }

        private void OpenHelpHyperLink()
        {
            try
            {
                var window = new ModalWindow();
                var help = new HelpViewModel();
                // Subscribed before the window is shown so that the help model's ClosedWindow can
                // close the modal window.
                help._model.ClosedWindow += window.OnWindowClosed;
                window.ShowWindow(help, LangDictionary.Properties.Resource.Help);
            }
            catch (Exception)
            {
                // Any exception while opening help is reported with the internet connection error
                // popup.
                var window2 = new MessagePopupWindow(LangDictionary.Properties.Resource.Warning, LangDictionary.Properties.Resource.InternetConnectionError, MESSAGE_POPUP_TYPES.Ok);
                window2.ShowDialog();
            }
        }
    }
}
