using Domain.Client;
using MVVM.Models;
using MVVM.Print;
using System.Printing;
using System.Windows.Documents;

namespace MVVM.Interfaces
{
    /// <summary>Labels and bar/QR codes (Label, Barcode): pages built for a printer, then printed on it.</summary>
    public interface ILabelBarcode
    {
        FixedDocument Generate(PrinterCoreSetting printerSetting, PrintQueue printQueue, Tree node, bool barcode);
        bool Print(FixedDocument document, PrinterCoreSetting printerSetting, PrintLabelAndBarcodeModel model);
    }
}
