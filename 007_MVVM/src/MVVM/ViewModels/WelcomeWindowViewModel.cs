using DataTypes;
using Helpers;
using LangDictionary.Properties;
using MVVM.Models;
using System.Collections.ObjectModel;

namespace MVVM.ViewModels
{
    /// <summary>
    ///     This is the Welcome Window ViewModel View.
    /// </summary>
    public class WelcomeWindowViewModel : ObservableObject
    {
        /// <summary>
        /// Model of this class containing all data.
        /// </summary>
        public WelcomeWindowModel _model;

        private string _hyperLinkText;
        private string _welcomeWindowText;
        private string _chooseLang;
        private string _previousVersionDetected;
        private string _welcomeWindowHelpText;
        private string _titleName;

        System.Windows.Input.ICommand _helpHyperLink;
        System.Windows.Input.ICommand _startProgram;

        /// <summary>
        /// Constructor for this class, initializing the model.
        /// </summary>
        public WelcomeWindowViewModel()
        {
            this._model = new WelcomeWindowModel(this);
            
        }

        /// <summary>
        /// Gets or sets the data of the window name.
        /// </summary>
        public string TitleName
        {
            get { return _titleName; }
            set { SetProperty(ref _titleName, value); }
        }

        /// <summary>
        /// Gets or sets the data of the welcome window help text.
        /// </summary>
        public string WelcomeWindowHelpText
        {
            get { return _welcomeWindowHelpText; }
            set { SetProperty(ref _welcomeWindowHelpText, value); }
        }

        /// <summary>
        /// Gets or sets the data of the previous version detected rule.
        /// </summary>
        public string PreviousVersionDetected
        {
            get { return _previousVersionDetected; }
            set { SetProperty(ref _previousVersionDetected, value); }
        }

        /// <summary>
        /// Gets or sets the data when later changing language.
        /// </summary>
        public string ChooseLang
        {
            get { return _chooseLang; }
            set { SetProperty(ref _chooseLang, value); }
        }

        /// <summary>
        /// Gets or sets the data of the welcome window text.
        /// </summary>
        public string WelcomeWindowText
        {
            get { return _welcomeWindowText; }
            set { SetProperty(ref _welcomeWindowText, value); }
        }

        /// <summary>
        /// Gets or sets the data of the hyperlink text.
        /// </summary>
        public string HyperLinkText
        {
            get { return _hyperLinkText; }
            set { SetProperty(ref _hyperLinkText, value); }
        }

        /// <summary>
        /// A function that gets or sets the data of the PreviousVersionDetectedVisibility attribute in the class.
        /// </summary>
        /// <value>The previous version detected visibility.</value>
        public string PreviousVersionDetectedVisibility
        {
            get => _model.PreviousVersionDetectedVisibility;
            set => _model.PreviousVersionDetectedVisibility = value;
        }

        /// <summary>
        /// A function that gets or sets the data of the SelectedIndex attribute in the class.
        /// </summary>
        /// <value>The selected index.</value>
        public int SelectedIndex
        {
            get => _model.SelectedIndex;
            set => _model.SelectedIndex = value;
        }

        /// <summary>
        /// A function that gets or sets the data of the ImportFromPatPlus attribute in the class.
        /// </summary>
        /// <value><c>true</c> if [import from pat plus]; otherwise, <c>false</c>.</value>
        public bool ImportFromPatPlus
        {
            get => _model.ImportFromPatPlus;
            set => _model.ImportFromPatPlus = value;
        }


        /// <summary>
        /// A function that gets or sets the data of the SelectedLanguage attribute in the class.
        /// </summary>
        /// <value>The selected language.</value>
        public string SelectedLanguage
        {
            get => _model.SelectedLanguage;
            set => _model.SelectedLanguage = value;
        }

        /// <summary>
        /// A function that gets or sets the data of the Languages attribute in the class.
        /// </summary>
        /// <value>The languages.</value>
        public ObservableCollection<string> Languages
        {
            get => _model.Languages;
            set => _model.Languages = value;
        }

        /// <summary>
        /// This function reacts to clicking on the Continue button.
        /// The purpose is to change to the main window by hiding this window.
        /// </summary>
        /// <value>The start program.</value>
        public System.Windows.Input.ICommand StartProgram
        {
            get
            {
                this._startProgram = new RelayCommand<object>(x =>
                {
                    _model.StartProgram();
                });
                return this._startProgram;
            }
        }

        /// <summary>
        /// This function reacts to clicking on the Hyperlink in the Welcome Window
        /// and lets the model check for internet connectivity.
        /// </summary>
        /// <value>The help hyper link.</value>
        public System.Windows.Input.ICommand HelpHyperLink
        {
            get
            {
                this._helpHyperLink = new RelayCommand<object>(x =>
                {
                    _model.CheckForInternetConnectivity();
                });
                return this._helpHyperLink;
            }
        }

    }
}
