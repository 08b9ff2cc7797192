/*
 * Draws the sections of a printed test report with GDI+ and supplies the text they show. Each
 * drawing method takes the page Graphics and a vertical cursor by reference (startHeight, top or
 * height) and moves it down past what it drew, so a caller can chain sections from top to bottom.
 * Small helpers turn measurement types into labels and split "number unit" strings into value,
 * unit and limit cells for DrawTestRow. Device data comes from the database: GetDeviceDetails
 * picks the tree at numberOfSkipDevice, and GetDeviceDetailValue reads single keys for
 * DrawLeftInfoDevice and DrawFooter. Shared fields such as pen, thickPen, margineRight, FontSize
 * and printSettingExtension set the look and content.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using MVVM.Interfaces;
using Domain.Client;
using Domain.Settings;
using Database;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using LangDictionary.Properties;
using static MVVM.Print.PreviewPrint;
using static MVVM.Print.PreviewPrint.ComperaisonResultsInRanges;
using static MVVM.CustomControls.PrintSettingExtension;
using DataTypes.Enums;
using MVVM.CustomControls;

namespace MVVM.Print
{
    internal partial class PATRaport2 : PrintMain, IPrintRaport
    {
        /// <summary>
        /// Maps a measurement type to its full localized label for the row's name column. ValueNaN
        /// and any unlisted type give an empty string.
        /// </summary>
        private string getName(dynamic valueDetails, VALUE_TYPES type)
        {
            switch (type)
            {
                case VALUE_TYPES.ValueNaN:
                    return "";
                case VALUE_TYPES.ValueHV:
                    return Resource.ValueHV;
                case VALUE_TYPES.ValueIClamp:
                    return Resource.ValueIClamp;
                case VALUE_TYPES.ValueIdelta:
                    return Resource.ValueIdelta;
                case VALUE_TYPES.ValueIEC:
                    return Resource.ValueIEC;
                case VALUE_TYPES.ValueIEC_Complete:
                    // This type and ValuePelVSelV use fixed text instead of a resource string, so
                    // they read the same in every language.
                    return "IEC";
                case VALUE_TYPES.ValueIPE:
                    return Resource.ValueIPE;
                case VALUE_TYPES.ValueISUB:
                    return Resource.ValueISUB;
                case VALUE_TYPES.ValueIt:
                    return Resource.ValueIt;
                case VALUE_TYPES.ValuePower:
                    return Resource.ValuePower;
                case VALUE_TYPES.ValueRCD:
                    return Resource.ValueRCD;
                case VALUE_TYPES.ValueRCDIEC:
                    return Resource.ValueRCDIEC;
                case VALUE_TYPES.ValueRISO:
                    return Resource.ValueRISO;
                case VALUE_TYPES.ValueRPE:
                    return Resource.ValueRPE;
                case VALUE_TYPES.ValueVisualInspection:
                    return Resource.ValueVisualInspection;
                // The two peak-voltage types fall through to one label. The RISO types with and
                // without an underscore further down also share labels.
                case VALUE_TYPES.ValueUP:
                case VALUE_TYPES.ValueU0:
                    return Resource.ValueU0_peak;
                case VALUE_TYPES.ValueUR:
                    return Resource.ValueU0_rms;
                case VALUE_TYPES.ValueRISO_LNPE:
                    return Resource.ValueRISO_LNPE;
                case VALUE_TYPES.ValueRISO_LNS:
                    return Resource.ValueRISO_LNS;
                case VALUE_TYPES.ValueRISO_PES:
                    return Resource.ValueRISO_PES;
                case VALUE_TYPES.ValueRISOLNS:
                    return Resource.ValueRISO_LNS;
                case VALUE_TYPES.ValueRISOPES:
                    return Resource.ValueRISO_PES;
                case VALUE_TYPES.ValueIL:
                    return Resource.ValueIL;
                case VALUE_TYPES.ValueIP:
                    return Resource.ValueIP;
                case VALUE_TYPES.ValuePelVSelV:
                    return "SELV/PELV";
                case VALUE_TYPES.ValueUWeld:
                    return Resource.UWELD_U0Full;
                default:
                    return "";
            }
        }

        /// <summary>
        /// Short counterpart of getName for the abbreviation column. It uses the same case layout,
        /// so a type added to one switch usually needs adding to the other.
        /// </summary>
        private string getShortName(VALUE_TYPES type)
        {
            switch (type)
            {
                case VALUE_TYPES.ValueNaN:
                    return "";
                case VALUE_TYPES.ValueHV:
                    return Resource.ShortCutValueHV;
                case VALUE_TYPES.ValueIClamp:
                    return Resource.ShortCutValueIClamp;
                case VALUE_TYPES.ValueIdelta:
                    return Resource.ShortCutValueIdelta;
                case VALUE_TYPES.ValueIEC:
                    return Resource.ShortCutValueIEC;
                case VALUE_TYPES.ValueIEC_Complete:
                    return "IEC";
                case VALUE_TYPES.ValueIPE:
                    return Resource.ShortCutValueIPE;
                case VALUE_TYPES.ValueISUB:
                    return Resource.ShortCutValueISUB;
                case VALUE_TYPES.ValueIt:
                    return Resource.ShortCutValueIt;
                case VALUE_TYPES.ValuePower:
                    return Resource.ShortCutValuePower;
                case VALUE_TYPES.ValueRCD:
                    return Resource.ShortCutValueRCD;
                case VALUE_TYPES.ValueRCDIEC:
                    return Resource.ShortCutValueRCDIEC;
                case VALUE_TYPES.ValueRISO:
                    return Resource.ShortCutValueRISO;
                case VALUE_TYPES.ValueRPE:
                    return Resource.ShortCutValueRPE;
                case VALUE_TYPES.ValueVisualInspection:
                    return Resource.ShortCutValueVisualInspection;
                case VALUE_TYPES.ValueUP:
                case VALUE_TYPES.ValueU0:
                    return Resource.ShortCutValueU0_peak;
                case VALUE_TYPES.ValueUR:
                    return Resource.ShortCutValueU0_rms;
                // Unlike getName, the LN-PE insulation type has no short form of its own and
                // reuses the plain RISO abbreviation.
                case VALUE_TYPES.ValueRISO_LNPE:
                    return Resource.ShortCutValueRISO;
                case VALUE_TYPES.ValueRISO_LNS:
                    return Resource.ShortCutValueRISO_LNS;
                case VALUE_TYPES.ValueRISO_PES:
                    return Resource.ShortCutValueRISO_PES;
                case VALUE_TYPES.ValueRISOLNS:
                    return Resource.ShortCutValueRISO_LNS;
                case VALUE_TYPES.ValueRISOPES:
                    return Resource.ShortCutValueRISO_PES;
                case VALUE_TYPES.ValueIL:
                    return Resource.ShortCutValueIL;
                case VALUE_TYPES.ValueIP:
                    return Resource.ShortCutValueIP;
                case VALUE_TYPES.ValuePelVSelV:
                    return "SELV/PELV";
                case VALUE_TYPES.ValueUWeld:
                    return Resource.UWELD_U0;
                default:
                    return "";
            }
        }

        /// <summary>
        /// Takes the last space-separated token of a measured string as its unit and puts it in
        /// brackets: "12.5 mA" gives "[mA]". A string without spaces is returned whole in brackets,
        /// so "OK" gives "[OK]". Only null gives "---".
        /// </summary>
        private string getUnit(string value)
        {
            if (value == null)
            {
                return "---";
            }
            string[] splitText = value.Split(' ');
            if (splitText.Length > 0)
            {
                return "[" + splitText[splitText.Length - 1] + "]";
            }
            return "---";
        }

        /// <summary>
        /// Returns every token except the last, each followed by a space: "12.5 mA" gives "12.5 "
        /// and "1 000 V" gives "1 000 ". A string with one token comes back unchanged, and null
        /// gives "---".
        /// </summary>
        private string getValue(string value)
        {
            if (value == null)
            {
                return "---";
            }
            string[] splitText = value.Split(' ');
            if (splitText.Length == 1)
            {
                return value;
            }
            else if (splitText.Length > 1)
            {
                // The value is built by concatenation, so the trailing space stays in the result
                // that getLimit and the table cells show.
                string newvalue = string.Empty;
                for (int i = 0; i < splitText.Length - 1; i++)
                {
                    newvalue += splitText[i] + " ";
                }
                return newvalue;
            }
            else
            {
                return "---";
            }
        }

        /// <summary>
        /// Turns a limit string into a one-sided bound. The type code picks the "&lt; " or "&gt; "
        /// prefix, and getValue supplies the number without its unit. For example, "2 MΩ" with code
        /// 11 gives "&gt; 2 ". Codes not listed give "---", and a null value gives "&lt; ---" or
        /// "&gt; ---".
        /// </summary>
        private string getLimit(string value, int type)
        {
            switch (type)
            {
                case 1:
                case 2:
                case 5:
                case 6:
                case 7:
                case 12:
                case 14:
                case 15:
                case 21:
                case 22:
                case 23:
                case 24:
                case 25:
                case 26:
                    return "< " + getValue(value);
                case 11:
                case 16:
                case 17:
                case 18:
                case 19:
                case 20:
                case 27:
                    return "> " + getValue(value);
                default:
                    return "---";
            }
        }

        /// <summary>
        /// Draws one table row of six cells whose widths are 30, 10, 10, 20, 15 and 15 percent of
        /// pageWidth, adding up to the full width. With margin 40 and width 500, the cells start at
        /// x = 40, 190, 240, 290, 390 and 465, and the row ends at 540.
        /// </summary>
        private void DrawTestRow(ref Graphics graphics, ref float startHeight, int margineLeft, float enter, int pageWidth, string testName, string shortName, string unit, string measuredValue, string limit, string evaluate)
        {
            float pageX = margineLeft;
            float pageY = startHeight;
            float startHeightBefore = startHeight;

            // Every cell starts at the same startHeight, and each one gets pageY by reference. The
            // value DrawColumnInRow leaves in pageY after the last cell is taken as the row's
            // bottom.
            DrawColumnInRow(ref graphics, testName, startHeight, enter, (int)(pageWidth * 0.3f), ref pageY, pageX, false);
            DrawColumnInRow(ref graphics, shortName, startHeight, enter, (int)(pageWidth * 0.10f), ref pageY, pageWidth * 0.3f + margineLeft, true);
            DrawColumnInRow(ref graphics, unit, startHeight, enter, (int)(pageWidth * 0.10f), ref pageY, pageWidth * 0.4f + margineLeft, true);
            DrawColumnInRow(ref graphics, measuredValue, startHeight, enter, (int)(pageWidth * 0.20f), ref pageY, pageWidth * 0.5f + margineLeft, true);
            DrawColumnInRow(ref graphics, limit, startHeight, enter, (int)(pageWidth * 0.15f), ref pageY, pageWidth * 0.7f + margineLeft, true);
            DrawColumnInRow(ref graphics, evaluate, startHeight, enter, (int)(pageWidth * 0.15f), ref pageY, pageWidth * 0.85f + margineLeft, true);
            // Moving the caller's cursor to the row bottom lets the next row start directly below
            // this one.
            startHeight = pageY;
            graphics.DrawLine(pen, new PointF(margineLeft, pageY), new PointF(pageWidth + margineLeft, pageY));
            pageX = margineLeft;
            // The vertical separators are drawn last because the row height is known only after
            // all cells are drawn. They run from the old top to the new bottom at the same
            // fractions used for the cells.
            DrawVerticalLine(ref graphics, startHeightBefore, pageX, startHeight);
            DrawVerticalLine(ref graphics, startHeightBefore, margineLeft + (int)(pageWidth * 0.3f), startHeight);
            DrawVerticalLine(ref graphics, startHeightBefore, margineLeft + (int)(pageWidth * 0.4f), startHeight);
            DrawVerticalLine(ref graphics, startHeightBefore, margineLeft + (int)(pageWidth * 0.5f), startHeight);
            DrawVerticalLine(ref graphics, startHeightBefore, margineLeft + (int)(pageWidth * 0.7f), startHeight);
            DrawVerticalLine(ref graphics, startHeightBefore, margineLeft + (int)(pageWidth * 0.85f), startHeight);
            DrawVerticalLine(ref graphics, startHeightBefore, margineLeft + pageWidth, startHeight);
        }

        /// <summary>
        /// Event handler for the preview dialog. It moves the preview forward one page by raising
        /// StartPage.
        /// </summary>
        public void PreviewNextPage(Object sender, EventArgs e)
        {
            dlg.PrintPreviewControl.StartPage += 1;
        }

        /// <summary>
        /// Returns the detail records of the device at position numberOfSkipDevice in
        /// GetTreeDevice(), leaving out the "ContactPerson" entry. It also stores the device count
        /// in SizePrint. If the index is past the end, it returns an empty array and SizePrint
        /// keeps its old value.
        /// </summary>
        private TreeDetails[] GetDeviceDetails()
        {
            using (var databaseConnection = new DatabaseConnection())
            {
                Tree[] trees = GetTreeDevice();
                int index = numberOfSkipDevice;
                // The loop body always returns on its first pass, so this works as a bounds check
                // on index.
                while (index < trees.Length)
                {
                    SizePrint = trees.Length;
                    int treeId = trees[index].Id;
                    return databaseConnection.DbClient.ClientControllerManager.TreeDetailsControllers.GetTreeDetails().Where(x => x.TreeId == treeId && x.Key != "ContactPerson").ToArray();
                }
            }
            return new TreeDetails[] { };
        }

        /// <summary>
        /// Draws the hazard section: a title, then three check boxes with labels side by side. Each
        /// box is checked when printSettingExtension.DangerInfo contains its flag. On return, top
        /// is below the tallest label.
        /// </summary>
        private void DrawDangerInfoSection(ref Graphics graphics, ref float top, int pageWidth, int margineLeft, int pageWidthMinusMargines, float enter)
        {
            DrawStringInRectangle(ref graphics, Resource.PATRaport2DangerSectionTitle, margineLeft, ref top, pageWidthMinusMargines, enter);
            // localTop holds the lowest bottom reached by any label. localLeftTop keeps the row's
            // top so every column starts on the same line.
            float localTop = top;
            float localLeft = margineLeft + 5;

            float localLeftTop = top;

            DrawCheckBox(ref graphics, localLeft, localLeftTop, printSettingExtension.DangerInfo.Contains(DANGER_INFO_EVALUATE.FireDanger));
            // All operands are ints, so the division truncates before the value becomes a float. A
            // usable width of 620 gives (620 - 120) / 3 = 166 per column.
            float columnWidth = (pageWidthMinusMargines - 120) / 3;
            // Each label sits 20 units right of its 15-unit check box.
            localLeft += 20;
            DrawStringInRectangle(ref graphics, Resource.PATRaport2FlameDanger, localLeft, ref top, (int)columnWidth, enter);
            localLeft += columnWidth;
            if (localTop < top)
            {
                localTop = top;
            }
            // top goes back to the row's top so the next column is not pushed below the label just
            // drawn.
            top = localLeftTop;

            DrawCheckBox(ref graphics, localLeft, localLeftTop, printSettingExtension.DangerInfo.Contains(DANGER_INFO_EVALUATE.Electrocution));
            localLeft += 20;
            DrawStringInRectangle(ref graphics, Resource.PATRaport2ElectricalDanger, localLeft, ref top, (int)columnWidth, enter);
            localLeft += columnWidth;
            if (localTop < top)
            {
                localTop = top;
            }
            top = localLeftTop;

            DrawCheckBox(ref graphics, localLeft, localLeftTop, printSettingExtension.DangerInfo.Contains(DANGER_INFO_EVALUATE.MechanicDanger));
            localLeft += 20;
            // The last label has no fixed column width. Its width is pageWidthMinusMargines minus
            // the current x position.
            DrawStringInRectangle(ref graphics, Resource.PATRaport2MechanicDanger, localLeft, ref top, pageWidthMinusMargines - (int)localLeft, enter);
            if (localTop < top)
            {
                localTop = top;
            }
            // Moves the shared cursor below whichever of the three labels wrapped deepest.
            top = localTop;
        }

        /// <summary>
        /// Draws a 15 by 15 square from four lines, with its top-left corner at the given point. A
        /// checked box also gets both diagonals, forming an X.
        /// </summary>
        private void DrawCheckBox(ref Graphics graphics, float startX, float startY, bool isChecked)
        {
            int size = 15;
            graphics.DrawLine(pen, new PointF(startX, startY), new PointF(startX + size, startY));
            graphics.DrawLine(pen, new PointF(startX, startY + size), new PointF(startX + size, startY + size));
            graphics.DrawLine(pen, new PointF(startX, startY), new PointF(startX, startY + size));
            graphics.DrawLine(pen, new PointF(startX + size, startY), new PointF(startX + size, startY + size));
            if (isChecked)
            {
                graphics.DrawLine(pen, new PointF(startX, startY), new PointF(startX + size, startY + size));
                graphics.DrawLine(pen, new PointF(startX + size, startY), new PointF(startX, startY + size));
            }
        }

        /// <summary>
        /// Finds the value stored under key in the given details and returns an empty string when
        /// nothing matches or the array is empty. Date keys, "AutoTestMethod", "Name" and
        /// "ShortName" get special handling.
        /// </summary>
        private string GetDeviceDetailValue(string key, TreeDetails[] treeDetails)
        {
            foreach (var treeDetail in treeDetails)
            {
                if (treeDetail.Key == key)
                {
                    if (key == "DateOfNextTest" || key == "Date")
                    {
                        if (string.IsNullOrEmpty(treeDetail.Value))
                        {
                            return string.Empty;
                        }

                        // A stored date may carry a time after a space. With one or two tokens
                        // only the first, the date part, is kept. Any other shape gives an empty
                        // string.
                        string[] values = treeDetail.Value.Split(' ');

                        if (values.Length == 1 || values.Length == 2)
                        {
                            return values[0];
                        }
                        else
                        {
                            return string.Empty;
                        }
                    }
                    else
                    {
                        // A procedure list stored as a JSON array of objects is shown as their
                        // "code" fields joined by ", ". For example, [{"code":"A1"},{"code":"B2"}]
                        // gives "A1, B2". Other values are returned unchanged.
                        if (key == "AutoTestMethod" && treeDetail.Value.StartsWith("[{") && treeDetail.Value.EndsWith("}]"))
                        {
                            JArray arr = JArray.Parse(treeDetail.Value);
                            string value = "";
                            foreach (JObject obj in arr)
                            {
                                value += obj["code"].Value<string>() + ", ";
                            }
                            // Removes the separator left after the last code. It also strips any
                            // commas or spaces that end the last code itself.
                            return value.TrimEnd(',',' ');
                        }
                        else
                        {
                            return treeDetail.Value;
                        }
                    }
                }
                else if (key == "ShortName" || key == "Name")
                {
                    Tree tree = null;
                    using (var databaseConnection = new DatabaseConnection())
                    {
                        tree = databaseConnection.DbClient.ClientControllerManager.TreeControllers.GetTreeById(treeDetail.TreeId);
                    }
                    if (key == "Name")
                    {
                        return tree.Name;
                    }
                    else
                    {
                        return tree.ShortName;
                    }
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Draws the report footer below startHeight. Thick rules separate the bands: hazards, the
        /// optional legal statement, the test interval with the next test date, tester and meter,
        /// and signatures. Vertical borders joining the bands are drawn at the end, once the bottom
        /// is known.
        /// </summary>
        private void DrawFooter(ref Graphics graphics, float startHeight, int pageWidth, int margineLeft, int pageWidthMinusMargines, float enter, TreeDetails[] deviceDetails, Test test)
        {
            float top = startHeight;
            graphics.DrawLine(thickPen, new PointF(margineLeft, top), new PointF(pageWidth - margineRight, top));
            DrawDangerInfoSection(ref graphics, ref top, pageWidth, margineLeft, pageWidthMinusMargines, enter);
            graphics.DrawLine(thickPen, new PointF(margineLeft, top), new PointF(pageWidth - margineRight, top));
            if (printSettingExtension.InAccordanceWithLaw)
            {
                DrawStringInRectangle(ref graphics, Resource.PATRaport2AccordingToRules, margineLeft, ref top, pageWidthMinusMargines, enter);
            }
            // Each piece of the interval line is placed at x equal to the sum of the measured
            // widths of the pieces before it. top is reset to localStarY each time so they all
            // share one line.
            float localStarY = top;

            DrawStringInRectangle(ref graphics, Resource.PATRaport2MeasureCycle, margineLeft, ref top, pageWidthMinusMargines, enter);
            float firstLeght = graphics.MeasureString(Resource.PATRaport2MeasureCycle, FontSize).Width;
            top = localStarY;
            string value = GetDeviceDetailValue("TestInterval", deviceDetails);
            // An empty interval shows as "-". That text does not parse as a number, so no next
            // date is computed from it.
            value = string.IsNullOrEmpty(value) ? "-" : value;
            DrawStringInRectangle(ref graphics, value, margineLeft + firstLeght, ref top, pageWidthMinusMargines, enter, false, true);
            float secondLeght = graphics.MeasureString(value, FontSize).Width;
            float thirdLeght = graphics.MeasureString(Resource.PATRaport2Months, FontSize).Width;
            top = localStarY;
            DrawStringInRectangle(ref graphics, Resource.PATRaport2Months, margineLeft + firstLeght + secondLeght, ref top, pageWidthMinusMargines, enter);
            top = localStarY;
            DrawStringInRectangle(ref graphics, Resource.PATRaport2NextTestTerm, margineLeft + firstLeght + secondLeght + thirdLeght + 30, ref top, pageWidthMinusMargines, enter, false, true);
            float forthLeght = graphics.MeasureString(Resource.PATRaport2NextTestTerm, FontSize).Width;
            top = localStarY;
            string value2 = GetDeviceDetailValue("DateOfNextTest", deviceDetails);
            // A stored next-test date wins. Without one, a numeric interval in months is added to
            // the test date. For example, an interval of 12 gives the same day twelve months after
            // the measurement.
            if (value2.Length == 0 && int.TryParse(value, out int result))
            {
                var measureDate = test.TestDate;
                value2 = measureDate.AddMonths(result).ToString();
            }
            // The date string, stored or computed, goes through DateTime.Parse so that it prints
            // in the shared DataTypes.Constants.DateFormat.
            DrawStringInRectangle(ref graphics, string.IsNullOrEmpty(value2) ? "" : DateTime.Parse(value2).ToString(DataTypes.Constants.DateFormat),
               margineLeft + firstLeght + secondLeght + thirdLeght + forthLeght + 50, ref top, pageWidthMinusMargines, enter, false, true);
            graphics.DrawLine(thickPen, new PointF(margineLeft, top), new PointF(pageWidth - margineRight, top));

            DrawStringInRectangle(ref graphics, Resource.PATRaport2Testers, margineLeft, ref top, pageWidthMinusMargines - margineRight, enter, true, true);
            // The producer text goes on the left and the meter on the right half. Both start at
            // afterAddress so they sit on the same line.
            float afterAddress = top;
            DrawStringInRectangle(ref graphics, Resource.PATRaport2Producent + " Telbetor", margineLeft, ref top, pageWidthMinusMargines, enter);
            top = afterAddress;
            var meter = DatabaseConnection.DbSettings.SettingsControllerManager.MeterControllers.GetMeterById(test.MeterId);
            // The meter is found through test.MeterId. If no meter matches, only the type label is
            // printed.
            var meterName = meter == null ? "" : meter.Name + " " + meter.SerialNo;
            DrawStringInRectangle(ref graphics, Resource.PATRaport2Type + " " + meterName, margineLeft + (pageWidthMinusMargines / 2), ref top,
                pageWidthMinusMargines, enter);
            graphics.DrawLine(thickPen, new PointF(margineLeft, top), new PointF(pageWidth - margineRight, top));

            DrawStringInRectangle(ref graphics, Resource.PATRaport2Sings, margineLeft, ref top, pageWidthMinusMargines, enter, false, true);
            graphics.DrawLine(thickPen, new PointF(margineLeft, top), new PointF(pageWidth - margineRight, top));

            // beforeSigns keeps the top of the signature band so the client label can be drawn
            // level with the technician label.
            float beforeSigns = top;
            DrawStringInRectangle(ref graphics, Resource.PATRaport2MeasurementTechnician, margineLeft, ref top, pageWidthMinusMargines, enter);
            var inspector = DatabaseConnection.DbSettings.SettingsControllerManager.PersonControllers.GetPersonById(test.InspectorId, PERSON_TYPES.Inspector);
            if (inspector != null)
            {
                // The inspector's name is centered in a box 50 units high below the technician
                // label. If no inspector matches test.InspectorId, the box is left blank.
                graphics.DrawString(inspector.Name, FontSizeBold, TextColor, new RectangleF(margineLeft, top, ((pageWidthMinusMargines - margineRight) / 2), 50),
                          new StringFormat()
                          {
                              Alignment = StringAlignment.Center,
                              LineAlignment = StringAlignment.Center,
                              Trimming = StringTrimming.EllipsisWord
                          });
            }

            graphics.DrawLine(thickPen, new PointF(margineLeft, top + 50), new PointF(pageWidth - margineRight, top + 50));
            DrawVerticalLine(ref graphics, startHeight, margineLeft, top + 50);
            // The middle divider starts one label height above top, at the technician label's top,
            // so it splits only the signature band.
            DrawVerticalLine(ref graphics, (top - graphics.MeasureString(Resource.PATRaport2MeasurementTechnician, FontSize).Height), pageWidth / 2,
                top + 50);
            top = beforeSigns;
            DrawStringInRectangle(ref graphics, Resource.PATRaport2Client, pageWidth / 2, ref top, pageWidthMinusMargines / 2, enter);
            // The right border uses top after the client label, which gives the same end point top
            // + 50 as the left border when both labels take one line.
            DrawVerticalLine(ref graphics, startHeight, (pageWidth - margineRight), top + 50);
        }

        /// <summary>
        /// Returns every meter whose Status is not 1, copied into a new list. Any exception is
        /// logged and gives an empty list, so the report can still be drawn without meter data.
        /// </summary>
        private List<Meter> GetMetersFromDatabase()
        {
            try
            {
                List<Meter> temp = new List<Meter>();
                var metersList = DatabaseConnection.DbSettings.SettingsControllerManager.MeterControllers.GetAllMeters().Where(x => x.Status != 1).ToList();
                for (int i = 0; i < metersList.Count; i++)
                {
                    if (metersList.Count > 0)
                    {
                        temp.Add(metersList[i]);
                    }
                }
                return temp;
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                return new List<Meter>();
            }
        }

        /// <summary>
        /// Draws a header box 150 units tall, split into three equal columns. The columns hold the
        /// performer's registration data, the client's name and contact details, and a centered
        /// logo. height is moved below the box, and moved further when a logo is drawn.
        /// </summary>
        private void DrawHeaderInfoPanel(ref Graphics graphics, ref float height, int margineLeft, int pageWidth, int margineTop, float enter)
        {
            var beforHeight = height;
            graphics.DrawLine(thickPen, new PointF(margineLeft, height), new PointF(pageWidth - margineRight, height));
            height += 150;
            graphics.DrawLine(thickPen, new PointF(margineLeft, height), new PointF(pageWidth - margineRight, height));
            DrawVerticalLine(ref graphics, beforHeight, margineLeft, height, true);
            // With margins of 40 on a page 700 wide, each column is 620 / 3 ≈ 206.7 units wide.
            var middleWidth = (pageWidth - margineRight - margineLeft) / (float)3;
            DrawVerticalLine(ref graphics, beforHeight, margineLeft + middleWidth, height, true);
            DrawVerticalLine(ref graphics, beforHeight, margineLeft + 2 * middleWidth, height, true);
            DrawVerticalLine(ref graphics, beforHeight, pageWidth - margineRight, height, true);
            using (var databaseConnection = new DatabaseConnection())
            {
                // The client is the tree node with no parent. Its details supply the address
                // lines; if a key appears more than once, the last record wins.
                Tree rootTree = databaseConnection.DbClient.ClientControllerManager.TreeControllers.GetTrees().Where(x => x.ParentId == null).FirstOrDefault();
                TreeDetails[] treeDetails = databaseConnection.DbClient.ClientControllerManager.TreeDetailsControllers.GetTreeDetails().Where(x => x.TreeId == rootTree.Id).ToArray();
                string address = "";
                string zipCode = "";
                string city = "";
                string phoneNumber = "";
                string email = "";
                float newMarginLeft = margineLeft + middleWidth;
                for (int i = 0; i < treeDetails.Length; i++)
                {
                    switch (treeDetails[i].Key)
                    {
                        case "Address":
                            address = treeDetails[i].Value;
                            break;
                        case "ZipCode":
                            zipCode = treeDetails[i].Value;
                            break;
                        case "City":
                            city = treeDetails[i].Value;
                            break;
                        case "PhoneNumber":
                            phoneNumber = treeDetails[i].Value;
                            break;
                        case "Email":
                            email = treeDetails[i].Value;
                            break;
                        default:
                            break;
                    }
                }
                DrawStringInRectangle(ref graphics, Resource.Performer + ":", margineLeft, ref beforHeight, (int)middleWidth, enter, false, true);
                DrawStringInRectangle(ref graphics, Registration.GetFullInfo(), margineLeft, ref beforHeight, (int)middleWidth, enter);
                // Columns two and three restart at margineTop, not at the box's starting height.
                // They line up with the first column only when the panel is drawn at margineTop.
                beforHeight = margineTop;
                DrawStringInRectangle(ref graphics, Resource.Client + ":", newMarginLeft, ref beforHeight, (int)middleWidth, enter, false, true);
                // With ?. a null string gives null, which is not equal to 0, so it passes the
                // check. Only empty strings skip their line.
                if (rootTree.Name?.Length != 0)
                    DrawStringInRectangle(ref graphics, rootTree.Name, newMarginLeft, ref beforHeight, (int)middleWidth, enter);
                if (address?.Length != 0)
                    DrawStringInRectangle(ref graphics, address, newMarginLeft, ref beforHeight, (int)middleWidth, enter);
                // The city is printed only together with a non-empty zip code, on the same line.
                if (zipCode?.Length != 0)
                    DrawStringInRectangle(ref graphics, zipCode + " " + city, newMarginLeft, ref beforHeight, (int)middleWidth, enter);
                if (phoneNumber?.Length != 0)
                    DrawStringInRectangle(ref graphics, "☎" + phoneNumber, newMarginLeft, ref beforHeight, (int)middleWidth, enter);
                if (email?.Length != 0)
                    DrawStringInRectangle(ref graphics, "e-mail:" + email, newMarginLeft, ref beforHeight, (int)middleWidth, enter);

                beforHeight = margineTop;
                var image = PrintLogo();
                if (image != null)
                {
                    // The logo is centered inside the third column. A column 200 wide and a logo
                    // 120 wide give a left offset of 40. The vertical offset is half the
                    // difference between 150 and the logo height.
                    float centerLogoLeft = (middleWidth - image.Width) / 2;
                    float centerLogoTop = (150 - image.Height) / 2f;
                    float leftMargin = margineLeft + (2 * middleWidth) + centerLogoLeft;
                    float topMargin = beforHeight + centerLogoTop;
                    graphics.DrawImage(PrintLogo(), new PointF(leftMargin, topMargin));
                    // When a logo is present, the cursor also moves down by the logo height plus
                    // two line spacings, on top of the box's 150.
                    height += image.Height + (enter * 2);
                }
            }
        }

        /// <summary>
        /// Draws centered heading lines: the measurement type, the demand number when one is set,
        /// and the report title. The title comes from the PatRaport2Name setting, or fixed text
        /// when that setting is missing. startHeight moves past each drawn line.
        /// </summary>
        private void DrawTitleRows(ref Graphics graphics, ref float startHeight, int pageWidth)
        {
            var fontType = new Font("Tahoma", 10, FontStyle.Bold);
            var fontTitle = new Font("Tahoma", 18, FontStyle.Bold);
            string measurementType = printSettingExtension.MeasurementType;
            string demandNumber = Resource.PATRaport2DemandNumber + " " + printSettingExtension.DemandNumber;
            var setting = DatabaseConnection.DbSettings.SettingsControllerManager.SettingControllers.GetSettingByType(SETTING_TYPES.PatRaport2Name);
            string reportTitle = setting == null ? "Raport PAT II" : setting.Value;

            float textWidth = graphics.MeasureString(measurementType, fontType).Width;
            graphics.DrawString(measurementType, fontType, TextColor, new PointF((pageWidth / 2.0f) - (textWidth / 2), startHeight));
            startHeight += graphics.MeasureString(measurementType, fontType).Height;
            if (!string.IsNullOrEmpty(printSettingExtension.DemandNumber))
            {
                float t3 = graphics.MeasureString(demandNumber, fontType).Width;
                graphics.DrawString(demandNumber, fontType, TextColor, new PointF((pageWidth / 2.0f) - (t3 / 2), startHeight));
                startHeight += graphics.MeasureString(demandNumber, fontType).Height;
            }
            // Each wrapped line is cut into numberOfLine pieces of equal character count, where
            // numberOfLine is ceil(measured width / wid). A 30-character line measuring 1.4 × wid
            // gives 2 pieces of 15 characters.
            var wrapped = Helpers.TextHelper.WrapText(reportTitle, pageWidth - margineRight, fontTitle);
            List<string> lines = new List<string>();
            float wid = (pageWidth - margineRight);
            foreach (var line in wrapped)
            {
                if (string.IsNullOrWhiteSpace(line))
                {
                    continue;
                }
                double numberOfLine = (int)Math.Ceiling(graphics.MeasureString(line, fontTitle).Width / wid);
                var lenghtOfLine = line.Length;
                var val = Math.Ceiling((double)line.Length / numberOfLine);
                // If the division gives NaN, as it does when both the length and numberOfLine are
                // 0, the piece length falls back to 0.
                var len = double.IsNaN(val) ? 0 : (int)val;
                string prepareText = line;
                for (int i = 0; i <= numberOfLine; i++)
                {
                    lines.Add(prepareText.Substring(0, len));
                    prepareText = prepareText.Remove(0, len);
                    lenghtOfLine -= (int)len;
                    // The last piece shrinks to the characters that remain. Setting i past
                    // numberOfLine ends the loop once none are left, so Substring never runs past
                    // the end.
                    if (lenghtOfLine < len)
                    {
                        len = lenghtOfLine;
                    }
                    if (lenghtOfLine < 1)
                    {
                        i = (int)numberOfLine + 1;
                    }
                }
            }
            // The pieces are packed greedily into lines. A piece is appended while the joined text
            // measures less than wid; otherwise the text so far is drawn centered and a new line
            // starts with that piece.
            string newText = lines.Count > 0 ? lines[0] + " " : string.Empty;
            for (int i = 1; i < lines.Count; i++)
            {
                string text = lines[i];
                if (graphics.MeasureString(newText + text, fontTitle).Width < wid)
                {
                    newText = newText + " " + text;
                }
                else
                {
                    graphics.DrawString(newText, fontTitle, TextColor, new PointF((pageWidth / 2.0f) - (graphics.MeasureString(newText, fontTitle).Width / 2), startHeight));
                    startHeight += graphics.MeasureString(newText, fontTitle).Height;
                    newText = text;
                }
            }
            // Draws whatever is still collected after the loop, so the last title line is not
            // lost.
            if (!string.IsNullOrWhiteSpace(newText))
            {
                graphics.DrawString(newText, fontTitle, TextColor, new PointF((pageWidth / 2.0f) - (graphics.MeasureString(newText, fontTitle).Width / 2), startHeight));
                startHeight += graphics.MeasureString(newText, fontTitle).Height;
            }
        }


        /// <summary>
        /// Prints the device's label and value pairs down the left side: ID, name, class, procedure
        /// number and measurement date. Each label uses a copy of the cursor (tempHeight), so only
        /// the value moves startHeight. The value starts after the label's bold width plus a space.
        /// </summary>
        private void DrawLeftInfoDevice(ref Graphics graphics, ref float startHeight, int pageWidth, float enter, int margineLeft, TreeDetails[] deviceDetails,
            Test test)
        {
            var tmp = graphics.MeasureString(Resource.PATRaport2IDNumber + " ", FontSizeBold).Width;
            var tempHeight = startHeight;
            DrawStringInRectangle(ref graphics, Resource.PATRaport2IDNumber, margineLeft, ref tempHeight, pageWidth, enter, false, true);
            DrawStringInRectangle(ref graphics, GetDeviceDetailValue("ShortName", deviceDetails), margineLeft + tmp, ref startHeight, pageWidth, enter);
            tmp = graphics.MeasureString(Resource.PATRaport2DeviceName + " ", FontSizeBold).Width;
            tempHeight = startHeight;
            DrawStringInRectangle(ref graphics, Resource.PATRaport2DeviceName, margineLeft, ref tempHeight, pageWidth, enter, false, true);
            DrawStringInRectangle(ref graphics, GetDeviceDetailValue("Name", deviceDetails), margineLeft + tmp, ref startHeight, pageWidth, enter);
            tmp = graphics.MeasureString(Resource.PATRaport2DeviceClass + " ", FontSizeBold).Width;
            tempHeight = startHeight;
            DrawStringInRectangle(ref graphics, Resource.PATRaport2DeviceClass, margineLeft, ref tempHeight, pageWidth, enter, false, true);
            DrawStringInRectangle(ref graphics, GetDeviceDetailValue("DeviceClass", deviceDetails), margineLeft + tmp, ref startHeight, pageWidth, enter);
            // The procedure number is drawn as one string with its label, so it uses the label's
            // formatting and has no separate value column.
            DrawStringInRectangle(ref graphics, Resource.PATRaport2ProcedureNumber + " " + GetDeviceDetailValue("AutoTestMethod", deviceDetails), margineLeft, ref startHeight, pageWidth, enter, false, true);
            tmp = graphics.MeasureString(Resource.PATRaport2MeasurementDate + " ", FontSizeBold).Width;
            tempHeight = startHeight;
            DrawStringInRectangle(ref graphics, Resource.PATRaport2MeasurementDate, margineLeft, ref tempHeight, pageWidth, enter, false, true);
            // The measurement date comes from the test record, not from the device details, and
            // uses the shared date format.
            DrawStringInRectangle(ref graphics, test.TestDate.ToString(DataTypes.Constants.DateFormat), margineLeft + tmp, ref startHeight, pageWidth, enter);
        }

        /// <summary>
        /// Draws a section heading in a light gray band. A thick rule goes above it, a thin rule
        /// below, and vertical borders sit at margineLeft and pageWidth. height is moved below the
        /// band, and the method always returns false.
        /// </summary>
        private bool DrawTitle(ref Graphics graphics, ref float height, int pageWidth, int margineLeft, float enter, float pageHeight, string text)
        {
            float beforeHeight = height;
            graphics.DrawLine(thickPen, new PointF(margineLeft, height), new PointF(pageWidth, height));
            DrawMainStringInRectangle(ref graphics, text, margineLeft, ref height, pageWidth - margineRight, enter, false, Brushes.LightGray, true);
            graphics.DrawLine(pen, new PointF(margineLeft, height), new PointF(pageWidth, height));
            DrawVerticalLine(ref graphics, beforeHeight, margineLeft, height);
            DrawVerticalLine(ref graphics, beforeHeight, pageWidth, height);
            return false;
        }
    }
}
