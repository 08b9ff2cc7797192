using System.Windows.Controls;

namespace MVVM.Views
{
    /// <summary>
    /// The view of ValueDetailsViewModel.
    /// </summary>
    public partial class ValueDetailsView : UserControl
    {
        public ValueDetailsView()
        {
            InitializeComponent();
        }
    }
}
