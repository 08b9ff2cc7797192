/*
 * Lays out a multi-page detailed test report with System.Drawing.Printing and sends it to a
 * printer, a PDF file or an on-screen preview. Each entry point builds a new PrintDocument wired
 * to Pdoc_PrintPage, which draws one page from the current height downward. Pdoc_PrintPage calls
 * PrintInspection, which calls PrintHedearOfArray per test, which calls PrintValue; PrintValue in
 * turn calls the visual-table, comment, value-row and verdict printers. Each of these returns true
 * when the page is full, and that answer travels back up to set HasMorePages. The resume position
 * is kept in static counters and skip flags, so the next page restarts at the same test and value
 * without redrawing the blocks already printed.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Drawing.Printing;
using System.Windows;
using DataTypes.Enums;
using MVVM.WindowService;
using LangDictionary.Properties;
using Domain.Client;
using System.Windows.Forms;
using System.Collections.Generic;
using MVVM.Interfaces;
using Database;
using Database.Controllers;
using DataTypes;
using Helpers;

namespace MVVM.Print
{
    /// <summary>
    /// Layout helpers such as DrawColumnInRow, DrawVerticalLine, CheckIfEndOfPage, pen and
    /// FillColor come from PrintMain. This class only uses their results. The static skip counters
    /// and flags are shared by every instance and outlive a single job. PrintInspection clears the
    /// counters and every flag except skipVisualComment when the last test is done; PrintValue
    /// resets skipVisualComment for each value. deviceList and deviceTestRecord are filled on the
    /// first page and reused by the later pages of the same job.
    /// </summary>
    public class DetailRaport : PrintMain, IPrintRaport
    {

        /// <summary>
        /// Počet vynechaných uređaja
        /// </summary>
        private static int numberOfSkipDevice = 0;

        /// <summary>
        /// Počet vynechanih testova
        /// </summary>
        private static int numberOfSkipTest = 0;

        /// <summary>
        /// Broj vynechanih vrednosto
        /// </summary>
        private static int numberOfSkipValue = 0;

        /// <summary>
        /// Da li da se stampa graf
        /// </summary>
        private static bool skipVisualTask = false;

        /// <summary>
        /// Da li da se ispisu vrednosti iz baze
        /// </summary>
        private static bool skipValueRow = false;

        /// <summary>
        /// Da li da se ispisu evluacija
        /// </summary>
        private static bool skipEvaluation = false;

        /// <summary>
        /// Da li da se štampa komentar uz graf
        /// </summary>
        private static bool skipVisualComment = false;


        /// <summary>
        /// Document koji se stampa
        /// </summary>
        System.Drawing.Printing.PrintDocument pdoc = null;

        /// <summary>
        /// Dijalog za atmpanje
        /// </summary>
        public PrintPreviewDialog dlg;

        /// <summary>
        /// Margina sa desne strane
        /// </summary>
        int margineRight;

        /// <summary>
        /// Da li je poravnanje u sredini
        /// </summary>
        bool inCenter = true;

        /// <summary>
        /// Da li je u toku stvarno štampanje
        /// </summary>
        bool printAction = true;

        /// <summary>
        /// Da li je štampanje testa prekinuto
        /// </summary>
        bool interruptPrint;

        /// <summary>
        /// Lista uređaja
        /// </summary>
        Tree[] deviceList;
        /// <summary>
        /// Testovi uređaja
        /// </summary>
        Test[] deviceTestRecord;


        /// <summary>
        /// Copied into the inherited printSettingExtensionReference by PrintToPDF and again at the
        /// start of every page, so that reference matches this property whenever a page is laid
        /// out.
        /// </summary>
        public MVVM.CustomControls.PrintSettingExtension printSettingExtension { get; set; }


        /// <summary>
        /// Writes the report to a PDF file chosen by the user, using the same Pdoc_PrintPage layout
        /// as paper printing.
        /// </summary>
        public void PrintToPDF()
        {
            printSettingExtensionReference = printSettingExtension;
            // ChoosePDFFile gives the target path and, through the out parameter, the printer to
            // use; a null path returns at once, so nothing is printed and no report number is
            // saved.
            string path = ChoosePDFFile(out string printer);
            if (path == null)
                return;
            // With printAction true, Pdoc_PrintPage does not shift the graphics origin; only the
            // preview shifts it.
            printAction = true;
            // A new document per job, so the handler attached below is the only PrintPage
            // subscriber on it.
            pdoc = new PrintDocument();
            pdoc.PrintPage += Pdoc_PrintPage;
            PrintToPDFFile(pdoc, printer, path);
            // The detail report number is saved only after the file was produced, so cancelling
            // the file dialog leaves it unchanged.
            SaveRaportNumber(SETTING_TYPES.NumberDetailRaport);
            // Puts the inherited numbering state back to 0 and 1 for the next job; Print and
            // ShowPrintPreView do the same after their dialogs.
            correctNumber = 0;
            currentRaportNumber = 1;
        }


        /// <summary>
        /// Štapanje stranice
        /// </summary>
        /// <returns>Uspešnost</returns>
        public bool Print()
        {
            pdoc = new PrintDocument();
            PrinterSettings settings = new PrinterSettings();
            // The dialog edits pdoc's settings in place; pages are produced only when the user
            // confirms with OK.
            PrintDialog open = new PrintDialog();
            open.Document = pdoc;
            if (open.ShowDialog() == DialogResult.OK)
            {
                printAction = true;
                PaperSource Source = new PaperSource();
                Source.RawKind = (int)PaperSourceKind.Manual;
                // The printer chosen in the dialog replaces the default PrinterSettings created
                // above and is given to the document.
                settings = open.PrinterSettings;
                pdoc.PrinterSettings = settings;
                pdoc.PrintPage += new PrintPageEventHandler(Pdoc_PrintPage);
                if (PageSettings != null)
                {
                    pdoc.DefaultPageSettings = PageSettings;
                }
                pdoc.DefaultPageSettings = PageSettings;
                // The paper source is taken from the chosen printer's own default page settings,
                // not from the stored page settings.
                pdoc.DefaultPageSettings.PaperSource = settings.DefaultPageSettings.PaperSource;
                // Print runs Pdoc_PrintPage once per page until a call leaves HasMorePages false.
                pdoc.Print();
                // Saved only on the OK path, so a cancelled print dialog does not consume a report
                // number.
                SaveRaportNumber(SETTING_TYPES.NumberDetailRaport);
            }
            // Runs on both paths, so the numbering state is back at its start values whether or
            // not the user printed.
            correctNumber = 0;
            currentRaportNumber = 1;
            return false;
        }

        /// <summary>
        /// Prikaz za stampu
        /// </summary>
        /// <returns>Uspešnost</returns>
        public bool ShowPrintPreView()
        {
            // The preview opens only when GetAllAvailablePrinters yields a non-null first entry;
            // otherwise a warning popup is shown and true is returned.
            if (GetAllAvailablePrinters().FirstOrDefault() != null)
            {
                // With printAction false, Pdoc_PrintPage translates the graphics by the printable
                // area origin, so preview pages line up with the offset a physical printer
                // applies.
                printAction = false;
                pdoc = new PrintDocument();
                pdoc.PrintPage += new PrintPageEventHandler(Pdoc_PrintPage);
                if (PageSettings != null)
                {
                    pdoc.DefaultPageSettings = PageSettings;
                }
                dlg = new PrintPreviewDialog();
                // StandardPrintController renders the pages without the status dialog that the
                // default controller shows.
                pdoc.PrintController = new StandardPrintController();
                dlg.Document = pdoc;
                var size = Screen.PrimaryScreen.WorkingArea.Size;
                // Uses the right half of the primary screen's working area in width; the top at
                // -150 and the 200 extra units of height reach past the working area's top and
                // bottom edges.
                dlg.DesktopBounds = new Rectangle(0, -150, size.Width / 2, size.Height + 200);
                (dlg.Controls[1] as ToolStrip).Items[0].Visible = false;
                dlg.Dock = DockStyle.Right;
                dlg.ShowInTaskbar = false;
                dlg.ShowIcon = false;
                dlg.ShowIcon = false;
                // Moves the window to the horizontal middle of the screen, matching the half width
                // set above.
                dlg.SetDesktopLocation(size.Width / 2, 0);
                dlg.TopLevel = true;
                // ShowDialog blocks until the preview closes, and the preview draws its pages
                // through Pdoc_PrintPage. No report number is saved for a preview.
                dlg.ShowDialog();
                correctNumber = 0;
                currentRaportNumber = 1;
                return false;
            }
            else
            {
                // Shown when no printer entry exists; the message text comes from the resource
                // that names the PDF printer.
                MessagePopupWindow popup = new MessagePopupWindow(LangDictionary.Properties.Resource.Warning, LangDictionary.Properties.Resource.MicrosoftPrintToPDFWasNotDetected, MESSAGE_POPUP_TYPES.Ok);
                popup.ShowDialog();
                return true;
            }
        }

        /// <summary>
        /// Štampanje podataka o inspekciji
        /// </summary>
        /// <param name="graphics">Objekat za štampu</param>
        /// <param name="height">Trenutna vsina</param>
        /// <param name="pageWidth">Širina stranice</param>
        /// <param name="margineLeft">Leva margina</param>
        /// <param name="enter">Novi red</param>
        /// <param name="pageHeight">Visina stranice</param>
        /// <returns>Uspešnost</returns>
        protected override bool PrintInspection(ref Graphics graphics, ref float height, int pageWidth, int margineLeft, float enter, float pageHeight)
        {
            // The base part runs first and may move height; its return value is not used here, so
            // it cannot stop the page on its own.
            base.PrintInspection(ref graphics, ref height, pageWidth, margineLeft, enter, pageHeight);
            int startColumnSize = (pageWidth - margineLeft) / 4;

            // One client connection serves every test drawn on this page and is disposed on both
            // the early-return and the completion paths.
            using (var db = new DatabaseConnection())
            {
                var dbController = db.DbClient.ClientControllerManager;
                // deviceTestRecord is loaded on the first page; when it is null the loop is
                // skipped and only the approval block is drawn.
                if (deviceTestRecord != null)
                {
                    // Starting at numberOfSkipTest lets a continuation page resume at the test
                    // where the previous page stopped.
                    for (int j = numberOfSkipTest; j < deviceTestRecord.Length; j++)
                    {
                        if (PrintHedearOfArray(ref graphics, ref height, pageWidth, margineLeft, enter, pageHeight, deviceTestRecord[j], dbController))
                        {
                            // A true result from PrintHedearOfArray means the page filled. If the
                            // header did not fit, interruptPrint stays false and the same test
                            // restarts. If values broke off, PrintHedearOfArray decremented the
                            // counter, so this increment nets zero and the test resumes. If the
                            // test finished exactly at the page end, there was no decrement, so
                            // the next page starts the next test.
                            if (interruptPrint)
                            {
                                numberOfSkipTest++;
                                interruptPrint = false;
                            }
                            return true;
                        }

                        // The test fitted on this page, so the value index restarts for the next
                        // test and the test counter moves on.
                        numberOfSkipValue = 0;
                        numberOfSkipTest++;
                        // Stops when fewer than 20 units would remain before the bottom;
                        // numberOfSkipTest already points at the next test, so the next page
                        // starts with it.
                        if (CheckIfEndOfPage(height + 20, pageHeight))
                        {
                            return true;
                        }

                        // One blank line separates consecutive tests on a page.
                        height = height + enter;
                    }
                }
                numberOfSkipTest = 0;
                numberOfSkipValue = 0;
            }
            // All tests are printed, so the counters and flags go back to their start values and
            // the next job starts with a first page.
            numberOfSkipTest = 0;
            numberOfSkipDevice = 0;
            numberOfSkipValue = 0;
            skipVisualTask = false;
            skipEvaluation = false;
            skipValueRow = false;
            // The approval block is drawn once, on the page where the last test ends.
            PrintApproved(ref graphics, ref height, pageWidth, margineLeft, enter, pageHeight);
            // Returning false leaves HasMorePages unset, which ends the job.
            return false;

        }

        /// <summary>
        /// Štampanje headera tabele
        /// </summary>
        /// <param name="graphics">Objekat za štampu</param>
        /// <param name="height">Trenutna vsina</param>
        /// <param name="pageWidth">Širina stranice</param>
        /// <param name="margineLeft">Leva margina</param>
        /// <param name="enter">Novi red</param>
        /// <param name="pageHeight">Visina stranice</param>
        /// <param name="test">Test čiji se podaci štampaju</param>
        /// <param name="dbController">Objekat za rad sa bazom</param>
        /// <returns>Uspešnost</returns>
        private bool PrintHedearOfArray(ref Graphics graphics, ref float height, int pageWidth, int margineLeft, float enter, float pageHeight, Test test, ClientControllerManager dbController)
        {
            // Four equal columns with the integer-division remainder added to the last one.
            // Example: pageWidth 787 and margineLeft 50 give 737 / 4 = 184 and a remainder of 737
            // - 736 = 1, so the fourth column is 185 wide.
            int startColumnSize = (pageWidth - margineLeft) / 4;
            int sizeOfColumn = pageWidth - margineLeft - (startColumnSize * 4);

            float startMargine = margineLeft;
            float topMargine = height;
            float bottomMargin = height;
            float hedearMargin = height;

            // The header block needs at least 60 units of room. Otherwise the inherited grid state
            // is cleared and true is returned without interruptPrint, so PrintInspection does not
            // advance and this test starts over on the next page.
            if (CheckIfEndOfPage(height + 60, pageHeight))
            {
                numberOfColumn = 0;
                maxHeightMain = 0;
                return true;
            }

            // The device row describes the tree node this test belongs to, looked up by
            // test.TreeId.
            Tree device = dbController.TreeControllers.GetTreeById(test.TreeId);

            // The inherited grid fields are set for each row before its cells are drawn and are
            // set back to 0 before the value tables.
            maxHeightMain = 0;
            numberOfColumn = 4;
            graphics.DrawLine(pen, new PointF(margineLeft, height), new PointF(pageWidth, height));
            // Each DrawColumnInRow call draws one cell at startMargine below bottomMargin and
            // receives hedearMargin by ref; the value left there after the fourth cell becomes the
            // top of the next row.
            DrawColumnInRow(ref graphics, LangDictionary.Properties.Resource.Device, bottomMargin, enter, startColumnSize, ref hedearMargin, startMargine, false, FillColor);
            startMargine = startMargine + startColumnSize;
            DrawColumnInRow(ref graphics, device.Name, bottomMargin, enter, startColumnSize, ref hedearMargin, startMargine, false, FillColor);
            startMargine = startMargine + startColumnSize;
            DrawColumnInRow(ref graphics, "ID:", bottomMargin, enter, startColumnSize, ref hedearMargin, startMargine, false, FillColor);
            startMargine = startMargine + startColumnSize;
            // The last cell of each header row gets the remainder width computed above, so the row
            // reaches pageWidth.
            DrawColumnInRow(ref graphics, device.ShortName, bottomMargin, enter, startColumnSize + sizeOfColumn, ref hedearMargin, startMargine, false, FillColor);
            startMargine = startMargine + startColumnSize;
            graphics.DrawLine(pen, new PointF(margineLeft, height), new PointF(pageWidth, height));
            height = hedearMargin;
            bottomMargin = height;

            graphics.DrawLine(pen, new PointF(margineLeft, height), new PointF(pageWidth, height));
            startMargine = margineLeft;
            maxHeightMain = 0;
            DrawColumnInRow(ref graphics, LangDictionary.Properties.Resource.Localization, bottomMargin, enter, startColumnSize, ref hedearMargin, startMargine, false, FillColor);
            startMargine = startMargine + startColumnSize;
            // The location text comes from GetLocationOfDevice for the device id, through the same
            // client controller.
            DrawColumnInRow(ref graphics, GetLocationOfDevice(device.Id, ref dbController), bottomMargin, enter, startColumnSize, ref hedearMargin, startMargine, false, FillColor);
            startMargine = startMargine + startColumnSize;
            DrawColumnInRow(ref graphics, LangDictionary.Properties.Resource.Date, bottomMargin, enter, startColumnSize, ref hedearMargin, startMargine, false, FillColor);
            startMargine = startMargine + startColumnSize;
            DrawColumnInRow(ref graphics, test != null ? test.TestDate.ToString(Constants.DateFormat) : "", bottomMargin, enter, startColumnSize + sizeOfColumn, ref hedearMargin, startMargine, false, FillColor);
            startMargine = startMargine + startColumnSize;
            graphics.DrawLine(pen, new PointF(margineLeft, height), new PointF(pageWidth, height));
            height = hedearMargin;
            bottomMargin = height;


            graphics.DrawLine(pen, new PointF(margineLeft, height), new PointF(pageWidth, height));
            startMargine = margineLeft;
            maxHeightMain = 0;
            DrawColumnInRow(ref graphics, LangDictionary.Properties.Resource.Inspector, bottomMargin, enter, startColumnSize, ref hedearMargin, startMargine, false, FillColor);
            startMargine = startMargine + startColumnSize;
            // Inspector and meter are read through the static settings connection, not the
            // per-page client controller; a missing record prints a single space.
            var inspector = DatabaseConnection.DbSettings.SettingsControllerManager.PersonControllers.GetPersonById(test.InspectorId, PERSON_TYPES.Inspector);
            var inspectorValue = inspector != null ? inspector.Name : " ";
            DrawColumnInRow(ref graphics, test != null ? inspectorValue : " ", bottomMargin, enter, startColumnSize, ref hedearMargin, startMargine, false, FillColor);
            startMargine = startMargine + startColumnSize;
            DrawColumnInRow(ref graphics, LangDictionary.Properties.Resource.Meter, bottomMargin, enter, startColumnSize, ref hedearMargin, startMargine, false, FillColor);
            startMargine = startMargine + startColumnSize;
            var meter = DatabaseConnection.DbSettings.SettingsControllerManager.MeterControllers.GetMeterById(test.MeterId);
            var meterValue = meter != null ? meter.Name : " ";
            DrawColumnInRow(ref graphics, test != null ? meterValue : " ", bottomMargin, enter, startColumnSize + sizeOfColumn, ref hedearMargin, startMargine, false, FillColor);
            height = hedearMargin;
            graphics.DrawLine(pen, new PointF(margineLeft, height), new PointF(pageWidth, height));

            // Vertical borders at the left margin, the three inner column boundaries and pageWidth
            // span all three header rows from topMargine down to the final height.
            DrawVerticalLine(ref graphics, topMargine, margineLeft, height);
            startMargine = margineLeft + startColumnSize;
            DrawVerticalLine(ref graphics, topMargine, startMargine, height);
            startMargine = startMargine + startColumnSize;
            DrawVerticalLine(ref graphics, topMargine, startMargine, height);
            startMargine = startMargine + startColumnSize;
            DrawVerticalLine(ref graphics, topMargine, startMargine, height);
            DrawVerticalLine(ref graphics, topMargine, pageWidth, height);

            numberOfColumn = 0;
            maxHeightMain = 0;
            // The values broke the page. The decrement offsets PrintInspection's increment: a
            // counter of 2 becomes 1 here and 2 again there. Test 2 therefore resumes on the next
            // page with its header printed again.
            if (PrintValue(ref graphics, ref height, pageWidth, margineLeft, enter, pageHeight, test.Id, dbController))
            {
                numberOfSkipTest--;
                interruptPrint = true;
                return true;
            }


            // The test completed, but no room is left. interruptPrint without a decrement makes
            // PrintInspection move on to the next test.
            if (CheckIfEndOfPage(height, pageHeight))
            {
                interruptPrint = true;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Print vrednosti
        /// </summary>
        /// <param name="graphics">Objekat za štampu</param>
        /// <param name="height">Trenutna vsina</param>
        /// <param name="pageWidth">Širina stranice</param>
        /// <param name="margineLeft">Leva margina</param>
        /// <param name="enter">Novi red</param>
        /// <param name="pageHeight">Visina stranice</param>
        /// <param name="testId">Id testa čžij se podaci štampaju</param>
        /// <param name="dbController">Objekat za rad sa bazom</param>
        /// <returns>Uspešnost</returns>
        private bool PrintValue(ref Graphics graphics, ref float height, int pageWidth, int margineLeft, float enter, float pageHeight, int testId, ClientControllerManager dbController)
        {
            // All values are loaded and filtered in memory to this test. numberOfSkipValue indexes
            // into this array across pages, so the order GetValues returns must be the same on
            // every page.
            Value[] values = dbController.ValueControllers.GetValues().Where(x => x.TestId == testId).ToArray();
            // A test without values prints neither its description nor its verdict.
            if (values.Length != 0)
            {
                // Resumes at numberOfSkipValue, the value where a previous page broke off.
                for (int i = numberOfSkipValue; i < values.Length; i++)
                {
                    int valueId = values[i].Id;
                    // Verdict and visual-value details are left out of the plain detail rows; they
                    // are drawn by PrintValueRow's verdict list and PrintVisualTask.
                    ValueDetails[] valueDetailsRecords = dbController.ValueDetailsControllers.GetValueDetails().Where(x => x.ValueId == valueId && x.Key != "VAL_Verdict" && x.Key != "VIS_Values").ToArray();
                    // Details of this value are kept only when its Type is 13; for other types the
                    // list is empty and both visual blocks below are skipped.
                    var vizValues = dbController.ValueControllers.GetValues().Join(dbController.ValueDetailsControllers.GetValueDetails(), value => value.Id, valueDetails => valueDetails.ValueId, (value, valueDetails) => new { value, valueDetails }).Where(x => x.value.Id == valueId && x.value.Type == 13).Select(x => x.valueDetails).ToList();
                    if (!skipVisualTask)
                    {
                        if (vizValues.FirstOrDefault(x => x.Key == "VIS_Values") != null)
                        {
                            // If the visual table fills the page, skipVisualTask is set before
                            // returning, so the resumed page continues with the comment and rows
                            // instead of redrawing it.
                            if (PrintVisualTask(ref graphics, ref height, pageWidth, margineLeft, enter, pageHeight, vizValues, MVVM.Dictionary.ValueDictionary.GetValueName(VALUE_TYPES.ValueVisualInspection)))
                            {
                                skipVisualTask = true;
                                return true;
                            }
                            // Also set after a table that fits, so a later break within the same
                            // value does not draw it twice.
                            skipVisualTask = true;
                        }
                    }

                    if (!skipVisualComment)
                    {
                        if (vizValues.FirstOrDefault(x => x.Key == "VIS_Values") != null)
                        {
                            string[] comment = vizValues.FirstOrDefault(x => x.Key == "VIS_Values").Value.Replace((char)1, '\n').Replace((char)2, '\n').Split('\n');
                            if (comment.Length >= 3 && !string.IsNullOrEmpty(comment[comment.Length - 3]))
                            {
                                if (PrintComment(ref graphics, ref height, pageWidth, margineLeft, enter, pageHeight, comment[comment.Length - 3], LangDictionary.Properties.Resource.Comment))
                                {
                                    skipVisualComment = true;
                                    return true;
                                }
                                skipVisualComment = true;
                            }
                        }
                    }


                    // Values of the visual inspection type get no plain row here; for them the
                    // skip flags and numberOfSkipValue are left as they are.
                    if (!values[i].Type.Equals((int)VALUE_TYPES.ValueVisualInspection))
                    {
                        if (!skipValueRow)
                        {
                            List<ValueDetails> valueDetailVerdicts = new List<ValueDetails>();
                            // Only FLOAT and INT values pass their verdict details on; other types
                            // pass an empty list, so FirstOrDefault in PrintValueRow yields null.
                            if (values[i].Type == (int)VALUE_TYPES.FLOAT || values[i].Type == (int)VALUE_TYPES.INT)
                            {
                                valueDetailVerdicts = dbController.ValueDetailsControllers.GetValueDetails().Where(x => x.ValueId == valueId && x.Key == "VAL_Verdict").ToList();
                            }
                            // On a break the index is saved as numberOfSkipValue and skipValueRow
                            // is set. The next page restarts at this value, skips the row already
                            // drawn, clears the flags and moves on.
                            if (PrintValueRow(ref graphics, ref height, pageWidth, margineLeft, enter, pageHeight, valueDetailsRecords, (VALUE_TYPES)values[i].Type, valueDetailVerdicts))
                            {
                                skipValueRow = true;
                                numberOfSkipValue = i;
                                return true;
                            }
                        }
                        // Clearing the flags lets the next value draw its own visual table,
                        // comment and row.
                        skipVisualTask = false;
                        skipValueRow = false;
                        skipVisualComment = false;
                        numberOfSkipValue++;
                    }
                }
                // After the values, the test's description and then its verdict close the test.
                Test test = dbController.TestControllers.GetTestById(testId);
                if (!string.IsNullOrEmpty(test.Description))
                {
                    // A break here returns with no skip flag set and the counters unchanged.
                    if (PrintComment(ref graphics, ref height, pageWidth, margineLeft, enter, pageHeight, test.Description, LangDictionary.Properties.Resource.Comment))
                    {
                        return true;
                    }
                }
                if (!skipEvaluation)
                {
                    // A break after the verdict means the test is complete. Example: a counter of
                    // 3 goes to 4 here, back to 3 in PrintHedearOfArray and to 4 in
                    // PrintInspection, so the next page starts the next test.
                    if (PrinEvaluation(ref graphics, ref height, pageWidth, margineLeft, enter, pageHeight, test.Evaluation, LangDictionary.Properties.Resource.Verdict))
                    {
                        height = height + enter;
                        numberOfSkipValue = 0;
                        numberOfSkipTest++;
                        return true;
                    }
                }

                // A blank line follows the verdict, and the value index restarts for the next
                // test.
                height = height + enter;
                numberOfSkipValue = 0;
            }
            return false;
        }


        /// <summary>
        /// Štampanje komentara
        /// </summary>
        /// <param name="graphics">Objekat za štampu</param>
        /// <param name="height">Trenutna vsina</param>
        /// <param name="pageWidth">Širina stranice</param>
        /// <param name="margineLeft">Leva margina</param>
        /// <param name="enter">Novi red</param>
        /// <param name="pageHeight">Visina stranice</param>
        /// <param name="comment">Komentar</param>
        /// <param name="headerName">Naziv header-a</param>
        /// <returns>Uspešnost</returns>
        private bool PrintComment(ref Graphics graphics, ref float height, int pageWidth, int margineLeft, float enter, float pageHeight, string comment, string headerName)
        {
            // Five-column grid: the header takes the first fifth and the comment runs from column
            // 1 nearly to the right edge. Example: pageWidth 800 and margineLeft 50 give a
            // 150-wide header at 50, and the comment at 200 is 800 - 100 - 30 = 670 wide.
            int startColumnSize = (pageWidth - margineLeft) / 5;
            float bottomMargin = height;
            float startMargine = margineLeft;
            float topMargine = height;

            // Both cells start at the same height and share bottomMargin by ref; its final value
            // becomes the new height.
            DrawColumnInRow(ref graphics, headerName, height, enter, startColumnSize, ref bottomMargin, margineLeft);
            startMargine = startMargine + startColumnSize;
            DrawColumnInRow(ref graphics, comment, height, enter, pageWidth - (margineLeft * 2) - 30, ref bottomMargin, startMargine);
            height = bottomMargin;
            graphics.DrawLine(pen, new PointF(margineLeft, height), new PointF(pageWidth, height));

            // Borders at the left margin, between header and comment, and at pageWidth.
            DrawVerticalLine(ref graphics, topMargine, margineLeft, height);
            DrawVerticalLine(ref graphics, topMargine, startMargine, height);
            DrawVerticalLine(ref graphics, topMargine, pageWidth, height);

            // True means the page has no room left below this block.
            if (CheckIfEndOfPage(height, pageHeight))
            {
                return true;
            }

            return false;
        }


        /// <summary>
        /// Print evaluacije
        /// </summary>
        /// <param name="graphics">Objekat za štampu</param>
        /// <param name="height">Trenutna vsina</param>
        /// <param name="pageWidth">Širina stranice</param>
        /// <param name="margineLeft">Leva margina</param>
        /// <param name="enter">Novi red</param>
        /// <param name="pageHeight">Visina stranice</param>
        /// <param name="evaluation">Evaluacija</param>
        /// <param name="valueName">Naziv header-a</param>
        /// <returns>Uspešnost</returns>
        private bool PrinEvaluation(ref Graphics graphics, ref float height, int pageWidth, int margineLeft, float enter, float pageHeight, int evaluation, string valueName)
        {
            // Same two-cell layout as PrintComment; an evaluation of -1 prints the negative text
            // and any other value, for example 0 or 1, prints the positive text.
            int startColumnSize = (pageWidth - margineLeft) / 5;
            float hedearMargin = height;
            float startMargine = margineLeft;
            float topMargine = height;

            DrawColumnInRow(ref graphics, valueName, height, enter, startColumnSize, ref hedearMargin, margineLeft);
            startMargine = startMargine + startColumnSize;
            DrawColumnInRow(ref graphics, evaluation == -1 ? LangDictionary.Properties.Resource.Negative : LangDictionary.Properties.Resource.Positive, height, enter, startColumnSize, ref hedearMargin, startMargine);
            height = hedearMargin;
            graphics.DrawLine(pen, new PointF(margineLeft, height), new PointF(pageWidth, height));

            DrawVerticalLine(ref graphics, topMargine, margineLeft, height);
            DrawVerticalLine(ref graphics, topMargine, startMargine, height);
            DrawVerticalLine(ref graphics, topMargine, pageWidth, height);

            if (CheckIfEndOfPage(height, pageHeight))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Štampanje vizualizacije i komentara
        /// </summary>
        /// <param name="graphics">Objekat za štampu</param>
        /// <param name="height">Trenutna vsina</param>
        /// <param name="pageWidth">Širina stranice</param>
        /// <param name="margineLeft">Leva margina</param>
        /// <param name="enter">Novi red</param>
        /// <param name="pageHeight">Visina stranice</param>
        /// <param name="valueDetailsRecords"> Vrednosti</param>
        /// <param name="valueName">Naziv header-a</param>
        /// <returns>Uspešnost</returns>
        private bool PrintVisualTask(ref Graphics graphics, ref float height, int pageWidth, int margineLeft, float enter, float pageHeight, List<ValueDetails> valueDetailsRecords, string valueName)
        {
            // Five columns: column 0 holds the value name, and columns 1 to 4 hold label and
            // verdict pairs. With pageWidth 800 and margineLeft 50 the columns start at 50, 200,
            // 350, 500 and 650. maxSize caps the loop at 112 items, which is 28 rows of four.
            int startColumnSize = (pageWidth - margineLeft) / 5;
            float hedearMargin = height;
            float startMargine = margineLeft;
            float topMargine = height;
            int maxSize = 112;
            ValueDetails date = valueDetailsRecords.FirstOrDefault(x => x.Key == "VAL_DateTime");
            List<string> vizValuesSplited = valueDetailsRecords.FirstOrDefault(x => x.Key == "VIS_Values").Value.Replace('\n', '\0').Replace((char)1, '\n').Replace((char)2, '\n').Split('\n').ToList();
            // With several VIS_Values records, the first two pieces of each record are taken as
            // one label and verdict pair. A record with a single piece adds its first piece, then
            // throws on the second, and the loop continues.
            if (valueDetailsRecords.Count(x => x.Key == "VIS_Values") > 1)
            {
                vizValuesSplited = new List<string>();
                var vizValuesRecords = valueDetailsRecords.Where(x => x.Key == "VIS_Values").ToList();
                for (int i = 0; i < vizValuesRecords.Count; i++)
                {
                    try
                    {
                        vizValuesSplited.Add(valueDetailsRecords.Where(x => x.Key == "VIS_Values").ElementAt(i).Value.Replace((char)1, '\n').Replace((char)2, '\n').Split('\n')[0]);
                        vizValuesSplited.Add(valueDetailsRecords.Where(x => x.Key == "VIS_Values").ElementAt(i).Value.Replace((char)1, '\n').Replace((char)2, '\n').Split('\n')[1]);
                    }
                    catch (Exception)
                    {
                        continue;
                    }
                }
            }

            // Drops the empty piece a trailing separator leaves at the end.
            if (vizValuesSplited.LastOrDefault().Equals(string.Empty))
            {
                vizValuesSplited.RemoveAt(vizValuesSplited.Count - 1);
            }

            // The test date is appended as one more label and value pair, so it lands in the grid
            // like the other pairs.
            if (date != null)
            {
                vizValuesSplited.Add(LangDictionary.Properties.Resource.Date);
                vizValuesSplited.Add(date.Value);
            }
            for (int i = 0; i < maxSize; i++)
            {
                // The loop ends at the first index with no item four positions later, and height
                // goes down to the lowest cell drawn.
                if (vizValuesSplited.ElementAtOrDefault(i + 4) == null)
                {
                    height = hedearMargin;
                    break;
                }

                // Every fourth item starts a new row at column 1, below the tallest cell of the
                // previous row; the separating line starts at column 1 because column 0 spans the
                // whole block.
                if ((i % 4) == 0 && i != 0)
                {
                    startMargine = margineLeft + startColumnSize;
                    height = hedearMargin;
                    graphics.DrawLine(pen, new PointF(margineLeft + startColumnSize, hedearMargin), new PointF(pageWidth, hedearMargin));
                }
                else
                {
                    startMargine = startMargine + startColumnSize;
                }


                // Even indices are labels printed as stored; odd indices are values turned into
                // display text.
                if ((i % 2) == 0)
                {
                    DrawColumnInRow(ref graphics, vizValuesSplited[i], height, enter, startColumnSize, ref hedearMargin, startMargine, inCenter);
                }
                else if ((i % 2) == 1)
                {
                    // The date is recognised when it is the last item and the item two places from
                    // the end is the Date resource; it is reformatted with Constants.DateFormat.
                    if (date != null && vizValuesSplited[vizValuesSplited.Count - 2].Equals(LangDictionary.Properties.Resource.Date) && i.Equals(vizValuesSplited.Count - 1))
                    {
                        DrawColumnInRow(ref graphics, Convert.ToDateTime(vizValuesSplited[i]).ToString(Constants.DateFormat), height, enter, startColumnSize, ref hedearMargin, startMargine, inCenter);
                    }
                    else
                    {
                        // Other values are parsed into EVALUATION with TryParseEnum and shown
                        // through the verdict dictionary.
                        DrawColumnInRow(ref graphics, Dictionary.VerdictDictionary.GetValueName(vizValuesSplited[i].TryParseEnum<EVALUATION>()), height, enter, startColumnSize, ref hedearMargin, startMargine, inCenter);
                    }
                }

                if (vizValuesSplited.ElementAtOrDefault(vizValuesSplited.Count - 3) != null && i == vizValuesSplited.Count - 1)
                {
                    height = hedearMargin;
                }
            }

            // The value name is drawn last, from topMargine, so it fills column 0 beside all rows
            // of the block.
            DrawColumnInRow(ref graphics, valueName, topMargine, enter, startColumnSize, ref hedearMargin, margineLeft, inCenter);
            graphics.DrawLine(pen, new PointF(margineLeft, height), new PointF(pageWidth, height));

            // Six vertical lines: the left margin, the four inner column boundaries and pageWidth.
            DrawVerticalLine(ref graphics, topMargine, margineLeft, height);
            startMargine = margineLeft + startColumnSize;
            DrawVerticalLine(ref graphics, topMargine, startMargine, height);
            startMargine = startMargine + startColumnSize;
            DrawVerticalLine(ref graphics, topMargine, startMargine, height);
            startMargine = startMargine + startColumnSize;
            DrawVerticalLine(ref graphics, topMargine, startMargine, height);
            startMargine = startMargine + startColumnSize;
            DrawVerticalLine(ref graphics, topMargine, startMargine, height);
            startMargine = startMargine + startColumnSize;
            DrawVerticalLine(ref graphics, topMargine, pageWidth, height);


            if (CheckIfEndOfPage(height, pageHeight))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Štampanje vrednosti iz baze
        /// </summary>
        /// <param name="graphics">Objekat za štampu</param>
        /// <param name="height">Trenutna vsina</param>
        /// <param name="pageWidth">Širina stranice</param>
        /// <param name="margineLeft">Leva margina</param>
        /// <param name="enter">Novi red</param>
        /// <param name="pageHeight">Visina stranice</param>
        /// <param name="valueDetailsRecords"> Vrednosti</param>
        /// <param name="type">Vrsta vrednopsti</param>
        /// <param name="valueDetailVerdicts">Verdikt</param>
        /// <returns>Uspešnost</returns>
        private bool PrintValueRow(ref Graphics graphics, ref float height, int pageWidth, int margineLeft, float enter, float pageHeight, ValueDetails[] valueDetailsRecords, VALUE_TYPES type, List<ValueDetails> valueDetailVerdicts)
        {
            string valueName = Dictionary.ValueDictionary.GetValueName(type);
            // Five columns and two details per row. For i = 0 the key goes in column 1 and the
            // value in column 2; for i = 1 the key goes in column 3 and the value in column 4, and
            // then the row closes.
            int startColumnSize = (pageWidth - margineLeft) / 5;
            float hedearMargin = height;
            float startMargine = margineLeft;
            float topMargine = height;
            float bottomMargin = 0;
            if (type == VALUE_TYPES.ValueVisualInspection)
            {
                height = height = height + enter;
                bottomMargin = height;
            }
            else
            {
                bottomMargin = height;
            }



            // With no details nothing is drawn and false is returned, so an empty value never
            // breaks the page.
            if (valueDetailsRecords.Length != 0)
            {
                for (int i = 0; i < valueDetailsRecords.Length; i++)
                {
                    if ((i % 2) == 0)
                    {
                        startMargine = margineLeft + startColumnSize;
                    }
                    else
                    {
                        startMargine = startMargine + startColumnSize;
                    }

                    // Enum.Parse throws ArgumentException for a key that is not a
                    // VALUE_DETAILS_TYPES member; the key is shown through its dictionary name.
                    DrawColumnInRow(ref graphics, Dictionary.ValueDetailsDictionary.GetValueDetailsName((VALUE_DETAILS_TYPES)Enum.Parse(typeof(VALUE_DETAILS_TYPES), valueDetailsRecords[i].Key)), height, enter, startColumnSize, ref bottomMargin, startMargine, inCenter);
                    startMargine = startMargine + startColumnSize;
                    if ((VALUE_DETAILS_TYPES)Enum.Parse(typeof(VALUE_DETAILS_TYPES), valueDetailsRecords[i].Key) == VALUE_DETAILS_TYPES.VAL_DateTime)
                    {
                        // Date details are parsed with Convert.ToDateTime, which uses the current
                        // culture, and are printed in Constants.DateFormat.
                        DrawColumnInRow(ref graphics, Convert.ToDateTime(valueDetailsRecords[i].Value).ToString(Constants.DateFormat), height, enter, startColumnSize, ref bottomMargin, startMargine, inCenter);
                    }
                    else
                    {
                        // The record's Value is overwritten with the translated text, taking the
                        // first verdict or null into account, and the changed record is what gets
                        // drawn.
                        valueDetailsRecords[i].Value = Dictionary.ValueDetailsDictionary.ValueDetalisDictionary(valueDetailsRecords[i], valueDetailVerdicts.FirstOrDefault());
                        DrawColumnInRow(ref graphics, valueDetailsRecords[i].Value, height, enter, startColumnSize, ref bottomMargin, startMargine, inCenter);
                    }

                    // After the second pair of a row, height moves below its tallest cell, and a
                    // line from column 1 separates it from the next row.
                    if ((i % 2) != 0)
                    {
                        height = bottomMargin;
                        graphics.DrawLine(pen, new PointF(margineLeft + startColumnSize, bottomMargin), new PointF(pageWidth, bottomMargin));
                    }
                    // With an odd number of details the last row has one pair, and height still
                    // has to move below it.
                    if (i == valueDetailsRecords.Length - 1)
                    {
                        height = bottomMargin;
                    }
                }
                // The value name is drawn from hedearMargin into column 0 after the rows, so it
                // sits beside all of them.
                DrawColumnInRow(ref graphics, valueName, hedearMargin, enter, startColumnSize, ref bottomMargin, margineLeft, inCenter);
                graphics.DrawLine(pen, new PointF(margineLeft, height), new PointF(pageWidth, height));

                DrawVerticalLine(ref graphics, topMargine, margineLeft, height);
                startMargine = margineLeft + startColumnSize;
                DrawVerticalLine(ref graphics, topMargine, startMargine, height);
                startMargine = startMargine + startColumnSize;
                DrawVerticalLine(ref graphics, topMargine, startMargine, height);
                startMargine = startMargine + startColumnSize;
                DrawVerticalLine(ref graphics, topMargine, startMargine, height);
                startMargine = startMargine + startColumnSize;
                DrawVerticalLine(ref graphics, topMargine, startMargine, height);
                startMargine = startMargine + startColumnSize;
                DrawVerticalLine(ref graphics, topMargine, pageWidth, height);

                if (CheckIfEndOfPage(height, pageHeight))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Print stranice
        /// </summary>
        /// <param name="sender">Objekat koji poziva akciju</param>
        /// <param name="e">Argumenti</param>
        private void Pdoc_PrintPage(System.Object sender, System.Drawing.Printing.PrintPageEventArgs e)
        {
            // Runs once per page. The page size, margins and line height are worked out again on
            // every call from the event arguments.
            RectangleF marginBounds = e.MarginBounds;
            RectangleF printableArea = e.PageSettings.PrintableArea;
            if (!printAction)
            {
                // Only the preview shifts the origin by the printable area offset; printAction is
                // true for paper and PDF jobs.
                e.Graphics.TranslateTransform(printableArea.X, printableArea.Y);
            }
            // With OriginAtMargins the margin bounds are used; otherwise the printable area is
            // used, with width and height swapped in landscape. Example: a portrait printable area
            // of 827 by 1169 yields a height of 827 when the page is landscape.
            int pageHeight = (int)Math.Floor(pdoc.OriginAtMargins ? marginBounds.Height : (e.PageSettings.Landscape ? printableArea.Width : printableArea.Height));
            int pageWidth = (int)Math.Floor(pdoc.OriginAtMargins ? marginBounds.Width : (e.PageSettings.Landscape ? printableArea.Height : printableArea.Width));
            int margineLeft = e.PageSettings.Margins.Left;
            int margineRight = e.PageSettings.Margins.Right;
            int margineTop = e.PageSettings.Margins.Top;
            int margineBottom = e.PageSettings.Margins.Bottom;
            int maximumPageHeight = pageHeight;
            int maximumPageWidth = pageWidth;
            this.margineRight = margineRight;
            Font font = FontSize;
            // enter is the height of one text line in the report font and serves as the vertical
            // step between blocks.
            float enter = e.Graphics.MeasureString("\n", font).Height;
            float height = (float)margineTop;
            // The right edge of all tables is the page width minus the right margin.
            int pageWidthCorret = maximumPageWidth - margineRight;
            margineLeftMain = margineLeft;
            pageWidthMain = pageWidthCorret;
            Graphics graphics = e.Graphics;
            printSettingExtensionReference = printSettingExtension;
            // Inherited layout values are refreshed for every page.
            minimumSizeOfHedear = 70;
            GC.Collect();
            GC.WaitForPendingFinalizers();
            // All counters at zero and all flags off mark the first page of a job. Only then are
            // the logo, report title and main table drawn and the tests loaded.
            if (numberOfSkipTest == 0 && numberOfSkipValue == 0 && !skipValueRow && !skipVisualTask && !skipEvaluation && !skipVisualComment)
            {
                Image imageLogo = PrintLogo();
                if (imageLogo != null)
                {
                    graphics.DrawImage(imageLogo, DrawAtMiddlePage(margineLeft, margineRight, maximumPageWidth, imageLogo.Width, height));
                    height = height + imageLogo.Size.Height + (enter * 2);
                }
                PrintRaportName(ref graphics, SETTING_TYPES.DetailRaportName, ref height, margineLeft, SETTING_TYPES.DetailRaportName, pageWidthMain);
                height = height + 7;
                PrintMainArray(ref graphics, ref height, pageWidthCorret, margineLeft, margineRight, enter);
                height = height + enter;
                // The device list and its tests are loaded once per job and reused by the
                // continuation pages.
                deviceList = GetTreeDevice();
                using (var db = new DatabaseConnection())
                {
                    deviceTestRecord = GetTreeElementTest(deviceList, db);
                }
            }
            // The lowest usable y passed down is the page height minus the bottom margin; a true
            // result asks for another page.
            if (PrintInspection(ref graphics, ref height, pageWidthCorret, margineLeft, enter, maximumPageHeight - margineBottom))
            {
                e.HasMorePages = true;
            }
            // PrintDemo runs on every page after its content, using the full page bounds.
            PrintDemo(ref graphics, e.PageBounds);
        }

        /// <summary>
        /// Sledeća stranica
        /// </summary>
        /// <param name="sender">Objekat koji poziva akciju</param>
        /// <param name="e">Argumenti</param>
        public void PreviewNextPage(object sender, EventArgs e)
        {
            // dlg exists only after ShowPrintPreView has created it; before that this handler does
            // nothing.
            if (dlg != null)
            {
                // Moves the preview one page forward and repaints the dialog.
                dlg.PrintPreviewControl.StartPage = dlg.PrintPreviewControl.StartPage + 1;
                dlg.Refresh();
            }
        }
    }
}
