using System.Windows.Controls;

namespace MVVM.Views
{
    /// <summary>
    /// The view of PrintViewModel.
    /// </summary>
    public partial class PrintView : UserControl
    {
        public PrintView()
        {
            InitializeComponent();
        }
    }
}
