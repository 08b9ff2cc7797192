using System.Windows.Controls;

namespace MVVM.Views
{
    /// <summary>
    /// The view of SMTPViewModel.
    /// </summary>
    public partial class SMTPView : UserControl
    {
        public SMTPView()
        {
            InitializeComponent();
        }
    }
}
