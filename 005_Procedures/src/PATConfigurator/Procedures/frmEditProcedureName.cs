/*
 * Edits one test procedure: its numeric short name, name, description, multibox flag, the meters
 * it applies to, and per-test settings held by one configuration control on each navigator page.
 * The constructor wires each page control's enable event to the tab icon, resets everything to
 * defaults and validates once. Setting Procedure resets the form, fills the fields and hands each
 * stored test configuration to the page whose control reports the same measurement type,
 * reordering tabs to match. Reading Procedure builds a new object from the current UI. Because the
 * Procedure setter rebuilds the meter list unchecked, meterMerged must be assigned after
 * Procedure.
 */
using ComponentFactory.Krypton.Toolkit;
using static PAT815.ApplicationData.PAT815_TestProcedures;
using PATConfigurator.Procedures.configurateTestMetod;
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using xmlConfiguration;

namespace PATConfigurator.Procedures
{
    public partial class frmEditProcedureName : KryptonForm
    {
        /// <summary>
        /// Procedure last assigned through the setter; null means a new procedure, which Load uses
        /// to pick the "new" title and the getter uses to skip copying an ID.
        /// </summary>
        PAT815.ApplicationData.PAT815_TestProcedures.Procedure _procedure = null;
        /// <summary>
        /// Chooses the short-name range accepted on OK: 0–499 when true, 500–999 when false.
        /// </summary>
        private bool isAutoProcedure = true;
        internal PAT815.ApplicationData.PAT815_TestProcedures silnikBazy;
        public frmEditProcedureName()
        {
            InitializeComponent();

            // In the designer the body is skipped, so no language loading, event wiring or
            // validation runs there.
            if (LicenseManager.UsageMode != LicenseUsageMode.Designtime)
            {
                pat8xxConfigurator.lang.WczytajAutoDlaKontenera(this.Controls, true, "frmEditProcedureName");
                checkBoxMultibox.Text = pat8xxConfigurator.lang.ReadString("frmEditProcedureName", "checkBoxMultibox", "Multibox ON");

                // Only pages whose single child is a test configuration control are wired, so
                // pageFlashTest, which has no control, is left alone. Each wired tab starts with
                // the close icon until its control reports the test as enabled.
                for (int i = 0; i < testList.Pages.Count; i++)
                {
                    if (testList.Pages[i].Controls.Count == 1 && testList.Pages[i].Controls[0] is controlTestBaseConfigurate)
                    {
                        (testList.Pages[i].Controls[0] as controlTestBaseConfigurate).onEnableTestChange += new controlTestBaseConfigurate.onEnableTestChangeDelegat(frmEditProcedureName_onEnableTestChange);
                        (testList.Pages[i].Controls[0] as controlTestBaseConfigurate).LoadLang();

                        testList.Pages[i].ImageSmall = Properties.Resources.close3_32;
                    }
                }

                // SetDefaultAll also fills the meter list; ValidateAllValues then marks in red any
                // tab whose defaults already fail.
                SetDefaultAll();
                ValidateAllValues();
            }
        }

        private void frmEditProcedureName_Load(object sender, EventArgs e)
        {
            // Matches the panel background to the current Krypton palette, since the table panel
            // is not a Krypton control.
            this.tableLayoutPanel1.BackColor = KryptonManager.CurrentGlobalPalette.GetBackColor1(PaletteBackStyle.ControlClient, PaletteState.Normal);

            if (_procedure == null)
            {
                this.Text = pat8xxConfigurator.lang.ReadString("frmEditProcedureName", "newProcedureTitle", "newProcedureTitle");
            }
        }

        internal PAT815.ApplicationData.PAT815_TestProcedures.Procedure Procedure
        {
            get
            {
                // A fresh object is built on every read, so changing it does not change the form.
                // Short name and name are trimmed; description is kept as typed.
                PAT815.ApplicationData.PAT815_TestProcedures.Procedure procedure = new PAT815.ApplicationData.PAT815_TestProcedures.Procedure();

                procedure.ShortName = textBoxShortName.Text.Trim();
                procedure.Name = textBoxName.Text.Trim();
                procedure.Description = textBoxDescription.Text;
                procedure.MultiBoxMode = checkBoxMultibox.Checked;

                // Only an edited procedure keeps its ID; a new one keeps whatever ID the Procedure
                // constructor gives.
                if (_procedure != null)
                {
                    procedure.ID = _procedure.ID;
                }

                // Configurations are gathered in the current tab order, which the setter
                // rearranges to follow the stored order; a control returning null adds nothing.
                for (int i = 0; i < testList.Pages.Count; i++)
                {
                    if (testList.Pages[i].Controls.Count > 0 && testList.Pages[i].Controls[0] is controlTestBaseConfigurate)
                    {
                        TestParameter configuration = (testList.Pages[i].Controls[0] as controlTestBaseConfigurate).GetConfiguration();
                        if (configuration != null)
                        {
                            procedure.configuration.Add(configuration);
                        }
                    }
                }

                return procedure;
            }
            set
            {
                // SetDefaultAll resets every test page and rebuilds the meter list with nothing
                // checked. The assigned value is dereferenced directly, so it must not be null.
                SetDefaultAll();
                _procedure = value;

                textBoxName.Text = _procedure.Name;
                textBoxShortName.Text = _procedure.ShortName;
                textBoxDescription.Text = _procedure.Description;
                checkBoxMultibox.Checked = _procedure.MultiBoxMode;

                for (int i = 0; i < _procedure.configuration.Count; i++)
                {
                    // An unknown measurement type shows a message and that configuration is
                    // skipped.
                    int indx = GetPageWithTest(_procedure.configuration[i].typ);

                    if (indx == -1)
                    {
                        KryptonMessageBox.Show("Nie znany typ: " + _procedure.configuration[i].typ.ToString());
                        continue;
                    }

                    if (testList.Pages[indx].Controls[0] is controlTestBaseConfigurate)
                    {
                        try
                        {
                            (testList.Pages[indx].Controls[0] as controlTestBaseConfigurate).FillConfiguration(_procedure.configuration[i]);

                            // Moves the filled page to position i so tabs follow the stored order.
                            // Example: stored [RISO, RPE] puts RISO at index 0, then RPE at 1,
                            // other pages after them. If FillConfiguration throws, the exception
                            // is swallowed and the page is not moved.
                            SetIndexPageWithTest(_procedure.configuration[i].typ, i);
                        }
                        catch (Exception) { }

                    }
                }
            }
        }

        /// <summary>
        /// Get returns the checked items cast to PAT8XX in list order; set checks each given meter
        /// that is in the list and ignores the rest.
        /// </summary>
        internal PAT8XX[] meterMerged
        {
            get
            {
                List<PAT8XX> list = new List<PAT8XX>();

                for (int i = 0; i < kryptonCheckedListBox1.CheckedItems.Count; i++)
                {
                    list.Add((PAT8XX)kryptonCheckedListBox1.CheckedItems[i]);
                }

                return list.ToArray();
            }
            set
            {
                // Only adds check marks; ClearSelected affects selection, not checks, so a freshly
                // rebuilt list is what starts unchecked.
                kryptonCheckedListBox1.BeginUpdate();
                kryptonCheckedListBox1.ClearSelected();

                for (int i = 0; i < value.Length; i++)
                {
                    int indx = kryptonCheckedListBox1.Items.IndexOf(value[i]);

                    if (indx > -1)
                    {
                        kryptonCheckedListBox1.SetItemChecked(indx, true);
                    }
                }
                kryptonCheckedListBox1.EndUpdate();
            }
        }

        internal bool IsAutoProcedure
        {
            get
            {
                return isAutoProcedure;
            }
            set
            {
                isAutoProcedure = value;
            }
        }

        /// <summary>
        /// Returns the current tab index of the page whose control has the given measurement type,
        /// or -1. Indexes shift after SetIndexPageWithTest, so they should not be cached.
        /// </summary>
        internal int GetPageWithTest(controlTestBaseConfigurate.TypPomiaruEnum typPomiaru)
        {
            for (int i = 0; i < testList.Pages.Count; i++)
            {
                if (testList.Pages[i].Controls.Count == 1 && testList.Pages[i].Controls[0] is controlTestBaseConfigurate)
                {
                    controlTestBaseConfigurate.TypPomiaruEnum typTestu = (testList.Pages[i].Controls[0] as controlTestBaseConfigurate).TypPomiaru;

                    if (typPomiaru == typTestu)
                    {
                        return i;
                    }
                }
            }

            return -1;
        }

        /// <summary>
        /// Removes the matching page and reinserts it at index, counted after removal; does nothing
        /// when no page matches.
        /// </summary>
        internal void SetIndexPageWithTest(controlTestBaseConfigurate.TypPomiaruEnum typPomiaru, int index)
        {
            for (int i = 0; i < testList.Pages.Count; i++)
            {
                if (testList.Pages[i].Controls.Count == 1 && testList.Pages[i].Controls[0] is controlTestBaseConfigurate)
                {
                    controlTestBaseConfigurate.TypPomiaruEnum typTestu = (testList.Pages[i].Controls[0] as controlTestBaseConfigurate).TypPomiaru;

                    if (typPomiaru == typTestu)
                    {
                        ComponentFactory.Krypton.Navigator.KryptonPage page = testList.Pages[i];
                        testList.Pages.Remove(page);

                        testList.Pages.Insert(index, page);
                        return;
                    }
                }
            }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Meters and names are checked first, so at most one message appears. Setting
            // DialogResult closes the modal form; on any failure it stays open.
            if (ValidateShortNameAndName())
            {
                if (ValidateAllValues())
                {
                    this.DialogResult = DialogResult.OK;
                }
                else
                {
                    KryptonMessageBox.Show(pat8xxConfigurator.lang.ReadString("frmEditProcedureName", "validateError", "validateError"));
                }
            }
        }

        private bool ValidateShortNameAndName()
        {
            // At least one meter must be checked.
            if (kryptonCheckedListBox1.CheckedItems.Count <= 0)
            {
                KryptonMessageBox.Show(pat8xxConfigurator.lang.ReadString("frmEditProcedureName", "meterValidatorError", "meterValidatorError"));
                return false;
            }

            int indx = 0;
            // The short name must parse as an integer and the name must be non-empty. Example:
            // "12" passes when auto; "600" then shows the range message, whose %1% and %2%
            // placeholders are filled with the bounds.
            if (textBoxShortName.Text.Trim().Length > 0 && int.TryParse(textBoxShortName.Text, out indx) && textBoxName.Text.Trim().Length > 0)
            {
                if (isAutoProcedure)
                {
                    if (indx >= 0 && indx < 500)
                    {
                        return true;
                    }
                    else
                    {
                        KryptonMessageBox.Show(pat8xxConfigurator.lang.ReadString("frmEditProcedureName", "nameValidateError_Number", "nameValidateError_Number").Replace("%1%", "1").Replace("%2%", "499"));
                        return false;
                    }
                }
                else
                {
                    if (indx >= 500 && indx <= 999)
                    {
                        return true;
                    }
                    else
                    {
                        KryptonMessageBox.Show(pat8xxConfigurator.lang.ReadString("frmEditProcedureName", "nameValidateError_Number", "nameValidateError_Number").Replace("%1%", "500").Replace("%2%", "999"));
                        return false;
                    }
                }
            }
            else
            {
                KryptonMessageBox.Show(pat8xxConfigurator.lang.ReadString("frmEditProcedureName", "nameValidateError", "nameValidateError"));
                return false;
            }
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Checks every page without stopping at the first failure, so each invalid tab turns red
        /// and each valid one returns to the palette colour (Color.Empty); Refresh repaints the
        /// tabs.
        /// </summary>
        private bool ValidateAllValues()
        {
            bool result = true;

            for (int i = 0; i < testList.Pages.Count; i++)
            {
                if (testList.Pages[i].Controls.Count == 1 && testList.Pages[i].Controls[0] is controlTestBaseConfigurate)
                {
                    if (!(testList.Pages[i].Controls[0] as controlTestBaseConfigurate).ValidateConfiguration())
                    {
                        result = false;
                        testList.Pages[i].StateCommon.Tab.Back.Color1 = Color.Red;
                    }
                    else
                    {
                        testList.Pages[i].StateCommon.Tab.Back.Color1 = Color.Empty;
                    }
                }
            }

            testList.Refresh();
            return result;
        }

        /// <summary>
        /// Resets each test control, then rebuilds the meter list with four unchecked entries.
        /// </summary>
        private void SetDefaultAll()
        {
            for (int i = 0; i < testList.Pages.Count; i++)
            {
                if (testList.Pages[i].Controls.Count == 1 && testList.Pages[i].Controls[0] is controlTestBaseConfigurate)
                {
                    (testList.Pages[i].Controls[0] as controlTestBaseConfigurate).SetDefault();
                }
            }

            kryptonCheckedListBox1.BeginUpdate();
            kryptonCheckedListBox1.Items.Clear();
            kryptonCheckedListBox1.Items.Add(PAT8XX.PAT810);
            kryptonCheckedListBox1.Items.Add(PAT8XX.PAT815);
            kryptonCheckedListBox1.Items.Add(PAT8XX.PAT820);
            kryptonCheckedListBox1.Items.Add(PAT8XX.METROiPAT);
            kryptonCheckedListBox1.EndUpdate();

        }

        /// <summary>
        /// Swaps the tab icon to ok or close when a control reports its test enabled or disabled;
        /// types with no page are ignored.
        /// </summary>
        private void frmEditProcedureName_onEnableTestChange(controlTestBaseConfigurate.TypPomiaruEnum testType, bool enableTestMetod)
        {
            int indx = GetPageWithTest(testType);
            if (indx == -1)
                return;

            if (enableTestMetod)
            {
                testList.Pages[indx].ImageSmall = Properties.Resources.ok_32;
            }
            else
            {
                testList.Pages[indx].ImageSmall = Properties.Resources.close3_32;
            }
        }


        /// <summary>
        /// Strips the listed characters from the box. Assigning Text raises TextChanged again, but
        /// that second pass finds nothing to strip and stops.
        /// </summary>
        private void ClearWithFailChar(KryptonTextBox textBox)
        {
            List<char> changeChars = new List<char>(new char[] { '%', '^', '*', '&', '@', '$', '#', '%', '\\', '/' });

            string stringValue = textBox.Text;

            for (int i = 0; i < changeChars.Count; i++)
            {
                stringValue = stringValue.Replace(changeChars[i].ToString(), null);
            }

            if (stringValue != textBox.Text)
            {
                // Pulls the caret back by the number of removed characters. Example: "ab#c" with
                // the caret at 3 becomes "abc" with the caret at 2.
                int caret = Math.Max(0, textBox.SelectionStart - (textBox.Text.Length - stringValue.Length));
                textBox.Text = stringValue;
                textBox.SelectionStart = Math.Min(caret, stringValue.Length);
            }
        }

        /// <summary>
        /// Both name boxes are filtered on every change, including pasted text.
        /// </summary>
        private void textBoxShortName_TextChanged(object sender, EventArgs e)
        {
            ClearWithFailChar(textBoxShortName);
        }

        private void textBoxName_TextChanged(object sender, EventArgs e)
        {
            ClearWithFailChar(textBoxName);
        }
    }
}
