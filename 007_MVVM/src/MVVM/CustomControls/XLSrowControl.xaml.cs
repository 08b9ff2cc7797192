using System.Windows.Controls;

namespace MVVM.CustomControls
{
    /// <summary>
    /// Interaction logic for XLSrowControl.xaml
    /// </summary>
    public partial class XLSrowControl : UserControl
    {
        /// <summary>
        /// Only loads the XAML layout; InitializeComponent must run before named elements are used.
        /// </summary>
        public XLSrowControl()
        {
            InitializeComponent();
        }
    }
}
