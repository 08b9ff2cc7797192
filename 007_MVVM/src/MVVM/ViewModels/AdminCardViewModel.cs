/*
 * Backs an administrator card with a two-button panel and five language commands, all delegating
 * to an AdminCardModel created in the constructor. The panel holds Restore then Open. Restore
 * calls RestoreToFactorySettings and Open calls OpenSettingFolder. Each language command passes
 * one LANGUAGE_TYPES value to ChangeLanguage.
 */
using DataTypes.Enums;
using MVVM.CustomControl;
using MVVM.Models;
using System.Windows.Input;

namespace MVVM.ViewModels
{
    public class AdminCardViewModel
    {
        /// <summary>
        /// Created before InitButtons runs, because the button and language lambdas call through
        /// this field.
        /// </summary>
        private AdminCardModel _adminCardModel; 
        private ICommand _polishButton;
        private ICommand _englishButton;
        private ICommand _dutchButton;
        private ICommand _germanButton;
        /// <summary>
        /// These backing fields only record the last command built; the getters below never reuse
        /// them.
        /// </summary>
        private ICommand _czechButton;

        public AdminCardViewModel()
        {
            _adminCardModel = new AdminCardModel();
            InitButtons();
        }

        public CustomMenuPanel AdminCardPanel { get; set; }

        private void InitButtons()
        {
            AdminCardPanel = new CustomMenuPanel();
            CustomMenuButton Open_Button = new CustomMenuButton
            {
                Content = LangDictionary.Properties.Resource.Open,
                ToolTip = LangDictionary.Properties.Resource.Open,
                CommandAction = new Helpers.RelayCommand<object>(x =>
                {
                    _adminCardModel.OpenSettingFolder();
                }),
                GeometryIcon = Helpers.StyleResourceDictionary._styles["FileSetting"] as System.Windows.Media.Geometry
            };
            CustomMenuButton Restore_Button = new CustomMenuButton
            {
                Content = LangDictionary.Properties.Resource.Restore,
                ToolTip = LangDictionary.Properties.Resource.RestoreToFactorySettings,
                CommandAction = new Helpers.RelayCommand<object>(x =>
                {
                    _adminCardModel.RestoreToFactorySettings();
                }),
                GeometryIcon = Helpers.StyleResourceDictionary._styles["RestoreSettings"] as System.Windows.Media.Geometry
            };
            // Restore is added first, so it comes before Open in ButtonList order.
            AdminCardPanel.ButtonList.Add(Restore_Button);
            AdminCardPanel.ButtonList.Add(Open_Button);
        }

        /// <summary>
        /// Every read builds a new RelayCommand, so a binding that reads the property twice gets
        /// two distinct command objects. Each one calls ChangeLanguage with english when executed.
        /// </summary>
        public ICommand EnglishButton
        {
            get
            {
                _englishButton = new Helpers.RelayCommand<object>(x =>
                {
                    _adminCardModel.ChangeLanguage(LANGUAGE_TYPES.english);
                });
                return _englishButton;
            }
        }
        /// <summary>
        /// Same pattern with LANGUAGE_TYPES.polish. All five language commands ignore the parameter
        /// x.
        /// </summary>
        public ICommand PolishButton
        {
            get
            {
                _polishButton = new Helpers.RelayCommand<object>(x =>
                {
                    _adminCardModel.ChangeLanguage(LANGUAGE_TYPES.polish);
                });
                return _polishButton;
            }
        }
        public ICommand DutchButton
        {
            get
            {
                _dutchButton = new Helpers.RelayCommand<object>(x =>
                {
                    _adminCardModel.ChangeLanguage(LANGUAGE_TYPES.dutch);
                });
                return _dutchButton;
            }
        }
        public ICommand GermanButton
        {
            get
            {
                _germanButton = new Helpers.RelayCommand<object>(x =>
                {
                    _adminCardModel.ChangeLanguage(LANGUAGE_TYPES.german);
                });
                return _germanButton;
            }
        }
        public ICommand CzechButton
        {
            get
            {
                _czechButton = new Helpers.RelayCommand<object>(x =>
                {
                    _adminCardModel.ChangeLanguage(LANGUAGE_TYPES.czech);
                });
                return _czechButton;
            }
        }
    }
}
