using MVVM.CustomControls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MVVM.Views
{
    /// <summary>
    /// The attributes of a tree element (AddEditTreeElementViewModel): add a client, edit an element, move or merge a device.
    /// </summary>
    public partial class AddEditTreeElementView : UserControl
    {
        public AddEditTreeElementView()
        {
            InitializeComponent();
        }

        private void OnValueKeyUp(object sender, KeyEventArgs e)
        {
            ((sender as FrameworkElement)?.DataContext as Detail)?.KeyUpCommand?.Execute(e);
        }

        private void OnPersonSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // the first selection comes from the binding while the row is built, not from the user
            if (sender is ComboBox comboBox && comboBox.IsLoaded)
            {
                (comboBox.DataContext as Detail)?.PersonCommand?.Execute(e);
            }
        }
    }
}
