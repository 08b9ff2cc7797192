/*
 * Draws one page of a PAT report onto the Graphics of a PrintDocument PrintPage event, using
 * System.Drawing with sizes from the page settings. The handler moves a vertical cursor down the
 * page, passing it by ref to the header panel, the title rows and the device section. A true
 * result from the device section asks the printer for another page. The visual-test table turns a
 * delimited details string into name and verdict rows.
 */
using Domain.Client;
using Domain;
using Domain;
using Helpers;
using Helpers;
using LangDictionary.Properties;
using MVVM.CustomControls;
using MVVM.Interfaces;
using MVVM;
using MVVM;
using QRCoder;
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Brush = System.Drawing.Brush;
using Color = System.Drawing.Color;
using Pen = System.Drawing.Pen;

namespace MVVM.Print
{
    internal partial class PATRaport2: PrintMain, IPrintRaport
    {
        /// <summary>
        /// Fields keep their values between PrintPage calls, so counters and flags set while
        /// drawing one page carry over to the next page.
        /// </summary>
        private int numberOfSkipDevice = 0;
        private int numberOfSkipTest = 0;
        private int numberOfSkipMeas;
        private int numberOfSkipImage = 0;

        private bool skipHeader;
        private bool skipVisualTest;
        private bool skipVisualMeas;
        private bool skipFooter;
        private bool skipImage;
        private bool clearPage = false;

        private int margineRight;

        private PrintDocument pdoc = null;
        private System.Windows.Forms.PrintPreviewDialog dlg;
        private bool printAction;

        public PrintSettingExtension printSettingExtension { get; set; }
        private PaperSize sizeA4;
        private Domain.Settings.Setting _currentLanguge;
        private Test testInfo;
        private int SizePrint;
        private void Pdoc_PrintPage(object sender, PrintPageEventArgs e)
        {
            // Every page is forced to the stored sizeA4 paper size before any measuring.
            e.PageSettings.PaperSize = sizeA4;

            RectangleF marginBounds = e.MarginBounds;
            RectangleF printableArea = e.PageSettings.PrintableArea;

            // Outside a print action the origin moves to the printable-area corner, so coordinates
            // are measured from there.
            if (!printAction)
            {
                e.Graphics.TranslateTransform(printableArea.X, printableArea.Y);
            }

            // In landscape the printable height becomes the width: a 827x1169 printable area gives
            // pageWidth 1169.
            int pageWidth = (int)Math.Floor(pdoc.OriginAtMargins ? marginBounds.Width :
                (e.PageSettings.Landscape ? printableArea.Height : printableArea.Width));

            int pageHeight = (int)Math.Floor(pdoc.OriginAtMargins ? marginBounds.Height :
                (e.PageSettings.Landscape ? printableArea.Width : printableArea.Height));
            int margineLeft = e.PageSettings.Margins.Left;
            int margineRight = e.PageSettings.Margins.Right;
            int margineTop = e.PageSettings.Margins.Top;
            int margineBottom = e.PageSettings.Margins.Bottom;

            // Despite the names, these hold the full page size; pdfWidth takes off only the right
            // margin, e.g. 827 - 100 = 727.
            int pageWidthMinusMargines = pageWidth;
            int pageHeightMiusMargines = pageHeight;
            this.margineRight = margineRight;
            // The height of a newline in FontSize is the standard row step for the sections below.
            float rowHeight = e.Graphics.MeasureString("\n", FontSize).Height;

            float startHeight = margineTop;

            int pdfWidth = pageWidthMinusMargines - margineRight;

            Graphics g = e.Graphics;

            minimumSizeOfHedear = 20;

            GC.Collect();
            GC.WaitForPendingFinalizers();

            printSettingExtensionReference = printSettingExtension;
            float addBeforeTest = startHeight;
            //header part start
            DrawHeaderInfoPanel(ref g, ref startHeight, margineLeft, pageWidthMinusMargines, margineTop, rowHeight);

            // Title rows start at a fixed 170 units below the top margin, whatever the header
            // panel did to its cursor: a top margin of 100 gives 270.
            addBeforeTest = margineTop + 150 + 20;

            DrawTitleRows(ref g, ref addBeforeTest, pageWidthMinusMargines);

            addBeforeTest += 10;

            // The device section may draw down to the page height less the bottom margin.
            if (DrawDeviceSection(ref g, ref addBeforeTest, pageWidthMinusMargines, rowHeight, margineLeft, pdfWidth, pageHeightMiusMargines - margineBottom)) { e.HasMorePages = true; }

            PrintDemo(ref g, e.PageBounds);


            if (clearPage) { e.Graphics.Clear(Color.White); }
        }

        /// <summary>
        /// Draws the title, then moves the cursor back so the right-aligned Verdict header shares
        /// that row. The header's width is its text width plus 50, so it ends exactly at
        /// pageWidthMinusMargines.
        /// </summary>
        private void DrawVisualTestTable(ref Graphics graphics, ref float startHeight, int pageWidthMinusMargines, int margineLeft, float enter, float pageHeight, dynamic visualValue)
        {
            var tempStartHeight = startHeight;

            DrawTitle(ref graphics, ref startHeight, pageWidthMinusMargines, margineLeft, enter, pageHeight, LangDictionary.Properties.Resource.PATRaport2VisualTest);

            startHeight = tempStartHeight;

            DrawStringInRectangle(ref graphics, LangDictionary.Properties.Resource.Verdict, pageWidthMinusMargines - graphics.MeasureString(LangDictionary.Properties.Resource.Verdict, FontSize).Width - 50, ref startHeight, (int)(graphics.MeasureString(LangDictionary.Properties.Resource.Verdict, FontSize).Width) + 50, enter);

            var testDetails = visualValue.Details.Value.Replace('\u0001', '\t').Replace('\u0002', '\t').Split('\t');

            // Stepping by two and stopping before Length-1 ignores a trailing token that has no
            // pair; pairs with an empty name are skipped.
            for (int i = 0; i < testDetails.Length - 1; i += 2)
            {
                var rowStartHeight = startHeight;
                if (!string.IsNullOrEmpty(testDetails[i]))
                {
                    // The name box spans the full row. The cursor is then reset so the verdict
                    // fills the rightmost 100 units of the same row: "1" is positive, anything
                    // else negative.
                    DrawStringInRectangle(ref graphics, testDetails[i], margineLeft, ref startHeight, pageWidthMinusMargines, enter);
                    startHeight = rowStartHeight;
                    DrawStringInRectangle(ref graphics, testDetails[i + 1] == "1" ? LangDictionary.Properties.Resource.PATRaport2PositiveResult : LangDictionary.Properties.Resource.PATRaport2NegativeResult, pageWidthMinusMargines - 100, ref startHeight, 100, enter);
                }
            }
            // Side borders run from the table top to the final cursor, and the bottom line closes
            // the table.
            DrawVerticalLine(ref graphics, tempStartHeight, margineLeft, startHeight);
            DrawVerticalLine(ref graphics, tempStartHeight, pageWidthMinusMargines, startHeight);

            graphics.DrawLine(pen, new PointF(margineLeft, startHeight), new PointF(pageWidthMinusMargines, startHeight));
        }
    }
}
