using System.Windows.Controls;

namespace MVVM.Views
{
    /// <summary>
    /// The view of MeterViewModel.
    /// </summary>
    public partial class MeterView : UserControl
    {
        public MeterView()
        {
            InitializeComponent();
        }
    }
}
