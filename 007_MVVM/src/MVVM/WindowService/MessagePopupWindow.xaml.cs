using DataTypes.Enums;
using MVVM.ViewModels;
using System;
using System.Windows;

namespace MVVM.WindowService
{
    /// <summary>
    /// Message window over MessagePopupWindowViewModel: header, text and the buttons of its type.
    /// ShowDialog returns the user's answer (true for Ok/Yes/Download, false for Cancel/No or a closed window).
    /// </summary>
    public partial class MessagePopupWindow : Window
    {
        private readonly MessagePopupWindowViewModel _viewModel;

        public MessagePopupWindow(string header, string content) : this(header, content, MESSAGE_POPUP_TYPES.Ok)
        {
        }

        public MessagePopupWindow(string header, string content, MESSAGE_POPUP_TYPES type)
        {
            InitializeComponent();
            _viewModel = new MessagePopupWindowViewModel(header, content, type);
            _viewModel._model.ClosedWindow += (sender, e) => HideDialog();
            DataContext = _viewModel;
        }

        public new bool ShowDialog()
        {
            Window main = Application.Current?.MainWindow;
            if (main != null && main != this && main.IsVisible)
            {
                Owner = main;
                WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
            base.ShowDialog();
            return _viewModel._model.Result;
        }

        /// <summary>Closes the window (from any thread), which ends ShowDialog.</summary>
        public void HideDialog()
        {
            Dispatcher.Invoke(() =>
            {
                if (IsLoaded)
                {
                    Close();
                }
            });
        }
    }
}
