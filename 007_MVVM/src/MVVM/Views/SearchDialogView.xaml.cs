using System.Windows.Controls;

namespace MVVM.Views
{
    /// <summary>
    /// The view of SearchDialogViewModel.
    /// </summary>
    public partial class SearchDialogView : UserControl
    {
        public SearchDialogView()
        {
            InitializeComponent();
        }
    }
}
