/*
 * View model for printing a label or barcode. It tracks the main window's selected tree through an
 * observer and forwards printer, paper width, document and visibility flags to
 * PrintLabelAndBarcodeModel. The steps unlock one after another: choosing a printer republishes
 * the paper widths, choosing a width shows Generate, and a generated non-null document shows
 * Print. Generate and Print run their model calls through DispatcherUtill.UiInvoke.
 */
using System.Collections.Generic;
using System.Printing;
using System.Windows.Documents;
using System.Windows.Input;
using Domain.Client;
using Helpers;
using MVVM.Interfaces;
using MVVM.Models;
using MVVM.Observer;
using MVVM.Print;

namespace MVVM.ViewModels {
    public class PrintLabelAndBarcodeViewModel : ObservableObject, IObserver<DataTypes.Enums.OBSERVER> {

        public PrintLabelAndBarcodeModel _printLabelAndBarcodeModel;
        private MainWindowModel _mainWindowModel;

        private ICommand _printCommand;
        private ICommand _generateCommand;
        private ICommand _closeCommand;

        private CurrentTreeSelected _currentTreeSelected;
        private Tree _treeSelected;

        public PrintLabelAndBarcodeViewModel(MainWindowModel mainWindowModel, ILabelBarcode labelBarcode) {
            _mainWindowModel = mainWindowModel;
            // Must run before the model is constructed, because it fills _treeSelected, which the
            // model receives next. Later Update calls change only this class's field.
            InitObserver(mainWindowModel);
            _printLabelAndBarcodeModel = new PrintLabelAndBarcodeModel(_treeSelected);

            // All flags start off. CodeVisible is turned on only when the label object is a
            // Barcode.
            CodeVisible = false;
            CheckedCode = false;
            GenerateVisibile = false;
            PrintVisibile = false;
            LabelBarcode = labelBarcode;

            if (LabelBarcode is Barcode) { CodeVisible = true; }

        }

        public ILabelBarcode LabelBarcode { get; set; }
        /// <summary>
        /// Setting a document raises PropertyChanged and then calls PrintVisible, so Generate's
        /// result makes Print available as soon as it is not null.
        /// </summary>
        public FixedDocument Document {
            get {
                return _printLabelAndBarcodeModel.Document;
            }
            set {
                _printLabelAndBarcodeModel.Document = value;
                OnPropertyChanged("Document");
                PrintVisible();
            }
        }
        public List<PrintQueue> AvailablePrinterItemSource {
            get {
                return _printLabelAndBarcodeModel.AvailablePrinter;
            }
        }

        public List<int> PaperWidthItemSource {
            get {
                return _printLabelAndBarcodeModel.PaperWidth;
            }
            set {
                _printLabelAndBarcodeModel.PaperWidth = value;
                OnPropertyChanged("PaperWidthItemSource");
            }
        }

        public int PaperWidthSelectedItem {
            get {
                return _printLabelAndBarcodeModel.SelectedPaperWidth;
            }
            // Choosing any paper width turns on Generate. Nothing here turns it off again.
            set {
                _printLabelAndBarcodeModel.SelectedPaperWidth = value;
                GenerateVisibile = true;
            }
        }
        public PrintQueue AvailablePrinterSelectedItem {
            get {
                return _printLabelAndBarcodeModel.SelectedPrinter;
            }
            set {
                _printLabelAndBarcodeModel.SelectedPrinter = value;
                // Re-reads the model's paper width list and assigns it back through the property
                // so PropertyChanged fires for PaperWidthItemSource.
                PaperWidthItemSource = _printLabelAndBarcodeModel.PaperWidth;
            }
        }

        /// <summary>
        /// Unlike Document and the visibility flags, this setter and CodeVisible's raise no
        /// PropertyChanged.
        /// </summary>
        public bool CheckedCode {
            get {
                return _printLabelAndBarcodeModel.CheckedCode;
            }
            set {
                _printLabelAndBarcodeModel.CheckedCode = value;
            }
        }

        public bool GenerateVisibile {
            get {
                return _printLabelAndBarcodeModel.GenerateVisibile;
            }
            set {
                _printLabelAndBarcodeModel.GenerateVisibile = value;
                OnPropertyChanged("GenerateVisibile");
            }
        }

        public bool PrintVisibile {
            get {
                return _printLabelAndBarcodeModel.PrintVisibile;
            }
            set {
                _printLabelAndBarcodeModel.PrintVisibile = value;
                OnPropertyChanged("PrintVisibile");
            }
        }
        public bool CodeVisible {
            get {
                return _printLabelAndBarcodeModel.CodeVisible;
            }
            set {
                _printLabelAndBarcodeModel.CodeVisible = value;
            }
        }


        /// <summary>
        /// Only ever sets PrintVisibile to true. A null document leaves the flag as it was.
        /// </summary>
        public void PrintVisible() {
            if (Document != null) {
                PrintVisibile = true;
            }
        }

        /// <summary>
        /// A new RelayCommand is created on every read of the property. The generated document goes
        /// through the Document setter, not straight into the model.
        /// </summary>
        public ICommand GenerateCommand {
            get {
                _generateCommand = new RelayCommand<object>(x => {

                    DispatcherUtill.UiInvoke(() => {
                        Document = _printLabelAndBarcodeModel.Generate(this.LabelBarcode, CheckedCode);
                    });

                });
                return _generateCommand;
            }
        }
        /// <summary>
        /// The model's Print receives the label or barcode and also the model itself as its second
        /// argument.
        /// </summary>
        public ICommand PrintCommand {
            get {
                _printCommand = new RelayCommand<object>(x => {

                    DispatcherUtill.UiInvoke(() => {
                        _printLabelAndBarcodeModel.Print(this.LabelBarcode ,_printLabelAndBarcodeModel);
                    });

                });
                return _printCommand;
            }
        }
        public ICommand CloseCommand {
            get {
                _closeCommand = new RelayCommand<object>(x => {
                    _printLabelAndBarcodeModel.Close();
                });
                return _closeCommand;
            }
        }

        #region Observer

        /// <summary>
        /// Takes the main window's tree-selection subject, registers this instance as an observer,
        /// and reads the current tree once.
        /// </summary>
        public void InitObserver(MainWindowModel mainWindowModel) {
            _currentTreeSelected = mainWindowModel.GetObserverTreeSelected;
            _currentTreeSelected.Add(this);
            _treeSelected = _currentTreeSelected.GetTreeSelected;
        }

        /// <summary>
        /// Only the TreeSelected flag refreshes the cached tree. Any other flag is ignored.
        /// </summary>
        public void Update(DataTypes.Enums.OBSERVER flag) {
            if (flag == DataTypes.Enums.OBSERVER.TreeSelected) {

                _treeSelected = _currentTreeSelected.GetTreeSelected;
            }
        }

        #endregion
    }
}
