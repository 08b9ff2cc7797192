using System.Windows;

namespace MVVM.Views
{
    /// <summary>
    /// The main window: the ribbon panels, the tree of the active client and the selected element's content.
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }
    }
}
