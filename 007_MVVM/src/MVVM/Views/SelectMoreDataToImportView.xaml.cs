using System.Windows.Controls;

namespace MVVM.Views
{
    /// <summary>
    /// The view of SelectMoreDataToImportViewModel.
    /// </summary>
    public partial class SelectMoreDataToImportView : UserControl
    {
        public SelectMoreDataToImportView()
        {
            InitializeComponent();
        }
    }
}
