using System.Windows.Controls;

namespace MVVM.Views
{
    /// <summary>
    /// The view of LoginPanelViewModel.
    /// </summary>
    public partial class LoginPanelView : UserControl
    {
        public LoginPanelView()
        {
            InitializeComponent();
        }
    }
}
