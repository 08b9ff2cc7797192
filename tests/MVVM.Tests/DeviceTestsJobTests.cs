/*
 * Runs a device's test workflow end to end against a client file and Configuration.db. The
 * constructor creates a client with one device, and SaveResults turns a meter results JSON into a
 * TestPoint stored under that device. Each test then reads the result back through the database
 * controllers, the device panel models, the PAT report printer or the tree details. Bare and
 * DeviceTestsModel build the panel models without their constructors and wire them to one shared
 * pair of tree and test selection observers, and ImportExportJobTests reuses both. The remote
 * procedure test swaps the meter directory and the synchronization context, then puts both back in
 * finally.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading;
using Database;
using Database.Measurement;
using DataTypes;
using DataTypes.Enums;
using DaslFetcher.DataProviders;
using DaslFetcher.Meters;
using Domain.Client;
using Helpers;
using LangDictionary.Properties;
using MVVM.CustomControls;
using MVVM.DataProviders;
using MVVM.Dictionary;
using MVVM.Models;
using MVVM.Observer;
using MVVM.Print;
using MVVM.ViewModels;
using Newtonsoft.Json.Linq;
using Xunit;

namespace MVVM.Tests
{
    /// <summary>
    /// A device's tests, values, value details, gallery and remote auto-procedure, on a client file and a new
    /// Configuration.db the tests make (one already there is put back). The models take the main window's observers, which
    /// the tests hand them as MainWindowModel does (it is a WPF window owner and can't load under Mono).
    /// </summary>
    public class DeviceTestsJobTests : ProgramDataTest
    {
        /// <summary>
        /// Made in the constructor, and every saved test and value hangs off its Id. xUnit builds a
        /// new instance for each test, so each test gets its own device.
        /// </summary>
        private readonly Tree device;

        // a results JSON as the meter answers a remote procedure: a passed RPE and a failed welder RISO PE-W
        private const string Results = @"{
            'evaluate': 'Fail',
            'measurement': [
                { 'measureType': 'rpe', 'measureResults': ['Pass'], 'rpe': '0.12', 'measureLimitUp': '0.30', 'measureGlobalFlags': ['Rpe200mA'] },
                { 'measureType': 'RisoWelderPEW', 'measureResults': ['Fail'], 'riso': '0.8', 'measureLimitDown': '1.0', 'measureGlobalFlags': ['Riso500V'] } ],
            'notMeasuredMeasurement': [], 'skippedMeasurement': [] }";

        public DeviceTestsJobTests()
        {
            // The extra AutoTestMethod detail is what the listed test later shows as its
            // Autoprocedure ("612").
            device = NewClientWithDevice("DEV", "Urz00001", "Welder", ("AutoTestMethod", "612"));
        }

        /// <summary>An object of the program made without its constructor (which wants the main window), with the fields given.</summary>
        internal static T Bare<T>(params (string Field, object Value)[] fields)
        {
            // GetUninitializedObject skips every constructor and field initializer, so any field
            // not set below stays null or zero.
            var o = (T)FormatterServices.GetUninitializedObject(typeof(T));
            // Instance fields are looked up whether public or not, but private fields declared on
            // a base class aren't found with these flags. A misspelled name makes GetField return
            // null, so SetValue throws.
            foreach (var (field, value) in fields)
                typeof(T).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(o, value);
            return o;
        }

        /// <summary>TestModel, ValueViewModel and ValueModel joined to the tree and test observers as their constructors join them.</summary>
        internal static TestModel DeviceTestsModel(Tree device, out ValueModel values)
        {
            // Both models share this one tree observer and one test observer, with the device
            // already set as the selected tree.
            var treeSelected = new CurrentTreeSelected { GetTreeSelected = device };
            var testSelected = new CurrentTestSelected();
            values = Bare<ValueModel>(("_currentTreeSelected", treeSelected), ("_currentTestSelected", testSelected));
            // The skipped constructors would have made these collections, so they are assigned
            // here.
            values.ValueExtendeds = new ObservableCollection<ValueExtended>();
            // Registering ValueModel with the test observer is what lets selecting a test fill the
            // value list.
            testSelected.Add(values);
            // TestModel reaches the values through a ValueViewModel that holds the same ValueModel
            // instance.
            var tests = Bare<TestModel>(("_currentTreeSelected", treeSelected), ("_currentTestSelected", testSelected),
                ("_valueViewModel", Bare<ValueViewModel>(("_valueModel", values))));
            tests.TestExtendeds = new ObservableCollection<TestExtended>();
            // Registering with the tree observer mirrors the constructor; the tests then call
            // Update(OBSERVER.TreeSelected) directly instead of changing the selection.
            treeSelected.Add(tests);
            return tests;
        }

        private void SaveResults(string json, string inspector, string meter)
        {
            // as StartAutoprocedureViewModel.saveTest and SaveTest
            var point = new TestPoint();
            // getDetails fills the point from the parsed JSON, and the description, inspector and
            // meter are set afterwards. SaveTest must return true, so a failed save stops the test
            // here rather than at a later read.
            MeasureGenerator.getDetails(JObject.Parse(json), ref point);
            point.setDescription("");
            point.setInspector(inspector);
            point.setMeter(meter);
            Assert.True(SaveTestInDB.SaveTest(ref point, device.Id));
        }

        [Fact]
        public void RemoteProcedureOnAMeterBecomesATestWithValuesOnTheDevice()
        {
            // A unique folder, recorded in made with the other paths the tests create.
            string meters = Path.Combine(Path.GetTempPath(), "remote_" + Guid.NewGuid().ToString("N"));
            made.Add(meters);
            Directory.CreateDirectory(meters);
            // The model reads the type, inspector and results fields of this answer after the
            // procedure.
            File.WriteAllText(Path.Combine(meters, "PAT-806_4711.json"), "{ 'type': 'save', 'inspector': 'Jan', 'results': " + Results + " }");
            string keptMeters = Fetcher.RemoteMetersDirectory;
            // Both values are kept so finally can put them back for the other tests, whatever the
            // outcome here.
            SynchronizationContext keptContext = SynchronizationContext.Current;
            Fetcher.RemoteMetersDirectory = meters;
            SynchronizationContext.SetSynchronizationContext(null);
            try
            {
                var model = new StartAutoProcedureModel();
                List<Meter> found = null;
                string response = null;
                // One event serves both steps: either handler sets it, so each Wait returns on
                // whichever answer arrives.
                var answered = new ManualResetEventSlim();
                model.SearchFinished += m => { found = m; answered.Set(); };
                model.ResponseReceived += r => { response = r; answered.Set(); };

                model.startSearchMeter();
                // With a 10-second limit, a missing answer fails the assert instead of hanging the
                // run.
                Assert.True(answered.Wait(10000));
                // Single fails if the search found no meter or more than one.
                Meter meter = found.Single();
                // Reset before the second step, so the search's signal can't satisfy the
                // procedure's wait.
                answered.Reset();
                model.startProcedure(meter, "settings");
                Assert.True(answered.Wait(10000));

                // as StartAutoprocedureViewModel.ResponseReceived → saveTest
                JObject data = JObject.Parse(response);
                // Only a "save" answer is turned into a test.
                Assert.Equal("save", (string)data["type"]);
                SaveResults(data["results"].ToString(), data["inspector"].ToString(),
                    $"Telbetor {meter.BasicInformation.MeterName} ({meter.BasicInformation.SerialNumber})");
            }
            finally
            {
                Fetcher.RemoteMetersDirectory = keptMeters;
                SynchronizationContext.SetSynchronizationContext(keptContext);
            }

            // Opened after finally, so the checks read what SaveTest committed.
            using (var db = new DatabaseConnection())
            {
                var cm = db.DbClient.ClientControllerManager;
                Test test = cm.TestControllers.GetTests().Single(x => x.TreeId == device.Id);
                // The top-level 'evaluate' Fail becomes the test's Evaluation.
                Assert.Equal((int)EVALUATION.Fail, test.Evaluation);
                Assert.Equal("4711", DatabaseConnection.DbSettings.SettingsControllerManager.MeterControllers.GetMeterById(test.MeterId).SerialNo);
                // Ordered by Id the values follow the JSON: rpe becomes ValueRPE and RisoWelderPEW
                // becomes ValueRISOPES.
                Assert.Equal(new[] { (int)VALUE_TYPES.ValueRPE, (int)VALUE_TYPES.ValueRISOPES },
                    cm.ValueControllers.GetValues().Where(x => x.TestId == test.Id).OrderBy(x => x.Id).Select(x => x.Type));
            }
        }

        [Fact]
        public void DeviceTestsAreListedWithMeterAndInspectorAndTheirValuesNamedAndJudgedThenDeleted()
        {
            SaveResults(Results, "Jan", "Telbetor PAT-806 (4711)");
            TestModel tests = DeviceTestsModel(device, out ValueModel values);

            // Update lists the device's tests and selects the one listed. Through the test
            // observer, that selection fills the value list.
            tests.Update(OBSERVER.TreeSelected);

            TestExtended listed = tests.TestExtendeds.Single();
            // Evaluation Fail shows as Resource.Negative, and "612" comes from the device detail
            // set in the constructor.
            Assert.Equal(new[] { "Telbetor PAT-806 (4711)", "Jan", Resource.Negative, "612" },
                new[] { listed.DeviceName, listed.Inspector, listed.Evaluation, listed.Autoprocedure });
            Assert.Same(listed, tests.SelectedTest);
            // selecting the test lists its values: names, measured value, limit and verdict
            Assert.Equal(new[] { "RPE|0.12|0.30|" + Resource.Positive, "RISO PES|0.8|1.0|" + Resource.Negative },
                values.ValueExtendeds.Select(v => string.Join("|", v.Type, v.ValueTested, v.ValueLimited, v.Verdict)));

            // DeleteValue acts on SelectedValue, so the first row (RPE) is selected first.
            values.SelectedValue = values.ValueExtendeds[0];
            values.DeleteValue();
            Assert.Equal(new[] { "RISO PES" }, values.ValueExtendeds.Select(v => v.Type));
            // Deleting the test also removes its remaining RISO value, as the empty
            // ValueControllers list below shows.
            listed.DeleteCommand.Execute(null);
            Assert.Empty(tests.TestExtendeds);
            using (var db = new DatabaseConnection())
            {
                Assert.Empty(db.DbClient.ClientControllerManager.TestControllers.GetTests());
                Assert.Empty(db.DbClient.ClientControllerManager.ValueControllers.GetValues());
            }
        }

        [Fact]
        public void MeasurementsSavedFromTheMeterArePrintedInThePatReport()
        {
            SaveResults(Results, "Jan", "Telbetor PAT-806 (4711)");
            // The print settings take PrintModel's default filters, dates and checkboxes, with
            // child objects and the last test included.
            var model = new PrintModel(device, RAPORT_TYPES.PatRaport);
            var report = new PrintingTests.PatReportRecorder
            {
                printSettingExtension = new PrintSettingExtension
                {
                    TreeSelected = device, IncludeChildObject = true, IncludeLastTest = model.IncludeLastTest,
                    Filter = new PrintFilter { All = model.AllChecked, Pass = model.PositiveChecked, Fail = model.NegativeChecked },
                    StartDate = model.StartDate, EndDate = model.EndDate, DemandNumber = "", MeasurementType = "",
                    DangerInfo = new List<DANGER_INFO_EVALUATE>(), Settings = model.DeviceCheckBoxs.Concat(model.SummaryCheckBoxs).ToList(),
                }
            };
            try
            {
                // Restore runs in finally, so it happens even when Print throws.
                PagePrinter.Print(report, report.Texts);
            }
            finally
            {
                PagePrinter.Restore();
            }
            // Both measured values from the saved JSON reach the report text.
            Assert.Contains("0.12", report.Texts);
            Assert.Contains("0.8", report.Texts);
        }

        [Fact]
        public void EachValueDetailTheAutoProcedureWritesHasANameAndItsVerdictAName()
        {
            // Four measurements, each written as its own set of value detail rows. The rcd entry
            // carries its time and flags inside a measureStep rather than at top level.
            SaveResults(@"{ 'evaluate': 'Pass', 'measurement': [
                { 'measureType': 'rpe', 'measureResults': ['Pass'], 'rpe': '0.12', 'measureLimitUp': '0.30', 'measureGlobalFlags': ['Rpe200mA'] },
                { 'measureType': 'riso', 'measureResults': ['Pass'], 'riso': '>500', 'measureLimitDown': '1.0', 'measureGlobalFlags': ['Riso500V'] },
                { 'measureType': 'ipe', 'measureResults': ['Fail'], 'ipe': '3.9', 'measureLimitUp': '3.5', 'measureGlobalFlags': [] },
                { 'measureType': 'rcd', 'measureResults': ['Pass'], 'measureStep': [ { 'measureGlobalFlags': ['PrcdM1'], 'rcdTime': '25' } ] } ],
                'notMeasuredMeasurement': [], 'skippedMeasurement': [] }", "Jan", "Telbetor PAT-806 (4711)");

            using (var db = new DatabaseConnection())
            {
                // NotEmpty guards the loop below from passing with nothing to check.
                var details = db.DbClient.ClientControllerManager.ValueDetailsControllers.GetValueDetails().ToList();
                Assert.NotEmpty(details);
                // ValueDetailsModel names each row by its key (a key it can't parse ends the list) and judges the verdict rows
                foreach (ValueDetails detail in details.Where(d => d.Key != "VIS_Values"))
                    Assert.False(string.IsNullOrEmpty(ValueDetailsDictionary.GetValueDetailsNameWithIndex(detail.Key.ParseEnum<VALUE_DETAILS_TYPES>())), detail.Key);
                // Verdict rows ordered by ValueId follow the measurement order, so Pass, Pass,
                // Fail, Pass maps to Positive, Positive, Negative, Positive. The stored text is
                // converted to Int16 and cast to EVALUATION.
                Assert.Equal(new[] { Resource.Positive, Resource.Positive, Resource.Negative, Resource.Positive },
                    details.Where(d => d.Key == "VAL_Verdict").OrderBy(d => d.ValueId).Select(d => VerdictDictionary.GetValueName((EVALUATION)Convert.ToInt16(d.Value))));
            }
        }

        [Fact]
        public void GalleryImageIsStoredResizedAsAnImageDetailOfTheDeviceAndReadBack()
        {
            // as GalleryModel.Add: resized to 512 × 512 and kept in base64 under the key "Image"; InitGallery reads them back
            var processing = new ImageProcessing(512, 512);
            byte[] stored;
            using (var photo = new Bitmap(1200, 300))
            {
                using (var g = Graphics.FromImage(photo))
                    g.Clear(Color.Red);
                stored = processing.ImageToByteArray(processing.ImageResize(photo));
            }
            using (var db = new DatabaseConnection())
            {
                var cm = db.DbClient.ClientControllerManager;
                // The returned id is what the delete step below looks the detail up by.
                int id = cm.TreeDetailsControllers.AddTreeDetails(new TreeDetails { Key = "Image", Value = Convert.ToBase64String(stored), TreeId = device.Id });

                TreeDetails image = cm.TreeDetailsControllers.GetTreeDetails().Single(x => x.TreeId == device.Id && x.Key == "Image");
                using (var read = Image.FromStream(new MemoryStream(Convert.FromBase64String(image.Value))))
                    Assert.Equal(new Size(512, 512), read.Size);

                // as GalleryModel.Delete
                cm.TreeDetailsControllers.RemoveTreeDetails(cm.TreeDetailsControllers.GetTreeDetailsById(id));
                // The device held only this one Image detail, so none should remain after the
                // removal.
                Assert.DoesNotContain(cm.TreeDetailsControllers.GetTreeDetails(), x => x.Key == "Image");
            }
        }
    }
}
