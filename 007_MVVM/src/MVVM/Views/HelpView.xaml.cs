using System.Windows.Controls;

namespace MVVM.Views
{
    /// <summary>
    /// The view of HelpViewModel.
    /// </summary>
    public partial class HelpView : UserControl
    {
        public HelpView()
        {
            InitializeComponent();
        }
    }
}
