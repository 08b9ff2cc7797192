/*
 * Edits the visual inspection entry, where each grid row holds one item to inspect in the single
 * detailName column. GetConfiguration gathers the non-empty cells into the items array.
 * ValidateConfiguration requires at least one such cell while the test is enabled, and
 * FillConfiguration adds rows from saved items. SetDefault must run before the others, because it
 * creates the column they look up by name.
 */
using static PAT815.ApplicationData.PAT815_TestProcedures;
using System;
using System.Windows.Forms;

namespace PATConfigurator.Procedures.configurateTestMetod
{
    public partial class controlVisualityTestConfigurate : controlTestBaseConfigurate
    {

        public controlVisualityTestConfigurate()
        {
            InitializeComponent();
            _typPomiaru = TypPomiaruEnum.VisualInspection;
            if (!designTime)
            {
                this.BackColor = ComponentFactory.Krypton.Toolkit.KryptonManager.CurrentGlobalPalette.GetBackColor1(ComponentFactory.Krypton.Toolkit.PaletteBackStyle.PanelAlternate, ComponentFactory.Krypton.Toolkit.PaletteState.Normal);
            }
        }

        internal override void SetDefault()
        {
            tableLayoutPanel1.BackColor = ComponentFactory.Krypton.Toolkit.KryptonManager.CurrentGlobalPalette.GetBackColor1(
                    ComponentFactory.Krypton.Toolkit.PaletteBackStyle.PanelAlternate, ComponentFactory.Krypton.Toolkit.PaletteState.Normal);

            // Columns are rebuilt by hand with AutoGenerateColumns off, so the grid has exactly
            // one column, named detailName, and every other method indexes cells by that name.
            kryptonDataGridView1.Columns.Clear();
            kryptonDataGridView1.AutoGenerateColumns = false;
            kryptonDataGridView1.Columns.Add("detailName", "detailName");
            checkBoxEnable.Checked = false;
        }

        internal override PAT815.ApplicationData.PAT815_TestProcedures.TestParameter GetConfiguration()
        {
            if (checkBoxEnable.Checked == true)
            {

                String text = "";
                for (Int32 i = 0; i < kryptonDataGridView1.Rows.Count; ++i)
                {
                    // Null and empty cells are skipped, but text made only of spaces still counts
                    // as an item.
                    if (kryptonDataGridView1.Rows[i].Cells["detailName"].Value != null)
                    {
                        String str = kryptonDataGridView1.Rows[i].Cells["detailName"].Value.ToString();
                        if (!String.IsNullOrEmpty(str))
                        {
                            // '\x2' separates items in the joined string, so an item that itself
                            // contains '\x2' would be split into several by the Split below.
                            text = text + str + '\x2';
                        }
                    }
                }
                // Trim strips the separators at both ends. For example, rows "Cable", "", "Plug"
                // build "Cable\x2Plug\x2", which trims to "Cable\x2Plug" and splits into two
                // items; if every row was empty, null is returned just as for a disabled test.
                text = text.Trim(new char[] { '\x2' });
                if (!String.IsNullOrEmpty(text))
                {
                    PAT815.ApplicationData.PAT815_TestProcedures.TestParameter Parameter = new PAT815.ApplicationData.PAT815_TestProcedures.TestParameter();
                    Parameter.typ = controlTestBaseConfigurate.TypPomiaruEnum.VisualInspection;
                    PAT815.ApplicationData.ApplicationSettingClass.defaultSettinTestParameterVisualityTest pr_setting = new PAT815.ApplicationData.ApplicationSettingClass.defaultSettinTestParameterVisualityTest();
                    pr_setting.items = text.Split('\x2');
                    Parameter.setting = pr_setting;
                    return Parameter;
                }
            }
            return null;
        }

        internal override bool ValidateConfiguration()
        {
            // Repeats the GetConfiguration gathering with '|' as separator, only to learn whether
            // any non-empty cell exists. It returns false just when the test is enabled and none
            // does.
            if (checkBoxEnable.Checked == true)
            {
                String text = "";
                for (Int32 i = 0; i < kryptonDataGridView1.Rows.Count; ++i)
                {
                    if (kryptonDataGridView1.Rows[i].Cells["detailName"].Value != null)
                    {
                        String str = kryptonDataGridView1.Rows[i].Cells["detailName"].Value.ToString();
                        if (!String.IsNullOrEmpty(str))
                        {
                            text = text + str + '|';
                        }
                    }
                }
                text = text.Trim(new char[] { '|' });
                if (String.IsNullOrEmpty(text))
                {
                    return false;
                }
            }
            return true;
        }

        internal override void FillConfiguration(PAT815.ApplicationData.PAT815_TestProcedures.TestParameter values)
        {
            // Rows are appended to whatever the grid already holds, and empty items are skipped. A
            // null parameter or one of another type leaves the test disabled.
            if ((values != null) && (values.typ == controlTestBaseConfigurate.TypPomiaruEnum.VisualInspection))
            {
                string[] empty = ((PAT815.ApplicationData.ApplicationSettingClass.defaultSettinTestParameterVisualityTest)values.setting).items;
                for (Int32 i = 0; i < empty.Length; ++i)
                {
                    if (!String.IsNullOrEmpty(empty[i]))
                    {
                        kryptonDataGridView1.Rows.Add(empty[i]);
                    }
                }
                // The test counts as enabled whenever the array has any entries, even if all of
                // them were empty and no row was added.
                if (empty.Length > 0)
                    checkBoxEnable.Checked = true;
                else
                    checkBoxEnable.Checked = false;
            }
            else
            {
                checkBoxEnable.Checked = false;
            }

        }

        /// <summary>
        /// Forces the test on and hides the enable box, so the user cannot switch it off.
        /// </summary>
        internal void SetGlobal()
        {
            checkBoxEnable.Checked = true;
            checkBoxEnable.Visible = false;
        }
    }
}
