using System.Windows.Controls;

namespace MVVM.Views
{
    /// <summary>
    /// The view of StartAutoprocedureViewModel.
    /// </summary>
    public partial class StartAutoprocedureView : UserControl
    {
        public StartAutoprocedureView()
        {
            InitializeComponent();
        }
    }
}
