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
        }
    }
}
