using System.Windows.Controls;

namespace MVVM.Views
{
    /// <summary>
    /// The view of TreeContentViewModel.
    /// </summary>
    public partial class TreeContentView : UserControl
    {
        public TreeContentView()
        {
            InitializeComponent();
        }
    }
}
