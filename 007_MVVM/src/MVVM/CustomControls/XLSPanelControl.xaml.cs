using System.Windows.Controls;

namespace MVVM.CustomControls
{
    /// <summary>
    /// Interaction logic for XLSPanelControl.xaml
    /// </summary>
    public partial class XLSPanelControl : UserControl
    {

        /// <summary>
        /// Only loads the XAML layout; named elements exist only after InitializeComponent.
        /// </summary>
        public XLSPanelControl()
        {
            InitializeComponent();
        }
    }
}
