using System.Windows.Controls;

namespace MVVM.Views
{
    /// <summary>
    /// The view of AdminCardViewModel.
    /// </summary>
    public partial class AdminCardView : UserControl
    {
        public AdminCardView()
        {
            InitializeComponent();
        }
    }
}
