using System.Windows.Controls;

namespace MVVM.Views
{
    /// <summary>
    /// The view of SettingsViewModel.
    /// </summary>
    public partial class SettingsView : UserControl
    {
        public SettingsView()
        {
            InitializeComponent();
        }
    }
}
