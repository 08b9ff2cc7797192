/*
 * Builds WPF FixedDocument labels for one device or for every device below a tree node, and sends
 * them to a label printer. Generate makes one FixedPage per device, sized by PrinterCoreSetting,
 * holding a LabelView whose DataContext is the anonymous object from PrepareData. Print renders
 * each page to an image file in the temp folder. That file goes to a SATOEngine raw document when
 * the printer name matches one model string, and to a bpac template otherwise. Printer-specific
 * margins and layout mode are chosen by searching the printer name for model strings.
 */
using DataTypes;
using DataTypes.Enums;
using Domain.Client;
using MVVM;
using MVVM.CustomControls;
using MVVM.Interfaces;
using MVVM.Models;
using MVVM.ViewModels;
using MVVM.Views;
using MVVM.WindowService;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace MVVM.Print
{
    public class Label : PrintMain, ILabelBarcode
    {
        /// <summary>
        /// These option flags are passed unchanged to both StartPrint and PrintOut in the bpac
        /// path.
        /// </summary>
        private const int LabelPrintOptions = 65537;

        /// <summary>
        /// Generate overwrites this with the setting's paper type on each page it builds.
        /// </summary>
        private PageMediaSizeName paperType;

        public PageMediaSizeName PaperType
        {
            get { return paperType; }
            set { paperType = value; }
        }

        public List<PrintQueue> PrintersList { get; private set; }

        /// <summary>
        /// Every page uses the same paper size, orientation and print ticket, and differs only in
        /// the device data bound to it.
        /// </summary>
        public FixedDocument Generate(PrinterCoreSetting printerCoreSetting, System.Printing.PrintQueue SelectedPrinter, Tree node, bool barcode)
        {
            Tree[] findSelected = null;

            // A node that is not a device is expanded through GetTreeChildElement into a list of
            // trees. A device node gives a single label.
            if (node.Type != (int)TREE_TYPES.Device)
            {
                using (var db = new Database.DatabaseConnection())
                {
                    List<Tree> trees = new List<Tree>();
                    GetTreeChildElement(trees, node, db);

                    findSelected = trees.ToArray();
                };
            }
            else
            {
                findSelected = new Tree[] { node };
            }

            var fd = new System.Windows.Documents.FixedDocument();
            fd.Name = "TelbetorPATplus_label";
            var printMode = "Default";

            // Spaces are removed before the search, so a queue name that puts spaces inside the
            // model string still matches.
            if (SelectedPrinter.FullName.Replace(" ", null).Contains("PT-P750W"))
            {
                printMode = "P750W";
            }
            else
            {
                printMode = "Default";
            }

            PrintServer clientPrintServer = new PrintServer();

            for (int i = 0; i < findSelected.Length; i++)
            {
                // On every iteration the document ticket is reset to the printer's default ticket
                // and then edited in place through printTicket.
                fd.PrintTicket = SelectedPrinter.DefaultPrintTicket;
                System.Printing.PrintTicket printTicket = fd.PrintTicket as System.Printing.PrintTicket;

                printTicket.PageOrientation = System.Printing.PageOrientation.Landscape;

                Size paperSize = printerCoreSetting.GetPaperSize;

                fd.DocumentPaginator.PageSize = new Size(paperSize.Width, paperSize.Height);

                FixedPage fp1 = new FixedPage();

                fp1.Height = fd.DocumentPaginator.PageSize.Height;
                fp1.Width = fd.DocumentPaginator.PageSize.Width;

                // Setting the maxima equal to the size fixes the page at the paper size.
                fp1.MaxWidth = fp1.Width;
                fp1.MaxHeight = fp1.Height;
                paperType = printerCoreSetting.PaperType;

                #region PAPER

                // The media size pairs the configured paper type with the page dimensions in
                // device-independent units.
                printTicket.PageMediaSize = new System.Printing.PageMediaSize(
                    printerCoreSetting.PaperType,
                    fd.DocumentPaginator.PageSize.Width,
                    fd.DocumentPaginator.PageSize.Height);

                #endregion PAPER

                // With RequireCoordinatesSwap set, the view gets the page's width and height
                // swapped and is rotated 90 degrees below. A 300x100 page gives a view 100 wide
                // and 300 high.
                var labelView = new LabelView
                {
                    PrintMode = printMode,
                    MaxHeight = printerCoreSetting.RequireCoordinatesSwap ? fp1.Width : fp1.Height,
                    MaxWidth = printerCoreSetting.RequireCoordinatesSwap ? fp1.Height : fp1.Width,
                    Width = printerCoreSetting.RequireCoordinatesSwap ? fp1.Height : fp1.Width,
                    Height = printerCoreSetting.RequireCoordinatesSwap ? fp1.Width : fp1.Height,
                    DataContext = PrepareData(findSelected[i], printMode == "P750W"),
                };
                labelView.Margin = printerCoreSetting.GetRequiredMargin;

                // Set margine on var labelView.Content.Margin

                Viewbox content = (Viewbox)labelView.Content;

                // The inner Viewbox margin depends on which model string the printer name
                // contains, and a fallback margin applies to any other printer.
                if (SelectedPrinter.FullName.Replace(" ", null).Contains("QL-720NW"))
                {
                    content.Margin = new Thickness(0, 7, 10, 13);
                }
                else
                if (SelectedPrinter.FullName.Replace(" ", null).Contains("PT-P750W"))
                {
                    content.Margin = new Thickness(0, 0, 0, 0);
                }
                else
                {
                    content.Margin = new Thickness(0, 0, 10, 5);
                }

                // The content is capped at 280 units wide, whatever the paper size.
                content.MaxWidth = 280;
                fp1.Children.Add(labelView);

                if (printerCoreSetting.RequireCoordinatesSwap)
                {
                    labelView.RenderTransform = new RotateTransform(90);
                }

                // Each device in findSelected adds exactly one page, in list order.
                fd.Pages.Add(new PageContent() { Child = fp1 });

                printTicket.PageOrientation = System.Printing.PageOrientation.Landscape;
            }
            return fd;
        }

        /// <summary>
        /// Builds the bindable label data for one tree. verticalMode keeps line breaks in the
        /// registration fields, and otherwise flattens them to single lines.
        /// </summary>
        private object PrepareData(Tree itemNode, bool verticalMode = false)
        {
            GC.Collect();
            GC.WaitForPendingFinalizers();
            // This converter is used only to turn the logo bytes into a BitmapImage.
            ImageProcessing imageProcessing = new Image256x256(256, 256);
            // The logo is stored as Base64 text in the settings. When the custom image setting is
            // missing, the default image setting is used instead.
            var logoBitmap = Database.DatabaseConnection.DbSettings.SettingsControllerManager.SettingControllers.GetSettingByType(SETTING_TYPES.Image);

            var logo = new BitmapImage();
            if (logoBitmap != null)
            {
                logo = imageProcessing.ConvertImageToBitMapImage((System.Convert.FromBase64String(logoBitmap.Value)));
            }
            else
            {
                logoBitmap = Database.DatabaseConnection.DbSettings.SettingsControllerManager.SettingControllers.GetSettingByType(SETTING_TYPES.DefaultImage);
                logo = imageProcessing.ConvertImageToBitMapImage((System.Convert.FromBase64String(logoBitmap.Value)));
            }

            List<TreeDetails> treeDatails = new List<TreeDetails>();

            Test findedTest = new Test();
            using (var db = new Database.DatabaseConnection())
            {
                treeDatails = (db.DbClient.ClientControllerManager.TreeDetailsControllers.GetTreeDetails().Where(x => x.TreeId == itemNode.Id)).ToList();
                // The newest test by date supplies the label's date and grade, and it is null when
                // the tree has no tests.
                findedTest = (db.DbClient.ClientControllerManager.TestControllers.GetTests().Where(x => x.TreeId == itemNode.Id).OrderByDescending(x => x.TestDate)).FirstOrDefault();
            }

            var date = treeDatails.FirstOrDefault(x => x.Key == "Date");
            var serialNumber = treeDatails.FirstOrDefault(x => x.Key == "SerialNumber");
            var nextTest = treeDatails.FirstOrDefault(x => x.Key == "DateOfNextTest");

            // nextT stays empty when the detail is missing or its value is empty.
            var nextT = string.Empty;
            if (nextTest != null)
            {
                if (nextTest.Value?.Length != 0)
                {
                    // Convert.ToDateTime throws on text that is not a date, so a bad stored value
                    // stops the label build.
                    nextT = Convert.ToDateTime(nextTest.Value).ToString(Constants.DateFormat);
                }
            }

            // The property names must match the bindings in LabelView. The date and grade are
            // empty strings when no test exists.
            return new
            {
                MainHeader = itemNode.Name,
                ID = LangDictionary.Properties.Resource.ID + ": " + itemNode.ShortName,
                TableRowHeaderName_NS = LangDictionary.Properties.Resource.SN,
                TableRowHeaderValue_NS = serialNumber != null ? serialNumber.Value : string.Empty,
                TableRowHeaderName_Date = LangDictionary.Properties.Resource.Date,
                TableRowHeaderValue_Date = findedTest != null ? findedTest.TestDate.ToString(Constants.DateFormat) : string.Empty,
                TableRowHeaderName_TWD = LangDictionary.Properties.Resource.Next,
                TableRowHeaderValue_TWD = nextT,
                Grade = findedTest != null ? Dictionary.VerdictDictionary.GetValueName(Helpers.EnumTools.ParseEnum<EVALUATION>(findedTest.Evaluation)) : "",
                UnderLogoInformation1 = verticalMode ? MVVM.Registration.UserName : MVVM.Registration.UserName.Replace('\n', ' '),
                UnderLogoInformation2 = verticalMode ? MVVM.Registration.PhoneNumber + "\n" + MVVM.Registration.Mail : MVVM.Registration.PhoneNumber.Replace('\n', ' ') + " " + MVVM.Registration.Mail.Replace('\n', ' '),
                UnderLogoInformation3 = verticalMode ? MVVM.Registration.Address : MVVM.Registration.Address.Replace('\n', ' '),
                ImageLogo = logo
            };
        }

        /// <summary>
        /// Each read queries the local print server again, and lists both local queues and
        /// connected ones.
        /// </summary>
        public List<string> InstalledPrinters
        {
            get
            {
                return (from printer in new LocalPrintServer().GetPrintQueues(new[] { EnumeratedPrintQueueTypes.Local, EnumeratedPrintQueueTypes.Connections}).Cast<PrintQueue>()
                        select printer.Name).ToList();
            }
        }

        public bool Print(FixedDocument document, PrinterCoreSetting printerCoreSetting, PrintLabelAndBarcodeModel printLabelAndBarcodeModel)
        {
            // Printers whose name contains this model string skip the template and get each page
            // as a raw bitmap document.
            if (printLabelAndBarcodeModel.SelectedPrinter != null && printLabelAndBarcodeModel.SelectedPrinter.Name.Contains("CG208"))
            {
                SATOEngine.RawDocument rawDocument = new SATOEngine.RawDocument(printLabelAndBarcodeModel.SelectedPrinter.Name);
                int counter = 0;
                foreach (var fixedPage in document.Pages)
                {
                    // The bitmap size comes from ActualWidth and ActualHeight, which are non-zero
                    // only after the page has gone through layout.
                    RenderTargetBitmap rtb = new RenderTargetBitmap((int)fixedPage.Child.ActualWidth, (int)fixedPage.Child.ActualHeight, 96d, 96d, PixelFormats.Pbgra32);
                    rtb.Render(fixedPage.Child);

                    PngBitmapEncoder png = new PngBitmapEncoder();
                    png.Frames.Add(BitmapFrame.Create(rtb));

                    string tempPath = Path.GetTempPath();
                    if (!tempPath.EndsWith("\\"))
                        tempPath += "\\";
                    // Files are named by page index, so a later run overwrites the files from an
                    // earlier one.
                    tempPath += counter.ToString() + "raw_page.bmp";
                    var Stream = new FileStream(tempPath, FileMode.Create, FileAccess.Write);
                    png.Save(Stream);
                    Stream.Dispose();

                    // Each page is sent as its own raw document.
                    rawDocument.BeginDocument();
                    rawDocument.SendBitMap(tempPath, 0, 40);
                    rawDocument.EndDocument();

                    counter++;

                }
            }
            else
            {
                string TemplatePath = string.Empty;

                TemplatePath = printerCoreSetting.TemplatePath;

                for (int i = 0; i < document.Pages.Count; i++)
                {
                    DocumentPage dp = document.DocumentPaginator.GetPage(i);

                    BitmapImage b = new BitmapImage();

                    // The rectangle drawn takes its size from the bounds of what the page visual
                    // contains, while the bitmap takes the page size.
                    Rect r = VisualTreeHelper.GetDescendantBounds(dp.Visual);

                    RenderTargetBitmap rtb = new RenderTargetBitmap((int)dp.Size.Width, (int)dp.Size.Height, 96d, 96d, PixelFormats.Pbgra32);
                    DrawingVisual dv = new DrawingVisual();

                    using (DrawingContext ctx = dv.RenderOpen())
                    {
                        // The VisualBrush paints the page visual into a DrawingVisual that starts
                        // at the origin, and that DrawingVisual is what gets rendered.
                        VisualBrush vb = new VisualBrush(dp.Visual);
                        ctx.DrawRectangle(vb, null, new Rect(new System.Windows.Point(), r.Size));
                    }

                    rtb.Render(dv);

                    BitmapEncoder encoder = new PngBitmapEncoder();
                    encoder.Frames.Add(BitmapFrame.Create(rtb));

                    string TempName = Path.GetTempPath();
                    if (!TempName.EndsWith("\\"))
                        TempName += "\\";
                    // The file name carries the page index and a separate suffix, so it does not
                    // collide with the raw-path files.
                    TempName += i.ToString() + "2raw_page.png";

                    using (var stream = new MemoryStream())
                    {
                        encoder.Save(stream);
                        File.WriteAllBytes(TempName, stream.ToArray());
                    }

                    try
                    {
                        // For every page the template is opened again. The template object
                        // "Obraz2" is given the PNG path, and one label is printed before the
                        // template is closed.
                        bpac.DocumentClass label = new bpac.DocumentClass();
                        label.Open(TemplatePath);
                        bpac.IObject o = (bpac.IObject)label.GetObject("Obraz2");
                        object data = TempName;
                        object dataType = 4;
                        o.SetData(0, data, dataType);
                        label.StartPrint("", (bpac.PrintOptionConstants)LabelPrintOptions); // Start print job (print label)
                        label.PrintOut(1, (bpac.PrintOptionConstants)LabelPrintOptions); // number of labels to print
                        label.EndPrint(); // End print job
                        label.Close();
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Copies the whole remaining stream into a new file at path, replacing any file already
        /// there.
        /// </summary>
        private void SaveFileStream(string path, Stream stream)
        {
            var Stream = new FileStream(path, FileMode.Create, FileAccess.Write);
            stream.CopyTo(Stream);

            Stream.Dispose();
        }

        /// <summary>
        /// Copies input to output in 16 KB chunks until Read returns 0. It starts at input's
        /// current position and does not flush or close either stream.
        /// </summary>
        public static void CopyStream(Stream input, Stream output)
        {
            byte[] buffer = new byte[16 * 1024];
            int read;

            while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
            {
                output.Write(buffer, 0, read);
            }
        }
    }
}
