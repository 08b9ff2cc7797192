using System.Windows.Controls;

namespace MVVM.Views
{
    /// <summary>
    /// The view of ValueViewModel.
    /// </summary>
    public partial class ValueView : UserControl
    {
        public ValueView()
        {
            InitializeComponent();
        }
    }
}
