/*
 * Drives the procedure builder of a shown configurator through its private click handlers and
 * checks what is stored in the user procedure file. Each test gets a fresh folder with an empty
 * user file. Add can seed procedures directly through PAT815_TestProcedures before Open builds the
 * host form, so that the builder loads them. Dialogs opened by the handlers are answered through
 * Ui.Modal, and results are read back through Saved from the builder's bazaProcedur.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ComponentFactory.Krypton.Navigator;
using ComponentFactory.Krypton.Toolkit;
using PAT815.ApplicationData;
using PATConfigurator.Procedures;
using PATConfigurator.Procedures.configurateTestMetod;
using xmlConfiguration;
using Xunit;
using static PAT815.ApplicationData.ApplicationSettingClass;
using static PATConfigurator.Tests.Ui;

namespace PATConfigurator.Tests
{
    /// <summary>Procedures of a user procedure file, edited from the builder's buttons as the host shows the configurator.</summary>
    public class ProceduresTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "PATConfiguratorTests_" + Guid.NewGuid().ToString("N"));
        private readonly string file;
        /// <summary>
        /// host and builder stay null until Open runs, which is why Dispose uses a null check on
        /// host.
        /// </summary>
        private Form host;
        private controlProcedureBuilder builder;

        public ProceduresTests()
        {
            Directory.CreateDirectory(folder);
            file = Path.Combine(folder, "userProcedure.proc");
            using (PAT815_TestProcedures procedures = new PAT815_TestProcedures(file, PAT8XX.NaN))
                procedures.CreateNew(file);
        }

        public void Dispose()
        {
            host?.Dispose();
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Writes a procedure directly to the file, bypassing the UI, with a fixed Name and the
        /// steps in the order given; the tests call it before Open, so the builder's list is loaded
        /// after the procedure exists.
        /// </summary>
        private void Add(string shortName, PAT8XX[] meters, params PAT815_TestProcedures.TestParameter[] steps)
        {
            using (PAT815_TestProcedures procedures = new PAT815_TestProcedures(file, PAT8XX.NaN))
            {
                procedures.Open();
                PAT815_TestProcedures.Procedure procedure = new PAT815_TestProcedures.Procedure() { ShortName = shortName, Name = "Kettle", Description = "" };
                procedure.configuration.AddRange(steps);
                procedures.AddNewProcedure(procedure, meters);
            }
        }

        /// <summary>
        /// Builds a visual inspection step whose checklist holds exactly the given items; for
        /// example, Visual("Lead", "Case") gives a two-item list.
        /// </summary>
        private static PAT815_TestProcedures.TestParameter Visual(params string[] items)
        {
            return new PAT815_TestProcedures.TestParameter() { typ = controlTestBaseConfigurate.TypPomiaruEnum.VisualInspection, setting = new defaultSettinTestParameterVisualityTest() { items = items } };
        }

        private static PAT815_TestProcedures.TestParameter Rpe(float limit)
        {
            // Builds an RPE step with fixed I, time and metodTest, so only limitR differs between
            // steps built here.
            return new PAT815_TestProcedures.TestParameter() { typ = controlTestBaseConfigurate.TypPomiaruEnum.RPE, setting = new defaultSettinTestParameterRPE() { I = 2, limitR = limit, time = 10, metodTest = 1 } };
        }

        private void Open()
        {
            // The configurator is placed in a real, shown form, and DoEvents pumps pending
            // messages so its controls exist before any handler is invoked.
            host = new Form() { Size = new System.Drawing.Size(900, 700) };
            pat8xxConfigurator configurator = new pat8xxConfigurator(new[] { file }, "EN") { Dock = DockStyle.Fill };
            host.Controls.Add(configurator);
            host.Show();
            Application.DoEvents();
            controlAutoProceduresListViewer viewer = Field<controlAutoProceduresListViewer>(configurator, "controlAutoProceduresListViewer1");
            // Pages.Single expects exactly one page for the one file passed in; the builder is
            // that page's first control.
            builder = (controlProcedureBuilder)Field<KryptonNavigator>(viewer, "kryptonNavigator1").Pages.Single().Controls[0];
        }

        private void Select(string shortName)
        {
            KryptonDataGridView grid = Field<KryptonDataGridView>(builder, "dataGridViewProcedureList");
            // Setting CurrentCell selects the row whose ShortName cell matches, and the edit, copy
            // and delete tests select this way before clicking; Single throws if the number is
            // missing or listed twice.
            grid.CurrentCell = grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells["ShortName"].Value == shortName).Cells[0];
        }

        private PAT815_TestProcedures.Procedure[] Saved()
        {
            // Each list entry's ID is passed to Procedure_GetDetail, and the detail objects, whose
            // configuration the tests inspect, are returned in list order.
            return builder.bazaProcedur.Procedure_GetList(null).Select(p => builder.bazaProcedur.Procedure_GetDetail(p.ID)).ToArray();
        }

        private static void Enable(controlTestBaseConfigurate step)
        {
            // Ui.Field walks up through base types, so this finds the checkbox declared on the
            // shared base of every step configurator.
            Field<KryptonCheckBox>(step, "checkBoxEnable").Checked = true;
        }

        [Fact]
        public void ProcedureAddedWithItsStepsInPageOrderAndMeters()
        {
            Open();
            Modal(() => Click(builder, "buttonAddNew_Click"), form =>
            {
                frmEditProcedureName frm = (frmEditProcedureName)form;
                Field<KryptonTextBox>(frm, "textBoxShortName").Text = "501";
                Field<KryptonTextBox>(frm, "textBoxName").Text = "Kettle";
                // Ticks the meter at index 1; the saved meters are then expected to be PAT815
                // alone.
                Field<KryptonCheckedListBox>(frm, "kryptonCheckedListBox1").SetItemChecked(1, true);
                controlVisualityTestConfigurate visual = Field<controlVisualityTestConfigurate>(frm, "controlVisualityTestConfigurate");
                Enable(visual);
                Field<KryptonDataGridView>(visual, "kryptonDataGridView1").Rows.Add("Cable");
                controlRPEConfigurate rpe = Field<controlRPEConfigurate>(frm, "controlRPEConfigurate");
                Enable(rpe);
                // The limit is formatted with the current culture, as a user typing into the text
                // box would enter it.
                Field<KryptonTextBox>(rpe, "textBoxRPE_Limit").Text = (0.5f).ToString();
                KryptonNavigator steps = Field<KryptonNavigator>(frm, "testList");
                KryptonPage rpePage = Field<KryptonPage>(frm, "pageRPE");
                // Moving the RPE page to the front of testList makes RPE come before visual
                // inspection in the saved configuration, as asserted below, so step order follows
                // page order and not the order in which the steps were enabled.
                steps.Pages.Remove(rpePage);
                steps.Pages.Insert(0, rpePage);
                Click(frm, "buttonOK_Click");
            });

            PAT815_TestProcedures.Procedure saved = Saved().Single();
            Assert.Equal("501", saved.ShortName);
            Assert.Equal("Kettle", saved.Name);
            Assert.Equal(new[] { controlTestBaseConfigurate.TypPomiaruEnum.RPE, controlTestBaseConfigurate.TypPomiaruEnum.VisualInspection }, saved.configuration.Select(s => s.typ).ToArray());
            Assert.Equal(0.5f, ((defaultSettinTestParameterRPE)saved.configuration[0].setting).limitR);
            Assert.Contains("Cable", ((defaultSettinTestParameterVisualityTest)saved.configuration[1].setting).items);
            Assert.Equal(new[] { PAT8XX.PAT815 }, builder.bazaProcedur.Procedure_GetMeterMerged(saved.ID));
        }

        [Fact]
        public void AutoProcedureNumberRefusedInUserFile()
        {
            Open();
            bool refused = false;
            // Two windows are expected: the name dialog, and then a message box that the refusal
            // opens from within it, which is simply closed.
            Modal(() => Click(builder, "buttonAddNew_Click"), form =>
            {
                frmEditProcedureName frm = (frmEditProcedureName)form;
                // The number "12" with the meter at index 0 ticked is expected to be refused for a
                // user file, with the OK handler leaving DialogResult other than OK.
                Field<KryptonTextBox>(frm, "textBoxShortName").Text = "12";
                Field<KryptonTextBox>(frm, "textBoxName").Text = "Kettle";
                Field<KryptonCheckedListBox>(frm, "kryptonCheckedListBox1").SetItemChecked(0, true);
                Click(frm, "buttonOK_Click");
                refused = frm.DialogResult != DialogResult.OK;
                // The result is read right after the OK handler returns, and then forced to Cancel
                // so that the dialog closes and Modal's start can return.
                frm.DialogResult = DialogResult.Cancel;
            }, message => message.Close());

            Assert.True(refused);
            Assert.Empty(Saved());
        }

        [Fact]
        public void RpeStepRefusesTimeAndLimitOutOfRange()
        {
            Open();
            // The dialog is created directly and shown non-modally, so that ValidateConfiguration
            // can be called on the RPE step between value changes.
            using (frmEditProcedureName frm = new frmEditProcedureName())
            {
                controlRPEConfigurate rpe = Field<controlRPEConfigurate>(frm, "controlRPEConfigurate");
                frm.Show();
                Enable(rpe);
                KryptonNumericUpDown time = Field<KryptonNumericUpDown>(rpe, "textBoxRPE_time");
                KryptonTextBox limit = Field<KryptonTextBox>(rpe, "textBoxRPE_Limit");
                Field<KryptonComboBox>(rpe, "textBoxRPE_I").SelectedIndex = 2;
                // With list index 2 selected for the current, a time of 11 is refused and 10
                // accepted; likewise, a limit of 2.5 is refused and 1.5 accepted.
                time.Value = 11;
                Assert.False(rpe.ValidateConfiguration());
                time.Value = 10;
                Assert.True(rpe.ValidateConfiguration());
                limit.Text = (2.5f).ToString();
                Assert.False(rpe.ValidateConfiguration());
                limit.Text = (1.5f).ToString();
                Assert.True(rpe.ValidateConfiguration());
            }
        }

        [Fact]
        public void ProcedureEditedWithItsStepsAndMetersShown()
        {
            // The procedure is seeded with two meters and a limit of 0.3, so that the dialog's
            // initial values can be compared with what was stored.
            Add("501", new[] { PAT8XX.PAT810, PAT8XX.PAT820 }, Rpe(0.3f));
            Open();
            Select("501");
            string shownLimit = null;
            PAT8XX[] shownMeters = null;
            Modal(() => Click(builder, "buttonEditName_Click"), form =>
            {
                frmEditProcedureName frm = (frmEditProcedureName)form;
                controlRPEConfigurate rpe = Field<controlRPEConfigurate>(frm, "controlRPEConfigurate");
                shownLimit = Field<KryptonTextBox>(rpe, "textBoxRPE_Limit").Text;
                // meterMerged is read while the dialog is open, giving the meters that the edit
                // dialog loaded for the selected procedure.
                shownMeters = frm.meterMerged;
                Field<KryptonTextBox>(frm, "textBoxName").Text = "Kettle 2";
                Field<KryptonTextBox>(rpe, "textBoxRPE_Limit").Text = (0.6f).ToString();
                Click(frm, "buttonOK_Click");
            });

            Assert.Equal((0.3f).ToString(), shownLimit);
            Assert.Equal(new[] { PAT8XX.PAT810, PAT8XX.PAT820 }, shownMeters);
            PAT815_TestProcedures.Procedure saved = Saved().Single();
            Assert.Equal("Kettle 2", saved.Name);
            Assert.Equal(0.6f, ((defaultSettinTestParameterRPE)saved.configuration.Single().setting).limitR);
            // The meters are unchanged by the edit, because none were ticked or cleared in the
            // dialog.
            Assert.Equal(new[] { PAT8XX.PAT810, PAT8XX.PAT820 }, builder.bazaProcedur.Procedure_GetMeterMerged(saved.ID));
        }

        [Fact]
        public void ProcedureCopiedUnderTwoNumbersAndOneCopyDeleted()
        {
            Add("501", new[] { PAT8XX.PAT815 }, Rpe(0.3f));
            Open();
            Select("501");
            Modal(() => Click(builder, "buttonCopyName_Click"), form =>
            {
                // Two numbers separated by ';' produce two copies, 601 and 602, each carrying the
                // original's RPE step with a limit of 0.3.
                Field<KryptonTextBox>(form, "textBoxShortName").Text = "601;602";
                Click(form, "buttonOK_Click");
            });
            Assert.Equal(new[] { "501", "601", "602" }, Saved().Select(p => p.ShortName));
            Assert.All(Saved(), p => Assert.Equal(0.3f, ((defaultSettinTestParameterRPE)p.configuration.Single().setting).limitR));

            Select("601");
            // The delete handler asks for confirmation in a modal box; answering Yes removes only
            // the selected 601.
            Modal(() => Click(builder, "buttonDelete_Click"), message => message.DialogResult = DialogResult.Yes);
            Assert.Equal(new[] { "501", "602" }, Saved().Select(p => p.ShortName));
        }

        [Fact]
        public void VisualListReplacedInEveryProcedureWithVisualInspection()
        {
            // Three procedures: 501 has a visual step followed by RPE, 502 has only a visual step,
            // and 503 has no visual step, so the bulk update can be checked against each case.
            Add("501", new[] { PAT8XX.PAT815 }, Visual("Plug"), Rpe(0.3f));
            Add("502", new[] { PAT8XX.PAT815 }, Visual("Lead", "Case"));
            Add("503", new[] { PAT8XX.PAT815 }, Rpe(0.3f));
            Open();
            Modal(() => Click(builder, "buttonUpdateAllVisualInspection_Click"), form =>
            {
                KryptonDataGridView grid = Field<KryptonDataGridView>(Field<controlVisualityTestConfigurate>(form, "controlVisualityTestConfigurate"), "kryptonDataGridView1");
                grid.Rows.Add("Cable");
                grid.Rows.Add("Housing");
                Click(form, "buttonOK_Click");
            });

            PAT815_TestProcedures.Procedure[] saved = Saved();
            foreach (PAT815_TestProcedures.Procedure procedure in saved.Take(2))
                Assert.Equal(new[] { "Cable", "Housing" }, ((defaultSettinTestParameterVisualityTest)procedure.configuration[0].setting).items.Where(i => i.Length > 0));
            // RPE stays second in 501, and 503 still has RPE as its only step, so it gained no
            // visual step.
            Assert.Equal(controlTestBaseConfigurate.TypPomiaruEnum.RPE, saved[0].configuration[1].typ);
            Assert.Equal(controlTestBaseConfigurate.TypPomiaruEnum.RPE, saved[2].configuration.Single().typ);
        }
    }
}
