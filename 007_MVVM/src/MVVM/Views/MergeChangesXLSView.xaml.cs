using System.Windows.Controls;

namespace MVVM.Views
{
    /// <summary>
    /// The view of MergeChangesXLSViewModel.
    /// </summary>
    public partial class MergeChangesXLSView : UserControl
    {
        public MergeChangesXLSView()
        {
            InitializeComponent();
        }
    }
}
