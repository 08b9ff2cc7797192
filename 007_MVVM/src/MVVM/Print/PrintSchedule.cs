/*
 * Prints a calibration schedule as a six-column table, one row per schedule element, through a
 * print preview window. Print wires Pdoc_PrintPage to the document's PrintPage event. Each page
 * handler call draws the header, then as many rows as fit, then closes the table with vertical
 * lines. The skipElement field carries the next row index from one page to the next. It is reset
 * to zero once every row has been drawn.
 */
using DataTypes;
using LangDictionary.Properties;
using MVVM.CustomControls;
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace MVVM.Print
{
    public class PrintSchedule : PrintMain
    {
        /// <summary>
        /// Index of the first schedule element the next page starts with. It is advanced once per
        /// drawn row and reset to zero when the last row is done, so a later print pass starts from
        /// row zero again.
        /// </summary>
        int skipElement = 0;
        ScheduleElement[] _scheduleElement;

        public PrintSchedule(ScheduleElement[] scheduleElement)
        {
            _scheduleElement = scheduleElement;
        }

        /// <summary>
        /// Метод для виведення
        /// </summary>
        public void Print()
        {
            PrintDocument document = new PrintDocument();
            PrinterSettings printerSettings = new PrinterSettings();

            PrintDialog printDialog = new PrintDialog();
            printDialog.Document = document;

            PrintPreviewDialog printPrev = new PrintPreviewDialog();
            // The handler is called once per page for as long as it sets HasMorePages.
            document.PrintPage += new PrintPageEventHandler(Pdoc_PrintPage);
            printPrev.Document = document;
            printPrev.TopLevel = true;
            printPrev.ShowDialog();    //Відображення даних для виведення
            return;
        }

        /// <summary>
        /// Обробка побудови виведення протоколу
        /// </summary>
        private void Pdoc_PrintPage(object sender, PrintPageEventArgs e)
        {
            var marginLeft = e.PageSettings.Margins.Left;
            var marginRight = e.PageSettings.Margins.Right;
            var marginTop = e.PageSettings.Margins.Top;
            var marginBottom = e.PageSettings.Margins.Bottom;

            var pageWidthLand = e.PageSettings.PaperSize.Width;
            var pageHeightLand = e.PageSettings.PaperSize.Height;

            var enter = e.Graphics.MeasureString("\n", FontSize).Height;
            float height = marginTop;
            // This is the x coordinate of the table's right edge, not a width; the drawing helpers
            // take it as the right bound.
            int pageWidth = pageWidthLand - marginRight;
            var graphics = e.Graphics;
            // The header is drawn at the top of every page. The height variable is passed by ref,
            // so the rows start where the header ended.
            DrawHead(ref graphics, ref height, pageWidth, marginLeft, enter, pageHeightLand - marginBottom);
            if (DrawSchedule(ref graphics, ref height, pageWidth, marginLeft, enter, pageHeightLand - marginBottom))
            {
                // DrawSchedule returns true only when it stopped at the page bottom with rows
                // left. Setting this flag makes the print system call this handler again for
                // another page.
                e.HasMorePages = true;
            }
            return;
        }

        /// <summary>
        /// Загальна інформація
        /// </summary>
        private bool DrawHead(ref Graphics graphics, ref float height, int pageWidth, int margineLeft, float enter, float pageHeight)
        {
            float heightStart = height;
            float heightFix = height;
            // The six columns get equal integer widths, and the remainder goes to the last column.
            // For example, with a left margin of 100 and a right edge of 750, each column is 108
            // wide and the last one is 110.
            int widthColumn = (pageWidth - margineLeft) / 6;
            int additionalWidth = pageWidth - margineLeft - (widthColumn * 6);
            int startWidth = margineLeft;

            graphics.DrawLine(pen, new PointF(margineLeft, height), new PointF(pageWidth, height));
            DrawColumnInRow(ref graphics, Resource.Client, height, enter, widthColumn, ref heightFix, startWidth, false, FillColor);
            startWidth += widthColumn;
            DrawColumnInRow(ref graphics, Resource.Device, height, enter, widthColumn, ref heightFix, startWidth, false, FillColor);
            startWidth += widthColumn;
            DrawColumnInRow(ref graphics, Resource.Localization, height, enter, widthColumn, ref heightFix, startWidth, false, FillColor);
            startWidth += widthColumn;
            DrawColumnInRow(ref graphics, Resource.Date, height, enter, widthColumn, ref heightFix, startWidth, false, FillColor);
            startWidth += widthColumn;
            DrawColumnInRow(ref graphics, Resource.Verdict, height, enter, widthColumn, ref heightFix, startWidth, false, FillColor);
            startWidth += widthColumn;
            DrawColumnInRow(ref graphics, Resource.TestNextDate, height, enter, widthColumn + additionalWidth, ref heightFix, startWidth, false, FillColor);
            // The header cells report their lower edge through heightFix. That value becomes the
            // top of the schedule rows.
            height = heightFix;
            startWidth = margineLeft;
            graphics.DrawLine(pen, new PointF(margineLeft, height), new PointF(pageWidth, height));

            // Vertical lines are drawn after the cells, from the header's top to its bottom, once
            // the header height is known.
            DrawAllVerticalLine(ref graphics, height, widthColumn, margineLeft, heightStart, pageWidth);
            return false;
        }

        /// <summary>
        /// Запис графіку повірки для приладів 
        /// </summary>
        private bool DrawSchedule(ref Graphics graphics, ref float height, int pageWidth, int margineLeft, float enter, float pageHeight)
        {
            // This keeps the rows' top edge, so this page's vertical lines span only the rows
            // drawn here.
            float currentHeight = height;
            float heightFix = height; int widthColumn = (pageWidth - margineLeft) / 6;
            int startWidth = margineLeft;

            graphics.DrawLine(pen, new PointF(margineLeft, height), new PointF(pageWidth, height));

            // Rows resume at skipElement, so each page continues where the previous page stopped.
            for (int i = this.skipElement; i < _scheduleElement.Length; i++)
            {
                DrawColumnInRow(ref graphics, _scheduleElement[i].IdClient, height, enter, widthColumn, ref heightFix, startWidth, false, null);
                startWidth += widthColumn;
                DrawColumnInRow(ref graphics, _scheduleElement[i].IdDevice, height, enter, widthColumn, ref heightFix, startWidth, false, null);
                startWidth += widthColumn;
                DrawColumnInRow(ref graphics, _scheduleElement[i].Localization, height, enter, widthColumn, ref heightFix, startWidth, false, null);
                startWidth += widthColumn;
                DrawColumnInRow(ref graphics, _scheduleElement[i].Date, height, enter, widthColumn, ref heightFix, startWidth, false, null);
                startWidth += widthColumn;
                DrawColumnInRow(ref graphics, _scheduleElement[i].Evaluation, height, enter, widthColumn, ref heightFix, startWidth, false, null);
                startWidth += widthColumn;
                // NextTestDate is parsed with Convert.ToDateTime and re-formatted with
                // Constants.DateFormat. Values that cannot be parsed throw here.
                DrawColumnInRow(ref graphics, Convert.ToDateTime(_scheduleElement[i].NextTestDate).ToString(Constants.DateFormat), height, enter, widthColumn, ref heightFix, startWidth, false, null);
                height = heightFix;
                startWidth = margineLeft;
                graphics.DrawLine(pen, new PointF(margineLeft, height), new PointF(pageWidth, height));

                // The counter is advanced before the page-end check, so the row just drawn is not
                // repeated on the next page.
                skipElement++;
                // The check runs after the row is drawn, using the new bottom edge against the
                // page's lower limit.
                if (CheckIfEndOfPage(height, pageHeight))
                {
                    DrawAllVerticalLine(ref graphics, height, widthColumn, margineLeft, currentHeight, pageWidth);
                    return true;
                }
            }
            // Every row has been drawn, so the index is reset for any later printing of the same
            // document.
            skipElement = 0;
            DrawAllVerticalLine(ref graphics, height, widthColumn, margineLeft, currentHeight, pageWidth);
            return false;
        }

        /// <summary>
        /// Малювання всіх вертикальних
        /// </summary>
        private void DrawAllVerticalLine(ref Graphics graphics, float height, int sizeOfColumn, int margineLeft, float startHeight, float pageWidth)
        {
            // Six lines sit at the left margin plus whole multiples of the column width. A seventh
            // line sits at the right edge, so the wider last column is closed. With margin 100 and
            // width 108 they fall at 100, 208, 316, 424, 532, 640 and 750.
            float widthColumn = margineLeft;
            DrawVerticalLine(ref graphics, startHeight, widthColumn, height, false);
            widthColumn += sizeOfColumn;
            DrawVerticalLine(ref graphics, startHeight, widthColumn, height, false);
            widthColumn += sizeOfColumn;
            DrawVerticalLine(ref graphics, startHeight, widthColumn, height, false);
            widthColumn += sizeOfColumn;
            DrawVerticalLine(ref graphics, startHeight, widthColumn, height, false);
            widthColumn += sizeOfColumn;
            DrawVerticalLine(ref graphics, startHeight, widthColumn, height, false);
            widthColumn += sizeOfColumn;
            DrawVerticalLine(ref graphics, startHeight, widthColumn, height, false);
            widthColumn += sizeOfColumn;
            DrawVerticalLine(ref graphics, startHeight, pageWidth, height, false);
        }
    }
}
