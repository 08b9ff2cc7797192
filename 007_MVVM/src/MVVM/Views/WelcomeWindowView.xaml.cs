using System.Windows.Controls;

namespace MVVM.Views
{
    /// <summary>
    /// The view of WelcomeWindowViewModel.
    /// </summary>
    public partial class WelcomeWindowView : UserControl
    {
        public WelcomeWindowView()
        {
            InitializeComponent();
        }
    }
}
