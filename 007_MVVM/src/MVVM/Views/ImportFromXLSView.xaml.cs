using System.Windows.Controls;

namespace MVVM.Views
{
    /// <summary>
    /// The view of ImportFromXLSViewModel.
    /// </summary>
    public partial class ImportFromXLSView : UserControl
    {
        public ImportFromXLSView()
        {
            InitializeComponent();
        }
    }
}
