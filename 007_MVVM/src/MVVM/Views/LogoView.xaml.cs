using System.Windows.Controls;

namespace MVVM.Views
{
    /// <summary>
    /// The view of LogoViewModel.
    /// </summary>
    public partial class LogoView : UserControl
    {
        public LogoView()
        {
            InitializeComponent();
        }
    }
}
