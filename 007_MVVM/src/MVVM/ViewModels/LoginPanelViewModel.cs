/*
 * Handles the login panel: Login and Password live on a LoginPanelModel this class creates. The
 * login command copies the password out of the PasswordBox, asks the model to log in against the
 * main window model, and shows or hides the wrong-data message from the result.
 * WrongDataVisibility is the one property here that raises a change notification.
 */
using Helpers;
using MVVM.Models;
using System.Windows.Controls;
using System.Windows.Input;

namespace MVVM.ViewModels
{
    public class LoginPanelViewModel : ObservableObject
    {
        /// <summary>
        /// Passed to LogIn on every login attempt.
        /// </summary>
        private MainWindowModel _mainWindowModel;
        public LoginPanelModel _loginPanelModel;


        public LoginPanelViewModel(MainWindowModel mainWindowModel)
        {
            _mainWindowModel = mainWindowModel;
            _loginPanelModel = new LoginPanelModel();
            // Starts with the wrong-data message hidden; set through the property so the change is
            // announced.
            WrongDataVisibility = false;
        }

        public bool WrongDataVisibility
        {
            get { return _loginPanelModel.WrongDataVisibility; }
            set 
            { 
                _loginPanelModel.WrongDataVisibility = value;
                OnPropertyChanged("WrongDataVisibility");
            }
        }

        #region Commands
        /// <summary>
        /// Each read builds a new command; closing is left entirely to the model.
        /// </summary>
        ICommand _closeCommand;
        public ICommand CloseCommand
        {
            get
            {
                _closeCommand = new RelayCommand<object>((x) =>
                {
                   _loginPanelModel.Close();
                });
                return _closeCommand;
            }
        }

        ICommand _loginCommand;
        public ICommand LoginCommand
        {
            get
            {
                _loginCommand = new RelayCommand<object>((x) =>
                {
                    // The command parameter must be the PasswordBox itself, since any other type
                    // fails the cast; the password goes into the model first so it is in place
                    // when LogIn runs.
                    Password = ((PasswordBox)x).Password;
                    // LogIn's return value becomes the message visibility, so a true result shows
                    // the wrong-data message.
                    WrongDataVisibility = _loginPanelModel.LogIn(_mainWindowModel);
                });
                return _loginCommand;
            }
        }
        #endregion
        /// <summary>
        /// No notification is raised when the password changes.
        /// </summary>
        public string Password
        {
            get { return _loginPanelModel.Password; }
            set
            {
                _loginPanelModel.Password = value;
            }
        }
        public string Login
        {
            get { return _loginPanelModel.Login; }
            set
            {
                _loginPanelModel.Login = value;
            }
        }
    }
}
