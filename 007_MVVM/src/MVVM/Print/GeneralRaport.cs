/*
 * Draws a five-column table report with System.Drawing printing and sends it to a print preview
 * window, a printer picked in a dialog, or a PDF file. Each of the three entry points builds a new
 * PrintDocument, hooks Pdoc_PrintPage to it, and afterwards resets correctNumber and
 * currentRaportNumber, which come from PrintMain. Pdoc_PrintPage works out the page geometry. It
 * draws the logo, the report name and the main array only at the start of the report, then hands
 * over to PrintInspection, which draws test rows until the page is full. The static
 * numberOfSkipTest holds the index of the next test between page events and goes back to 0 once
 * the last row and the approval block are drawn.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;
using DataTypes.Enums;
using Domain.Client;
using LangDictionary.Properties;
using MVVM;
using MVVM.CustomControls;
using MVVM.Interfaces;
using MVVM.ViewModels;
using MVVM.WindowService;

namespace MVVM.Print
{
    public class GeneralRaport : PrintMain, IPrintRaport
    {
        private static int numberOfSkipData;
        /// <summary>
        /// This is static, so every instance shares it and it lasts between PrintPage events. A
        /// value of 0 means the report is at its first page, so the header is drawn; any other
        /// value is the index where the row loop resumes.
        /// </summary>
        private static int numberOfSkipTest;

        /// <summary>
        /// Passed as the centering flag for the test date, next date and verdict cells. The ID and
        /// location cells always get false.
        /// </summary>
        private bool inCenter = true;
        /// <summary>
        /// Print and PrintToPDF set this to true, and ShowPrintPreView sets it to false. When it is
        /// false, the graphics origin is shifted by the printable area offset.
        /// </summary>
        private bool printAction = true;

        /// <summary>
        /// Before any drawing, this is copied into printSettingExtensionReference, the field the
        /// PrintMain helpers read.
        /// </summary>
        public PrintSettingExtension printSettingExtension { get; set; }

        private void Pdoc_PrintPage(object sender, PrintPageEventArgs e)
        {
            RectangleF pageBounds = e.MarginBounds,
                printableArea = e.PageSettings.PrintableArea;
            if (!printAction)
            {
                e.Graphics.TranslateTransform(printableArea.X, printableArea.Y);
            }
            // The usable size is the margin bounds when OriginAtMargins is set, and otherwise the
            // printable area. For landscape pages the printable area's sides are swapped, so a
            // printable area of 800x1100 gives pWidth 1100 and pHeight 800.
            int pWidth = (int)Math.Floor(pdoc.OriginAtMargins ? pageBounds.Width : (e.PageSettings.Landscape ? printableArea.Height : printableArea.Width)),
                pHeight = (int)Math.Floor(pdoc.OriginAtMargins ? pageBounds.Height : (e.PageSettings.Landscape ? printableArea.Width : printableArea.Height)),
                left = e.PageSettings.Margins.Left,
                right = e.PageSettings.Margins.Right,
                height = e.PageSettings.Margins.Top,
                bottom = e.PageSettings.Margins.Bottom,
                width = pWidth - right;
            margineRight = right;
            // The height of one line in FontSize is the spacing unit for gaps between blocks and
            // is handed to the row and approval helpers.
            float ss = e.Graphics.MeasureString("\n", FontSize).Height;

            // This is the lowest y that content may reach; it is passed to PrintInspection as its
            // pageHeight.
            int endCol = pHeight - bottom;

            float startRow = height;

            GC.Collect();
            GC.WaitForPendingFinalizers();

            #region Startr

            var graphics = e.Graphics;

            printSettingExtensionReference = printSettingExtension;

            // The logo, title and main array belong only to the start of the report, before any
            // test row has been consumed.
            if (numberOfSkipTest == 0)
            {
                #region Load Logo

                System.Drawing.Image image = PrintLogo();

                if (image != null)
                {
                    // DrawAtMiddlePage gives the rectangle that centres the image between the
                    // margins at the current row.
                    var margine = DrawAtMiddlePage(left, right, pWidth, image.Width, startRow);
                    graphics.DrawImage(image, margine);
                    // Moves the current row below the logo and leaves two blank lines.
                    startRow += image.Size.Height + ss * 2;
                }

                #endregion Load Logo
                PrintRaportName(ref graphics, SETTING_TYPES.GeneralRaportName, ref startRow, left, SETTING_TYPES.GeneralRaportName, width);
                startRow += 7;

                PrintMainArray(ref graphics, ref startRow, width, left, right, ss);

                startRow += ss;
            }

            // A true result means rows remain, so HasMorePages asks for another PrintPage event,
            // which resumes at numberOfSkipTest.
            if (PrintInspection(ref graphics, ref startRow, width, left, ss, endCol))
                e.HasMorePages = true;

            // The demo marking is drawn on every page and uses the full page bounds, not the
            // margins.
            PrintDemo(ref graphics, e.PageBounds);

            #endregion Startr
        }

        /// <summary>
        /// This relies on dlg, which only ShowPrintPreView creates.
        /// </summary>
        public void PreviewNextPage(object sender, EventArgs e)
        {
            dlg.PrintPreviewControl.StartPage++;
        }

        /// <summary>
        /// If ChoosePDFFile returns a null path, the method returns before anything is printed and
        /// before the report number is saved.
        /// </summary>
        public void PrintToPDF()
        {
            printSettingExtensionReference = printSettingExtension;
            string path = ChoosePDFFile(out string printer);
            if (path == null)
                return;
            printAction = true;
            pdoc = new PrintDocument();
            pdoc.PrintPage += Pdoc_PrintPage;
            PrintToPDFFile(pdoc, printer, path);
            SaveRaportNumber(SETTING_TYPES.NumberGeneralRaport);
            correctNumber = 0;
            currentRaportNumber = 1;
        }

        /// <summary>
        /// The report prints only when the dialog returns OK. The counters are reset in both cases.
        /// </summary>
        public bool Print()
        {
            pdoc = new PrintDocument();
            System.Drawing.Printing.PrinterSettings ps = new PrinterSettings();

            PrintDialog printDialoge = new PrintDialog
            {
                Document = pdoc
            };
            if (printDialoge.ShowDialog() == DialogResult.OK)
            {
                printAction = true;
                ps = printDialoge.PrinterSettings;
                PaperSource paperSource = new PaperSource
                {
                    RawKind = (int)PaperSourceKind.Manual
                };
                pdoc.PrinterSettings = ps;
                pdoc.PrintPage += new PrintPageEventHandler(Pdoc_PrintPage);
                if (PageSettings != null)
                {
                    pdoc.DefaultPageSettings = PageSettings;
                }
                pdoc.DefaultPageSettings = PageSettings;

                // The paper source comes from the default page settings of the printer chosen in
                // the dialog.
                pdoc.DefaultPageSettings.PaperSource = ps.DefaultPageSettings.PaperSource;
                pdoc.Print();
                SaveRaportNumber(SETTING_TYPES.NumberGeneralRaport);
            }
            correctNumber = 0;
            currentRaportNumber = 1;
            return false;
        }

        /// <summary>
        /// Draws five equal cells from left to right, moving x by sizeOfColumn after each.
        /// DrawColumnInRow receives heightFirstEnter by ref for every cell, and afterwards height
        /// takes the value left there, so the next row starts below it.
        /// </summary>
        private bool
                DrawRow(ref Graphics graphics, ref float height, int margineLeft, float enter, GeneralRaportExtension generalReport, int sizeOfColumn)
        {

            float heightFirstEnter;
            float beginHeight = height;

            // Every cell starts at the row's top edge.
            heightFirstEnter = height = beginHeight;
         
            DrawColumnInRow(ref graphics, generalReport.Id, height, enter, sizeOfColumn, ref heightFirstEnter, margineLeft, false);
            margineLeft += sizeOfColumn;

            DrawColumnInRow(ref graphics, generalReport.Localization, height, enter, sizeOfColumn, ref heightFirstEnter, margineLeft, false);
            margineLeft += sizeOfColumn;

            DrawColumnInRow(ref graphics, generalReport.TestDate, height, enter, sizeOfColumn, ref heightFirstEnter, margineLeft, inCenter);
            margineLeft += sizeOfColumn;

            DrawColumnInRow(ref graphics, generalReport.NextTestDate, height, enter, sizeOfColumn, ref heightFirstEnter, margineLeft, inCenter);
            margineLeft += sizeOfColumn;

            DrawColumnInRow(ref graphics, generalReport.Evaluation, height, enter, sizeOfColumn, ref heightFirstEnter, margineLeft, inCenter);

            height = heightFirstEnter;

            return false;
        }

        // The body of the general report: one row per test of the selected elements (ID, location, test date, next test date,
        // verdict), under a header row, continued on the next page when the page is full.
        protected override bool PrintInspection(ref Graphics graphics, ref float height, int pageWidth, int margineLeft, float enter, float pageHeight)
        {
            // The width between the left margin and pageWidth is split into five columns. For
            // example, pageWidth 750 with margin 50 gives columns of 120.
            int sizeOfColumn = (pageWidth - margineLeft) / 5;
            // The table's top edge is kept so the vertical lines can span the header and all rows
            // drawn on this page.
            float top = height;
            graphics.DrawLine(pen, new PointF(margineLeft, height), new PointF(pageWidth, height));
            DrawRow(ref graphics, ref height, margineLeft, enter, new GeneralRaportExtension
            {
                Id = Resource.ID,
                Localization = Resource.Localization,
                TestDate = Resource.TestDate,
                NextTestDate = Resource.TestNextDate,
                Evaluation = Resource.Verdict
            }, sizeOfColumn);
            graphics.DrawLine(pen, new PointF(margineLeft, height), new PointF(pageWidth, height));
            bool morePages = false;
            using (var db = new Database.DatabaseConnection())
            {
                var dbController = db.DbClient.ClientControllerManager;
                // Tests are ordered by tree and then by date. Pages resume from an index, so this
                // ordering must be the same on every call.
                Test[] tests = GetTreeElementTest(GetTreeDevice(), db).OrderBy(x => x.TreeId).ThenBy(x => x.TestDate).ToArray();
                // When a page fills, morePages is set inside the body, but the increment still
                // runs. If the last row drawn had index k, the next page starts at k+1.
                for (; numberOfSkipTest < tests.Length && !morePages; numberOfSkipTest++)
                {
                    Test test = tests[numberOfSkipTest];
                    Tree device = dbController.TreeControllers.GetTreeById(test.TreeId);
                    // The next test date is the "DateOfNextTest" detail of the device; it is null
                    // when the detail is missing.
                    string nextTestDate = dbController.TreeDetailsControllers.GetTreeDetails()
                        .Where(x => x.TreeId == device.Id && x.Key == "DateOfNextTest").Select(x => x.Value).FirstOrDefault();
                    DrawRow(ref graphics, ref height, margineLeft, enter, new GeneralRaportExtension
                    {
                        Id = device.ShortName,
                        Localization = GetLocationOfDevice(device.Id, ref dbController),
                        TestDate = test.TestDate.ToString(DataTypes.Constants.DateFormat),
                        NextTestDate = DateTime.TryParse(nextTestDate, out DateTime next) ? next.ToString(DataTypes.Constants.DateFormat) : nextTestDate,
                        Evaluation = Dictionary.VerdictDictionary.GetValueName((EVALUATION)test.Evaluation)
                    }, sizeOfColumn);
                    graphics.DrawLine(pen, new PointF(margineLeft, height), new PointF(pageWidth, height));
                    // A new page is requested only if the page end is reached and another test
                    // remains, so a page that ends exactly on the last test adds no empty page.
                    morePages = CheckIfEndOfPage(height, pageHeight) && numberOfSkipTest < tests.Length - 1;
                }
            }
            // Vertical lines go at the left edge of each of the five columns, with one more at
            // pageWidth to close the table.
            for (int column = 0; column < 5; column++)
                DrawVerticalLine(ref graphics, top, margineLeft + column * sizeOfColumn, height);
            DrawVerticalLine(ref graphics, top, pageWidth, height);
            // Returning here keeps numberOfSkipTest and skips the approval block until the last
            // page.
            if (morePages)
                return true;
            // Resetting the index lets the next print job start again with the header.
            numberOfSkipTest = 0;
            height += enter;
            PrintApproved(ref graphics, ref height, pageWidth, margineLeft, enter, pageHeight);
            return false;
        }

        private PrintDocument pdoc;
        private int margineRight;
        private PrintPreviewDialog dlg;

        /// <summary>
        /// Opens the preview only when at least one printer is found. Otherwise it shows a warning
        /// and returns true; it returns false after the preview closes.
        /// </summary>
        public bool ShowPrintPreView()
        {
            if (GetAllAvailablePrinters().FirstOrDefault() != null)
            {
                printAction = false;
                pdoc = new PrintDocument();
                pdoc.PrintPage += new PrintPageEventHandler(Pdoc_PrintPage);
                if (PageSettings != null)
                {
                    pdoc.DefaultPageSettings = PageSettings;
                }

                dlg = new PrintPreviewDialog();

                pdoc.PrintController = new StandardPrintController();
                dlg.Document = pdoc;

                var screenSize = Screen.PrimaryScreen.WorkingArea.Size;
                // The window is half the screen wide, and its top and bottom extend past the
                // working area.
                dlg.DesktopBounds = new Rectangle(0, -150, screenSize.Width / 2, screenSize.Height + 200);

                ((ToolStripButton)((ToolStrip)dlg.Controls[1]).Items[0]).Visible = false;
                dlg.Dock = DockStyle.Right;
                dlg.ShowInTaskbar = false;
                dlg.ShowIcon = false;

                dlg.ShowIcon = false;
                // This places the window on the right half of the primary screen.
                dlg.SetDesktopLocation(screenSize.Width / 2, 0);
                dlg.TopLevel = true;

                // The call is modal, so the counters are reset only after the preview window
                // closes.
                dlg.ShowDialog();
                correctNumber = 0;
                currentRaportNumber = 1;
                return false;
            }
            else
            {
                MessagePopupWindow windowMessagePopup;
                windowMessagePopup = new MessagePopupWindow(Resource.Warning, Resource.MicrosoftPrintToPDFWasNotDetected, MESSAGE_POPUP_TYPES.Ok);
                windowMessagePopup.ShowDialog();
                return true;
            }
        }

        public void test(object sender, EventArgs e)
        {
        }

        public GeneralRaport()
        {
        }
    }
}
