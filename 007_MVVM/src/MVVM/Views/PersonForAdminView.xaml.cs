using MVVM.CustomControls;
using System.Windows;
using System.Windows.Controls;

namespace MVVM.Views
{
    /// <summary>
    /// The program's users (PersonForAdminViewModel): a typed password replaces the stored one when saved.
    /// </summary>
    public partial class PersonForAdminView : UserControl
    {
        public PersonForAdminView()
        {
            InitializeComponent();
        }

        private void OnPasswordChanged(object sender, RoutedEventArgs e)
        {
            if (((FrameworkElement)sender).DataContext is PersonExtension person)
            {
                person.Person.Password = ((PasswordBox)sender).Password;
            }
        }
    }
}
