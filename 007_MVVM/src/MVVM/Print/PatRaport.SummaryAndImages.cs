/*
 * Draws the closing parts of a printed report with System.Drawing: a grid of thumbnail images, a
 * summary block with meter, test dates and overall rating, the inspector's details, stamp and
 * approval line. It also works out which label and value a header setting should print. The draw
 * methods take the page Graphics and the current vertical position by ref and move that position
 * down as they draw rows. DrawImage can stop at the end of a page and return true, keeping its
 * resume index in numberOfSkipImage so that the next call, on a new page, goes on from the next
 * image. DrawSummary draws its right-hand block first, then goes back to the block's top and calls
 * PrintSummary and then PrintStamp for the left-hand side.
 */
using DataTypes.Enums;
using Database;
using Domain.Client;
using Domain.Settings;
using Helpers;
using MVVM.CustomControls;
using MVVM.Dictionary;
using MVVM.Interfaces;
using Newtonsoft.Json.Linq;
using QRCoder;
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.Linq;
using Drawing = System.Drawing;

namespace MVVM.Print
{
    public partial class PatRaport : PrintMain, IPrintRaport
    {
        #region Variebles

        private bool printTitle = true;
        /// <summary>
        /// DrawSummary reads its own parameter of the same name, not this field, when it checks for
        /// "nl-NL".
        /// </summary>
        private string cultureInfo = string.Empty;
        #endregion Variebles

        #region Constructors

        public PatRaport()
        {
        }

        #endregion Constructors

        #region Print

        #region Image
        /// <summary>
        /// Lays images out as 64-pixel thumbnails, each 66 pixels apart, in rows 68 pixels high,
        /// starting at index numberOfSkipImage. It returns true when a row break reaches the end of
        /// the page, leaving numberOfSkipImage one past the last image drawn so the caller can call
        /// again on a new page. It returns false once all images are drawn, after resetting
        /// numberOfSkipImage to 0. With an empty array it still adds one row height and draws the
        /// frame.
        /// </summary>
        private bool DrawImage(ref Drawing.Graphics graphics, ref float height, int pageWidth, int margineLeft, float enter, float pageHeight, int treeId, TreeDetails[] images)
        {
            // For example, a pageWidth of 600 and a margin of 40 give 560 / 64 = 8.
            int imageInRow = (pageWidth - margineLeft) / 64;
            float widthPosition = margineLeft;
            float previousPositionHeight = height;
            ImageProcessing imageProcessing = new ImageProcessing(64, 64);

            // Resumes where the previous call stopped on the page before, or at 0 on a first call.
            for (int index = numberOfSkipImage; index < images.Length; index++)
            {
                PointF pointF = new PointF(widthPosition, height + 1);

                // Decodes the Base64 value, turns it into a bitmap and resizes it to 64x64 before
                // drawing. Base64 text that is not valid throws FormatException from
                // Convert.FromBase64String.
                graphics.DrawImage(imageProcessing.ImageResize(new System.Drawing.Bitmap(imageProcessing.ConvertImageToBitMapImage(Convert.FromBase64String(images[index].Value)).StreamSource)), pointF);
                widthPosition += 66;
                // Breaks the row after each index that is a non-zero multiple of imageInRow - 1.
                // With imageInRow = 8 the breaks come after indices 7, 14, 21 and so on.
                if (index % (imageInRow - 1) == 0 && index != 0)
                {
                    height = height + 68;
                    graphics.DrawLine(pen, new PointF(margineLeft, height), new PointF(pageWidth, height));
                    widthPosition = margineLeft;
                    graphics.DrawLine(pen, new PointF(margineLeft, height), new PointF(pageWidth, height));

                    // Before returning, it counts the current image as done and closes the left
                    // and right frame lines from the block's top down to here.
                    if (CheckIfEndOfPage(height, pageHeight))
                    {
                        numberOfSkipImage += 1;
                        DrawVerticalLine(ref graphics, previousPositionHeight, margineLeft, height, false);
                        DrawVerticalLine(ref graphics, previousPositionHeight, pageWidth, height, false);
                        return true;
                    }
                }

                numberOfSkipImage += 1;
            }
            // Closes the last, possibly partial, row: it adds the row height, draws the side frame
            // lines and the bottom rule, then leaves a gap of enter.
            height = height + 68;
            DrawVerticalLine(ref graphics, previousPositionHeight, margineLeft, height, false);
            DrawVerticalLine(ref graphics, previousPositionHeight, pageWidth, height, false);

            graphics.DrawLine(pen, new PointF(margineLeft, height), new PointF(pageWidth, height));
            height = height + enter;
            numberOfSkipImage = 0;
            return false;
        }
        #endregion Image




        #endregion


        #region Draw Methods

        /// <summary>
        /// Splits the printable width into fifths. Meter, calibration, test dates and overall
        /// rating go in a right-hand block that starts at three fifths, with labels one fifth wide
        /// and values one or two fifths wide. Optional rows depend on print settings. When that
        /// block is done, height goes back to its top so the inspector rows and stamp are drawn
        /// beside it. The caller is left with the height where the inspector rows end. It always
        /// returns false.
        /// </summary>
        private bool DrawSummary(ref Drawing.Graphics graphics, ref float height, int pageWidth, int margineLeft, float enter, float pageHeight, Test test, TreeDetails nextTestDay, string cultureInfo)
        {
            int twoThrid = (pageWidth - margineLeft) / 5;
            float startHeight = height;
            float positionHeight = height;
            float positionX = margineLeft;
            positionX += twoThrid * 3;
            // The meter may be null. The meter and calibration rows then print an empty value
            // instead of throwing.
            Meter meter = DatabaseConnection.DbSettings.SettingsControllerManager.MeterControllers.GetMeterById(test.MeterId);
            if (printSettingExtension.Settings.FirstOrDefault(x => x.Key == "MeterPrintSetting").IsChecked)
            {
                DrawColumnInRow(ref graphics, LangDictionary.Properties.Resource.Meter + ":", height, enter, twoThrid, out positionHeight, positionX, false, fonttitle: null);
                positionX += twoThrid;
                if (meter != null)
                {
                    DrawColumnInRow(ref graphics, meter.Name + " " + LangDictionary.Properties.Resource.SN + ": " + meter.SerialNo, height, enter, twoThrid * 2, out positionHeight, positionX, false, fonttitle: null);
                }
                else
                {
                    DrawColumnInRow(ref graphics, string.Empty, height, enter, twoThrid * 2, out positionHeight, positionX, false, fonttitle: null);
                }

                height = positionHeight;
                // Moves back to the label column so the next row starts at three fifths again.
                positionX -= twoThrid;
            }

            if (printSettingExtension.Settings.FirstOrDefault(x => x.Key == "DateOfNextCalibrationPrintSetting").IsChecked)
            {
                DrawColumnInRow(ref graphics, LangDictionary.Properties.Resource.DateOfNextCalibration + ":", height, enter, twoThrid, out positionHeight, positionX, false, fonttitle: null);
                positionX += twoThrid;
                DrawColumnInRow(ref graphics, meter != null ? meter.TestDate.ToString(DataTypes.Constants.DateFormat) : string.Empty, height, enter, twoThrid * 2, out positionHeight, positionX, false, fonttitle: null);
                positionX -= twoThrid;
                height = positionHeight;
            }

            DrawColumnInRow(ref graphics, LangDictionary.Properties.Resource.TestDate + ":", height, enter, twoThrid, out positionHeight, positionX, false, fonttitle: null);
            positionX += twoThrid;
            DrawColumnInRow(ref graphics, test.TestDate.ToString(DataTypes.Constants.DateFormat), height, enter, twoThrid, out positionHeight, positionX, false, fonttitle: null);
            height = positionHeight;
            positionX = margineLeft;
            string nextTestString = string.Empty;
            // Only the first 10 characters of a longer value are kept. A 19-character value
            // becomes its first 10 characters before it is parsed.
            if (nextTestDay?.Value?.Length > 10)
            {
                nextTestString = nextTestDay.Value.Substring(0, 10);
            }
            else if (nextTestDay != null)
            {
                nextTestString = nextTestDay.Value ?? string.Empty;
            }

            positionX += twoThrid * 3;
            DrawColumnInRow(ref graphics, LangDictionary.Properties.Resource.TestNextDate + ":", height, enter, twoThrid, out positionHeight, positionX, false, fonttitle: null);
            positionX += twoThrid;

            if (!nextTestString.Equals(string.Empty))
            {
                string date = string.Empty;
                try
                {
                    // Parses using the current culture. Text that cannot be parsed prints today's
                    // date instead of failing the print.
                    date = DateTime.Parse(nextTestString, CultureInfo.CurrentCulture).ToString(DataTypes.Constants.DateFormat);
                }
                catch (FormatException)
                {
                    date = DateTime.Now.ToString(DataTypes.Constants.DateFormat);
                }

                DrawColumnInRow(ref graphics, date, height, enter, twoThrid, out positionHeight, positionX, false, fonttitle: null);
            }
            else
            {
                DrawColumnInRow(ref graphics, nextTestString, height, enter, twoThrid, out positionHeight, positionX, false, fonttitle: null);
            }

            height = positionHeight;
            // Sets the position to three fifths again (one fifth plus two), where the label column
            // of this block starts.
            positionX = margineLeft + twoThrid;
            positionX += twoThrid * 2;
            DrawColumnInRow(ref graphics, LangDictionary.Properties.Resource.OverallRating + ":", height, enter, twoThrid * 2, out positionHeight, positionX, false, fonttitle: null);
            positionX += twoThrid;
            // With the "nl-NL" culture the verdict moves 20 more pixels to the right.
            if (cultureInfo == "nl-NL")
            {
                positionX += 20;
            }

            // Converts the stored integer evaluation to EVALUATION and prints the display name
            // that VerdictDictionary gives for it.
            DrawColumnInRow(ref graphics, VerdictDictionary.GetValueName((EVALUATION)Enum.ToObject(typeof(EVALUATION), test.Evaluation)), height, enter, twoThrid * 2, out positionHeight, positionX, false, fonttitle: null);

            height = startHeight;
            Person person = DatabaseConnection.DbSettings.SettingsControllerManager.PersonControllers.GetPersonById(test.InspectorId, DataTypes.Enums.PERSON_TYPES.Inspector);
            // PrintSummary moves height down by the rows it draws, so PrintStamp starts below the
            // inspector details.
            PrintSummary(ref graphics, ref height, pageWidth, margineLeft, enter, pageHeight, person);
            PrintStamp(ref graphics, ref height, pageWidth, margineLeft, enter, pageHeight, person);

            return false;
        }


        /// <summary>
        /// Draws the inspector's stamp image at the current position when that setting is on. It
        /// keeps 150 pixels for an image or 50 when there is none. Then it draws the "Approved"
        /// caption with a dotted line for a signature. It works on a local copy of the position, so
        /// the caller's height does not change.
        /// </summary>
        private void PrintStamp(ref Drawing.Graphics graphics, ref float height, int pageWidth, int margineLeft, float enter, float pageHeight, Person inspector)
        {
            float previousPositionHeight = height;
            if (printSettingExtension.Settings.FirstOrDefault(x => x.Key == "InspectorStampPrintSetting").IsChecked)
            {

                Drawing.Image img = GetInspectorAttachment(inspector);

                if (img != null)
                {
                    graphics.DrawImage(img, new PointF(margineLeft, previousPositionHeight));
                    previousPositionHeight += 150;
                }
                else
                {
                    previousPositionHeight += 50;
                }
            }

            if (printSettingExtension.Settings.FirstOrDefault(x => x.Key == "Approved").IsChecked)
            {
                DrawStringInRectangle(ref graphics, LangDictionary.Properties.Resource.Approved + " .......................................................................", margineLeft, ref previousPositionHeight, pageWidth, enter, false, false);
            }
        }

        /// <summary>
        /// Prints the inspector rows at the left margin: a label one fifth wide, and the value
        /// starting one and a half fifths in. Each row after the name is shown only when its print
        /// setting is on, and each row moves height down. A null inspector prints empty values. It
        /// always returns false.
        /// </summary>
        private bool PrintSummary(ref Drawing.Graphics graphics, ref float height, int pageWidth, int margineLeft, float enter, float pageHeight, Person inspector)
        {
            int twoThrid = (pageWidth - margineLeft) / 5;
            float positionHeight = height;
            DrawColumnInRow(ref graphics, LangDictionary.Properties.Resource.Inspector + ":", height, enter, twoThrid, out positionHeight, margineLeft);
            DrawColumnInRow(ref graphics, inspector?.Name, height, enter, twoThrid, out positionHeight, margineLeft + twoThrid * 1.5f);
            height = positionHeight;

            if (printSettingExtension.Settings.FirstOrDefault(x => x.Key == "InspectorPermissionNumberPrintSetting").IsChecked)
            {
                DrawColumnInRow(ref graphics, LangDictionary.Properties.Resource.PermitID + ":", height, enter, twoThrid, out positionHeight, margineLeft);
                DrawColumnInRow(ref graphics, inspector?.PermissionsNumber, height, enter, twoThrid, out positionHeight, margineLeft + twoThrid * 1.5f);
                height = positionHeight;
            }
            if (printSettingExtension.Settings.FirstOrDefault(x => x.Key == "InspectorPermissionsTermOfValidityPrintSetting").IsChecked)
            {
                DrawColumnInRow(ref graphics, LangDictionary.Properties.Resource.ExpirationDateOfPermit + ":", height, enter, twoThrid * 2, out positionHeight, margineLeft);
                // Formats the nullable validity date with the shared date format. A missing date
                // formats as an empty string.
                DrawColumnInRow(ref graphics, string.Format("{0:" + DataTypes.Constants.DateFormat + "}", inspector?.TermOfValidity), height, enter, twoThrid, out positionHeight, margineLeft + twoThrid * 1.5f);
                height = positionHeight;
            }
            if (printSettingExtension.Settings.FirstOrDefault(x => x.Key == "InspectorEmailPrintSetting").IsChecked)
            {
                DrawColumnInRow(ref graphics, LangDictionary.Properties.Resource.Email + ":", height, enter, twoThrid, out positionHeight, margineLeft);
                DrawColumnInRow(ref graphics, inspector?.Email, height, enter, twoThrid, out positionHeight, margineLeft + twoThrid * 1.5f);
                height = positionHeight;
            }
            if (printSettingExtension.Settings.FirstOrDefault(x => x.Key == "InspectorPhoneNumberPrintSetting").IsChecked)
            {
                DrawColumnInRow(ref graphics, LangDictionary.Properties.Resource.PhoneNumber + ":", height, enter, twoThrid, out positionHeight, margineLeft);
                DrawColumnInRow(ref graphics, inspector?.PhoneNumber, height, enter, twoThrid, out positionHeight, margineLeft + twoThrid * 1.5f);
                height = positionHeight;
            }

            return false;
        }
        #endregion

        /// <summary>
        /// Returns the caption and value to print for a header check box, or null when it should
        /// not be printed. "Name" and "ShortName" look only at the first tree detail and load that
        /// tree from the database to read its name. Other keys return for the first detail whose
        /// Key parses to the check box's type. When no detail matches, a checked entry that is not
        /// ignored falls back to its own Value.
        /// </summary>
        private Tuple<string, string> CheckIfDrawHeader(TreeDetails[] treeDetails, CheckBoxExtended check)
        {
            for (int i = 0; i < treeDetails.Length; i++)
            {
                TreeDetails tree = treeDetails[i];
                // The check returns from inside this branch, so with a non-empty array the loop
                // stops at the first element.
                if (check.Key == "Name" || check.Key == "ShortName")
                {
                    if (!check.IsChecked)
                    {
                        return null;
                    }

                    Tree t = null;
                    using (DatabaseConnection database = new DatabaseConnection())
                    {
                        t = database.DbClient.ClientControllerManager.TreeControllers.GetTreeById(tree.TreeId);
                    }

                    if (check.Key == "Name")
                    {
                        return new Tuple<string, string>(check.Content, t.Name);
                    }
                    else
                    {
                        return new Tuple<string, string>(check.Content, t.ShortName);
                    }
                }
                else if (check.Typ == EnumTools.TryParseEnum<TREE_DETAILS_DEVICE_TYPES>(tree.Key))
                {
                    if (!check.IsChecked)
                    {
                        return null;
                    }

                    // A value that looks like a JSON array of objects is reduced to its "code"
                    // fields. For example, [{"code":"A"},{"code":"B"}] becomes "A, B".
                    if (tree.Key == "AutoTestMethod" && tree.Value.StartsWith("[{") && tree.Value.EndsWith("}]"))
                    {
                        JArray jsonObject = JArray.Parse(tree.Value);
                        string value = "";
                        foreach (JObject item in jsonObject)
                        {
                            value += item["code"].Value<string>() + ", ";
                        }

                        // Removes the trailing ", " left by the loop, along with any other
                        // trailing commas or spaces.
                        string returnValue = value.TrimEnd(new char[] { ',', ' ' });

                        return new Tuple<string, string>(check.Content, returnValue);
                    }
                    else
                    {
                        return new Tuple<string, string>(check.Content, tree.Value);
                    }
                }
            }

            // Here values that are not define in property should be
            if (check.IsChecked && check.Ignore == false)
            {
                return new Tuple<string, string>(check.Content, check.Value ?? "");
            }

            return null;
        }

    }
}
