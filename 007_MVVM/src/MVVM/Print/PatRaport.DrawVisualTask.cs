/*
 * Draws one item's visual-check results as a bordered four-column table inside the paged report.
 * It first draws a header row of two scope/verdict pairs. Then it splits the item's details string
 * into name/flag pairs and draws two pairs per row. An optional comment row follows, taken from
 * the third-last entry. Finally it advances the shared height, sets skipVisualTest, and reports
 * whether the page is full so the caller can continue on a new page.
 */
using ClosedXML.Excel;
using DataTypes;
using Helpers;
using LangDictionary.Properties;
using MVVM;
using MVVM;
using MVVM.Interfaces;
using Newtonsoft.Json;
using System;
using System.Drawing;
using System.Dynamic;

namespace MVVM.Print
{
    public partial class PatRaport : PrintMain, IPrintRaport
    {

         private bool DrawVisualTask(ref Graphics graphics, ref float height, int pageWidth, int margineLeft, float enter, float pageHeight, dynamic valueDetails)
        {
            // Four equal columns across the space right of the left margin, used as name, verdict,
            // name, verdict.
            var columnWidth = (pageWidth - margineLeft) / 4;
            // _height collects the lowest bottom reached by the cells of the current row through
            // the ref argument. _startHeight keeps the table top so the vertical borders can be
            // drawn over the whole table at the end.
            var _height = height;
            var x = margineLeft;
            var _startHeight = height;

            // Both control characters are turned into tabs so a single Split yields a flat list of
            // alternating name and flag entries.
            var array = valueDetails.Details.Value.Replace('\u0001', '\t').Replace('\u0002', '\t').Split('\t');

            DrawColumnInRow(ref graphics, Resource.Scope, height, enter, columnWidth, ref _height, x);
            x += columnWidth;

            DrawColumnInRow(ref graphics, Resource.Verdict, height, enter, columnWidth, ref _height, x);
            x += columnWidth;

            DrawColumnInRow(ref graphics, Resource.Scope, height, enter, columnWidth, ref _height, x);
            x += columnWidth;

            DrawColumnInRow(ref graphics, Resource.Verdict, height, enter, columnWidth, ref _height, x);
            x += columnWidth;

            // The next rows start below the bottom the header cells reached.
            height = _height;

            graphics.DrawLine(pen, margineLeft, _height, pageWidth, _height);

            x = margineLeft;

            // The last three entries are not result pairs, so the loop stops before them; the
            // third-last is read later as the comment.
            for (var i = 0; i < array.Length - 3; i += 2)
            {
                // After every two pairs (four entries) a new row starts at the left margin, below
                // the previous row's bottom, with a separator line.
                if (i % 4 == 0 && i != 0)
                {
                    x = margineLeft;
                    height = _height;

                    graphics.DrawLine(pen, margineLeft, _height, pageWidth, _height);
                }

                DrawColumnInRow(ref graphics, array[i], height, enter, columnWidth, ref _height, x);
                x += columnWidth;

                // A flag of exactly "1" prints as positive; any other value prints as negative.
                DrawColumnInRow(ref graphics, array[i + 1] == "1" ? Resource.Positive : Resource.Negative, height, enter, columnWidth, ref _height, x);
                x += columnWidth;

                // With 11 entries, pairs start at i = 0, 2, 4 and 6; at i = 6 (11 - 5) height
                // moves to the bottom of that final row.
                if (i == array.Length - 5)
                {
                    height = _height;
                }
            }

            graphics.DrawLine(pen, margineLeft, height, pageWidth, height);

            x = margineLeft;

            // Five vertical borders, at the four column starts and the right edge, run from the
            // table top to the current bottom.
            DrawVerticalLine(ref graphics, _startHeight, x, height, false);
            x += columnWidth;

            DrawVerticalLine(ref graphics, _startHeight, x, height, false);
            x += columnWidth;

            DrawVerticalLine(ref graphics, _startHeight, x, height, false);
            x += columnWidth;

            DrawVerticalLine(ref graphics, _startHeight, x, height, false);
            x += columnWidth;

            DrawVerticalLine(ref graphics, _startHeight, pageWidth, height, false);

            if (array.Length > 2 && !string.IsNullOrEmpty(array[array.Length - 3]))
            {
                x = margineLeft;
                _height = height;

                DrawColumnInRow(ref graphics, Resource.Comment, height, enter, columnWidth, ref _height, x);
                x += columnWidth;

                // The comment text gets one wide cell after the label column; columnWidth is
                // restored afterwards for the border positions.
                columnWidth = pageWidth - margineLeft * 2 - 50;

                DrawColumnInRow(ref graphics, array[array.Length - 3], height, enter, columnWidth, ref _height, x);
                x += columnWidth;

                columnWidth = (pageWidth - margineLeft) / 4;

                x = margineLeft;
                height = _height;

                graphics.DrawLine(pen, margineLeft, height, pageWidth, height);

                // These borders also start at the table top, so they redraw over the grid above
                // and add a divider after the label column.
                DrawVerticalLine(ref graphics, _startHeight, x, height, false);
                x += columnWidth;

                DrawVerticalLine(ref graphics, _startHeight, x, height, false);
                DrawVerticalLine(ref graphics, _startHeight, pageWidth, height, false);
            }

            // One blank line is left below the table before the page-end check.
            height += enter;
            skipVisualTest = true;

            if (CheckIfEndOfPage(height, pageHeight))
            {
                return true;
            }

            return false;
        }
    }
}
