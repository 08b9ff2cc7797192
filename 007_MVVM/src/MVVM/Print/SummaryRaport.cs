/*
 * Prints a summary report of device tests to a printer, a PDF file or an on-screen preview,
 * building each page in a PrintPage handler that draws onto the page's Graphics. On the first page
 * it draws the logo, the report name and the main array, then PrintInspection adds three fixed
 * two-column tables (tested devices, performed tests, tests by class) and two paged tables
 * (auto-procedures and manual tests). The paged tables resume on the next page through static row
 * counters and instance skip flags, and each page that fills up sets HasMorePages. EndPrint clears
 * that state so the next print job starts again from the header.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Threading;
using DataTypes.Enums;
using Database;
using Domain.Client;
using LangDictionary.Properties;
using Newtonsoft.Json.Linq;
using static MVVM.Dictionary.ValueDictionary;

namespace MVVM.Print
{
    public class SummaryRaport : PrintMain, Interfaces.IPrintRaport
    {
        /// <summary>
        /// Copied into the inherited printSettingExtensionReference by PrintToPDF and again at the
        /// start of every page.
        /// </summary>
        public CustomControls.PrintSettingExtension printSettingExtension { get; set; }
        /// <summary>
        /// Each Print, PrintToPDF or ShowPrintPreView call replaces this with a fresh document and
        /// subscribes the page and end handlers. Pdoc_PrintPage reads its OriginAtMargins.
        /// </summary>
        private PrintDocument pdoc;
        /// <summary>
        /// Number of auto-procedure rows already drawn on earlier pages. DrawAutoProcedure skips
        /// that many rows when it resumes. It is static, so every instance of this class shares it.
        /// </summary>
        private static int numberOfSkipAutoProcedure = 0;
        /// <summary>
        /// Number of manual-test rows already drawn on earlier pages. It plays the same role for
        /// DrawManualTest and is also shared by every instance.
        /// </summary>
        private static int numberOfManual = 0;
        /// <summary>
        /// Running totals for whichever paged table is being drawn. They build up across pages so
        /// the totals row covers all rows, and they go back to zero once that row is drawn. Both
        /// tables use these same two fields.
        /// </summary>
        private static int sumAll = 0;
        private static int sumPositive = 0;
        /// <summary>
        /// Set when a section has been printed in full, so later PrintPage calls go straight past
        /// it. PrintInspection clears all three once the report ends.
        /// </summary>
        private bool skipAutoProecedure = false;
        private bool skipManual = false;
        private bool skipHead = false;
        /// <summary>
        /// Holds the right margin of the current page. The section methods use it as pageWidth
        /// minus this value for the width of their title bands.
        /// </summary>
        private int margineRight = 0;
        /// <summary>
        /// True for real printing and PDF output and false for preview. PrintPage shifts its origin
        /// by the printable area only when this is false.
        /// </summary>
        private bool printAction = false;
        /// <summary>
        /// Loaded on the first page of a job and reused for later pages. EndPrint disposes it.
        /// </summary>
        private Image logo = null;
        /// <summary>
        /// Kept so PreviewNextPage can move the open preview forward.
        /// </summary>
        private PrintPreviewDialog previewDialog;

        /// <summary>
        /// Lets the base class pick a PDF target path and a printer name, then prints the document
        /// to that file. If the choice comes back null, the method returns before any state
        /// changes.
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
            pdoc.EndPrint += Pdoc_EndPrint;
            PrintToPDFFile(pdoc, printer, path);
            // The report number is saved only after the file output has run. After that the
            // inherited numbering fields are reset for the next report.
            SaveRaportNumber(SETTING_TYPES.NumberSummaryRaport);
            correctNumber = 0;
            currentRaportNumber = 1;
        }

        /// <summary>
        /// Has the event-handler signature, so it can be wired to a button. It moves the preview
        /// one page forward and does nothing when no preview dialog has been created.
        /// </summary>
        public void PreviewNextPage(object sender, EventArgs e)
        {
            if (previewDialog != null)
                previewDialog.PrintPreviewControl.StartPage++;
        }

        /// <summary>
        /// Shows the system print dialog and prints only if the user confirms. Either way it resets
        /// the inherited numbering fields and returns false.
        /// </summary>
        public bool Print()
        {
            pdoc = new PrintDocument();

            var printerSettings = new PrinterSettings();
            var dlg = new PrintDialog();
            dlg.Document = pdoc;

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                printAction = true;

                var paperSource = new PaperSource();
                paperSource.RawKind = (int)PaperSourceKind.Manual;

                printerSettings = dlg.PrinterSettings;
                pdoc.PrinterSettings = printerSettings;
                pdoc.PrintPage += Pdoc_PrintPage;
                pdoc.EndPrint += Pdoc_EndPrint;
                if (PageSettings != null)
                {
                    pdoc.DefaultPageSettings = PageSettings;
                }

                pdoc.DefaultPageSettings = PageSettings;
                // The paper source comes from the settings chosen in the dialog rather than from
                // the stored page settings.
                pdoc.DefaultPageSettings.PaperSource = printerSettings.DefaultPageSettings.PaperSource;

                pdoc.Print();
                // The report number is saved only on the confirmed path, after Print has returned.
                SaveRaportNumber(SETTING_TYPES.NumberSummaryRaport);
            }
            correctNumber = 0;
            currentRaportNumber = 1;
            return false;
        }
        /// <summary>
        /// Runs when a job finishes, including the pass that renders a preview. It releases the
        /// logo and zeroes the static counters and totals, then clears the skip flags, so a later
        /// job starts with the header and the first table rows. It also forces a garbage collection
        /// and waits for pending finalizers.
        /// </summary>
        private void Pdoc_EndPrint(object sender, PrintEventArgs e)
        {
            logo?.Dispose();
            logo = null;
            numberOfSkipAutoProcedure = 0;
            numberOfManual = 0;
            sumAll = 0;
            sumPositive = 0;
            skipAutoProecedure = false;
            skipManual = false;
            skipHead = false;
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }

        /// <summary>
        /// Returns true only when no printer is found, after showing a warning that names the PDF
        /// printer. Otherwise it opens a modal preview and returns false once the user closes it.
        /// </summary>
        public bool ShowPrintPreView()
        {
            // Only the first printer in the list is checked for presence; the document itself does
            // not use it.
            var printer = GetAllAvailablePrinters().FirstOrDefault();
            if (printer != null)
            {

                printAction = false;
                pdoc = new PrintDocument();
                pdoc.PrintPage += Pdoc_PrintPage;
                pdoc.EndPrint += Pdoc_EndPrint;
                if (PageSettings != null)
                {
                    pdoc.DefaultPageSettings = PageSettings;
                }

                var dlg = previewDialog = new PrintPreviewDialog();
                // A StandardPrintController renders the preview pages without the
                // printing-progress status dialog.
                pdoc.PrintController = new StandardPrintController();
                dlg.Document = pdoc;
                var screenSize = Screen.PrimaryScreen.WorkingArea.Size;

                // The dialog first gets half the screen width and is then placed at the horizontal
                // middle, so it fills the right half of the working area.
                dlg.DesktopBounds = new Rectangle(0, -150, screenSize.Width / 2, screenSize.Height + 200);
                ((ToolStripButton)((ToolStrip)dlg.Controls[1]).Items[0]).Visible = false;
                dlg.Dock = DockStyle.Right;
                dlg.ShowInTaskbar = false;
                dlg.ShowIcon = false;
                dlg.ShowIcon = false;
                dlg.SetDesktopLocation(screenSize.Width / 2, 0);

                dlg.TopLevel = true;
                dlg.ShowDialog();

                // Runs only after the modal preview has been closed.
                correctNumber = 0;
                currentRaportNumber = 1;
                return false;
            }
            else
            {
                var msg = new WindowService.MessagePopupWindow(Resource.Warning, Resource.MicrosoftPrintToPDFWasNotDetected, MESSAGE_POPUP_TYPES.Ok);
                msg.ShowDialog();
                return true;
            }
        }
        /// <summary>
        /// Draws one page and asks for another while PrintInspection reports that it ran out of
        /// room. Page state lives in the static counters and skip flags, so the pages must be drawn
        /// in order within one job.
        /// </summary>
        private void Pdoc_PrintPage(object sender, PrintPageEventArgs e)
        {
            if (logo == null)
            {
                logo = PrintLogo();
            }

            var marginBounds = (RectangleF)e.MarginBounds;
            var printableArea = e.PageSettings.PrintableArea;

            // Only preview output is shifted by the printable-area offset.
            if (!printAction)
            {
                e.Graphics.TranslateTransform(printableArea.X, printableArea.Y);
            }

            // With OriginAtMargins the margin bounds are used. Otherwise the printable area is
            // used, with its height and width swapped for landscape pages.
            var width = (int)Math.Floor(pdoc.OriginAtMargins ? marginBounds.Width : (e.PageSettings.Landscape) ? printableArea.Height : printableArea.Width);
            var height = (int)Math.Floor(pdoc.OriginAtMargins ? marginBounds.Height : (e.PageSettings.Landscape) ? printableArea.Width : printableArea.Height);

            var margineLeft = e.PageSettings.Margins.Left;
            var margineRight = e.PageSettings.Margins.Right;
            var margineTop = e.PageSettings.Margins.Top;
            var margineBottom = e.PageSettings.Margins.Bottom;

            // pageHeight receives the computed width and pageWidth the computed height. pageHeight
            // is what sets the right drawing edge and centres the logo. The bottom limit passed to
            // PrintInspection is height minus the bottom margin.
            int pageHeight = width;
            int pageWidth = height;
            this.margineRight = margineRight;

            // The height of one text line in FontSize, used everywhere as the unit of vertical
            // spacing.
            float enter = e.Graphics.MeasureString("\n", FontSize).Height;

            float height_ = margineTop;

            // Right edge of the drawing area: the computed width less the right margin. For
            // example, a width of 827 with a right margin of 50 gives 777.
            int pageWidth_ = pageHeight - margineRight;
            var G = e.Graphics;
            this.printSettingExtensionReference = this.printSettingExtension;
            // Both counters are zero only on the first page of a job. They are also zero after the
            // auto table has finished, as long as the manual table has not yet broken across a
            // page. The logo, report name and main array are drawn only in that state.
            if (numberOfSkipAutoProcedure == 0 && numberOfManual == 0)
            {
                if (logo != null)
                {
                    G.DrawImage(logo, DrawAtMiddlePage(margineLeft, margineRight, pageHeight, logo.Width, height_));
                    // The logo takes its own height plus two blank lines before the report name.
                    height_ += logo.Size.Height + enter * 2;
                }

                PrintRaportName(ref G, SETTING_TYPES.SummaryRaportName, ref height_, margineLeft, SETTING_TYPES.SummaryRaportName, pageWidth_);
                height_ += 7;
                PrintMainArray(ref G, ref height_, pageWidth_, margineLeft, margineRight, enter);
                height_ += enter;
            }
            // Draws the remaining sections from the current height down to the bottom margin. A
            // true result means content was cut off and another page is needed.
            var cos = PrintInspection(ref G, ref height_, pageWidth_, margineLeft, enter, height - margineBottom);
            if (cos == true)
            {
                e.HasMorePages = true;
            }
            // Called on every page after the content.
            PrintDemo(ref G, e.PageBounds);
        }

        /// <summary>
        /// Reloads the device tree and its tests on every page. It draws the three fixed tables
        /// once, guarded by skipHead, then the auto-procedure table, then the manual table. The
        /// first paged table to fill the page makes the method return true, and the next call
        /// resumes from that table. When both paged tables finish, it prints the approval block,
        /// clears the skip flags and returns false.
        /// </summary>
        protected override bool PrintInspection(ref Graphics graphics, ref float height, int pageWidth, int margineLeft, float enter, float pageHeight)
        {
            var Tree = GetTreeDevice();
            Test[] testes = null;
            using (DatabaseConnection Db = new DatabaseConnection())
            {
                testes = GetTreeElementTest(Tree, Db);
            }

            // The fixed tables have no page-break check of their own. Their return values are
            // ignored, and they are never drawn again once skipHead is set.
            if (!skipHead)
            {
                if (DrawTestedDevice(ref graphics, ref height, pageWidth, margineLeft, enter, pageHeight, Tree, testes)) { }
                height += enter;

                if (DrawPerformedTest(ref graphics, ref height, pageWidth, margineLeft, enter, pageHeight, Tree, testes)) { }

                height += enter;

                if (DrawTestyByClass(ref graphics, ref height, pageWidth, margineLeft, enter, pageHeight, Tree, testes)) { }

                height += enter;
                skipHead = true;
            }

            if (!skipAutoProecedure)
            {
                if (DrawAutoProcedure(ref graphics, ref height, pageWidth, margineLeft, enter, pageHeight, Tree, testes))
                {
                    return true;
                }
            }

            // This blank line is added on every call, even when a page starts with the manual
            // table.
            height += enter;
            if (!skipManual)
            {
                var cos = DrawManualTest(ref graphics, ref height, pageWidth, margineLeft, enter, pageHeight, Tree, testes);
                if (cos == true)
                {
                    return true;
                }
            }
            height += enter;

            PrintApproved(ref graphics, ref height, pageWidth, margineLeft, enter, pageHeight);
            // Clearing the flags here lets the same document print again from the top.
            skipAutoProecedure = false;
            skipManual = false;
            skipHead = false;
            return false;

        }
        /// <summary>
        /// Draws a two-column table with a shaded title and rows for positive, negative and their
        /// sum. The counts are devices, taken from GetTestetdDevice. It always returns false.
        /// </summary>
        private bool DrawTestedDevice(ref Graphics graphics, ref float height, int pageWidth, int margineLeft, float enter, float pageHeight, Tree[] tree, Test[] testes)
        {
            // posR marks the top of the title and nagR the top of the first data row. The outer
            // vertical lines start at posR, and the middle line starts at nagR so it does not cut
            // through the title.
            var posR = height;
            var nagR = height;

            var height_ = height;
            // Integer division. For example, a right edge of 777 with a left margin of 50 gives
            // cells of 363 pixels.
            var cellWidth = (pageWidth - margineLeft) / 2;

            var offsetX = margineLeft;
            var PN = new CustomControls.SummaryRaportPositiveNegativ();

            var sumPositive = 0;
            var sumNagtive = 0;

            // Replaces the object created above with the computed counts. On error that object
            // comes back with both counts at zero.
            PN = GetTestetdDevice(testes);

            sumPositive += PN.Positive;
            sumNagtive += PN.Negative;

            graphics.DrawLine(pen, new PointF(margineLeft, height), new PointF(pageWidth, height));
            DrawMainStringInRectangle(ref graphics, Resource.TestedDevices, margineLeft, ref height, (pageWidth - margineRight), enter, false, FillColor);
            graphics.DrawLine(pen, new PointF(margineLeft, height), new PointF(pageWidth, height));


            nagR = height;
            // DrawColumnInRow advances height_ to the bottom of the row. Copying it back into
            // height starts the next row there.
            DrawColumnInRow(ref graphics, Resource.Positive, height, enter, cellWidth, ref height_, offsetX);
            offsetX += cellWidth;
            DrawColumnInRow(ref graphics, sumPositive.ToString(), height, enter, cellWidth, ref height_, offsetX, true);
            height = height_;
            graphics.DrawLine(pen, new PointF(margineLeft, height), new PointF(pageWidth, height));

            offsetX = margineLeft;
            DrawColumnInRow(ref graphics, Resource.Negative, height, enter, cellWidth, ref height_, offsetX);
            offsetX += cellWidth;
            DrawColumnInRow(ref graphics, sumNagtive.ToString(), height, enter, cellWidth, ref height_, offsetX, true);
            height = height_;
            graphics.DrawLine(pen, new PointF(margineLeft, height), new PointF(pageWidth, height));

            height = height_;
            graphics.DrawLine(pen, new PointF(margineLeft, height), new PointF(pageWidth, height));

            offsetX = margineLeft;
            var tempHeight = height;
            // An empty string is drawn with FillColor and height is then restored. The sum row
            // that follows is therefore drawn over that shaded band, in the same place.
            DrawMainStringInRectangle(ref graphics, "\n", margineLeft, ref height, (pageWidth - margineRight), enter, false, FillColor);
            height = tempHeight;

            DrawColumnInRow(ref graphics, Resource.SumTestedDevices, height, enter, cellWidth, ref height_, offsetX);
            offsetX += cellWidth;
            DrawColumnInRow(ref graphics, (sumNagtive + sumPositive).ToString(), height, enter, cellWidth, ref height_, offsetX, true);
            height = height_;
            graphics.DrawLine(pen, new PointF(margineLeft, height), new PointF(pageWidth, height));


            height = height_;
            graphics.DrawLine(pen, new PointF(margineLeft, height), new PointF(pageWidth, height));


            offsetX = margineLeft;
            // The right border is drawn at pageWidth rather than at offsetX, so it meets the
            // horizontal lines exactly.
            DrawVerticalLine(ref graphics, posR, offsetX, height);
            offsetX += cellWidth;
            DrawVerticalLine(ref graphics, nagR, offsetX, height);
            offsetX += cellWidth;
            DrawVerticalLine(ref graphics, posR, pageWidth, height);

            return false;
        }
        /// <summary>
        /// Same layout as DrawTestedDevice, but it counts single tests instead of devices. The
        /// positive and negative totals are the numbers of tests with evaluation 1 and -1.
        /// </summary>
        private bool DrawPerformedTest(ref Graphics graphics, ref float height, int pageWidth, int margineLeft, float enter, float pageHeight, Tree[] tree, Test[] testes)
        {
            var posR = height;
            var nagR = height;

            var height_ = height;
            var cellWidth = (pageWidth - margineLeft) / 2;

            var offsetX = margineLeft;
            var testedTests = 0;
            var testedTestsNeg = 0;

            // The groups are summed here, so every test with evaluation 1 or -1 counts once
            // whatever its tree.
            var tests = GetTestetdMeasurment(testes);

            testedTests += tests.Sum(x => x.Positive);
            testedTestsNeg += tests.Sum(x => x.Negative);
            graphics.DrawLine(pen, new PointF(margineLeft, height), new PointF(pageWidth, height));
            DrawMainStringInRectangle(ref graphics, Resource.ConductedTest, margineLeft, ref height, (pageWidth - margineRight), enter, false, FillColor);
            graphics.DrawLine(pen, new PointF(margineLeft, height), new PointF(pageWidth, height));


            nagR = height;
            DrawColumnInRow(ref graphics, Resource.Positive, height, enter, cellWidth, ref height_, offsetX);
            offsetX += cellWidth;
            DrawColumnInRow(ref graphics, testedTests.ToString(), height, enter, cellWidth, ref height_, offsetX, true);
            height = height_;
            graphics.DrawLine(pen, new PointF(margineLeft, height), new PointF(pageWidth, height));

            offsetX = margineLeft;
            DrawColumnInRow(ref graphics, Resource.Negative, height, enter, cellWidth, ref height_, offsetX);
            offsetX += cellWidth;
            DrawColumnInRow(ref graphics, testedTestsNeg.ToString(), height, enter, cellWidth, ref height_, offsetX, true);
            height = height_;
            graphics.DrawLine(pen, new PointF(margineLeft, height), new PointF(pageWidth, height));

            height = height_;
            graphics.DrawLine(pen, new PointF(margineLeft, height), new PointF(pageWidth, height));

            offsetX = margineLeft;
            var tempHeight = height;

            DrawMainStringInRectangle(ref graphics, "\n", margineLeft, ref height, (pageWidth - margineRight), enter, false, FillColor);
            height = tempHeight;

            DrawColumnInRow(ref graphics, Resource.SumOfTest, height, enter, cellWidth, ref height_, offsetX);
            offsetX += cellWidth;
            DrawColumnInRow(ref graphics, (testedTestsNeg + testedTests).ToString(), height, enter, cellWidth, ref height_, offsetX, true);
            height = height_;
            graphics.DrawLine(pen, new PointF(margineLeft, height), new PointF(pageWidth, height));

            height = height_;
            graphics.DrawLine(pen, new PointF(margineLeft, height), new PointF(pageWidth, height));


            offsetX = margineLeft;
            DrawVerticalLine(ref graphics, posR, offsetX, height);
            offsetX += cellWidth;
            DrawVerticalLine(ref graphics, nagR, offsetX, height);
            offsetX += cellWidth;
            DrawVerticalLine(ref graphics, posR, pageWidth, height);

            return false;
        }
        /// <summary>
        /// Two-column table of test counts for device classes I, II and III and without class,
        /// taken from GetClass. It always returns false.
        /// </summary>
        private bool DrawTestyByClass(ref Graphics graphics, ref float height, int pageWidth, int margineLeft, float enter, float pageHeight, Tree[] tree, Test[] testes)
        {
            var posR = height;
            var nagR = height;

            var height_ = height;
            var cellWidth = (pageWidth - margineLeft) / 2;

            var offsetX = margineLeft;

            var summaryClas = GetClass(tree, testes);

            graphics.DrawLine(pen, new PointF(margineLeft, height), new PointF(pageWidth, height));
            DrawMainStringInRectangle(ref graphics, Resource.MeasurementsList, margineLeft, ref height, (pageWidth - margineRight), enter, false, FillColor);
            graphics.DrawLine(pen, new PointF(margineLeft, height), new PointF(pageWidth, height));


            nagR = height;
            // The class labels are the resource word followed by a Roman numeral.
            DrawColumnInRow(ref graphics, Resource.Class + " I", height, enter, cellWidth, ref height_, offsetX);
            offsetX += cellWidth;
            DrawColumnInRow(ref graphics, summaryClas.ClassOne.ToString(), height, enter, cellWidth, ref height_, offsetX, true);
            height = height_;
            graphics.DrawLine(pen, new PointF(margineLeft, height), new PointF(pageWidth, height));

            offsetX = margineLeft;
            DrawColumnInRow(ref graphics, Resource.Class + " II", height, enter, cellWidth, ref height_, offsetX);
            offsetX += cellWidth;
            DrawColumnInRow(ref graphics, summaryClas.ClassTwo.ToString(), height, enter, cellWidth, ref height_, offsetX, true);
            height = height_;
            graphics.DrawLine(pen, new PointF(margineLeft, height), new PointF(pageWidth, height));

            height = height_;
            graphics.DrawLine(pen, new PointF(margineLeft, height), new PointF(pageWidth, height));

            offsetX = margineLeft;
            DrawColumnInRow(ref graphics, Resource.Class + " III", height, enter, cellWidth, ref height_, offsetX);
            offsetX += cellWidth;
            DrawColumnInRow(ref graphics, summaryClas.ClassTree.ToString(), height, enter, cellWidth, ref height_, offsetX, true);
            height = height_;
            graphics.DrawLine(pen, new PointF(margineLeft, height), new PointF(pageWidth, height));

            height = height_;
            graphics.DrawLine(pen, new PointF(margineLeft, height), new PointF(pageWidth, height));

            offsetX = margineLeft;
            DrawColumnInRow(ref graphics, Resource.WithoutClass, height, enter, cellWidth, ref height_, offsetX);
            offsetX += cellWidth;
            DrawColumnInRow(ref graphics, summaryClas.ClassZero.ToString(), height, enter, cellWidth, ref height_, offsetX, true);
            height = height_;
            graphics.DrawLine(pen, new PointF(margineLeft, height), new PointF(pageWidth, height));

            height = height_;
            graphics.DrawLine(pen, new PointF(margineLeft, height), new PointF(pageWidth, height));


            offsetX = margineLeft;
            DrawVerticalLine(ref graphics, posR, offsetX, height);
            offsetX += cellWidth;
            DrawVerticalLine(ref graphics, nagR, offsetX, height);
            offsetX += cellWidth;
            DrawVerticalLine(ref graphics, posR, pageWidth, height);

            return false;
        }

        /// <summary>
        /// Queues a background-priority callback that ends a nested dispatcher frame, then runs
        /// that frame. It returns once the dispatcher reaches background priority, so queued
        /// operations of higher priority run first.
        /// </summary>
        public static void DoEvents()
        {
            var frame = new DispatcherFrame();
            Dispatcher.CurrentDispatcher.BeginInvoke(
                DispatcherPriority.Background,
                new DispatcherOperationCallback(
                    delegate (object f)
                    {
                        ((DispatcherFrame)f).Continue = false;
                        return null;
                    }
                ),
                frame
            );
            Dispatcher.PushFrame(frame);
        }

        /// <summary>
        /// Lists tests grouped by the non-empty AutoTestMethod detail of their tree, one row per
        /// method with total, positive and negative counts. Rows already drawn on earlier pages are
        /// skipped. When a row reaches the page bottom, the method closes the table borders and
        /// returns true. Once every row is drawn it adds a shaded totals row, marks the section
        /// done and clears the counters and totals.
        /// </summary>
        private bool DrawAutoProcedure(ref Graphics graphics, ref float height, int pageWidth, int margineLeft, float enter, float pageHeight, Tree[] treeDevice, Test[] tests)
        {
            using (var dbClient = new DatabaseConnection())
            {
                var treeDetils = dbClient.DbClient.ClientControllerManager.TreeDetailsControllers.GetTreeDetails();

                // Inner join, so tests whose tree has no AutoTestMethod detail, or an empty one,
                // are left out. A tree with several such details puts its tests into each matching
                // group.
                var joind = from test in tests
                            join detail in treeDetils on test.TreeId equals detail.TreeId
                            where detail.Key == "AutoTestMethod" && !string.IsNullOrEmpty(detail.Value)
                            select new { Test = test, Detail = detail };

                // Groups are ordered by method text, so page breaks resume at the same row. Tests
                // with evaluations other than 1 and -1 fall in neither count, so they are missing
                // from the Score total.
                var testsSkip = joind.GroupBy(i => i.Detail.Value, j => j.Test).OrderBy(grp => grp.Key).Select(grp => (Code: grp.Key, Positive: grp.Count(x => x.Evaluation == 1), Negative: grp.Count(x => x.Evaluation == -1)));

                var posR = height;
                var nagR = height;
                var heightR = height;
                // Five equal integer cells: the name takes two and score, positive and negative
                // take one each. The remainder is kept in middleWidth and added to the last totals
                // cell. For example, 683 / 5 = 136 gives a remainder of 3.
                var cellWidth = (pageWidth - margineLeft) / 5;
                var middleWidth = pageWidth - margineLeft - (cellWidth * 5);

                var offsetX = margineLeft;

                graphics.DrawLine(pen, new PointF(margineLeft, height), new PointF(pageWidth, height));
                DrawMainStringInRectangle(ref graphics, Resource.Autoprocedure, margineLeft, ref height, (pageWidth - margineRight), enter, false, FillColor);
                graphics.DrawLine(pen, new PointF(margineLeft, height), new PointF(pageWidth, height));

                // The title row and the column header are drawn on every page the table spans.
                nagR = height;

                DrawColumnInRow(ref graphics, Resource.Autoprocedure, height, enter, cellWidth * 2, ref heightR, offsetX);
                offsetX += cellWidth * 2;
                DrawColumnInRow(ref graphics, Resource.Score, height, enter, cellWidth, ref heightR, offsetX, true);
                offsetX += cellWidth;
                DrawColumnInRow(ref graphics, Resource.Positive, height, enter, cellWidth, ref heightR, offsetX, true);
                offsetX += cellWidth;
                DrawColumnInRow(ref graphics, Resource.Negative, height, enter, cellWidth, ref heightR, offsetX, true);

                graphics.DrawLine(pen, new PointF(margineLeft, height), new PointF(pageWidth, height));

                offsetX = margineLeft;
                height = heightR;

                // skipAutoProecedure is false whenever this runs, so the skip is always the count
                // of rows already drawn. For example, if 12 rows fit on the first page, the second
                // page starts at row 13.
                foreach (var (Code, Positive, Negative) in testsSkip.ToList().Skip(skipAutoProecedure? 0 : numberOfSkipAutoProcedure))
                {
                    var codeName = Code;
                    // A method value in the form of a JSON array of objects is shown as its "code"
                    // entries joined by commas. For example, two objects with codes A1 and B2
                    // become "A1, B2"; other values are printed unchanged.
                    if (Code.StartsWith("[{") && Code.EndsWith("}]"))
                    {
                        JArray details = JArray.Parse(Code);
                        var tmpCode = "";
                        foreach (JObject of in details)
                        {
                            tmpCode += of["code"].Value<string>() + ", ";
                        }
                        codeName = tmpCode.TrimEnd(',', ' ');
                    }
                    DrawColumnInRow(ref graphics, codeName, height, enter, cellWidth * 2, ref heightR, offsetX);
                    offsetX += cellWidth * 2;
                    DrawColumnInRow(ref graphics, (Positive + Negative).ToString(), height, enter, cellWidth, ref heightR, offsetX, true);
                    offsetX += cellWidth;
                    DrawColumnInRow(ref graphics, Positive.ToString(), height, enter, cellWidth, ref heightR, offsetX, true);
                    offsetX += cellWidth;
                    DrawColumnInRow(ref graphics, Negative.ToString(), height, enter, cellWidth, ref heightR, offsetX, true);

                    graphics.DrawLine(pen, new PointF(margineLeft, height), new PointF(pageWidth, height));
                    offsetX = margineLeft;
                    height = heightR;


                    // The row that crosses the bottom is counted before the check, so it is not
                    // repeated on the next page.
                    sumPositive += Positive;
                    sumAll += Positive + Negative;
                    numberOfSkipAutoProcedure++;


                    // Borders run from posR and nagR down to the current height. These lines are
                    // drawn at the left edge, because offsetX was reset for the next row.
                    if (CheckIfEndOfPage(height, pageHeight))
                    {
                        graphics.DrawLine(pen, new PointF(margineLeft, height), new PointF(pageWidth, height));
                        DrawVerticalLine(ref graphics, posR, offsetX, height);
                        offsetX += cellWidth * 2;
                        DrawVerticalLine(ref graphics, nagR, offsetX, height);
                        offsetX += cellWidth;
                        DrawVerticalLine(ref graphics, nagR, offsetX, height);
                        offsetX += cellWidth;
                        DrawVerticalLine(ref graphics, nagR, offsetX, height);
                        offsetX += cellWidth;
                        DrawVerticalLine(ref graphics, posR, pageWidth, height);

                        return true;
                    }
                }

                // Both totals are running sums over every page of this table. The negative total
                // is all minus positive.
                graphics.DrawLine(pen, new PointF(margineLeft, height), new PointF(pageWidth, height));
                DrawColumnInRow(ref graphics, Resource.AutoProcedureSum, height, enter, cellWidth * 2, ref heightR, offsetX, false, FillColor);
                offsetX += cellWidth * 2;
                DrawColumnInRow(ref graphics, sumAll.ToString(), height, enter, cellWidth, ref heightR, offsetX, true, FillColor);
                offsetX += cellWidth;
                DrawColumnInRow(ref graphics, (sumPositive).ToString(), height, enter, cellWidth, ref heightR, offsetX, true, FillColor);
                offsetX += cellWidth;
                // The last cell takes the division remainder, so the totals row reaches the right
                // edge.
                DrawColumnInRow(ref graphics, (sumAll - sumPositive).ToString(), height, enter, cellWidth + middleWidth, ref heightR, offsetX, true, FillColor);


                height = heightR;
                offsetX = margineLeft;
                graphics.DrawLine(pen, new PointF(margineLeft, height), new PointF(pageWidth, height));
                DrawVerticalLine(ref graphics, posR, offsetX, height);
                offsetX += cellWidth * 2;
                DrawVerticalLine(ref graphics, nagR, offsetX, height);
                offsetX += cellWidth;
                DrawVerticalLine(ref graphics, nagR, offsetX, height);
                offsetX += cellWidth;
                DrawVerticalLine(ref graphics, nagR, offsetX, height);
                offsetX += cellWidth;
                DrawVerticalLine(ref graphics, posR, pageWidth, height);

                // Marks the table as finished so later pages skip it. It also frees the shared
                // counters and totals for the manual table.
                skipAutoProecedure = true;
                numberOfSkipAutoProcedure = 0;

                sumPositive = 0;
                sumAll = 0;

            }
            return false;
        }
        /// <summary>
        /// Counts the tests that have stored values, grouped by value type. It pages the same way
        /// as DrawAutoProcedure, through numberOfManual and the shared totals, and after the totals
        /// row it marks the section done.
        /// </summary>
        private bool DrawManualTest(ref Graphics graphics, ref float height, int pageWidth, int margineLeft, float enter, float pageHeight, Tree[] tree, Test[] tests)
        {
            using (var dbClient = new DatabaseConnection())
            {
                var values = dbClient.DbClient.ClientControllerManager.ValueControllers.GetValues();
                // A test with several values appears once per value, and tests without values are
                // left out.
                var testesList = from test in tests
                                 join val in values on (int?)test.Id equals val.TestId
                                 select new { Test = test, Value = val };

                // The groups keep the order in which their types first appear in the join, with no
                // explicit sort. Count covers every test in the group, so the negative column
                // holds every test not evaluated 1. That includes evaluation 0.
                var groupedTestes = testesList.GroupBy(i => i.Value.Type, j => j.Test).Select(grp => ((VALUE_TYPES)grp.Key, grp.Count(x => x.Evaluation == 1), grp.Count()));

                var posR = height;
                var nagR = height;
                var heightR = height;
                var cellWidth = (pageWidth - margineLeft) / 5;
                var middleWidth = pageWidth - margineLeft - (cellWidth * 5);

                var offsetX = margineLeft;
                graphics.DrawLine(pen, new PointF(margineLeft, height), new PointF(pageWidth, height));
                DrawMainStringInRectangle(ref graphics, Resource.ManualPerformedTest, margineLeft, ref height, (pageWidth - margineRight), enter, false, FillColor);
                graphics.DrawLine(pen, new PointF(margineLeft, height), new PointF(pageWidth, height));

                nagR = height;

                DrawColumnInRow(ref graphics, "", height, enter, cellWidth * 2, ref heightR, offsetX);
                offsetX += cellWidth * 2;
                DrawColumnInRow(ref graphics, Resource.Score, height, enter, cellWidth, ref heightR, offsetX, true);
                offsetX += cellWidth;
                DrawColumnInRow(ref graphics, Resource.Positive, height, enter, cellWidth, ref heightR, offsetX, true);
                offsetX += cellWidth;
                DrawColumnInRow(ref graphics, Resource.Negative, height, enter, cellWidth, ref heightR, offsetX, true);

                graphics.DrawLine(pen, new PointF(margineLeft, height), new PointF(pageWidth, height));

                offsetX = margineLeft;
                height = heightR;
                // skipManual is false whenever this runs, so rows already drawn on earlier pages
                // are skipped.
                foreach (var (Type, Positive, Count) in groupedTestes.Skip(skipManual ? 0 : (numberOfManual)))
                {
                    DrawColumnInRow(ref graphics, GetValueName(Type), height, enter, cellWidth * 2, ref heightR, offsetX);
                    offsetX += cellWidth * 2;
                    DrawColumnInRow(ref graphics, Count.ToString(), height, enter, cellWidth, ref heightR, offsetX, true);
                    offsetX += cellWidth;
                    DrawColumnInRow(ref graphics, Positive.ToString(), height, enter, cellWidth, ref heightR, offsetX, true);
                    offsetX += cellWidth;
                    DrawColumnInRow(ref graphics, (Count - Positive).ToString(), height, enter, cellWidth, ref heightR, offsetX, true);

                    graphics.DrawLine(pen, new PointF(margineLeft, height), new PointF(pageWidth, height));
                    sumAll += Count;
                    sumPositive += Positive;
                    offsetX = margineLeft;
                    height = heightR;
                    numberOfManual++;

                    // Closes the borders for this page and asks for another. numberOfManual stays
                    // non-zero, so the next page does not redraw the report header.
                    if (CheckIfEndOfPage(height, pageHeight))
                    {
                        graphics.DrawLine(pen, new PointF(margineLeft, height), new PointF(pageWidth, height));

                        DrawVerticalLine(ref graphics, posR, offsetX, height);
                        offsetX += cellWidth * 2;
                        DrawVerticalLine(ref graphics, nagR, offsetX, height);
                        offsetX += cellWidth;
                        DrawVerticalLine(ref graphics, nagR, offsetX, height);
                        offsetX += cellWidth;
                        DrawVerticalLine(ref graphics, nagR, offsetX, height);
                        offsetX += cellWidth;
                        DrawVerticalLine(ref graphics, posR, pageWidth, height);

                        return true;
                    }
                }

                graphics.DrawLine(pen, new PointF(margineLeft, height), new PointF(pageWidth, height));

                DrawColumnInRow(ref graphics, Resource.ManulSum, height, enter, cellWidth * 2, ref heightR, offsetX, false, FillColor);
                offsetX += cellWidth * 2;
                DrawColumnInRow(ref graphics, sumAll.ToString(), height, enter, cellWidth, ref heightR, offsetX, true, FillColor);
                offsetX += cellWidth;
                DrawColumnInRow(ref graphics, (sumPositive).ToString(), height, enter, cellWidth, ref heightR, offsetX, true, FillColor);
                offsetX += cellWidth;
                DrawColumnInRow(ref graphics, (sumAll - sumPositive).ToString(), height, enter, cellWidth + middleWidth, ref heightR, offsetX, true, FillColor);


                height = heightR;
                offsetX = margineLeft;
                graphics.DrawLine(pen, new PointF(margineLeft, height), new PointF(pageWidth, height));
                DrawVerticalLine(ref graphics, posR, offsetX, height);
                offsetX += cellWidth * 2;
                DrawVerticalLine(ref graphics, nagR, offsetX, height);
                offsetX += cellWidth;
                DrawVerticalLine(ref graphics, nagR, offsetX, height);
                offsetX += cellWidth;
                DrawVerticalLine(ref graphics, nagR, offsetX, height);
                offsetX += cellWidth;
                DrawVerticalLine(ref graphics, posR, pageWidth, height);

                // Resets the shared counters and totals so the approval block and any later job
                // start clean.
                skipManual = true;
                numberOfManual = 0;
                sumPositive = 0;
                sumAll = 0;
            }
            return false;
        }
        /// <summary>
        /// Counts devices by their latest test. For each distinct TreeId it picks the test with the
        /// newest TestDate and counts the device as positive for evaluation 1 or negative for -1.
        /// For example, a tree tested -1 on day 1 and 1 on day 3 counts as positive. Devices whose
        /// latest evaluation is something else are counted in neither.
        /// </summary>
        private CustomControls.SummaryRaportPositiveNegativ GetTestetdDevice(Test[] tests)
        {
            try
            {
                CustomControls.SummaryRaportPositiveNegativ PN = new CustomControls.SummaryRaportPositiveNegativ();
                PN.Positive = 0;
                PN.Negative = 0;
                // Only one test per TreeId is used here, to supply the key for the lookup below.
                foreach (Test test in tests.GroupBy(x => x.TreeId).Select(x => x.FirstOrDefault()))
                {
                    var test1 = tests.Where(x => x.TreeId == test.TreeId).OrderByDescending(x => x.TestDate).FirstOrDefault();
                    if (test1.Evaluation == 1)
                    {
                        PN.Positive += 1;
                    }
                    else if (test1.Evaluation == -1)
                    {
                        PN.Negative += 1;
                    }
                }
                return PN;
            }
            catch (Exception e)
            {
                // Any failure, including a null array, is logged and gives an object with default
                // counts.
                Logger.LogError(e);
                return new CustomControls.SummaryRaportPositiveNegativ();
            }
        }
        /// <summary>
        /// Returns one entry per pair of evaluation and TreeId. Each entry holds that group's count
        /// in the matching field and zero in the other.
        /// </summary>
        private IEnumerable<CustomControls.SummaryRaportPositiveNegativ> GetTestetdMeasurment(Test[] test)
        {
            try
            {
                // The query is lazy and runs only when the caller enumerates it.
                return test.GroupBy(x => (x.Evaluation, x.TreeId)).Select(y => new CustomControls.SummaryRaportPositiveNegativ { Negative = y.Count(z => z.Evaluation == -1), Positive = y.Count(q => q.Evaluation == 1) });
            }
            catch (Exception e)
            {
                Logger.LogError(e);
                return new List<CustomControls.SummaryRaportPositiveNegativ>();
            }

        }
        /// <summary>
        /// Counts tests per device class from the DeviceClass detail of each tree. The values
        /// "1"/"I", "2"/"II" and "3"/"III" map to classes one to three, and any other value goes to
        /// class zero. Class zero is then recomputed as all tests minus classes one to three. On
        /// failure the error is logged and default counts are returned.
        /// </summary>
        private CustomControls.SummaryRaportClass GetClass(Tree[] tree, Test[] testes)
        {
            try
            {
                var retVal = new CustomControls.SummaryRaportClass();

                retVal.ClassOne = 0;
                retVal.ClassTree = 0;
                retVal.ClassTwo = 0;
                retVal.ClassZero = 0;

                using (var Db = new DatabaseConnection())
                {
                    var treeDetils = Db.DbClient.ClientControllerManager.TreeDetailsControllers.GetTreeDetails();

                    // One result row per test, for each DeviceClass detail of its tree. A tree
                    // with two such details therefore counts its tests twice.
                    var result = from t in tree
                                 join d in treeDetils on t.Id equals d.TreeId
                                 join ts in testes on t.Id equals ts.TreeId
                                 where d.Key == "DeviceClass"
                                 select new { t, d, ts, d.Value, tm = d };


                    var grouppedResult = result.GroupBy(g => g.d.Value, y => y.tm);

                    // With no classified tests at all, every test is without class.
                    if (!grouppedResult.Any())
                    {
                        retVal.ClassZero += testes.Length;
                    }
                    else
                    {
                        foreach (var item in grouppedResult)
                        {
                            switch (item.Key)
                            {
                                case "1":
                                case "I":
                                    retVal.ClassOne += item.Count();
                                    break;
                                case "2":
                                    retVal.ClassTwo += item.Count();
                                    break;
                                case "II":
                                    retVal.ClassTwo += item.Count();
                                    break;
                                case "3":
                                    retVal.ClassTree += item.Count();
                                    break;
                                case "III":
                                    retVal.ClassTree += item.Count();
                                    break;
                                case "0":
                                    retVal.ClassZero += item.Count();
                                    break;
                                default:
                                    retVal.ClassZero += item.Count();
                                    break;
                            }
                        }
                    }
                    // Class zero becomes the rest of all tests. For example, 10 tests with 4 in
                    // class I, 3 in class II and none in class III leave 3 without class. This
                    // also covers tests whose tree has no DeviceClass detail.
                    var countedOnClasses = retVal.ClassOne + retVal.ClassTree + retVal.ClassTwo;
                    var countedNotOnClasses = testes.Length - countedOnClasses;

                    if (retVal.ClassZero != countedNotOnClasses)
                    {
                        retVal.ClassZero = countedNotOnClasses;
                    }
                }
                return retVal;

            }
            catch (Exception e)
            {
                Logger.LogError(e);
                return new CustomControls.SummaryRaportClass();
            }
        }
    }
}
