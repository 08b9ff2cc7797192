using System.Windows.Controls;

namespace MVVM.Views
{
    /// <summary>
    /// The view of PersonForNormalUsersViewModel.
    /// </summary>
    public partial class PersonForNormalUsersView : UserControl
    {
        public PersonForNormalUsersView()
        {
            InitializeComponent();
            // permit and attachments belong to inspectors; contact persons (DataGridTypeVisibility Person) have none
            DataContextChanged += (s, e) =>
            {
                System.Windows.Visibility visibility = (DataContext as ViewModels.PersonForNormalUsersViewModel)?.DataGridTypeVisibility == DataTypes.Enums.PERSON_TYPES.Person
                    ? System.Windows.Visibility.Collapsed : System.Windows.Visibility.Visible;
                PermitColumn.Visibility = TermColumn.Visibility = AttachmentColumn.Visibility = visibility;
            };
        }
    }
}
