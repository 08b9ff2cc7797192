/*
 * Prints each report type and a schedule without a real printer and checks what they draw.
 * PrintClientFile puts a small client, location and two-device tree into the database, and its
 * Settings turns a selected node and report type into the settings a report reads. PagePrinter
 * finds a report's Pdoc_PrintPage handler by reflection and calls it once per page on an A4
 * bitmap. Recorder subclasses log every string passed to the drawing methods, so tests assert on
 * drawn texts and page counts. PagePrinter changes static state of Mono's printing service, and
 * each test's Dispose calls Restore before the client file is disposed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Database;
using DataTypes;
using DataTypes.Enums;
using Domain.Client;
using MVVM.CustomControls;
using MVVM.Models;
using MVVM.Print;
using Xunit;
using ZXing;

namespace MVVM.Tests
{
    // A client file made by the test (client, location, two devices with details, one test each with a visual test and a
    // measurement) and a new Configuration.db; an existing Configuration.db is put back afterwards.
    public sealed class PrintClientFile : ProgramDataTest
    {
        /// <summary>
        /// Set by the constructor with Type 0, 1 and 2 for client, location and devices. Location's
        /// ParentId is Client.Id and each device's ParentId is Location.Id, giving the three levels
        /// the reports walk down.
        /// </summary>
        public Tree Client, Location;
        /// <summary>
        /// The drill is at index 0 and the kettle at index 1; tests that add values to the drill's
        /// test reach it through Devices[0].
        /// </summary>
        public Tree[] Devices;

        public PrintClientFile()
        {
            NewClientFile("PRN");
            using (var db = new DatabaseConnection())
            {
                // Nodes are added parent first, because each child's ParentId reads an Id that is
                // only filled in by AddTree.
                var cm = db.DbClient.ClientControllerManager;
                Client = new Tree { ShortName = "K0001", Name = "Client", Type = 0 };
                cm.TreeControllers.AddTree(Client);
                cm.TreeDetailsControllers.AddTreeDetails(new List<TreeDetails> { new TreeDetails { TreeId = Client.Id, Key = "City", Value = "Gdansk" } });
                Location = new Tree { ShortName = "Obi00001", Name = "Workshop", ParentId = Client.Id, Type = 1 };
                cm.TreeControllers.AddTree(Location);
                Devices = new[] { AddDevice(db, "Urz00001", "Drill", "SN-1", "I"), AddDevice(db, "Urz00002", "Kettle", "SN-2", "II") };
            }
        }

        /// <summary>
        /// Adds one device under Location with six details, one passing test dated now and two
        /// values. One value is a visual inspection with its checks and verdict, the other an RPE
        /// result of 0.12 Ω against a 0.30 Ω limit. The ids returned for the test and the values
        /// become foreign keys of the next rows, so the adds must stay in this order. Location must
        /// be set before this runs.
        /// </summary>
        private Tree AddDevice(DatabaseConnection db, string shortName, string name, string serial, string deviceClass)
        {
            var cm = db.DbClient.ClientControllerManager;
            var device = new Tree { ShortName = shortName, Name = name, ParentId = Location.Id, Type = 2 };
            cm.TreeControllers.AddTree(device);
            cm.TreeDetailsControllers.AddTreeDetails(new List<TreeDetails>
            {
                new TreeDetails { TreeId = device.Id, Key = "SerialNumber", Value = serial },
                new TreeDetails { TreeId = device.Id, Key = "Manufacturer", Value = "Maker" },
                new TreeDetails { TreeId = device.Id, Key = "DeviceClass", Value = deviceClass },
                new TreeDetails { TreeId = device.Id, Key = "TestInterval", Value = "12" },
                new TreeDetails { TreeId = device.Id, Key = "AutoTestMethod", Value = "A1" },
                new TreeDetails { TreeId = device.Id, Key = "DateOfNextTest", Value = DateTime.Today.AddYears(1).ToString("yyyy-MM-dd") },
            });
            int testId = cm.TestControllers.AddTest(new Test { TreeId = device.Id, Evaluation = (int)EVALUATION.Pass, Description = "yearly", TestDate = DateTime.Now });
            int visual = cm.ValueControllers.AddValue(new Value { TestId = testId, Type = (int)VALUE_TYPES.ValueVisualInspection });
            int rpe = cm.ValueControllers.AddValue(new Value { TestId = testId, Type = (int)VALUE_TYPES.ValueRPE });
            // The checks are one string with control-character separators; the tests expect
            // "Cable" from it to be drawn once per device.
            db.DbClient.ValueDetails.Add(new ValueDetails { ValueId = visual, Key = "VIS_Values", Value = "Housing\u00011\u0002Cable\u00011\u0002no damage\u0002\u0002" });
            db.DbClient.ValueDetails.Add(new ValueDetails { ValueId = visual, Key = "VAL_Verdict", Value = "1" });
            db.DbClient.ValueDetails.Add(new ValueDetails { ValueId = rpe, Key = "VAL_RPE_RPE_Value", Value = "0.12 Ω" });
            db.DbClient.ValueDetails.Add(new ValueDetails { ValueId = rpe, Key = "VAL_RPE_RPE_Limit", Value = "0.30 Ω" });
            db.DbClient.ValueDetails.Add(new ValueDetails { ValueId = rpe, Key = "VAL_Verdict", Value = "1" });
            // The ValueDetails rows were added straight to the context, so they reach the database
            // only with this SaveChanges.
            db.DbClient.SaveChanges();
            return device;
        }

        /// <summary>
        /// Builds settings from a PrintModel's defaults for the selected node and report type, with
        /// child objects on so that a client or location reaches its devices. The filter, dates and
        /// last-test flag are copied from the model, demand number and measurement type are empty,
        /// and one danger note is set.
        /// </summary>
        public PrintSettingExtension Settings(Tree selected, RAPORT_TYPES type)
        {
            var model = new PrintModel(selected, type) { IncludeChildObject = true };
            var settings = new PrintSettingExtension
            {
                IncludeChildObject = model.IncludeChildObject,
                IncludeLastTest = model.IncludeLastTest,
                TreeSelected = selected,
                Filter = new PrintFilter { All = model.AllChecked, Pass = model.PositiveChecked, Fail = model.NegativeChecked },
                StartDate = model.StartDate,
                EndDate = model.EndDate,
                DemandNumber = "",
                MeasurementType = "",
                DangerInfo = new List<DANGER_INFO_EVALUATE> { DANGER_INFO_EVALUATE.FireDanger },
            };
            // The device and summary checkboxes are joined into Settings only when the model made
            // them; otherwise Settings keeps whatever the initializer left.
            if (model.DeviceCheckBoxs != null)
                settings.Settings = model.DeviceCheckBoxs.Concat(model.SummaryCheckBoxs).ToList();
            return settings;
        }
    }

    // Drives a report as PrintDocument does: its print-page handler, page after page, onto the Graphics of an A4 bitmap.
    internal static class PagePrinter
    {
        // Mono has no printer here: its PageSettings refuse to answer without one, so the test names one (an A4 page)
        // in Mono's printing service for as long as the test runs (Restore takes it away).
        private static readonly Type Unix = typeof(PrinterSettings).Assembly.GetType("System.Drawing.Printing.PrintingServicesUnix");
        private static readonly FieldInfo CupsInstalled = Unix.GetField("cups_installed", BindingFlags.NonPublic | BindingFlags.Static);
        /// <summary>
        /// Read again on every use, so it always acts on the service's current printer table.
        /// </summary>
        private static Hashtable Printers => (Hashtable)Unix.GetField("installed_printers", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        /// <summary>
        /// The original cups_installed value. The ?? in ActAsPrinter stores it on the first call
        /// only, so a later call never saves the forced true in its place.
        /// </summary>
        private static object cupsInstalled;

        internal static void ActAsPrinter(PrinterSettings printerSettings)
        {
            cupsInstalled = cupsInstalled ?? CupsInstalled.GetValue(null);
            CupsInstalled.SetValue(null, true);
            Printers["A4 test printer"] = "A4 test printer";
            // Points these settings at the added printer name, so page settings built on them find
            // a printer.
            typeof(PrinterSettings).GetField("printer_name", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(printerSettings, "A4 test printer");
        }

        /// <summary>
        /// Also works if ActAsPrinter never ran: the flag is left alone, and removing a key that is
        /// not there does nothing in a Hashtable.
        /// </summary>
        internal static void Restore()
        {
            if (cupsInstalled != null)
                CupsInstalled.SetValue(null, cupsInstalled);
            Printers.Remove("A4 test printer");
        }

        /// <summary>
        /// An A4 sheet in hundredths of an inch, 827 by 1169. The printable area is written
        /// straight into the private field as the whole sheet.
        /// </summary>
        private static PageSettings A4()
        {
            var pageSettings = new PageSettings();
            ActAsPrinter(pageSettings.PrinterSettings);
            pageSettings.PaperSize = new PaperSize("A4", 827, 1169);
            typeof(PageSettings).GetField("printableArea", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(pageSettings, new RectangleF(0, 0, 827, 1169));
            return pageSettings;
        }

        /// <summary>
        /// Calls the report's Pdoc_PrintPage once per page until the handler leaves HasMorePages
        /// false, and returns how many pages were drawn. Each page gets a new bitmap, Graphics and
        /// event args. When texts is given, a "&lt;page&gt;" marker goes in before each page, so
        /// tests can tell which page a string was drawn on.
        /// </summary>
        internal static int Print(object report, List<string> texts = null)
        {
            Type type = report.GetType();
            // Walks up from the recorder subclass to the type that declares the handler itself,
            // because a DeclaredOnly lookup skips inherited members.
            while (type.GetMethod("Pdoc_PrintPage", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly) == null)
                type = type.BaseType;
            MethodInfo printPage = type.GetMethod("Pdoc_PrintPage", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            // Gives the declaring type's pdoc field a new PrintDocument when that type has such a
            // field; the ?. skips this when it does not.
            type.GetField("pdoc", BindingFlags.NonPublic | BindingFlags.Instance)?.SetValue(report, new PrintDocument());
            int pages = 0;
            bool morePages;
            do
            {
                texts?.Add("<page>");
                using (var bitmap = new Bitmap(827, 1169))
                using (Graphics graphics = Graphics.FromImage(bitmap))
                {
                    // The margin bounds are the page less 100 on each side: 627 = 827 - 200 and
                    // 969 = 1169 - 200.
                    var e = new PrintPageEventArgs(graphics, new Rectangle(100, 100, 627, 969), new Rectangle(0, 0, 827, 1169), A4());
                    printPage.Invoke(report, new object[] { report, e });
                    morePages = e.HasMorePages;
                }
                pages++;
            } while (morePages && pages < 30);
            return pages;
        }
    }

    public class PrintingTests : IDisposable
    {
        /// <summary>
        /// A new client file for every test, because xUnit makes a new instance of the class for
        /// each test.
        /// </summary>
        private readonly PrintClientFile file = new PrintClientFile();

        public void Dispose()
        {
            PagePrinter.Restore();
            file.Dispose();
        }

        // Each report type, with what it draws recorded.
        internal class PatReportRecorder : PatRaport
        {
            /// <summary>
            /// Every string passed to either drawing method, in drawing order, with PagePrinter's
            /// "&lt;page&gt;" markers mixed in.
            /// </summary>
            public readonly List<string> Texts = new List<string>();
            protected override Image PrintLogo() => null; // the logo is decoded through WPF, which Mono lacks
            /// <summary>
            /// Records the text, then draws as the base does, so the recorded report lays out like
            /// the real one.
            /// </summary>
            protected override bool DrawStringInRectangle(ref Graphics graphics, string text, float x, ref float y, int size, float enter, bool inCenter = false, bool isBoldFont = false)
            {
                Texts.Add(text);
                return base.DrawStringInRectangle(ref graphics, text, x, ref y, size, enter, inCenter, isBoldFont);
            }
            protected override bool DrawMainStringInRectangle(ref Graphics graphics, string text, float x, ref float y, int size, float enter, bool inCenter = false, Brush rectangleColorFill = null, bool isBold = false)
            {
                Texts.Add(text);
                return base.DrawMainStringInRectangle(ref graphics, text, x, ref y, size, enter, inCenter, rectangleColorFill, isBold);
            }
        }

        private class PatReport2Recorder : PATRaport2
        {
            public readonly List<string> Texts = new List<string>();
            protected override Image PrintLogo() => null; // the logo is decoded through WPF, which Mono lacks
            protected override bool DrawStringInRectangle(ref Graphics graphics, string text, float x, ref float y, int size, float enter, bool inCenter = false, bool isBoldFont = false)
            {
                Texts.Add(text);
                return base.DrawStringInRectangle(ref graphics, text, x, ref y, size, enter, inCenter, isBoldFont);
            }
        }

        private class GeneralReportRecorder : GeneralRaport
        {
            public readonly List<string> Texts = new List<string>();
            protected override Image PrintLogo() => null; // the logo is decoded through WPF, which Mono lacks
            protected override bool DrawStringInRectangle(ref Graphics graphics, string text, float x, ref float y, int size, float enter, bool inCenter = false, bool isBoldFont = false)
            {
                Texts.Add(text);
                return base.DrawStringInRectangle(ref graphics, text, x, ref y, size, enter, inCenter, isBoldFont);
            }
            /// <summary>
            /// Makes the protected SetMargin callable from a test; SetMargin takes the dialog by
            /// ref.
            /// </summary>
            public void SaveMargins(PageSetupDialog dialog) => SetMargin(ref dialog);
        }

        private class DetailReportRecorder : DetailRaport
        {
            public readonly List<string> Texts = new List<string>();
            protected override Image PrintLogo() => null; // the logo is decoded through WPF, which Mono lacks
            protected override bool DrawStringInRectangle(ref Graphics graphics, string text, float x, ref float y, int size, float enter, bool inCenter = false, bool isBoldFont = false)
            {
                Texts.Add(text);
                return base.DrawStringInRectangle(ref graphics, text, x, ref y, size, enter, inCenter, isBoldFont);
            }
            protected override bool DrawMainStringInRectangle(ref Graphics graphics, string text, float x, ref float y, int size, float enter, bool inCenter = false, Brush rectangleColorFill = null, bool isBold = false)
            {
                Texts.Add(text);
                return base.DrawMainStringInRectangle(ref graphics, text, x, ref y, size, enter, inCenter, rectangleColorFill, isBold);
            }
        }

        private class SummaryReportRecorder : SummaryRaport
        {
            public readonly List<string> Texts = new List<string>();
            protected override Image PrintLogo() => null; // the logo is decoded through WPF, which Mono lacks
            protected override bool DrawStringInRectangle(ref Graphics graphics, string text, float x, ref float y, int size, float enter, bool inCenter = false, bool isBoldFont = false)
            {
                Texts.Add(text);
                return base.DrawStringInRectangle(ref graphics, text, x, ref y, size, enter, inCenter, isBoldFont);
            }
        }

        [Fact]
        public void PatReportDrawsEachDeviceOfTheClientAsItsOwnProtocol()
        {
            // With the client selected, IncludeChildObject lets the report reach both devices: one
            // page each makes 2. Each device's 0.12 Ω result and its Cable check are drawn once
            // per device.
            var report = new PatReportRecorder { printSettingExtension = file.Settings(file.Client, RAPORT_TYPES.PatRaport) };
            int pages = PagePrinter.Print(report, report.Texts);
            Assert.Equal(2, pages);
            Assert.Contains("Drill", report.Texts);
            Assert.Contains("Kettle", report.Texts);
            Assert.Contains("SN-2", report.Texts);
            Assert.Equal(2, report.Texts.Count(x => x == "0.12 Ω"));
            Assert.Equal(2, report.Texts.Count(x => x == "Cable"));
        }

        [Fact]
        public void PatReportGoesOnWithTheNextMeasurementWhenMeasurementsFillAPage()
        {
            // the drill's test with more RPE results than one page holds
            using (var db = new DatabaseConnection())
            {
                int drill = file.Devices[0].Id;
                int test = db.DbClient.ClientControllerManager.TestControllers.GetTests().First(t => t.TreeId == drill).Id;
                // Adds 60 RPE results from 0.10 Ω to 0.69 Ω. One of them repeats the existing 0.12
                // Ω.
                for (int i = 10; i < 70; i++)
                {
                    int rpe = db.DbClient.ClientControllerManager.ValueControllers.AddValue(new Value { TestId = test, Type = (int)VALUE_TYPES.ValueRPE });
                    db.DbClient.ValueDetails.Add(new ValueDetails { ValueId = rpe, Key = "VAL_RPE_RPE_Value", Value = "0." + i + " Ω" });
                    db.DbClient.ValueDetails.Add(new ValueDetails { ValueId = rpe, Key = "VAL_Verdict", Value = "1" });
                }
                db.DbClient.SaveChanges();
            }
            var report = new PatReportRecorder { printSettingExtension = file.Settings(file.Client, RAPORT_TYPES.PatRaport) };
            int pages = PagePrinter.Print(report, report.Texts);
            // The long list needs at least one extra page; the exact split is not pinned down.
            Assert.InRange(pages, 3, 5);
            Assert.Equal(3, report.Texts.Count(x => x == "0.12 Ω")); // the drill's first result, the added one and the kettle's
            // Each added value other than 0.12 is drawn exactly once, so no result is lost or
            // repeated at a page break.
            Assert.All(Enumerable.Range(10, 60).Where(i => i != 12), i => Assert.Single(report.Texts, x => x == "0." + i + " Ω"));
        }

        [Fact]
        public void PatReport2StartsEachTestedDeviceOnANewPage()
        {
            // a second RPE result of the drill's test, failed
            using (var db = new DatabaseConnection())
            {
                int drill = file.Devices[0].Id;
                int test = db.DbClient.ClientControllerManager.TestControllers.GetTests().First(t => t.TreeId == drill).Id;
                int rpe = db.DbClient.ClientControllerManager.ValueControllers.AddValue(new Value { TestId = test, Type = (int)VALUE_TYPES.ValueRPE });
                db.DbClient.ValueDetails.Add(new ValueDetails { ValueId = rpe, Key = "VAL_RPE_RPE_Value", Value = "0.50 Ω" });
                db.DbClient.ValueDetails.Add(new ValueDetails { ValueId = rpe, Key = "VAL_RPE_RPE_Limit", Value = "0.40 Ω" });
                db.DbClient.ValueDetails.Add(new ValueDetails { ValueId = rpe, Key = "VAL_Verdict", Value = "-1" });
                db.DbClient.SaveChanges();
            }
            // The location is selected. The expected texts below end in a space where the stored
            // values end in Ω.
            var report = new PatReport2Recorder { printSettingExtension = file.Settings(file.Location, RAPORT_TYPES.PatRaport2) };
            PagePrinter.Print(report, report.Texts);
            // Counts the "<page>" markers before a text's first occurrence, which gives 1 for the
            // first page and 2 for the second. For a text that was never drawn, IndexOf gives -1,
            // Take takes nothing and the result is 0.
            int PageOf(string text) => report.Texts.Take(report.Texts.IndexOf(text)).Count(x => x == "<page>");
            Assert.Equal(1, PageOf("Urz00001"));
            // The kettle's short name lands on a later page than the drill's 0.12 result.
            Assert.True(PageOf("Urz00002") > PageOf("0.12 "));
            Assert.Equal(2, report.Texts.Count(x => x == "Cable"));
            Assert.Equal(2, report.Texts.Count(x => x == "0.12 "));
            int failed = report.Texts.IndexOf("0.50 ");
            // The failed result is followed by its limit, prefixed with "<", and then by the
            // localized negative verdict.
            Assert.Equal(new[] { "< 0.40 ", LangDictionary.Properties.Resource.Negative }, report.Texts.Skip(failed + 1).Take(2));
        }

        [Fact]
        public void GeneralReportListsTheTestsOfTheSelectedElements()
        {
            // With the location selected, the texts include each device's short name and its path
            // of short names joined by '/'.
            var report = new GeneralReportRecorder { printSettingExtension = file.Settings(file.Location, RAPORT_TYPES.NotPatRaport) };
            Assert.Equal(1, PagePrinter.Print(report, report.Texts));
            Assert.Contains("Urz00001", report.Texts);
            Assert.Contains("Urz00002", report.Texts);
            Assert.Contains("K0001/Obi00001/Urz00002", report.Texts);
        }

        [Fact]
        public void DetailReportDrawsTheTestsOfBothDevices()
        {
            var report = new DetailReportRecorder { printSettingExtension = file.Settings(file.Location, RAPORT_TYPES.NotPatRaport) };
            Assert.Equal(1, PagePrinter.Print(report, report.Texts));
            Assert.Contains("Drill", report.Texts);
            Assert.Contains("Kettle", report.Texts);
            Assert.Equal(2, report.Texts.Count(x => x == "0.12 Ω"));
        }

        [Fact]
        public void SummaryReportCountsBothTestedDevices()
        {
            var report = new SummaryReportRecorder { printSettingExtension = file.Settings(file.Client, RAPORT_TYPES.NotPatRaport) };
            Assert.Equal(1, PagePrinter.Print(report, report.Texts));
            // Finds the localized label and expects the count drawn right after it: both of the
            // client's devices were tested.
            int sum = report.Texts.IndexOf(LangDictionary.Properties.Resource.SumTestedDevices);
            Assert.Equal("2", report.Texts[sum + 1]);
        }

        private class ScheduleRecorder : PrintSchedule
        {
            public readonly List<string> Texts = new List<string>();
            public ScheduleRecorder(ScheduleElement[] elements) : base(elements) { }
            protected override bool DrawStringInRectangle(ref Graphics graphics, string text, float x, ref float y, int size, float enter, bool inCenter = false, bool isBoldFont = false)
            {
                Texts.Add(text);
                return base.DrawStringInRectangle(ref graphics, text, x, ref y, size, enter, inCenter, isBoldFont);
            }
        }

        [Fact]
        public void ScheduleGoesOnOverPagesWithEachDeviceOnce()
        {
            // 60 rows with distinct ids Urz00001 to Urz00060, more than fit on one page.
            ScheduleElement[] elements = Enumerable.Range(1, 60).Select(i => new ScheduleElement
            {
                IdClient = "K0001", IdDevice = "Urz" + i.ToString("00000"), Localization = "K0001/Obi00001", Date = "2026-01-01", Evaluation = "OK", NextTestDate = "2027-01-01"
            }).ToArray();
            var schedule = new ScheduleRecorder(elements);
            // No list is passed to Print, so schedule.Texts holds only drawn strings, and each id
            // can be checked for exactly one occurrence.
            Assert.True(PagePrinter.Print(schedule) > 1);
            Assert.All(elements, x => Assert.Single(schedule.Texts, x.IdDevice));
        }

        [Fact]
        public void MarginsChosenInPageSetupAreReadBack()
        {
            var dialog = new PageSetupDialog { Document = new PrintDocument() };
            // The dialog's document gets the test printer so its default page settings can be set
            // without a real one.
            PagePrinter.ActAsPrinter(dialog.Document.PrinterSettings);
            dialog.Document.DefaultPageSettings.Margins = new Margins(100, 50, 200, 150);
            new GeneralReportRecorder().SaveMargins(dialog);

            // A new GeneralRaport shows the saved margins, so they are kept outside the instance
            // whose SetMargin saved them.
            var report = new GeneralRaport();
            Assert.Equal(new[] { 250, 130, 510, 380 }, new[] { report.margLeft, report.margRight, report.margTop, report.margBottom });
        }

        [Fact]
        public void QRCodeHoldsTheDevicePayloadAndCode128ItsID()
        {
            using (var db = new DatabaseConnection())
            {
                var cm = db.DbClient.ClientControllerManager;
                Tree device = file.Devices[1];
                List<TreeDetails> details = cm.TreeDetailsControllers.GetTreeDetails().Where(x => x.TreeId == device.Id).ToList();
                string payload = BarcodeCode.QRText(device, details, cm);
                // The expected payload is '#'-separated fields, among them the AutoTestMethod, the
                // short name, the client and location path joined with backslashes, and the device
                // name.
                Assert.Equal("1#A1#Urz00002#K0001\\Obi00001\\#Kettle#122# #", payload);

                // ZXing decodes both images, showing the QR image carries the payload unchanged
                // and the Code 128 image carries the short name.
                var reader = new BarcodeReader();
                using (Bitmap qr = BarcodeCode.QRImage(payload))
                    Assert.Equal(payload, reader.Decode(qr).Text);
                using (Bitmap code128 = BarcodeCode.Code128(device.ShortName, 0.8f))
                {
                    Result result = reader.Decode(code128);
                    Assert.Equal(BarcodeFormat.CODE_128, result.BarcodeFormat);
                    Assert.Equal("Urz00002", result.Text);
                }
            }
        }
    }
}
