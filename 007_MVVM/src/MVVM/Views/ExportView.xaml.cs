using System.Windows.Controls;

namespace MVVM.Views
{
    /// <summary>
    /// The view of ExportViewModel.
    /// </summary>
    public partial class ExportView : UserControl
    {
        public ExportView()
        {
            InitializeComponent();
        }
    }
}
