using System;
using System.Windows;
using System.Windows.Input;

namespace MVVM.WindowService
{
    /// <summary>
    /// Window showing a view model (through the DataTemplate of its type). Its model closes it through ClosedWindow
    /// (OnWindowClosed) and drags it through MoveWindow (OnMove).
    /// </summary>
    public partial class ModalWindow : Window
    {
        public ModalWindow()
        {
            InitializeComponent();
        }

        /// <param name="viewModel">Content of the window.</param>
        /// <param name="title">Window title.</param>
        /// <param name="isModal">Shown with ShowDialog (returns when closed) or Show.</param>
        /// <param name="topmost">Kept above the other windows (the login, shown before the main window).</param>
        /// <param name="sizeToContent">The window takes the size of its content.</param>
        public void ShowWindow(object viewModel, string title, bool isModal = true, bool topmost = false, bool sizeToContent = true)
        {
            DataContext = viewModel;
            Title = title;
            Topmost = topmost;
            SizeToContent = sizeToContent ? SizeToContent.WidthAndHeight : SizeToContent.Manual;
            Window main = Application.Current?.MainWindow;
            if (main != null && main != this && main.IsVisible)
            {
                Owner = main;
                WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
            if (isModal)
            {
                ShowDialog();
            }
            else
            {
                Show();
            }
        }

        public void OnWindowClosed(object sender, EventArgs e)
        {
            Dispatcher.Invoke(() =>
            {
                if (IsLoaded)
                {
                    Close();
                }
            });
        }

        public void OnMove(object sender, EventArgs e)
        {
            if (Mouse.LeftButton == MouseButtonState.Pressed)
            {
                DragMove();
            }
        }
    }
}
