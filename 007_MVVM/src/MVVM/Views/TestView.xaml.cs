using System.Windows.Controls;

namespace MVVM.Views
{
    /// <summary>
    /// The view of TestViewModel.
    /// </summary>
    public partial class TestView : UserControl
    {
        public TestView()
        {
            InitializeComponent();
        }
    }
}
