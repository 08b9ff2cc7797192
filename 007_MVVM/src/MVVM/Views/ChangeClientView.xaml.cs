using System.Windows.Controls;

namespace MVVM.Views
{
    /// <summary>
    /// The view of ChangeClientViewModel.
    /// </summary>
    public partial class ChangeClientView : UserControl
    {
        public ChangeClientView()
        {
            InitializeComponent();
        }
    }
}
