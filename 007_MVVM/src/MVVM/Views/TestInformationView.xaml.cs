using System.Windows.Controls;

namespace MVVM.Views
{
    /// <summary>
    /// The view of TestInformationViewModel.
    /// </summary>
    public partial class TestInformationView : UserControl
    {
        public TestInformationView()
        {
            InitializeComponent();
        }
    }
}
