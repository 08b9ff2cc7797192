/*
 * Draws the results table of a report page with GDI+: a light-gray header row with five columns
 * (test name, unit, measured value, limit, verdict), then one row per result. Entries of
 * valueDetails are handled in groups that share a Type. Each group becomes a working list, and
 * values, limits and verdicts are picked from it by key substring. Most lookups remove the entry
 * they used, so the next row reads the next entry. The vertical position travels through the ref
 * height parameter, which DrawMainStringInRectangle and DrawTestRow advance; the field
 * numberOfSkipMeas holds the start index of the next group and is reset before returning.
 */
using DataTypes.Enums;
using Domain.Client;
using Domain.Client;
using MVVM.Dictionary;
using MVVM.Interfaces;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace MVVM.Print
{
    partial class PATRaport2 : PrintMain, IPrintRaport
    {
        /// <summary>
        /// Column positions and widths are fixed fractions of the table width, and the same
        /// fractions are used for measuring, drawing text and drawing separators. The method
        /// returns false on every path.
        /// </summary>
        private bool DrawTestsTable(ref Graphics graphics, ref float height, int pageWidth, int margineLeft, float enter, float pageHeight, dynamic[] valueDetails, Test test)
        {
            // Top edge of the table; every header cell starts at this y, and the row lines and
            // separators are drawn from it.
            float tempArrayHeight = height;
            // From here pageWidth is the table width to the right of the margin. For example, 800
            // and 50 give 750: name column 300, unit 77, value 150, limit 112 (0.15·750 = 112.5
            // truncated), verdict 113; the right edge lands at 50 + 750 = 800.
            pageWidth = pageWidth - margineLeft;
            SizeF size, sizeUnit, sizeMeasValue, sizeLimit, sizeVerdict;
            float headerRowHeight;
            // The header height is the tallest of the five bold header texts wrapped at their
            // column widths. The widths, including the +2 and +1, match those passed to
            // DrawMainStringInRectangle below, so the text wraps the same way when it is measured
            // and when it is drawn.
            size = graphics.MeasureString(LangDictionary.Properties.Resource.PATRaport2TestName, FontSizeBold, (int)(0.4f * pageWidth));
            sizeUnit = graphics.MeasureString(LangDictionary.Properties.Resource.PATRaport2Unit, FontSizeBold, (int)(0.1f * pageWidth) + 2);
            headerRowHeight = size.Height;
            if (headerRowHeight < sizeUnit.Height) headerRowHeight = sizeUnit.Height;
            sizeMeasValue = graphics.MeasureString(LangDictionary.Properties.Resource.PATRaport2MeasuredValue, FontSizeBold, (int)(0.2f * pageWidth));
            if (headerRowHeight < sizeMeasValue.Height) headerRowHeight = sizeMeasValue.Height;
            sizeLimit = graphics.MeasureString(LangDictionary.Properties.Resource.PATRaport2Limit, FontSizeBold, (int)(0.15f * pageWidth));
            if (headerRowHeight < sizeLimit.Height) headerRowHeight = sizeLimit.Height;
            sizeVerdict = graphics.MeasureString(LangDictionary.Properties.Resource.PATRaport2Evaluate, FontSizeBold, (int)(0.15f * pageWidth) + 1);
            if (headerRowHeight < sizeVerdict.Height) headerRowHeight = sizeVerdict.Height;

            // The background is filled before text and lines so it does not cover them.
            graphics.FillRectangle(Brushes.LightGray, new RectangleF(margineLeft, tempArrayHeight, pageWidth, headerRowHeight));

            graphics.DrawLine(pen, new PointF(margineLeft, height), new PointF(pageWidth + margineLeft, height));
            DrawMainStringInRectangle(ref graphics, LangDictionary.Properties.Resource.PATRaport2TestName, margineLeft, ref height, (int)(0.4f * pageWidth), enter, false, Brushes.LightGray, true);
            // DrawMainStringInRectangle advances height through ref, so it is reset here to start
            // the next header cell on the same line.
            height = tempArrayHeight;
            DrawMainStringInRectangle(ref graphics, LangDictionary.Properties.Resource.PATRaport2Unit, margineLeft + 0.4f * pageWidth, ref height, (int)(0.1f * pageWidth) + 2, enter, false, Brushes.LightGray, true);
            height = tempArrayHeight;
            DrawMainStringInRectangle(ref graphics, LangDictionary.Properties.Resource.PATRaport2MeasuredValue, margineLeft + 0.5f * pageWidth, ref height, (int)(0.2f * pageWidth), enter, false, Brushes.LightGray, true);
            height = tempArrayHeight;
            DrawMainStringInRectangle(ref graphics, LangDictionary.Properties.Resource.PATRaport2Limit, margineLeft + 0.7f * pageWidth, ref height, (int)(0.15f * pageWidth), enter, false, Brushes.LightGray, true);
            height = tempArrayHeight;
            DrawMainStringInRectangle(ref graphics, LangDictionary.Properties.Resource.PATRaport2Evaluate, margineLeft + 0.85f * pageWidth, ref height, (int)(0.15f * pageWidth) + 1, enter, false, Brushes.LightGray, true);
            // The bottom border uses the measured headerRowHeight, not whatever height the drawing
            // calls left behind, and the next line sets height to match.
            graphics.DrawLine(pen, new PointF(margineLeft, tempArrayHeight + headerRowHeight), new PointF(pageWidth + margineLeft, tempArrayHeight + headerRowHeight));
            height = tempArrayHeight + headerRowHeight;
            // Vertical separators at the column boundaries 0, 0.4, 0.5, 0.7, 0.85 and 1 of the
            // table width, spanning only the header row.
            DrawVerticalLine(ref graphics, tempArrayHeight, margineLeft, height, false);
            DrawVerticalLine(ref graphics, tempArrayHeight, margineLeft + 0.4f * pageWidth, height, false);
            DrawVerticalLine(ref graphics, tempArrayHeight, margineLeft + 0.5f * pageWidth, height, false);
            DrawVerticalLine(ref graphics, tempArrayHeight, margineLeft + 0.7f * pageWidth, height, false);
            DrawVerticalLine(ref graphics, tempArrayHeight, margineLeft + 0.85f * pageWidth, height, false);
            DrawVerticalLine(ref graphics, tempArrayHeight, margineLeft + (int)(1 * pageWidth), height, false);
            // i starts at numberOfSkipMeas and is pushed to the end of each group at the bottom of
            // the body, so each pass handles one whole Type group.
            for (int i = numberOfSkipMeas; i < valueDetails.Length; i++)
            {
                // The working list holds every entry of the current Type in the whole array, not
                // only those from i onward; the removals below change this list, not valueDetails.
                List<dynamic> extraValuesInPaymentFunctionMeasurements = valueDetails.Where(x => x.Type == valueDetails[i].Type).ToList();
                // One table row per VAL_Verdict entry in the group; three verdict entries give
                // three rows.
                int numberOfAllResultsInPaymentFunctionMeasurements = extraValuesInPaymentFunctionMeasurements.Where(x => x.Details.Key == "VAL_Verdict").ToList().Count;
                // The display name is used only by the default case below.
                dynamic valueType = MVVM.Dictionary.ValueDictionary.GetValueName(Enum.Parse(typeof(VALUE_TYPES), valueDetails[i].Type.ToString()));
                List<VALUE_DETAILS_TYPES> Uweld0measurements = new List<VALUE_DETAILS_TYPES>();
                string buildKeyOfValue = string.Empty;
                // Maps the numeric Type to the key fragment used to find the measured value; 19
                // and 20 share one fragment.
                switch (valueDetails[i].Type)
                {
                    case 8:
                        buildKeyOfValue = "VAL_P";
                        break;
                    case 2:
                        buildKeyOfValue = "VAL_Idelta_Idelta_Value";
                        break;
                    case 16:
                        buildKeyOfValue = "VAL_RISO_LNPE_Value";
                        break;
                    case 17:
                        buildKeyOfValue = "VAL_RISO_LNS_Value";
                        break;
                    case 18:
                        buildKeyOfValue = "VAL_RISO_PES_Value";
                        break;
                    case 19:
                    case 20:
                        buildKeyOfValue = "VAL_RISO_RISO_Value";
                        break;
                    case 15:
                        buildKeyOfValue = "VAL_UR_Value";
                        break;
                    case 14:
                        buildKeyOfValue = "VAL_UP_Value";
                        break;
                    case 21:
                        buildKeyOfValue = "VAL_IL_IL";
                        break;
                    case 22:
                        buildKeyOfValue = "VAL_Ip_Ip";
                        break;
                    case 5:
                        buildKeyOfValue = "VAL_IPE_IPE_Value";
                        break;
                    case 6:
                        buildKeyOfValue = "VAL_ISUB_ISUB_Value";
                        break;
                    case 1:
                        buildKeyOfValue = "VAL_Iclamp_Value";
                        break;
                    case 24:
                        buildKeyOfValue = "VAL_PELV_U";
                        break;
                    case 12:
                        buildKeyOfValue = "VAL_RPE_RPE_Value";
                        break;
                    case 25:
                        buildKeyOfValue = "VAL_UWELD_U0";
                        // Type 25 yields two rows per verdict, Voltage_1 then Voltage_0, so two
                        // verdict entries give four rows in that order.
                        Uweld0measurements.Add(VALUE_DETAILS_TYPES.VAL_UWELD_U0_Voltage_1);
                        Uweld0measurements.Add(VALUE_DETAILS_TYPES.VAL_UWELD_U0_Voltage_0);
                        numberOfAllResultsInPaymentFunctionMeasurements = numberOfAllResultsInPaymentFunctionMeasurements * Uweld0measurements.Count;
                        break;
                    default:
                        // Types without a case look up a key built from the value name repeated,
                        // joined by an underscore.
                        buildKeyOfValue = valueType + "_" + valueType;
                        break;
                }
                // Declared outside the row loop, so a limitUpper set on an earlier row of the same
                // group is still there for a later row that does not assign it.
                string result = string.Empty; string limitLower = string.Empty; string limitUpper = string.Empty; string verdict = string.Empty;
                for (int iterationNumer = 0; iterationNumer < numberOfAllResultsInPaymentFunctionMeasurements; iterationNumer++)
                {
                    result = buildKeyOfValue;
                    // Type 3 shows text built by ValueDetailsDictionary from the first Status
                    // entry (key and value) and the first Verdict value. Neither entry is removed
                    // here, so each row of the group gets the same text.
                    if (valueDetails[i].Type == 3)
                    {
                        dynamic valueDetails1 = extraValuesInPaymentFunctionMeasurements.FirstOrDefault(x =>
                                         x.Details.Key.Contains("Status"));
                        dynamic valueDetails2 = extraValuesInPaymentFunctionMeasurements.FirstOrDefault(x =>
                                         x.Details.Key.Contains("Verdict"));
                        ValueDetails ValueDetailsValue = new ValueDetails();
                        ValueDetailsValue.Key = valueDetails1.Details.Key;
                        ValueDetailsValue.Value = valueDetails1.Details.Value;

                        ValueDetails ValueDetailsValue2 = new ValueDetails();
                        ValueDetailsValue2.Value = valueDetails2.Details.Value;

                        result = ValueDetailsDictionary.ValueDetalisDictionary(ValueDetailsValue, ValueDetailsValue2);
                    }
                    else if (valueDetails[i].Type == 4 || valueDetails[i].Type == 9)
                    {
                        // Types 4 and 9 show no measured value.
                        result = "---";
                    }
                    else if (valueDetails[i].Type == 8)
                    {
                        // Type 8 first tries a key containing VAL_P and, if none is found, VAL_S.
                        // After switching to VAL_S, buildKeyOfValue keeps that value, so later
                        // rows of the group search VAL_S directly. The used entry is removed so
                        // the next row reads the next one.
                        result = extraValuesInPaymentFunctionMeasurements.Where(x =>
                                         x.Details.Key.Contains(buildKeyOfValue)).Select(x => x.Details.Value).FirstOrDefault();
                        if (result == null)
                        {
                            buildKeyOfValue = "VAL_S";
                            result = extraValuesInPaymentFunctionMeasurements.Where(x =>
                                         x.Details.Key.Contains(buildKeyOfValue)).Select(x => x.Details.Value).FirstOrDefault();
                        }
                        extraValuesInPaymentFunctionMeasurements.Remove(extraValuesInPaymentFunctionMeasurements.FirstOrDefault(x => x.Details.Key.Contains(buildKeyOfValue)));
                    }
                    else if (buildKeyOfValue == "VAL_UWELD_U0")
                    {
                        // Type 25 alternates the sub-key by iterationNumer % 2 and removes
                        // nothing, so every row with the same sub-key reads the same first match.
                        result = extraValuesInPaymentFunctionMeasurements.Where(x =>
                                         x.Details.Key.Contains(Uweld0measurements[iterationNumer % Uweld0measurements.Count].ToString())).Select(x => x.Details.Value).FirstOrDefault();
                    }
                    else
                    {
                        // Other types take the first entry whose key contains the fragment and
                        // remove it. Because matching is by substring, a longer key that contains
                        // the fragment also matches.
                        result = extraValuesInPaymentFunctionMeasurements.Where(x =>
                                         x.Details.Key.Contains(buildKeyOfValue)).Select(x => x.Details.Value).FirstOrDefault();
                        extraValuesInPaymentFunctionMeasurements.Remove(extraValuesInPaymentFunctionMeasurements.FirstOrDefault(x => x.Details.Key.Contains(buildKeyOfValue)));
                    }

                    if (valueDetails[i].Type == 4)
                    {
                        // Type 4 shows no limit.
                        limitLower = "---";
                    }
                    else if (buildKeyOfValue == "VAL_PELV_U")
                    {
                        // PELV_U reads its lower and upper limits separately, with "---" when
                        // either is absent; neither entry is removed.
                        IEnumerable<dynamic> limitValues = extraValuesInPaymentFunctionMeasurements.Where(x =>
                                         x.Details.Key.Contains("Lower_Limit"));
                        limitLower = limitValues.FirstOrDefault() != null ? limitValues.Select(x => x.Details.Value).FirstOrDefault() : "---";

                        limitValues = extraValuesInPaymentFunctionMeasurements.Where(x =>
                                         x.Details.Key.Contains("Upper_Limit"));
                        limitUpper = limitValues.FirstOrDefault() != null ? limitValues.Select(x => x.Details.Value).FirstOrDefault() : "---";
                    }
                    else if (buildKeyOfValue == "VAL_UWELD_U0")
                    {
                        // For type 25 the limit key is the sub-key plus "_Limit". There is no
                        // "---" fallback here, so a missing entry leaves null.
                        limitLower = extraValuesInPaymentFunctionMeasurements.Where(x =>
                                      x.Details.Key.Contains(Uweld0measurements[iterationNumer % Uweld0measurements.Count].ToString() + "_Limit")).Select(x => x.Details.Value).FirstOrDefault();
                    }
                    else
                    {
                        // Other types take the first key containing "Limit", or "---" when there
                        // is none, and remove it so the next row gets the next limit.
                        limitLower = extraValuesInPaymentFunctionMeasurements.FirstOrDefault(x => x.Details.Key.Contains("Limit")) != null
                            ? extraValuesInPaymentFunctionMeasurements.Where(x =>
                                         x.Details.Key.Contains("Limit")).Select(x => x.Details.Value).FirstOrDefault()
                            : "---";
                        extraValuesInPaymentFunctionMeasurements.Remove(extraValuesInPaymentFunctionMeasurements.FirstOrDefault(x => x.Details.Key.Contains("Limit")));
                    }

                    // A verdict value of "1" is Positive and "-1" is Negative; any other value,
                    // including no Verdict entry at all, is shown as Skip.
                    if (extraValuesInPaymentFunctionMeasurements.Where(x =>
                                     x.Details.Key.Contains("Verdict")).Select(x => x.Details.Value).FirstOrDefault() != "1")
                    {
                        if (extraValuesInPaymentFunctionMeasurements.Where(x =>
                                         x.Details.Key.Contains("Verdict")).Select(x => x.Details.Value).FirstOrDefault() == "-1")
                        {
                            verdict = LangDictionary.Properties.Resource.Negative;
                        }
                        else
                        {
                            verdict = LangDictionary.Properties.Resource.Skip;
                        }
                    }
                    else
                    {
                        verdict = LangDictionary.Properties.Resource.Positive;
                    }

                    // The verdict is consumed after each row, except that type 25 consumes it only
                    // after the second row of each pair, so both voltage rows share one verdict.
                    // The || short-circuits, so the modulo by Uweld0measurements.Count is never
                    // evaluated for other types, where that count is zero.
                    if (buildKeyOfValue != "VAL_UWELD_U0" || (iterationNumer + 1) % Uweld0measurements.Count == 0)
                    {
                        extraValuesInPaymentFunctionMeasurements.Remove(extraValuesInPaymentFunctionMeasurements.FirstOrDefault(x => x.Details.Key.Contains("Verdict")));
                    }
                    string name = getName(valueDetails, (VALUE_TYPES)valueDetails[i].Type);
                    string shortName = getShortName((VALUE_TYPES)valueDetails[i].Type);

                    // Types 9, 3, 4 and 10 show no unit; the others get one derived from the
                    // result string by getUnit.
                    string unit = valueDetails[i].Type == 9 || valueDetails[i].Type == 3 || valueDetails[i].Type == 4 || valueDetails[i].Type == 10 ? "" : getUnit(result);
                    string limits;
                    // For PELV_U with an upper limit, both limits are joined with " | " and
                    // formatted with codes 26 and 27 instead of the group's Type.
                    if (buildKeyOfValue == "VAL_PELV_U" && !string.IsNullOrEmpty(limitUpper))
                    {
                        limits = getLimit(limitLower, 26) + " | " + getLimit(limitUpper, 27);
                    }
                    else
                    {
                        limits = getLimit(limitLower, valueDetails[i].Type);
                    }
                    // DrawTestRow draws the row and advances height through ref; getValue formats
                    // the raw result.
                    DrawTestRow(ref graphics, ref height, margineLeft, enter, pageWidth, name, shortName, unit, getValue(result), limits, verdict);
                }
                // Skips every entry of this Type; i is set one lower because the loop's i++
                // follows. This relies on same-Type entries being contiguous: a group of 4
                // starting at 0 gives numberOfSkipMeas 4, i becomes 3, and the next pass starts at
                // 4.
                numberOfSkipMeas = numberOfSkipMeas + valueDetails.Count(x => x.Type == valueDetails[i].Type);
                i = numberOfSkipMeas - 1;
            }

            // Reset so the next call starts from the first entry again.
            numberOfSkipMeas = 0;
            return false;
        }
    }
}
