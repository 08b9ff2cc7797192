/*
 * Base support for printed reports: margins kept in the settings store, fonts and pens, title and
 * header drawing, table cell drawing, report numbering, and the database queries that pick which
 * tree nodes and tests a report covers. Derived printers call the protected helpers while drawing
 * on a Graphics, passing a running height through ref parameters so each helper draws at the
 * current y and moves it down. PageSetting lets the user change the margins and keeps the chosen
 * PageSettings, which PrintToPDFFile applies later. PrintRaportName computes a report number into
 * the static correctNumber and advances currentRaportNumber; SaveRaportNumber then saves that
 * number and resets both statics. The filter state in printSettingExtensionReference drives the
 * tree and test queries, which rewrite its date range to whole days.
 */
using DataTypes.Enums;
using Database;
using Database.Controllers;
using Domain.Client;
using Domain.Settings;
using Helpers;
using MVVM.CustomControls;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace MVVM.Print
{
    /// <summary>
    /// Abstract base with no abstract members; derived report printers inherit the drawing helpers
    /// and override the virtual ones. The static fields below are shared by every instance and
    /// every derived printer in the process.
    /// </summary>
    public  abstract class PrintMain
    {
        /// <summary>
        /// Offset added to the stored report number. PrintRaportName uses it and then increments
        /// it, so each numbered title printed in one job gets the next number; SaveRaportNumber and
        /// its failure path set it back to 1.
        /// </summary>
        public static int currentRaportNumber = 1;
        /// <summary>
        /// Static backing fields for the four margins. The margin getters write them through
        /// Int32.TryParse, which sets them to 0 when the stored text does not parse, and SetMargin
        /// writes converted dialog values into them before saving.
        /// </summary>
        protected static int _topMargin;
        protected static int _bottomMargin;
        protected static int _leftMargin;
        protected static int _rightMargin;
        /// <summary>
        /// Regular, bold and header fonts used by the text helpers; the bold one is chosen by the
        /// isBoldFont and isBold flags, and the 15-point header font is used only by
        /// PrintRaportName.
        /// </summary>
        protected readonly Font FontSize = new Font("Tahoma", 9);
        protected readonly Font FontSizeBold = new Font("Tahoma", 9, FontStyle.Bold);
        protected readonly Font FontSizeHeader = new Font("Tahoma", 15, FontStyle.Bold);
        protected readonly Brush TextColor = Brushes.Black;
        /// <summary>
        /// Thin pen for grid lines; thickPen is used only when DrawVerticalLine is called with
        /// isThick set.
        /// </summary>
        protected readonly Pen pen = new Pen(Color.Black, 0.5f);
        protected readonly Pen thickPen = new Pen(Color.Black, 2);
        /// <summary>
        /// Centimetres per inch and a factor of ten, both used only by the unit conversion in
        /// SetMargin.
        /// </summary>
        private const double _inch = 2.54;
        private const int mmConvert = 10;
        /// <summary>
        /// Number last computed by PrintRaportName for the current report. SaveRaportNumber writes
        /// it back only when it is not 0 and then resets it. When numbering is on but no stored
        /// number setting is found, its previous value is printed unchanged.
        /// </summary>
        public static int correctNumber = 0;
        /// <summary>
        /// Space, in drawing units, that CheckIfEndOfPage keeps free below the current height
        /// before it reports the end of the page.
        /// </summary>
        protected int minimumSizeOfHedear = 50;
        /// <summary>
        /// Any non-zero value puts DrawMainStringInRectangle into table mode, where it tracks
        /// maxHeightMain and may stretch the fill out to margineLeftMain and pageWidthMain.
        /// </summary>
        protected int numberOfColumn;
        /// <summary>
        /// Tallest filled cell seen so far; CheckMaxHeight only raises it and nothing in this class
        /// lowers it.
        /// </summary>
        protected float maxHeightMain;
        protected float margineLeftMain;
        protected float pageWidthMain;
        private int currentColumn;
        /// <summary>
        /// Background brush for the Client and Performer header cells drawn by PrintMainArray.
        /// </summary>
        protected Brush FillColor = Brushes.LightBlue;
        /// <summary>
        /// Selection and filter state from the print window: selected tree node, date range, pass
        /// and fail filter, inspector, the child-object and last-test options, and the checkbox
        /// settings saved by SaveSettingFilter. The test queries write normalized dates back into
        /// it.
        /// </summary>
        protected PrintSettingExtension printSettingExtensionReference { get; set; }
        /// <summary>
        /// Page setup confirmed in the PageSetting dialog; null until the user confirms one, and
        /// applied by PrintToPDFFile when set.
        /// </summary>
        protected PageSettings PageSettings { get; set; }
        /// <summary>
        /// Left margin kept in the settings store, so every get reads the database. A missing
        /// setting or text that is not an integer yields 100; the other three margin properties
        /// follow the same pattern with their own setting types.
        /// </summary>
        public int margLeft
        {
            get
            {
                var margin = DatabaseConnection.DbSettings.SettingsControllerManager.SettingControllers
                    .GetSettingByType(SETTING_TYPES.MarginLeft);
                // && short-circuits, so with no stored setting TryParse is not called and
                // _leftMargin keeps its last value; with unparsable text TryParse sets it to 0
                // while the getter still returns 100.
                if (margin != null && Int32.TryParse(margin.Value, out _leftMargin))
                    return _leftMargin;
                else
                    return 100;
            }
            set
            {
                // The key text matches the name of the enum member used for the lookup; the
                // setting is added on the first save and updated by name afterwards.
                var leftMarginModel = new Setting { Key = "MarginLeft", Value = value.ToString() };
                if (DatabaseConnection.DbSettings.SettingsControllerManager.SettingControllers
                        .GetSettingByType(SETTING_TYPES.MarginLeft) == null)
                    DatabaseConnection.DbSettings.SettingsControllerManager.SettingControllers.AddSetting(leftMarginModel);
                else
                    DatabaseConnection.DbSettings.SettingsControllerManager.SettingControllers
                        .UpdateSettingByName(leftMarginModel);
            }
        }

        /// <summary>
        /// Right margin, read, defaulted to 100 and saved the same way as margLeft.
        /// </summary>
        public int margRight
        {
            get
            {
                var margin = DatabaseConnection.DbSettings.SettingsControllerManager.SettingControllers
                    .GetSettingByType(SETTING_TYPES.MarginRight);
                if (margin != null && Int32.TryParse(margin.Value, out _rightMargin))
                    return _rightMargin;
                else
                    return 100;
            }
            set
            {
                var rightMarginModel = new Setting { Key = "MarginRight", Value = value.ToString() };
                if (DatabaseConnection.DbSettings.SettingsControllerManager.SettingControllers
                        .GetSettingByType(SETTING_TYPES.MarginRight) == null)
                    DatabaseConnection.DbSettings.SettingsControllerManager.SettingControllers
                        .AddSetting(rightMarginModel);
                else
                    DatabaseConnection.DbSettings.SettingsControllerManager.SettingControllers
                        .UpdateSettingByName(rightMarginModel);
            }
        }

        /// <summary>
        /// Top margin, read, defaulted to 100 and saved the same way as margLeft.
        /// </summary>
        public int margTop
        {
            get
            {
                var margin = DatabaseConnection.DbSettings.SettingsControllerManager.SettingControllers
                    .GetSettingByType(SETTING_TYPES.MarginTop);
                if (margin != null && Int32.TryParse(margin.Value, out _topMargin))
                    return _topMargin;
                else
                    return 100;
            }
            set
            {
                var topMarginModel = new Setting { Key = "MarginTop", Value = value.ToString() };
                if (DatabaseConnection.DbSettings.SettingsControllerManager.SettingControllers
                        .GetSettingByType(SETTING_TYPES.MarginTop) == null)
                    DatabaseConnection.DbSettings.SettingsControllerManager.SettingControllers.AddSetting(topMarginModel);
                else
                    DatabaseConnection.DbSettings.SettingsControllerManager.SettingControllers
                        .UpdateSettingByName(topMarginModel);
            }
        }

        /// <summary>
        /// Bottom margin, read, defaulted to 100 and saved the same way as margLeft.
        /// </summary>
        public int margBottom
        {
            get
            {
                var margin = DatabaseConnection.DbSettings.SettingsControllerManager.SettingControllers
                    .GetSettingByType(SETTING_TYPES.MarginBottom);
                if (margin != null && Int32.TryParse(margin.Value, out _bottomMargin))
                    return _bottomMargin;
                else
                    return 100;
            }
            set
            {
                var bottomMarginModel = new Setting { Key = "MarginBottom", Value = value.ToString() };
                if (DatabaseConnection.DbSettings.SettingsControllerManager.SettingControllers
                        .GetSettingByType(SETTING_TYPES.MarginBottom) == null)
                    DatabaseConnection.DbSettings.SettingsControllerManager.SettingControllers
                        .AddSetting(bottomMarginModel);
                else
                    DatabaseConnection.DbSettings.SettingsControllerManager.SettingControllers
                        .UpdateSettingByName(bottomMarginModel);
            }
        }

        /// <summary>
        /// Yields installed printer names lazily, one per enumeration step; ChoosePDFFile stops at
        /// the first match, so later names are not converted.
        /// </summary>
        protected IEnumerable<string> GetAllAvailablePrinters()
        {
            PrinterSettings.StringCollection printers = PrinterSettings.InstalledPrinters;
            foreach (var printer in printers)
            {
                yield return Convert.ToString(printer);
            }
        }

        /// <summary>
        /// Returns the logo for report headers only when the PrintLogoOnRaport setting parses as
        /// true. The custom Image setting is preferred and DefaultImage is the fallback; the stored
        /// value is Base64 image data that is decoded and resized through Image150x620. Any
        /// failure, such as a flag that is not a boolean string or bad Base64, is logged and gives
        /// null, as does a missing logo.
        /// </summary>
        protected virtual Image PrintLogo()
        {
            try
            {
                var logo = DatabaseConnection.DbSettings.SettingsControllerManager.SettingControllers
                    .GetSettingByType(SETTING_TYPES.Image);
                if (logo == null)
                    logo = DatabaseConnection.DbSettings.SettingsControllerManager.SettingControllers
                        .GetSettingByType(SETTING_TYPES.DefaultImage);
                Setting isSet =
                    Database.DatabaseConnection.DbSettings.SettingsControllerManager.SettingControllers
                        .GetSettingByType(SETTING_TYPES.PrintLogoOnRaport);
                // A missing flag means no logo even when an image is stored.
                if (isSet != null && Convert.ToBoolean(isSet.Value))
                    if (logo != null)
                    {
                        // Constructed with (620, 150); GetInspectorAttachment passes the same two
                        // numbers in the opposite order.
                        Image150x620 img = new Image150x620(620, 150);
                        return img.ImageResize(new Bitmap(img.ConvertImageToBitMapImage(
                                Convert.FromBase64String(logo.Value)).StreamSource));
                    }
                return null;
            }
            catch (Exception e)
            {
                Logger.LogError(e);
                return null;
            }
        }

        /// <summary>
        /// Shows the page setup dialog seeded with the stored margins. On OK the dialog margins are
        /// converted and saved by SetMargin, and the dialog's PageSettings is kept for
        /// PrintToPDFFile; on cancel nothing changes. Returns false in both cases.
        /// </summary>
        public virtual bool PageSetting()
        {
            PageSetupDialog pageSetupDialog = new PageSetupDialog();
            System.Drawing.Printing.PrintDocument doc = new PrintDocument();
            // System.Drawing.Printing margins are in hundredths of an inch; here they are filled
            // straight from the stored setting values.
            System.Drawing.Printing.Margins margins = new Margins
            {
                Bottom = margBottom,
                Left = margLeft,
                Right = margRight,
                Top = margTop
            };
            // The dialog edits the document's DefaultPageSettings, which is why the margins are
            // attached to the document before ShowDialog.
            pageSetupDialog.Document = doc;
            pageSetupDialog.Document.DefaultPageSettings.Margins = margins;
            if (pageSetupDialog.ShowDialog() == DialogResult.OK)
            {
                PageSettings pg = new PageSettings();
                // Runs before PageSettings is replaced, so the saved margins and the kept page
                // setup come from the same dialog result.
                SetMargin(ref pageSetupDialog);
                pg = pageSetupDialog.PageSettings;
                PageSettings = pg;
            }
            return false;
        }

        /// <summary>
        /// Converts each dialog margin and stores it twice: into the static backing field, then
        /// through the property setter into the settings store. The formula is value / 10 × 2.54,
        /// rounded, then × 10, so a dialog margin of 100 gives 10, then 25.4, then 25 and finally
        /// 250. Because rounding happens before the last step, every result is a multiple of 10;
        /// Math.Round rounds exact halves to the even neighbour.
        /// </summary>
        protected virtual void SetMargin(ref PageSetupDialog pageDialog)
        {
            _bottomMargin =
                (int)Math.Round(pageDialog.Document.DefaultPageSettings.Margins.Bottom / 10d * _inch) *
                mmConvert;
            _topMargin = (int)Math.Round(pageDialog.Document.DefaultPageSettings.Margins.Top / 10d * _inch) *
                         mmConvert;
            _leftMargin = (int)Math.Round(pageDialog.Document.DefaultPageSettings.Margins.Left / 10d * _inch) *
                          mmConvert;
            _rightMargin = (int)Math.Round(pageDialog.Document.DefaultPageSettings.Margins.Right / 10d * _inch) *
                           mmConvert;
            // Each setter reads the store once to choose between adding and updating, so this
            // saves four settings with eight database calls.
            margBottom = _bottomMargin;
            margTop = _topMargin;
            margLeft = _leftMargin;
            margRight = _rightMargin;
        }

        /// <summary>
        /// Draws the report title at (margineLeft, height) in the header font and moves height
        /// below it. The title text comes from the setting named by raportNameType, while type
        /// selects which report number is used; when numbering is on, the number is appended after
        /// a space. Returns true when drawn and false after logging any exception.
        /// </summary>
        protected virtual bool PrintRaportName(ref Graphics graphics, SETTING_TYPES raportNameType, ref float height,
            int margineLeft, SETTING_TYPES type, float pageWidthMain)
        {
            try
            {
                // Loaded once and reused for both the RaportNumbering flag and the per-report
                // number, which are looked up by key text rather than by setting type.
                List<Setting> settings = new SettingsControllerManager().SettingControllers
                    .GetAllSettings();
                var numb = settings.FirstOrDefault(x => x.Key == "RaportNumbering");
                // A missing flag means no numbering; a value that is not a boolean string throws
                // and the method returns false.
                bool printNumber = numb != null ? Convert.ToBoolean(numb.Value) : false;
                string raportName = String.Empty;
                Setting setting =
                    Database.DatabaseConnection.DbSettings.SettingsControllerManager.SettingControllers
                        .GetSettingByType(raportNameType);
                if (setting != null)
                {
                    // Wraps at the available width first; the loop below splits again any wrapped
                    // line that still measures wider than that width.
                    List<string> res = TextHelper.WrapText(setting.Value, pageWidthMain - margineLeft, FontSizeHeader);
                    List<string> textSplit = new List<string>();
                    //we want to wrap it on present page
                    var widthPage = pageWidthMain - margineLeft;
                    foreach (var text in res)
                    {
                        // Blank wrapped lines are dropped and do not produce pieces.
                        if (!String.IsNullOrWhiteSpace(text))
                        {
                            // Number of page-width pieces the line needs, from its measured width;
                            // a line measuring 1.5 widths gives 2.
                            double countLine = (int)Math.Ceiling((graphics.MeasureString(text, FontSizeHeader).Width) / widthPage);
                            int lenghtOfText = text.Length;
                            // Characters per piece, rounded up; a 31-character line with countLine
                            // 2 gives 16.
                            double partLenght = Math.Ceiling(text.Length / countLine);
                            int partWithRequireLenght = double.IsNaN(partLenght) ? 0 : (int)partLenght;
                            //we have to split raport name
                            string currentText = text;
                            // Cuts the line into equal character counts and shrinks the last piece
                            // to what remains. For 31 characters in pieces of 16, the first pass
                            // takes 16 and leaves 15, so the size drops to 15; the second pass
                            // takes 15 and leaves 0, and i is pushed past countLine to end the
                            // loop.
                            for (int i = 0; i <= countLine; i++)
                            {
                                textSplit.Add(currentText.Substring(0, partWithRequireLenght));
                                currentText = currentText.Remove(0, partWithRequireLenght);
                                lenghtOfText -= partWithRequireLenght;
                                if (lenghtOfText < partWithRequireLenght)
                                {
                                    partWithRequireLenght = lenghtOfText;
                                }
                                if (lenghtOfText < 1)
                                {
                                    i = (int)countLine + 1;
                                }
                            }
                        }
                    }
                    //merge splitted texts
                    var tmp = textSplit.Count > 0 ? textSplit[0] + " " : String.Empty;
                    for (int j = 1; j < textSplit.Count; j++)
                    {
                        var nextNuber = textSplit[j];
                        if (graphics.MeasureString(tmp + nextNuber, FontSizeHeader).Width < widthPage)
                        {
                            tmp = tmp + " " + nextNuber;
                            continue;
                        }
                        raportName = raportName + tmp + "\n";
                        tmp = nextNuber;
                    }
                    // Adds the last open line. With no stored title setting the name stays empty,
                    // and only the number is printed when numbering is on.
                    if (!String.IsNullOrWhiteSpace(tmp))
                    {
                        raportName += tmp;
                    }
                }

                if (printNumber)
                {


                    // The key is the name of the numbering member, for example NumberGeneralRaport
                    // for GeneralRaportName; SaveRaportNumber writes under the same name when
                    // given that member.
                    var setingResaultNumber = settings.FirstOrDefault(x => x.Key == SelectNumeringByRaportName(type).ToString());
                    if (setingResaultNumber != null)
                    {
                        // An empty stored value starts counting from currentRaportNumber.
                        // Otherwise the stored number is added: stored "41" with
                        // currentRaportNumber 1 gives 42, and a second numbered title in the same
                        // job gives 43. Values outside the Int16 range throw and end the method
                        // with false.
                        if (setingResaultNumber.Value.Equals(""))
                        {
                            correctNumber = currentRaportNumber;
                        }
                        else
                        {
                            correctNumber = Convert.ToInt16(setingResaultNumber.Value) + (currentRaportNumber);
                        }
                    }
                    raportName = raportName + " " + correctNumber.ToString();
                    // Incremented even when no number setting was found, so the offset keeps
                    // counting across titles until SaveRaportNumber resets it.
                    currentRaportNumber++;
                }
                graphics.DrawString(raportName, FontSizeHeader, TextColor, new PointF(margineLeft, height));
                // Height moves by the full measured block, so a title over several lines pushes
                // the following content down by all of them.
                height += graphics.MeasureString(raportName, FontSizeHeader).Height;
                return true;
            }
            catch (Exception e)
            {
                Logger.LogError(e);
                return false;
            }
        }


        /// <summary>
        /// Saves correctNumber under type's name when numbering is enabled, then resets both
        /// statics for the next report. When the RaportNumbering setting does not exist, nothing is
        /// saved and the counters keep their values. Exceptions are logged, the counters are reset,
        /// and false is returned.
        /// </summary>
        protected bool SaveRaportNumber(SETTING_TYPES type)
        {
            try
            {
                var results = DatabaseConnection.DbSettings.SettingsControllerManager.SettingControllers.GetSettingByType(SETTING_TYPES.RaportNumbering);
                if (results != null)
                {
                    // Nothing is written when numbering is off or correctNumber is 0, for example
                    // when no numbered title was drawn since the last reset.
                    if (Convert.ToBoolean(results.Value) && correctNumber != 0)
                    {
                        SettingController settingController = new SettingController();
                        var settingToUpdate = new Setting()
                        {
                            Key = type.ToString(),
                            Value = correctNumber.ToString()
                        };
                        // Stored as the last used number, to which PrintRaportName adds the offset
                        // on the next print.
                        settingController.SaveUpdateSetting(settingToUpdate);
                    }
                    correctNumber = 0;
                    currentRaportNumber = 1;
                }
                return true;
            }
            catch (Exception e)
            {
                Logger.LogError(e);
                correctNumber = 0;
                currentRaportNumber = 1;
                return false;
            }

        }
        /// <summary>
        /// Saves each checkbox of the print window as "True" or "False" under its own key, in list
        /// order. With no print settings object it saves nothing and still returns true; an
        /// exception partway through leaves the earlier settings saved and returns false.
        /// </summary>
        protected bool SaveSettingFilter()
        {
            try
            {
                if(printSettingExtensionReference != null)
                {
                    var setingController = new SettingController();
                    for (int i = 0; i < printSettingExtensionReference.Settings.Count; i++)
                    {
                        Setting setting = new Setting()
                        { 
                            Key = printSettingExtensionReference.Settings[i].Key,
                            Value = printSettingExtensionReference.Settings[i].IsChecked.ToString()
                        };
                        setingController.SaveUpdateSetting(setting);
                    }
                }
                return true;
            }
            catch (Exception e)
            {
                Logger.LogError(e);
                return false;
            }

        }

        /// <summary>
        /// In demo mode stamps the registered user name diagonally across the page as a
        /// semi-transparent watermark; always returns false.
        /// </summary>
        protected bool PrintDemo(ref Graphics graphics, Rectangle pageBounds)
        {
            if (Registration.IsDemo)
            {
                // The origin moves to the bottom-left corner and the rotation follows the page
                // diagonal toward the top-right corner: for bounds 850 by 1100, atan2(-1100, 850)
                // is about -52.3 degrees, rounded to -52. The transform is not reset, so anything
                // drawn later on this Graphics for the same page is also moved and rotated.
                graphics.TranslateTransform(pageBounds.Left, pageBounds.Bottom);
                graphics.RotateTransform(Convert.ToInt32(Math.Atan2(-pageBounds.Height, pageBounds.Width) * (180 / Math.PI)));
                // Alpha 100 out of 255 lets page content show through the 200-point text, which is
                // placed at (200, -100) in the rotated coordinates.
                graphics.DrawString(Registration.UserName,
                       new Font("Arial", 200, FontStyle.Bold),
                       new SolidBrush(Color.FromArgb(100, System.Drawing.Color.Black)), new PointF(200, -100));
            }
            return false;
        }

        /// <summary>
        /// Maps a report-name setting type to the setting that holds that report's last number; any
        /// other type falls back to the general report's number.
        /// </summary>
        private SETTING_TYPES SelectNumeringByRaportName(SETTING_TYPES type)
        {
            switch (type)
            {
                case SETTING_TYPES.GeneralRaportName:
                    return SETTING_TYPES.NumberGeneralRaport;
                case SETTING_TYPES.DetailRaportName:
                    return SETTING_TYPES.NumberDetailRaport;
                case SETTING_TYPES.SummaryRaportName:
                    return SETTING_TYPES.NumberSummaryRaport;
                case SETTING_TYPES.PatRaportName:
                    return SETTING_TYPES.NumberPatRaport;
                default:
                    return SETTING_TYPES.NumberGeneralRaport;
            }
        }

        /// <summary>
        /// Draws the two-column Client and Performer block starting at height and leaves height at
        /// its bottom border. The left column lists the root tree node's name and contact details
        /// and the right one Registration.GetFullInfo(); both start at the same y, and height ends
        /// below the taller column. pageWidth is used as the x of the right edge. Always returns
        /// false.
        /// </summary>
        protected virtual bool PrintMainArray(ref Graphics graphics, ref float height, int pageWidth, int margineLeft,
            int margineRight, float enter)
        {
            // Top edge of the block, used at the end as the start of the three vertical border
            // lines.
            float heightTmp = height;
            //calculatedMargin will contain the width of the column
            int calculatedMargin = pageWidth / 2 - margineLeft / 2;
            graphics.DrawLine(pen, new PointF(margineLeft, height), new PointF(pageWidth, height));
            float heightAccumulatorTmp = height;
            using (DatabaseConnection dbController = new DatabaseConnection())
            {
                // Takes the first node with no parent as the client. If there is none, client is
                // null and the next query reads client.Id, which fails; this method has no catch,
                // so the exception reaches the caller.
                Tree client = dbController.DbClient.ClientControllerManager.TreeControllers.GetTrees()
                    .Where(x => x.ParentId == null).FirstOrDefault();
                TreeDetails[] clientInfo = dbController.DbClient.ClientControllerManager.TreeDetailsControllers
                    .GetTreeDetails().Where(x => x.TreeId == client.Id).ToArray();
                string address = "";
                string zipCode = "";
                string city = "";
                string phoneNumber = "";
                string eMail = "";
                int margineLeftRight = pageWidth / 2 + margineLeft / 2;
                // Later entries with the same key overwrite earlier ones, and keys other than
                // these five are ignored.
                for (int i = 0; i < clientInfo.Length; i++)
                {
                    switch (clientInfo[i].Key)
                    {
                        case "Address":
                            {
                                address = clientInfo[i].Value;
                                break;
                            }
                        case "ZipCode":
                            {
                                zipCode = clientInfo[i].Value;
                                break;
                            }
                        case "City":
                            {
                                city = clientInfo[i].Value;
                                break;
                            }
                        case "PhoneNumber":
                            {
                                phoneNumber = clientInfo[i].Value;
                                break;
                            }
                        case "Email":
                            {
                                eMail = clientInfo[i].Value;
                                break;
                            }
                    }
                }
                // Both header cells use FillColor; the right one is given one more unit of width
                // than the left one.
                DrawMainStringInRectangle(ref graphics, LangDictionary.Properties.Resource.Client, margineLeft, ref height, calculatedMargin, enter, false, FillColor);
                DrawMainStringInRectangle(ref graphics, LangDictionary.Properties.Resource.Performer, margineLeftRight, ref heightAccumulatorTmp, calculatedMargin + 1, enter, false, FillColor);
                // Lines up both columns at the taller header before the detail lines.
                if (height > heightAccumulatorTmp)
                {
                    heightAccumulatorTmp = height;
                }
                else
                {
                    height = heightAccumulatorTmp;
                }
                graphics.DrawLine(pen, new PointF(margineLeft, height), new PointF(pageWidth, height));
                // ?.Length on a null string yields null, and null != 0 is true, so a null value
                // still passes these checks and is drawn; only empty strings are skipped.
                if (client.Name?.Length != 0)
                {
                    DrawStringInRectangle(ref graphics, client.Name, margineLeft, ref height, calculatedMargin, enter);
                }
                if (address?.Length != 0)
                {
                    DrawStringInRectangle(ref graphics, address, margineLeft, ref height, calculatedMargin, enter);
                }
                // The city is printed only on the zip-code line, so a city without a zip code is
                // not shown.
                if (zipCode?.Length != 0)
                {
                    DrawStringInRectangle(ref graphics, zipCode + " " + city, margineLeft, ref height, calculatedMargin,
                        enter);
                }

                if (phoneNumber?.Length != 0)
                {
                    DrawStringInRectangle(ref graphics, "☎" + phoneNumber, margineLeft, ref height,
                        calculatedMargin, enter);
                }
                if (eMail?.Length != 0)
                {
                    DrawStringInRectangle(ref graphics, "e-mail:" + eMail, margineLeft, ref height, calculatedMargin,
                        enter);
                }
                // The right column moves through its own accumulator, so it does not depend on how
                // many client lines were printed.
                DrawStringInRectangle(ref graphics, Registration.GetFullInfo(), margineLeftRight, ref heightAccumulatorTmp,
                    calculatedMargin, enter);
                // Takes the bottom of the taller column for the closing line and the vertical
                // borders.
                if (height < heightAccumulatorTmp)
                {
                    height = heightAccumulatorTmp;
                }
                graphics.DrawLine(pen, new PointF(margineLeft, height), new PointF(pageWidth, height));
                // Left border, column divider and right border, each from the block's top to its
                // bottom.
                DrawVerticalLine(ref graphics, heightTmp, margineLeft, height);
                DrawVerticalLine(ref graphics, heightTmp, margineLeftRight, height);
                DrawVerticalLine(ref graphics, heightTmp, pageWidth, height);
            }
            return false;
        }


        /// <summary>
        /// Draws plain text wrapped to size units wide at (x, y) moved one unit right and down,
        /// optionally centered, and moves y down. y advances by enter per estimated line but never
        /// less than the measured wrapped height: with y 100, enter 15 and a two-line text 28 high,
        /// y becomes 101, then 116, then 129. Always returns false.
        /// </summary>
        protected virtual bool DrawStringInRectangle(ref Graphics graphics, string text, float x, ref float y, int size, float enter, bool inCenter = false, bool isBoldFont = false)
        {
            y = y + 1;
            x += 1;
            // Measured with size as the wrap width; the text is drawn into a rectangle of exactly
            // this measured size.
            SizeF stringSize = graphics.MeasureString(text,
                isBoldFont ? FontSizeBold : FontSize, size);
            SizeF realSize = graphics.MeasureString(text,
                isBoldFont ? FontSizeBold : FontSize, size);
            StringFormat noFormat = new StringFormat();
            noFormat.Alignment = StringAlignment.Center;
            noFormat.LineAlignment = StringAlignment.Center;
            float addedHeight = y + stringSize.Height;
            // Centering shifts x by half the unused width; size / 2 uses integer division.
            if (inCenter && realSize.Width < size)
                x += (size / 2) - (realSize.Width / 2);
            graphics.DrawString(text, isBoldFont ? FontSizeBold : FontSize, TextColor,
                new RectangleF(new PointF(x, y), stringSize));
            // For text measured wider than size, enter is added once per line estimated from the
            // rounded width ratio, plus once more: width 450 in size 200 gives round(2.25) = 2, so
            // three steps.
            if (realSize.Width > size)
            {
                for (int i = 0; i <= Convert.ToInt32(Math.Round(realSize.Width / size)); i++)
                {
                    y = y + enter;
                }
            }
            else
                y = y + enter;
            //I used it when string could be bigger than 1 line
            if (addedHeight > y)
            {
                y = addedHeight;
            }
            return false;
        }

        /// <summary>
        /// Same layout as DrawStringInRectangle, but first fills a background cell size units wide
        /// with rectangleColorFill and draws the text at x without the one-unit shift. The fill
        /// needs a non-null brush; the callers in this class pass FillColor or a brush they have
        /// checked. In table mode the fill may be enlarged as described below. Always returns
        /// false.
        /// </summary>
        protected virtual bool DrawMainStringInRectangle(ref Graphics graphics, string text, float x, ref float y, int size, float enter, bool inCenter = false, Brush rectangleColorFill = null, bool isBold = false)
        {

            y = y + 1;
            SizeF stringSize = graphics.MeasureString(text,
                isBold ? FontSizeBold : FontSize, size);
            // Measured without a width limit, so this is the single-line width used to decide
            // whether the text wraps.
            SizeF realSize = graphics.MeasureString(text,
                isBold ? FontSizeBold : FontSize);
            RectangleF layoutRectangle = new RectangleF(new PointF(x + 1, y), stringSize);
            // The fill starts 0.6 above the text and is 1.4 taller than it, leaving a little space
            // around the glyphs.
            RectangleF tmpRectangle = new RectangleF(new PointF(x, y - 0.6f),
                new SizeF(size, stringSize.Height + 1.4f));
            float addedHeight = 0;
            // Table mode. When this cell raises maxHeightMain, the fill grows by the height
            // gained: with a previous maximum of 16, text 30 high and enter 15, the new maximum is
            // 31.4 and the fill height is 30 - 16 + 15 + 5 = 34. For text 14 high with enter 15
            // and a previous maximum of 10 it is 14 - 10 + 2 = 6.
            if (numberOfColumn != 0)
            {
                float tmp = maxHeightMain;
                CheckMaxHeight(stringSize.Height + 1.4f);
                tmpRectangle = new RectangleF(new PointF(x, y - 0.6f),
                    new SizeF(size, stringSize.Height + 1.4f));
                if (tmp != maxHeightMain)
                {
                    float heightTmp = 0;
                    if (stringSize.Height > enter)
                    {
                        heightTmp = stringSize.Height - tmp + enter + 5;
                    }
                    else
                    {
                        heightTmp = stringSize.Height - tmp + 2;
                    }
                    float heightValueTmp = y - 0.6f;
                    // When the text wraps, an extra band is filled from margineLeftMain starting
                    // at y + enter, and the main fill then stretches from x to pageWidthMain.
                    if (realSize.Width > size)
                    {
                        tmpRectangle = new RectangleF(new PointF(margineLeftMain, y + enter),
                        new SizeF(size, heightTmp - enter + 2));
                        graphics.FillRectangle(rectangleColorFill, tmpRectangle);
                    }
                    tmpRectangle = new RectangleF(new PointF(x, heightValueTmp),
                        new SizeF(pageWidthMain - x, heightTmp));
                }
                graphics.FillRectangle(rectangleColorFill, tmpRectangle);
            }
            else
            {
                graphics.FillRectangle(rectangleColorFill, tmpRectangle);
            }
            // Centering shifts x by half the unused width of the cell.
            if (inCenter && realSize.Width < size)
                x += (size / 2) - (realSize.Width / 2);
            graphics.DrawString(text, isBold ? FontSizeBold : FontSize, TextColor,
                new RectangleF(new PointF(x, y), stringSize));
            // Bottom of the drawn text plus one unit, the lowest point y may end at.
            addedHeight = y + stringSize.Height + 1;
            // Adds enter once per estimated line: text 450 wide in a 200 cell gives round(2.25) =
            // 2 steps, then one more unit, and y ends at the larger of that and addedHeight.
            if (realSize.Width > size)
            {
                var heigthOfLine = Convert.ToInt32(Math.Round(realSize.Width / size));

                for (int i = 0; i < heigthOfLine; i++)
                {
                    y = y + enter;
                }
            }
            else
                y = y + enter;
            y = y + 1;
            if (addedHeight > y)
            {
                y = addedHeight;
            }
            return false;
        }

        /// <summary>
        /// Keeps maxHeightMain as a running maximum; smaller heights leave it unchanged.
        /// </summary>
        private void CheckMaxHeight(float height)
        {
            if (maxHeightMain < height)
            {
                maxHeightMain = height;
            }
        }

        /// <summary>
        /// Hook for derived printers; the base version draws nothing and returns false.
        /// </summary>
        protected virtual bool PrintInspection(ref Graphics graphics, ref float height, int pageWidth, int margineLeft,
            float enter, float pageHeight)
        {
            return false;
        }

        /// <summary>
        /// Decodes the inspector's Base64 attachment and resizes it with Image150x620; returns null
        /// when there is no inspector or no attachment, and decoding errors are not caught here.
        /// </summary>
        protected Image GetInspectorAttachment(Person inspector)
        {
            if (inspector != null && !string.IsNullOrEmpty(inspector.Attachment))
            {

                Image150x620 img = new Image150x620(150, 620);
                return img.ImageResize(new Bitmap(img.ConvertImageToBitMapImage(
                        Convert.FromBase64String(inspector.Attachment)).StreamSource));
            }

            return null;
        }

        /// <summary>
        /// Draws the localized Approved label followed by a dotted line as plain text up to
        /// pageWidth wide and moves height below it; always returns false.
        /// </summary>
        protected virtual bool PrintApproved(ref Graphics graphics, ref float height, int pageWidth, int margineLeft,
            float enter, float pageHeight)
        {
            DrawStringInRectangle(ref graphics,
                LangDictionary.Properties.Resource.Approved + " .......................................................................",
                margineLeft, ref height, pageWidth, enter);
            return false;
        }

        /// <summary>
        /// Returns the point that centers an object between the left and right margins at the given
        /// height. With widthPage 850, left and right 100 and widthObject 620: 650 / 2 = 325, minus
        /// 310, plus 100 gives x 115. A negative result is clamped to x 0.
        /// </summary>
        protected virtual PointF DrawAtMiddlePage(int left, int right, int widthPage, int widthObject, float height)
        {
            int location = (widthPage - left - right) / 2 - widthObject / 2 + left;
            return location < 0 ? new PointF(0, height) : new PointF(location, height);
        }

        /// <summary>
        /// Builds a slash-separated path by recursing up to the root and adding each node's
        /// ShortName on the way back. Every node ends with "/" except a node of Type 2, so a root
        /// A, a node B and a Type 2 node C give "A/B/C", while a node of another type gives "A/B/".
        /// Each level costs one GetTreeById call.
        /// </summary>
        protected virtual string GetLocationOfDevice(int? id, ref ClientControllerManager dbController)
        {
            string location = null;
            Tree node = dbController.TreeControllers.GetTreeById(id);
            if (node.ParentId == null)
                location = node.ShortName + "/";
            else
            {
                location = GetLocationOfDevice(node.ParentId, ref dbController);
                if (node.Type == 2)
                    location = location + node.ShortName;
                else
                    location = location + node.ShortName + "/";
            }
            return location;
        }

        /// <summary>
        /// Draws a vertical line at positionX between the two heights, with the 2-unit pen when
        /// isThick is set and the 0.5-unit pen otherwise; always returns false.
        /// </summary>
        protected virtual bool DrawVerticalLine(ref Graphics graphics, float startHeight, float positionX,
            float endHeight, bool isThick = false)
        {
            graphics.DrawLine(isThick ? thickPen : pen, new PointF(positionX, startHeight),
                new PointF(positionX, endHeight));
            return false;
        }

        /// <summary>
        /// The larger of the two heights, used to keep the bottom of the tallest cell in a row.
        /// </summary>
        protected virtual float CalculatedHeight(float height, float newHeight)
        {
            return height >= newHeight ? height : newHeight;
        }

        /// <summary>
        /// Draws one table cell at x margine and raises calculatedHeight to the cell's bottom when
        /// that is further down. height is passed by value, so every cell in a row starts from the
        /// same top while calculatedHeight collects the row's bottom. With a brush the cell is
        /// filled through DrawMainStringInRectangle; otherwise it is drawn as plain text.
        /// </summary>
        protected virtual bool DrawColumnInRow(ref Graphics graphics, string text, float height, float enter,
            int sizeOfColumn, ref float calculatedHeight, float margine, bool inCenter = false, Brush brush = null)
        {
            // Tabs and carriage returns are removed, but line feeds stay and still break lines
            // inside the cell.
            if (text != null)
                text = Regex.Replace(text, @"\t|\r", "");

            if (brush != null)
            {
                DrawMainStringInRectangle(ref graphics, text, margine, ref height, sizeOfColumn, enter, inCenter, brush);
            }
            else
                DrawStringInRectangle(ref graphics, text, margine, ref height, sizeOfColumn, enter, inCenter);

            calculatedHeight = CalculatedHeight(height, calculatedHeight);
            return false;
        }

        /// <summary>
        /// True when fewer than minimumSizeOfHedear units remain: with pageHight 1000 and the
        /// default 50, a height of 950 already counts as the end of the page.
        /// </summary>
        protected virtual bool CheckIfEndOfPage(float height, float pageHight)
        {
            if (height + minimumSizeOfHedear >= pageHight)
                return true;
            return false;
        }

        /// <summary>
        /// Returns the selected node alone, or, with child objects included, the node and all its
        /// descendants in depth-first order with each parent before its children. Any exception,
        /// including a missing print settings object, is logged and gives an empty array.
        /// </summary>
        protected Tree[] GetTreeDevice()
        {
            try
            {
                List<Tree> results = new List<Tree>();

                if (printSettingExtensionReference.IncludeChildObject == false)
                {
                    results.Add(printSettingExtensionReference.TreeSelected);
                    return results.ToArray();
                }
                

                // Opens its own connection, which the recursive walk reuses at every level.
                using (DatabaseConnection dbCon = new DatabaseConnection())
                {
                    GetTreeChildElement(results, printSettingExtensionReference.TreeSelected, dbCon);
                    return results.ToArray();
                }
            }
            catch (Exception e)
            {
                Logger.LogError(e);
                return new Tree[0];
            }
        }

        /// <summary>
        /// Adds treeElement and then recurses into each child, so the list comes out in pre-order.
        /// GetTrees is queried once for every visited node and filtered by ParentId.
        /// </summary>
        public void GetTreeChildElement(List<Tree> treeList, Tree treeElement, DatabaseConnection dbCon)
        {
            treeList.Add(treeElement);
            var tests = dbCon.DbClient.ClientControllerManager.TreeControllers.GetTrees().Where(x => (x.ParentId == treeElement.Id)).ToArray();
            for (int i = 0; i < tests.Length; i++)
            {
                GetTreeChildElement(treeList, tests[i], dbCon);
            }
        }

        /// <summary>
        /// Returns the tests of one tree node that match the print filters. Pass selects Evaluation
        /// 1 and takes precedence over Fail, which selects -1; with neither set, every evaluation
        /// matches. A selected inspector limits results to that inspector's tests. Without
        /// IncludeLastTest all matches in the date range are returned; with it the date range is
        /// ignored and only the newest matching test, or none, is returned.
        /// </summary>
        protected Test[] GetTreeElementTest(Tree treeElement, DatabaseConnection dbCon)
        {
            // Widens the range to whole days on the shared settings object, so later queries see
            // the same bounds: a start of 14:30 becomes 00:00 that day and an end of 09:00 becomes
            // 23:59:59. This runs before the try, so a missing settings object throws to the
            // caller.
            DateTime time = printSettingExtensionReference.StartDate;
            printSettingExtensionReference.StartDate = time.Date + new TimeSpan(0, 0, 0);
            time = printSettingExtensionReference.EndDate;
            printSettingExtensionReference.EndDate = time.Date + new TimeSpan(23, 59, 59);
            try
            {
                Test[] result;
                // Date-range branch: both bounds are inclusive.
                if (printSettingExtensionReference.IncludeLastTest == false)
                {
                    if (printSettingExtensionReference.Filter.Pass)
                    {
                        if (printSettingExtensionReference.Inspector != null)
                        {
                            result = dbCon.DbClient.ClientControllerManager.TestControllers.GetTests().Where(x =>
                                (x.TreeId == treeElement.Id) && x.Evaluation == 1)
                                .Where(x =>
                                    (x.TestDate >= printSettingExtensionReference.StartDate &&
                                     x.TestDate <= printSettingExtensionReference.EndDate))
                                .Where(x => x.InspectorId == printSettingExtensionReference.Inspector.Id).ToArray();

                        }
                        else
                        {
                            result = dbCon.DbClient.ClientControllerManager.TestControllers.GetTests().Where(x =>
                                    (x.TreeId == treeElement.Id) &&
                                    (x.TestDate >= printSettingExtensionReference.StartDate &&
                                     x.TestDate <= printSettingExtensionReference.EndDate) && x.Evaluation == 1)
                                .ToArray();
                        }
                    }
                    else if (printSettingExtensionReference.Filter.Fail)
                    {
                        if (printSettingExtensionReference.Inspector != null)
                        {
                            result = dbCon.DbClient.ClientControllerManager.TestControllers.GetTests().Where(x =>
                                    (x.TreeId == treeElement.Id) && x.Evaluation == -1)
                                .Where(x =>
                                    (x.TestDate >= printSettingExtensionReference.StartDate &&
                                     x.TestDate <= printSettingExtensionReference.EndDate))
                                .Where(x => x.InspectorId == printSettingExtensionReference.Inspector.Id).ToArray();

                        }
                        else
                        {
                            result = dbCon.DbClient.ClientControllerManager.TestControllers.GetTests().Where(x =>
                                    (x.TreeId == treeElement.Id) &&
                                    (x.TestDate >= printSettingExtensionReference.StartDate &&
                                     x.TestDate <= printSettingExtensionReference.EndDate) && x.Evaluation == -1)
                                .ToArray();
                        }
                    }
                    else
                    {
                        if (printSettingExtensionReference.Inspector != null)
                        {
                            result = dbCon.DbClient.ClientControllerManager.TestControllers.GetTests().Where(x =>
                                    (x.TreeId == treeElement.Id) && (((x.TestDate >=
                                                                       printSettingExtensionReference.StartDate) &&
                                                                      (x.TestDate <=
                                                                       printSettingExtensionReference.EndDate))))
                                .Where(x => x.InspectorId == printSettingExtensionReference.Inspector.Id).ToArray();
                        }
                        else
                        {
                            result = dbCon.DbClient.ClientControllerManager.TestControllers.GetTests().Where(x =>
                                    (x.TreeId == treeElement.Id) && (((x.TestDate >=
                                                                       printSettingExtensionReference.StartDate) &&
                                                                      (x.TestDate <=
                                                                       printSettingExtensionReference.EndDate))))
                                .ToArray();
                        }
                    }

                }
                else
                {
                    // Stays null when no test matches, which gives an empty array below.
                    Test tmpResult = null;

                    if (printSettingExtensionReference.Filter.Pass)
                    {
                        if (printSettingExtensionReference.Inspector != null)
                        {
                            tmpResult =
                                dbCon.DbClient.ClientControllerManager.TestControllers.GetTests().Where(x =>
                                        (x.TreeId == treeElement.Id) && x.Evaluation == 1)
                                    .Where(x => x.InspectorId == printSettingExtensionReference.Inspector.Id)
                                    .OrderByDescending(x => x.TestDate).FirstOrDefault();
                        }
                        else
                        {
                            tmpResult =
                                dbCon.DbClient.ClientControllerManager.TestControllers.GetTests().Where(x =>
                                        (x.TreeId == treeElement.Id) && x.Evaluation == 1).OrderByDescending(x => x.TestDate)
                                    .FirstOrDefault();
                        }
                    }
                    else if (printSettingExtensionReference.Filter.Fail)
                    {
                        if (printSettingExtensionReference.Inspector != null)
                        {
                            tmpResult =
                                dbCon.DbClient.ClientControllerManager.TestControllers.GetTests().Where(x =>
                                        (x.TreeId == treeElement.Id) && x.Evaluation == -1)
                                    .Where(x => x.InspectorId == printSettingExtensionReference.Inspector.Id)
                                    .OrderByDescending(x => x.TestDate).FirstOrDefault();
                        }
                        else
                        {
                            tmpResult =
                                dbCon.DbClient.ClientControllerManager.TestControllers.GetTests().Where(x =>
                                        (x.TreeId == treeElement.Id) && x.Evaluation == -1).OrderByDescending(x => x.TestDate)
                                    .FirstOrDefault();
                        }
                    }
                    else
                    {
                        if (printSettingExtensionReference.Inspector != null)
                        {
                            tmpResult =
                                dbCon.DbClient.ClientControllerManager.TestControllers.GetTests().Where(x =>
                                        (x.TreeId == treeElement.Id))
                                    .Where(x => x.InspectorId == printSettingExtensionReference.Inspector.Id)
                                    .OrderByDescending(x => x.TestDate).FirstOrDefault();
                        }
                        else
                        {
                            tmpResult =
                                dbCon.DbClient.ClientControllerManager.TestControllers.GetTests().Where(x =>
                                        (x.TreeId == treeElement.Id)).OrderByDescending(x => x.TestDate)
                                    .FirstOrDefault();
                        }
                    }

                    if (tmpResult == null)
                    {
                        result = new Test[0];
                    }
                    else
                    {
                        result = new Test[] { tmpResult };
                    }

                }
                return result;
            }
            catch (Exception e)
            {
                Logger.LogError(e);
                return new Test[0];
            }
        }
        /// <summary>
        /// Returns the nodes from treesElement that have at least one test matching the print
        /// filters, with the same Pass, Fail and inspector rules as GetTreeElementTest. The array
        /// is joined with the test query through LINQ to Objects, so the tests are read from the
        /// query and matched in memory. Without IncludeLastTest a node appears once per matching
        /// test in the date range; with it dates are ignored and each node appears once. Exceptions
        /// are logged and give an empty array.
        /// </summary>
        protected Tree[] GetTreeChildElement(Tree[] treesElement, DatabaseConnection dbCon)
        {
            // Same whole-day normalization as GetTreeElementTest, written back to the shared
            // settings object and run before the try.
            printSettingExtensionReference.StartDate = printSettingExtensionReference.StartDate.Date;
            printSettingExtensionReference.EndDate = printSettingExtensionReference.EndDate.Date + new TimeSpan(23, 59, 59);
            try
            {
                // Not executed until the join enumerates it; no filter is added to it before the
                // join.
                IQueryable<Test> testValue = dbCon.DbClient.ClientControllerManager.TestControllers.GetTests();
                if (printSettingExtensionReference.IncludeLastTest == false)
                {
                    if (printSettingExtensionReference.Filter.Pass)
                    {
                        if (printSettingExtensionReference.Inspector != null)
                        {
                            return treesElement.Join(testValue,
                                t => t.Id,
                                ts => ts.TreeId,
                                (t, ts) => new { t, ts })
                                .Where(a => a.ts.Evaluation == 1 && (a.ts.InspectorId == printSettingExtensionReference.Inspector.Id) &&
                                 ((a.ts.TestDate >= printSettingExtensionReference.StartDate && a.ts.TestDate <= printSettingExtensionReference.EndDate)))
                                .Select(a => a.t).ToArray();
                        }
                        else
                        {
                            return treesElement.Join(
                                testValue,
                                t => t.Id,
                                ts => ts.TreeId,
                                (t, ts) => new { t, ts })
                                .Where(a => a.ts.Evaluation == 1 && ((a.ts.TestDate >= printSettingExtensionReference.StartDate && a.ts.TestDate <= printSettingExtensionReference.EndDate))).Select(a => a.t).ToArray();
                        }
                    }
                    else if (printSettingExtensionReference.Filter.Fail)
                    {
                        if (printSettingExtensionReference.Inspector != null)
                        {
                            return treesElement.Join(testValue,
                                t => t.Id,
                                ts => ts.TreeId,
                                (t, ts) => new { t, ts })
                                .Where(a => a.ts.Evaluation == -1 && (a.ts.InspectorId == printSettingExtensionReference.Inspector.Id) &&
                                ((a.ts.TestDate >= printSettingExtensionReference.StartDate && a.ts.TestDate <= printSettingExtensionReference.EndDate)))
                                .Select(a => a.t).ToArray();
                        }
                        else
                        {
                            return treesElement.Join(
                                    testValue,
                                    t => t.Id,
                                    ts => ts.TreeId,
                                    (t, ts) => new { t, ts })
                                .Where(a => a.ts.Evaluation == -1 && ((a.ts.TestDate >= printSettingExtensionReference.StartDate && a.ts.TestDate <= printSettingExtensionReference.EndDate))).Select(a => a.t).ToArray();
                        }
                    }
                    else
                    {

                        if (printSettingExtensionReference.Inspector != null)
                        {
                            return treesElement.Join(testValue,
                                t => t.Id,
                                ts => ts.TreeId,
                                (t, ts) => new { t, ts })
                                .Where(a => (a.ts.InspectorId == printSettingExtensionReference.Inspector.Id) &&
                                            ((a.ts.TestDate >= printSettingExtensionReference.StartDate &&
                                              a.ts.TestDate <= printSettingExtensionReference.EndDate)))
                                .Select(a => a.t).ToArray();
                        }
                        else
                        {
                            return treesElement.Join(
                                    testValue,
                                    t => t.Id,
                                    ts => ts.TreeId,
                                    (t, ts) => new { t, ts })
                                .Where(a => (((a.ts.TestDate >= printSettingExtensionReference.StartDate &&
                                               a.ts.TestDate <= printSettingExtensionReference.EndDate))))
                                .Select(a => a.t).ToArray();
                        }
                    }

                }
                else
                {
                    // The newest-first sort followed by GroupBy keeps one entry per node, and
                    // groups come out in order of first appearance, so nodes are listed by their
                    // newest matching test, newest first.
                    if (printSettingExtensionReference.Filter.Pass)
                    {
                        if (printSettingExtensionReference.Inspector != null)
                        {
                            return treesElement.Join(testValue,
                                    t => t.Id,
                                    ts => ts.TreeId,
                                    (t, ts) => new { t, ts })
                                .Where(a => a.ts.Evaluation == 1 && (a.ts.InspectorId == printSettingExtensionReference.Inspector.Id)).OrderByDescending(a => a.ts.TestDate)
                                .Select(a => a.t).GroupBy(x => x.Id).SelectMany(x => x.Take(1)).ToArray();
                        }
                        else
                        {
                            return treesElement.Join(testValue,
                                t => t.Id,
                                ts => ts.TreeId,
                                (t, ts) => new { t, ts })
                                .Where(a => a.ts.Evaluation == 1).OrderByDescending(a => a.ts.TestDate)
                                .Select(a => a.t).GroupBy(x => x.Id).SelectMany(x => x.Take(1)).ToArray();
                        }
                    }
                    else if (printSettingExtensionReference.Filter.Fail)
                    {
                        if (printSettingExtensionReference.Inspector != null)
                        {
                            return treesElement.Join(testValue,
                                t => t.Id,
                                ts => ts.TreeId,
                                (t, ts) => new { t, ts })
                                .Where(a => a.ts.Evaluation == -1 && (a.ts.InspectorId == printSettingExtensionReference.Inspector.Id))
                                .OrderByDescending(a => a.ts.TestDate)
                                .Select(a => a.t).GroupBy(x => x.Id).SelectMany(x => x.Take(1)).ToArray();
                        }
                        else
                        {
                            return treesElement.Join(testValue,
                                t => t.Id,
                                ts => ts.TreeId,
                                (t, ts) => new { t, ts })
                                .Where(a => a.ts.Evaluation == -1).OrderByDescending(a => a.ts.TestDate)
                                .Select(a => a.t).GroupBy(x => x.Id).SelectMany(x => x.Take(1)).ToArray();
                        }
                    }
                    else
                    {

                        if (printSettingExtensionReference.Inspector != null)
                        {
                            return treesElement.Join(testValue,
                                t => t.Id,
                                ts => ts.TreeId,
                                (t, ts) => new { t, ts })
                                .Where(a => (a.ts.InspectorId == printSettingExtensionReference.Inspector.Id))
                                .OrderByDescending(a => a.ts.TestDate)
                                .Select(a => a.t).GroupBy(x => x.Id).SelectMany(x => x.Take(1)).ToArray();
                        }
                        else
                        {
                            return treesElement.Join(testValue,
                                t => t.Id,
                                ts => ts.TreeId,
                                (t, ts) => new { t, ts }).OrderByDescending(a => a.ts.TestDate)
                                .Select(a => a.t).GroupBy(x => x.Id).SelectMany(x => x.Take(1)).ToArray();
                        }
                    }           

                }

                

            }
            catch (Exception e)
            {
                Logger.LogError(e);
                return new Tree[0];
            }
        }

        /// <summary>
        /// Returns the matching tests themselves for the given nodes, with the same filters and the
        /// same in-memory join as the overload above. Without IncludeLastTest every matching test
        /// in the date range is returned; with it dates are ignored and only the newest matching
        /// test of each node is kept.
        /// </summary>
        protected Test[] GetTreeElementTest(Tree[] treesElement, DatabaseConnection dbCon)
        {
            printSettingExtensionReference.StartDate = printSettingExtensionReference.StartDate.Date;
            printSettingExtensionReference.EndDate = printSettingExtensionReference.EndDate.Date + new TimeSpan(23, 59, 59);
            try
            {
                IQueryable<Test> testValue = dbCon.DbClient.ClientControllerManager.TestControllers.GetTests();
                if (printSettingExtensionReference.IncludeLastTest == false)
                {
                    if (printSettingExtensionReference.Filter.Pass)
                    {
                        if (printSettingExtensionReference.Inspector != null)
                        {
                            return treesElement.Join(testValue,
                                t => t.Id,
                                ts => ts.TreeId,
                                (t, ts) => new { t, ts })
                                .Where(a => a.ts.Evaluation == 1 && (a.ts.InspectorId == printSettingExtensionReference.Inspector.Id) &&
                                 ((a.ts.TestDate >= printSettingExtensionReference.StartDate && a.ts.TestDate <= printSettingExtensionReference.EndDate)))
                                .Select(a => a.ts).ToArray();
                        }
                        else
                        {
                            return treesElement.Join(
                                testValue,
                                t => t.Id,
                                ts => ts.TreeId,
                                (t, ts) => new { t, ts })
                                .Where(a => a.ts.Evaluation == 1 && ((a.ts.TestDate >= printSettingExtensionReference.StartDate && a.ts.TestDate <= printSettingExtensionReference.EndDate))).Select(a => a.ts).ToArray();
                        }
                    }
                    else if (printSettingExtensionReference.Filter.Fail)
                    {
                        if (printSettingExtensionReference.Inspector != null)
                        {
                            return treesElement.Join(testValue,
                                t => t.Id,
                                ts => ts.TreeId,
                                (t, ts) => new { t, ts })
                                .Where(a => a.ts.Evaluation == -1 && (a.ts.InspectorId == printSettingExtensionReference.Inspector.Id) &&
                                ((a.ts.TestDate >= printSettingExtensionReference.StartDate && a.ts.TestDate <= printSettingExtensionReference.EndDate)))
                                .Select(a => a.ts).ToArray();
                        }
                        else
                        {
                            return treesElement.Join(
                                    testValue,
                                    t => t.Id,
                                    ts => ts.TreeId,
                                    (t, ts) => new { t, ts })
                                .Where(a => a.ts.Evaluation == -1 && ((a.ts.TestDate >= printSettingExtensionReference.StartDate && a.ts.TestDate <= printSettingExtensionReference.EndDate))).Select(a => a.ts).ToArray();
                        }
                    }
                    else
                    {

                        if (printSettingExtensionReference.Inspector != null)
                        {
                            return treesElement.Join(testValue,
                                t => t.Id,
                                ts => ts.TreeId,
                                (t, ts) => new { t, ts })
                                .Where(a => (a.ts.InspectorId == printSettingExtensionReference.Inspector.Id) &&
                                            ((a.ts.TestDate >= printSettingExtensionReference.StartDate &&
                                              a.ts.TestDate <= printSettingExtensionReference.EndDate)))
                                .Select(a => a.ts).ToArray();
                        }
                        else
                        {
                            return treesElement.Join(
                                    testValue,
                                    t => t.Id,
                                    ts => ts.TreeId,
                                    (t, ts) => new { t, ts })
                                .Where(a => (((a.ts.TestDate >= printSettingExtensionReference.StartDate &&
                                               a.ts.TestDate <= printSettingExtensionReference.EndDate))))
                                .Select(a => a.ts).ToArray();
                        }
                    }

                }
                else
                {
                    // Grouping by TreeId after the newest-first sort makes Take(1) pick each
                    // node's latest test, and the result is ordered newest first.
                    if (printSettingExtensionReference.Filter.Pass)
                    {
                        if (printSettingExtensionReference.Inspector != null)
                        {
                            return treesElement.Join(testValue,
                                    t => t.Id,
                                    ts => ts.TreeId,
                                    (t, ts) => new { t, ts })
                                .Where(a => a.ts.Evaluation == 1 && (a.ts.InspectorId == printSettingExtensionReference.Inspector.Id)).OrderByDescending(a => a.ts.TestDate)
                                .Select(a => a.ts).GroupBy(x => x.TreeId).SelectMany(x => x.Take(1)).ToArray();
                        }
                        else
                        {
                            return treesElement.Join(testValue,
                                t => t.Id,
                                ts => ts.TreeId,
                                (t, ts) => new { t, ts })
                                .Where(a => a.ts.Evaluation == 1).OrderByDescending(a => a.ts.TestDate)
                                .Select(a => a.ts).GroupBy(x => x.TreeId).SelectMany(x => x.Take(1)).ToArray();
                        }
                    }
                    else if (printSettingExtensionReference.Filter.Fail)
                    {
                        if (printSettingExtensionReference.Inspector != null)
                        {
                            return treesElement.Join(testValue,
                                t => t.Id,
                                ts => ts.TreeId,
                                (t, ts) => new { t, ts })
                                .Where(a => a.ts.Evaluation == -1 && (a.ts.InspectorId == printSettingExtensionReference.Inspector.Id))
                                .OrderByDescending(a => a.ts.TestDate)
                                .Select(a => a.ts).GroupBy(x => x.TreeId).SelectMany(x => x.Take(1)).ToArray();
                        }
                        else
                        {
                            return treesElement.Join(testValue,
                                t => t.Id,
                                ts => ts.TreeId,
                                (t, ts) => new { t, ts })
                                .Where(a => a.ts.Evaluation == -1).OrderByDescending(a => a.ts.TestDate)
                                .Select(a => a.ts).GroupBy(x => x.TreeId).SelectMany(x => x.Take(1)).ToArray();
                        }
                    }
                    else
                    {

                        if (printSettingExtensionReference.Inspector != null)
                        {
                            return treesElement.Join(testValue,
                                t => t.Id,
                                ts => ts.TreeId,
                                (t, ts) => new { t, ts })
                                .Where(a => (a.ts.InspectorId == printSettingExtensionReference.Inspector.Id))
                                .OrderByDescending(a => a.ts.TestDate)
                                .Select(a => a.ts).GroupBy(x => x.TreeId).SelectMany(x => x.Take(1)).ToArray();
                        }
                        else
                        {
                            return treesElement.Join(testValue,
                                t => t.Id,
                                ts => ts.TreeId,
                                (t, ts) => new { t, ts }).OrderByDescending(a => a.ts.TestDate)
                                .Select(a => a.ts).GroupBy(x => x.TreeId).SelectMany(x => x.Take(1)).ToArray();
                        }
                    }

                }



            }
            catch (Exception e)
            {
                Logger.LogError(e);
                return new Test[0];
            }
        }

        // Saving a report as a PDF file: the "Microsoft Print to PDF" printer and a file named after the selected element
        // (ID or name, as chosen in the print window) in the folder the user picks; null when there is no printer or no folder.
        protected string ChoosePDFFile(out string printer)
        {
            // Contains is case-sensitive, hence both spellings; the first installed printer
            // matching either one is used.
            printer = GetAllAvailablePrinters().FirstOrDefault(x => x.Contains("Microsoft Print To PDF") || x.Contains("Microsoft Print to PDF"));
            if (printer == null)
            {
                new WindowService.MessagePopupWindow(LangDictionary.Properties.Resource.Warning, LangDictionary.Properties.Resource.MicrosoftPrintToPDFWasNotDetected, MESSAGE_POPUP_TYPES.Ok).ShowDialog();
                return null;
            }
            // The dialog is disposed when the using block ends, on every return path.
            using (var dialog = new FolderBrowserDialog())
            {
                dialog.Description = LangDictionary.Properties.Resource.SelectTheFolderToExportThePDFFile;
                if (dialog.ShowDialog() != DialogResult.OK)
                    return null;
                var settingControllers = DatabaseConnection.DbSettings.SettingsControllerManager.SettingControllers;
                Setting openFolder = settingControllers.GetSettingByType(SETTING_TYPES.IsCatalogContainingPDFOpen);
                // With the IsCatalogContainingPDFOpen setting true, the chosen folder is opened
                // through Process.Start before the file is printed into it.
                if (openFolder != null && Convert.ToBoolean(openFolder.Value))
                    System.Diagnostics.Process.Start(dialog.SelectedPath);
                Tree tree = printSettingExtensionReference.TreeSelected;
                // Any value other than "Name", or a missing setting, makes the file use the node's
                // ShortName.
                string name = settingControllers.GetSettingByType(SETTING_TYPES.PDFFileNameType)?.Value == "Name" ? tree.Name : tree.ShortName;
                return System.IO.Path.Combine(dialog.SelectedPath, IllegalCharactersTool.ReplaceIllegalCharacter(name, "_") + ".pdf");
            }
        }

        /// <summary>
        /// Prints document straight into the file at path on the given printer.
        /// StandardPrintController replaces the default controller, so no printing progress dialog
        /// is shown. The page setup kept by PageSetting is applied when present, and A4 paper is
        /// then set whenever the printer lists it, replacing the paper size from that setup.
        /// </summary>
        protected void PrintToPDFFile(PrintDocument document, string printer, string path)
        {
            PrinterSettings printerSettings = new PrinterSettings { PrinterName = printer, PrintToFile = true, PrintFileName = path };
            document.PrintController = new StandardPrintController();
            document.PrinterSettings = printerSettings;
            if (PageSettings != null)
                document.DefaultPageSettings = PageSettings;
            // PaperSizes is read from the printer named in printerSettings; without an A4 entry
            // the current paper size stays.
            PaperSize sizeA4 = printerSettings.PaperSizes.Cast<PaperSize>().FirstOrDefault(size => size.Kind == PaperKind.A4);
            if (sizeA4 != null)
                document.DefaultPageSettings.PaperSize = sizeA4;
            document.Print();
        }
    }

}
