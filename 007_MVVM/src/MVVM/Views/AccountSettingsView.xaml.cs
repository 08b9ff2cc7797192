/*
 * Copies the password typed in the PasswordBox into the account view model, because
 * PasswordBox.Password is not a dependency property and cannot be bound.
 */
using MVVM.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace MVVM.Views
{
    /// <summary>
    /// The logged-in person's account (AccountSettingsViewModel).
    /// </summary>
    public partial class AccountSettingsView : UserControl
    {
        public AccountSettingsView()
        {
            InitializeComponent();
        }

        private void OnPasswordChanged(object sender, RoutedEventArgs e)
        {
            // While the DataContext is not an AccountSettingsViewModel, for example before it is
            // set, the typed text is dropped.
            if (DataContext is AccountSettingsViewModel viewModel)
            {
                viewModel.Password = ((PasswordBox)sender).Password;
            }
        }
    }
}
