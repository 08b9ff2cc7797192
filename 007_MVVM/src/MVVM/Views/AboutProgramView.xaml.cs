using System.Windows.Controls;

namespace MVVM.Views
{
    /// <summary>
    /// The view of AboutProgramViewModel.
    /// </summary>
    public partial class AboutProgramView : UserControl
    {
        public AboutProgramView()
        {
            InitializeComponent();
        }
    }
}
