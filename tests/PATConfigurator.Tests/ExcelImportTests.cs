/*
 * Builds .xlsx workbooks of procedure rows with ClosedXML, parses them through the list viewer's
 * non-public ParseExcellAutoprocedures and imports the result into a new user procedure file, then
 * reopens that file to check what was kept. xUnit makes a new instance for each test, so each test
 * gets its own temporary folder, and Dispose removes it. Message boxes raised during the import
 * are answered with OK and their texts are collected, so a test can check which rows were rejected
 * and why.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ClosedXML.Excel;
using DaslFetcher.Structures;
using PAT815.ApplicationData;
using PATConfigurator.Procedures;
using xmlConfiguration;
using Xunit;

namespace PATConfigurator.Tests
{
    /// <summary>Procedures imported from an .xlsx into a new user procedure file, as the list viewer's Load does with a chosen .xlsx.</summary>
    public class ExcelImportTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "PATConfiguratorTests_" + Guid.NewGuid().ToString("N"));

        public ExcelImportTests()
        {
            Directory.CreateDirectory(Path.Combine(folder, "import"));
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        /// <summary>Answers a message box as a user pressing OK; returns its text.</summary>
        internal static string AnswerMessageBox(Form box)
        {
            // Find with false searches only the box's direct children, and Single throws if the
            // label is missing or doubled, so the test fails instead of reading a wrong text.
            string text = box.Controls.Find("labelText", false).Single().Text;
            // Setting DialogResult on a form shown modally closes it, which lets the import
            // continue.
            box.DialogResult = DialogResult.OK;
            return text;
        }

        /// <summary>Writes the rows (headers first) to an .xlsx and imports it into a new user procedure file, the messages shown added to <paramref name="messages"/>.</summary>
        private FilesStructure Import(string[][] rows, List<string> messages)
        {
            string xlsx = Path.Combine(folder, "procedures.xlsx");
            using (XLWorkbook workbook = new XLWorkbook())
            {
                IXLWorksheet sheet = workbook.AddWorksheet("Procedures");
                // ClosedXML cells are 1-based, so rows[0] (the headers) lands on sheet row 1 and
                // rows[2] on row 3, the row number the import reports in its errors.
                for (int r = 0; r < rows.Length; r++)
                    for (int c = 0; c < rows[r].Length; c++)
                        sheet.Cell(r + 1, c + 1).Value = rows[r][c];
                workbook.SaveAs(xlsx);
            }

            string userFile = Path.Combine(folder, "userProcedure.proc");
            // CreateNew writes an empty procedure file, and the using block disposes the handle
            // before the configurator opens the same path.
            using (PAT815_TestProcedures procedures = new PAT815_TestProcedures(userFile, PAT8XX.NaN))
                procedures.CreateNew(userFile);
            FilesStructure fs = new FilesStructure() { Overwrite = true, FileInformation = new FileParameters() };
            // The import target lies in the import subfolder, not at the opened file's path, and
            // the tests read the result back from here.
            fs.FileInformation.Path = Path.Combine(folder, "import", "userProcedure.proc");
            fs.FileInformation.Type = FileParameters.FileType.Auto_USER;
            using (pat8xxConfigurator configurator = new pat8xxConfigurator(new[] { userFile }, "EN"))
            {
                controlAutoProceduresListViewer viewer = Ui.Field<controlAutoProceduresListViewer>(configurator, "controlAutoProceduresListViewer1");
                // The parse method is non-public and is reached by reflection, so if it is renamed
                // GetMethod returns null and Invoke throws.
                List<ProceduresFromExcell> parsed = (List<ProceduresFromExcell>)typeof(controlAutoProceduresListViewer).GetMethod("ParseExcellAutoprocedures", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(viewer, new object[] { xlsx });
                Ui.Modal(() => viewer.OpenAutoProcedure(fs, true, parsed), box => messages.Add(AnswerMessageBox(box)));
                Assert.Contains(fs, viewer.GetProcedures());
            }
            return fs;
        }

        [Fact]
        public void GoodRowsAreImportedAndABadCellIsReportedWithItsRow()
        {
            List<string> messages = new List<string>();
            FilesStructure fs = Import(new[]
            {
                new[] { "CODE", "NAME", "MULTIBOX", "VISUAL", "RPE", "RISO" },
                new[] { "501", "Kettle", "YES", "Cable\nPlug", "In=10A;t=5s;Limit=0.3Ohm;Type=Socket", "Un=500V;t=5s;Limit=2MOhm;Type=SocketToProbe" },
                new[] { "502", "Drill", "NO", "Cable", "In=10A;t=5s;Limit=5Ohm;Type=Socket", "" },
            }, messages);

            // Row 3 is the Drill row (code 502), whose RPE Limit of 5 Ohm falls outside the range
            // named in the message; Single also requires that no other box was shown.
            Assert.Equal("Error in row 3 (code=502), column RPE: Limit = 0.01[Ω]...1.99[Ω] !!!", messages.Single());
            using (PAT815_TestProcedures procedures = new PAT815_TestProcedures(fs.FileInformation.Path, PAT8XX.NaN))
            {
                Assert.True(procedures.Open());
                // Only Kettle is in the file, so the rejected row is left out while the good one
                // is kept.
                PAT815_TestProcedures.Procedure kettle = procedures.Procedure_GetDetail(procedures.Procedure_GetList(null).Single().ID);
                Assert.Equal(new[] { "501", "Kettle" }, new[] { kettle.ShortName, kettle.Name });
                Assert.True(kettle.MultiBoxMode);
                Assert.Equal(new[] { PAT8XX.PAT8x }, procedures.Procedure_GetMeterMerged(kettle.ID));
                Assert.Equal(new[] { "Cable", "Plug" }, ((ApplicationSettingClass.defaultSettinTestParameterVisualityTest)kettle.configuration[0].setting).items.Where(i => i.Length > 0));
                ApplicationSettingClass.defaultSettinTestParameterRPE rpe = (ApplicationSettingClass.defaultSettinTestParameterRPE)kettle.configuration[1].setting;
                // Cell text is not stored as written: In=10A, t=5s, Limit=0.3Ohm and Type=Socket
                // come back as 2, 5, 0.3 and 1, and 2MOhm is stored as 2000000.
                Assert.Equal(new[] { 2f, 5f, 0.3f, 1f }, new[] { rpe.I, rpe.time, rpe.limitR, rpe.metodTest });
                ApplicationSettingClass.defaultSettinTestParameterRISO riso = (ApplicationSettingClass.defaultSettinTestParameterRISO)kettle.configuration[2].setting;
                Assert.Equal(new[] { 3f, 5f, 2000000f, 4f }, new[] { riso.Uiso, riso.time, riso.limit, riso.mode });
            }
        }

        [Fact]
        public void RisoCellWithoutLimitIsReportedWithItsRow()
        {
            List<string> messages = new List<string>();
            Import(new[]
            {
                new[] { "CODE", "NAME", "MULTIBOX", "RISO" },
                new[] { "503", "Lamp", "NO", "Un=500V;t=5s;Type=Socket" },
            }, messages);

            // Here the RISO cell has no Limit, and the error names its row, 2, its code and its
            // column.
            Assert.Equal("Error in row 2 (code=503), column RISO: Limit not 'M'", messages.Single());
        }
    }
}
