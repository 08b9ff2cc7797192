using System.Windows.Controls;

namespace MVVM.Views
{
    /// <summary>
    /// The view of HeadingViewModel.
    /// </summary>
    public partial class HeadingView : UserControl
    {
        public HeadingView()
        {
            InitializeComponent();
        }
    }
}
