/*
 * Lets the user pick a supported label printer, generate a fixed document of labels or barcodes
 * for a selected tree item, and print it. The constructor lists online print queues whose names
 * contain one of a fixed set of model strings. Choosing a printer maps its name to a printer
 * setting object, which supplies the selectable paper widths. Generate re-runs that mapping with
 * the current paper width, asks the ILabelBarcode implementation to build the document and stores
 * it in Document. Print later sends that stored document with the same setting, so Generate must
 * come first.
 */
using System.Collections.Generic;
using System.Linq;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using DataTypes.Enums;
using Domain.Client;
using Helpers;
using MVVM.CustomControls;
using MVVM.Interfaces;
using MVVM.Print;
using MVVM.WindowService;
using LangDictionary.Properties;
using Action = System.Action;

namespace MVVM.Models
{
    public class PrintLabelAndBarcodeModel : ObservableObject
    {
        private FixedDocument _document;
        private Tree _treeSelected;
        private List<PrintQueue> _availablePrinter;
        private PrintQueue _selectedPrinter;
        private List<int> _paperWidth;
        private int _selectedPaperWidth;
        private PrinterCoreSetting _printerCoreSetting;
        private bool _checkedCode;
        private bool _generateVisibile;
        private bool _printVisibile;
        private bool _codeVisible;




        public PrintLabelAndBarcodeModel(Tree treeSelected)
        {
            _treeSelected = treeSelected;
            PrepareView();
        }

        public bool CodeVisible
        {
            get => _codeVisible;
            set => SetProperty(ref _codeVisible, value);
        }
        public bool CheckedCode
        {
            get => _checkedCode;
            set => SetProperty(ref _checkedCode, value);
        }
        public bool GenerateVisibile
        {
            get => _generateVisibile;
            set => SetProperty(ref _generateVisibile, value);
        }

        public bool PrintVisibile
        {
            get => _printVisibile;
            set => SetProperty(ref _printVisibile, value);
        }

        public FixedDocument Document
        {
            get => _document;
            set => SetProperty(ref _document, value);
        }
        public List<PrintQueue> AvailablePrinter
        {
            get => _availablePrinter;
            private set => SetProperty(ref _availablePrinter, value);
        }

        public PrintQueue SelectedPrinter
        {
            get => _selectedPrinter;
            set
            {
                // ChoosePrinter runs after the field is updated because it reads SelectedPrinter.
                // This refreshes PaperWidth for the newly selected model.
                SetProperty(ref _selectedPrinter, value);

                ChoosePrinter();
            }
        }

        public List<int> PaperWidth
        {
            get => _paperWidth;
            set => SetProperty(ref _paperWidth, value);
        }

        public int SelectedPaperWidth
        {
            get => _selectedPaperWidth;
            set => SetProperty(ref _selectedPaperWidth, value);

        }


        public FixedDocument Generate(ILabelBarcode labelBarcode, bool checkCode)
        {
            // The WinForms wait cursor is shown only while the document is being generated and is
            // reset right after.
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            // Rebuilding the setting here picks up a paper width chosen after the printer was
            // selected, since each setting object receives SelectedPaperWidth when it is
            // constructed.
            ChoosePrinter();
            Document = labelBarcode.Generate(_printerCoreSetting, SelectedPrinter, _treeSelected, checkCode);
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            return Document;
        }

        public void Print(ILabelBarcode labelBarcode,PrintLabelAndBarcodeModel printLabelAndBarcodeModel)
        {
            // Print uses the document from the last Generate call, not a freshly built one,
            // together with the current setting.
            labelBarcode.Print(Document,_printerCoreSetting, printLabelAndBarcodeModel);
        }

        public void Close()
        {
            this.OnClosedWindow();
        }

        private void PrepareView()
        {
            var server = new PrintServer();
            // The list is built once, at construction. Only queues that are online at that moment
            // and whose name contains one of these model strings are offered.
            AvailablePrinter = server.GetPrintQueues().Where(p =>
                (p.Name.Contains("720NW")
                || p.Name.Contains("820NWB")
                || p.Name.Contains("9700")
                || p.Name.Contains("CG208")
                || p.Name.Contains("P750W")) && !p.IsOffline).ToList();
        }

        /// <summary>
        /// Wyświetla odpowiedni widok w zależności od wybranej drukarki
        /// </summary>
        private void ChoosePrinter()
        {
            // Order matters because the tests are looser than the filter in PrepareView. For
            // example, a queue named "QL-820NWB" fails the "720NW" test and reaches the "NWB"
            // branch. A name matching none of the tests leaves the previous setting and paper
            // widths unchanged.
            string printer = SelectedPrinter.FullName;
            if (printer.Contains("720NW"))
            {
                PrepareLayout(new BrotherQL720NWl(SelectedPaperWidth));
                return;
            }
            else if (printer.Contains("NWB"))
            {
                PrepareLayout(new BrotherQL820NWB(SelectedPaperWidth));
                return;
            }
            else if (printer.Contains("9700"))
            {
                PrepareLayout(new BrotherPT9700PC(SelectedPaperWidth));
                return;
            }
            else if (printer.Contains("P750W"))
            {
                PrepareLayout(new BrotherPTP750W(SelectedPaperWidth));
                return;
            }
            else if (printer.Contains("CG2"))
            {
                // This setting takes no paper width, so SelectedPaperWidth has no effect for this
                // model.
                PrepareLayout(new SATOCG208());
            }

        }

        public bool PrepareLayout(PrinterCoreSetting printCoreSetting)
        {

            // Generate and Print pass on the stored setting, and PaperWidth exposes its widths for
            // selection. The return value is always false.
            _printerCoreSetting = printCoreSetting;
            PaperWidth = printCoreSetting.AvaiablePaperWidth;

            return false;
        }



    }
}
