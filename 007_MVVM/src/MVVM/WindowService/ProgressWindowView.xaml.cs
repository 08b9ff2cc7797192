using MVVM.Models;
using System.ComponentModel;
using System.Windows;

namespace MVVM.WindowService
{
    /// <summary>Progress of a long import: shows ProgressModel.LoadingText (set through model.Counter).</summary>
    public partial class ProgressWindowView : Window
    {
        public ProgressModel model = new ProgressModel();

        public ProgressWindowView()
        {
            InitializeComponent();
            DataContext = model;
        }

        /// <summary>The window is shared (MainWindowModel.progress): closing only hides it so it can be shown again.</summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            e.Cancel = true;
            Hide();
        }
    }
}
