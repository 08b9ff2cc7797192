/*
 * Code-behind for a WPF user control whose constructor only loads its XAML through
 * InitializeComponent.
 */
using MVVM.ViewModels;
using System.Windows.Controls;

namespace MVVM.CustomControls
{
    /// <summary>
    /// Interaction logic for MenuItemPanelControl.xaml
    /// </summary>
    public partial class MenuItemPanelControl : UserControl
    {
        public MenuItemPanelControl()
        {
            InitializeComponent();
        }
    }
}
