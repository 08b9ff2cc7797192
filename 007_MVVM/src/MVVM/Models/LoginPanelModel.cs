/*
 * Holds the login form's entered credentials and an error flag, and authenticates by passing them
 * to MainWindowModel.InitConfig. On success it raises the closed-window notification and sets
 * CloseCorrect, while Close raises the same notification and then ends the whole process.
 */
using DataTypes;
using Helpers;
using MVVM.WindowService;
using System;
using System.Windows;

namespace MVVM.Models
{
    public class LoginPanelModel : ObservableObject
    {
        private bool _wrongDataVisibility;
        public bool WrongDataVisibility
        {
            get { return _wrongDataVisibility; }
            set { SetProperty(ref _wrongDataVisibility, value); }
        }

        private string _password;
        public string Password
        {
            get { return _password; }
            set { SetProperty(ref _password, value); }
        }

        private string _login;
        public string Login
        {
            get { return _login; }
            set { SetProperty(ref _login, value); }
        }

        /// <summary>
        /// Becomes true only after InitConfig accepts the credentials in LogIn.
        /// </summary>
        public bool CloseCorrect = false;

        #region Function
        public void Close()
        {
            this.OnClosedWindow();
            // Exit(0) terminates the process right after the closed-window notification, so no
            // code after Close runs.
            Environment.Exit(0);
        }

        /// <summary>
        /// Returns false only when InitConfig accepts the credentials. A null Login or Password
        /// returns true without calling InitConfig and without raising WrongDataVisibility.
        /// </summary>
        public bool LogIn(MainWindowModel mainWindowModel)
        {
            if(Login==null|| Password == null)
            {
                return true;
            }
            
            if (mainWindowModel.InitConfig(Login, Password))
            {
            
                this.OnClosedWindow();
            
                CloseCorrect = true;
                return false;
            }
    
            WrongDataVisibility = true;
            return true;
        }
        #endregion
    }
}
