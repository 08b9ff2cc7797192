/*
 * Backs a client-picking window. A ChangeClientModel built from the main window model holds the
 * client list and the selection, and this class forwards both and exposes commands. The button
 * panel and the double-click and close commands all call Ok, Delete or Close on that model.
 * Choosing a client by double-click therefore runs the same Ok call as pressing OK.
 */
using System.Windows.Input;
using MVVM.Models;
using MVVM.CustomControl;
using MVVM.CustomControls;
using MVVM.WindowService;
using System.Windows;
using Database;
using System.Collections.ObjectModel;
using Domain.Client;

namespace MVVM.ViewModels
{
    public class ChangeClientViewModel
    {
        /// <summary>
        /// Public field. The panel commands and both ICommand properties read it when they execute.
        /// </summary>
        public ChangeClientModel _changeClientModel;

        private ICommand _mouseDoubleClickCommand;
        private ICommand _closeCommand;
        private MainWindowModel _mainWindowModel;


        /// <summary>
        /// The model is created before GenerateButtons, so the field is set before any button
        /// lambda can run. The stored main window model is not used again in this class.
        /// </summary>
        public ChangeClientViewModel(MainWindowModel mainWindowModel)
        {
            _changeClientModel = new ChangeClientModel(mainWindowModel);
            _mainWindowModel = mainWindowModel;
            GenerateButtons();
        }

        /// <summary>
        /// Panel order is OK, Delete, Close. Only Delete is given a tooltip.
        /// </summary>
        private void GenerateButtons()
        {
            Buttons = new CustomMenuPanel();
            CustomMenuButton OK_Button = new CustomMenuButton
            {
                Content = LangDictionary.Properties.Resource.Ok,
                CommandAction = new Helpers.RelayCommand<object>(x =>
                {
                    _changeClientModel.Ok();
                }),
                GeometryIcon = Helpers.StyleResourceDictionary._styles["Submit"] as System.Windows.Media.Geometry
            };
            CustomMenuButton DELETE_Button = new CustomMenuButton
            {
                Content = LangDictionary.Properties.Resource.Delete,
                ToolTip = LangDictionary.Properties.Resource.Delete,
                CommandAction = new Helpers.RelayCommand<object>(x =>
                {
                    _changeClientModel.Delete();
                }),
                GeometryIcon = Helpers.StyleResourceDictionary._styles["Delete"] as System.Windows.Media.Geometry
            };
            CustomMenuButton CANCEL_Button = new CustomMenuButton
            {
                Content = LangDictionary.Properties.Resource.Close,
                CommandAction = new Helpers.RelayCommand<object>(x =>
                {
                    _changeClientModel.Close();
                }),
                GeometryIcon = Helpers.StyleResourceDictionary._styles["CloseCancell"] as System.Windows.Media.Geometry
            };
            Buttons.ButtonList.Add(OK_Button);
            Buttons.ButtonList.Add(DELETE_Button);
            Buttons.ButtonList.Add(CANCEL_Button);
        }

        #region Commands
        /// <summary>
        /// Each read creates a new command. Executing it runs the same Ok call as the OK button.
        /// </summary>
        public ICommand MouseDoubleClickCommand
        {
            get
            {
                _mouseDoubleClickCommand = new Helpers.RelayCommand<object>(x =>
                {
                    _changeClientModel.Ok();
                });
                return _mouseDoubleClickCommand;
            }
        }
        /// <summary>
        /// Calls Close on the model, like the Close button. A new command object is built on every
        /// read.
        /// </summary>
        public ICommand CloseCommand
        {
            get
            {
                _closeCommand = new Helpers.RelayCommand<object>(x =>
                {
                    _changeClientModel.Close();
                });
                return _closeCommand;
            }
        }
        #endregion
        #region Buttons
        public CustomMenuPanel Buttons { get; set; }
        #endregion

        #region Properties
        /// <summary>
        /// Both properties forward straight to the model. This class has no notifying base type, so
        /// it raises no change notification for them itself.
        /// </summary>
        public ClientWrapper SelectedClientWrapper
        {
            get { return _changeClientModel.SelectedClientWrapper; }
            set { _changeClientModel.SelectedClientWrapper = value; }
        }
        public ObservableCollection<ClientWrapper> Clients
        {
            get { return _changeClientModel.Clients; }
            set { _changeClientModel.Clients = value; }
        }
        #endregion
    }
}
