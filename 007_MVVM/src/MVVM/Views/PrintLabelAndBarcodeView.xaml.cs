using System.Windows.Controls;

namespace MVVM.Views
{
    /// <summary>
    /// The view of PrintLabelAndBarcodeViewModel.
    /// </summary>
    public partial class PrintLabelAndBarcodeView : UserControl
    {
        public PrintLabelAndBarcodeView()
        {
            InitializeComponent();
        }
    }
}
