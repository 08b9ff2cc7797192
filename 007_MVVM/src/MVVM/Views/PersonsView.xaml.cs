using System.Windows.Controls;

namespace MVVM.Views
{
    /// <summary>
    /// The view of PersonsViewModel.
    /// </summary>
    public partial class PersonsView : UserControl
    {
        public PersonsView()
        {
            InitializeComponent();
        }
    }
}
