using MVVM.CustomControls;
using MVVM.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace MVVM.Views
{
    /// <summary>
    /// The tree of the active client (TreeViewModel) and the content of its selected element.
    /// </summary>
    public partial class TreeView : UserControl
    {
        public static MainWindowViewModel mainWindow;

        public TreeView()
        {
            InitializeComponent();
        }

        private void OnSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (DataContext is TreeViewModel treeViewModel && e.NewValue is TreeExtended selected)
            {
                treeViewModel.SelectedItem = selected;
            }
        }
    }
}
