using System.Windows;
using System.Windows.Controls;


namespace MVVM.CustomControls
{
    /// <summary>
    /// Logika interakcji dla klasy ButtonPanelControl.xaml
    /// </summary>
    public partial class ButtonPanelControl : UserControl
    {
        /// <summary>
        /// InitializeComponent loads the XAML-defined children; it must run before any named
        /// element is used.
        /// </summary>
        public ButtonPanelControl()
        {
            InitializeComponent();
        }
    }
}
