using System.Windows.Controls;

namespace MVVM.Views
{
    /// <summary>
    /// The view of ScheduleViewModel.
    /// </summary>
    public partial class ScheduleView : UserControl
    {
        public ScheduleView()
        {
            InitializeComponent();
        }
    }
}
