/*
 * Edits the settings of one RPE test step in a user control. SetDefault fills the current and
 * test-method lists and sets the time bounds, which depend on isForPAT8x(). FillConfiguration
 * loads a stored TestParameter into the controls, and GetConfiguration reads them back into a
 * defaultSettinTestParameterRPE when the step is enabled. Edits to the current, time or limit call
 * ValidateConfiguration, whose private checks show or hide the red error labels as a side effect.
 * A continuous time is stored as -1 in both directions. The public static validators read no
 * control state.
 */
using System;
using System.Windows.Forms;
using PATConfigurator.Properties;
using PATDataLink.CommunicationHandlers.ProcedureSettings;
using static PAT815.ApplicationData.PAT815_TestProcedures;
using static PAT815.ApplicationData.ApplicationSettingClass;

namespace PATConfigurator.Procedures.configurateTestMetod
{
    public partial class controlRPEConfigurate : controlTestBaseConfigurate
    {
		//-------------------------------------------------
       public controlRPEConfigurate()
        {
            InitializeComponent();
            _typPomiaru = TypPomiaruEnum.RPE;
        }
        //-------------------------------------------------
        internal override void SetDefault()
        {
            base.SetDefault();
            // Takes the table's back colour from the current Krypton palette's ribbon-tab style,
            // so it follows the active theme.
            tableLayoutRPE.BackColor =
 ComponentFactory.Krypton.Toolkit.KryptonManager.CurrentGlobalPalette.
 GetBackColor1(
 ComponentFactory.Krypton.Toolkit.PaletteBackStyle.PanelRibbonTab,
 ComponentFactory.Krypton.Toolkit.PaletteState.Normal);
            // A BindingSource over a dictionary yields KeyValuePair items, so "Value" shows the
            // text and "Key" yields the enum. GetConfiguration and validRPETime cast SelectedItem
            // to KeyValuePair<RPECurrent, string> and depend on this.
            var sources = new System.Collections.Generic.Dictionary<RPESettings.RPECurrent, string>();
            sources.Add(RPESettings.RPECurrent.In0_2A, "0.2");
            sources.Add(RPESettings.RPECurrent.In10A, "10");
            sources.Add(RPESettings.RPECurrent.In25A, "25");
            textBoxRPE_I.DataSource = new BindingSource(sources, null);
            textBoxRPE_I.DisplayMember = "Value";
            textBoxRPE_I.ValueMember = "Key";
            textBoxRPE_I.SelectedIndex = 0;
            // Method codes 1 to 3 are always offered and code 4 only on the isForPAT8x() branch;
            // the keys become comboboxTestMetod's SelectedValue.
            var sourcesMetod = new System.Collections.Generic.Dictionary<int, string>();
            sourcesMetod.Add(1, pat8xxConfigurator.lang.ReadString(Name, "labelRPE_Metoda1", "labelRPE_Metoda1"));
            sourcesMetod.Add(2, pat8xxConfigurator.lang.ReadString(Name, "labelRPE_Metoda2", "labelRPE_Metoda2"));
            sourcesMetod.Add(3, pat8xxConfigurator.lang.ReadString(Name, "labelRPE_Metoda3", "labelRPE_Metoda3"));
            if (isForPAT8x())
            {
                // On this branch the spinner allows 3 to 180 s and the continuity box is hidden.
                // ValidateRPETime still caps time at 60 s, or 10 s for 25A, so for example 120 is
                // accepted by the spinner but flagged by the error label.
                textBoxRPE_time.Minimum = 3;
                textBoxRPE_time.Value = 10;
                textBoxRPE_time.Maximum = 180;
                labelRPE_time_continuity.Visible = false;
                sourcesMetod.Add(4, pat8xxConfigurator.lang.ReadString(Name, "labelRPE_Metoda4", "labelRPE_Metoda4"));
            }
            else
            {
                textBoxRPE_time.Minimum = 3;
                textBoxRPE_time.Value = 10;
                textBoxRPE_time.Maximum = 60;
                labelRPE_time_continuity.Visible = true;
            }
            // ToString uses the current culture, so the decimal separator matches what float.Parse
            // and float.TryParse expect when they read this text back.
            textBoxRPE_Limit.Text = (0.1f).ToString();
            comboboxTestMetod.DataSource = new BindingSource(sourcesMetod, null);
            comboboxTestMetod.DisplayMember = "Value";
            comboboxTestMetod.ValueMember = "Key";
            comboboxTestMetod.SelectedIndex = 0;
        }
        //-------------------------------------------------
        internal override TestParameter GetConfiguration()
        {
            // A disabled step is left to the base class to report.
            if (checkBoxEnable.Checked)
            {
                TestParameter pt = new TestParameter();
                pt.typ = TypPomiaruEnum.RPE;
                var value = new defaultSettinTestParameterRPE();
                value.I = (int)((System.Collections.Generic.KeyValuePair<RPESettings.RPECurrent, string>)textBoxRPE_I.SelectedItem).Key;
                // -1 marks a continuous test, but only while the box is visible, so a checked box
                // hidden on the PAT8x branch is ignored here. int.Parse and float.Parse throw on
                // unparsable text, so this relies on the text having passed validation first.
                if(labelRPE_time_continuity.Visible && labelRPE_time_continuity.Checked)
                    value.time = -1;
                else
                    value.time = int.Parse(textBoxRPE_time.Text);
                value.limitR = float.Parse(textBoxRPE_Limit.Text);
                // SelectedValue is the int key from sourcesMetod, 1 to 4.
                value.metodTest = (int)this.comboboxTestMetod.SelectedValue;
                pt.setting = value;
                return pt;
            }
            return base.GetConfiguration();
        }
        //-------------------------------------------------
        internal override bool ValidateConfiguration()
        {
           return (!checkBoxEnable.Checked) || ( validRPETime() && validRPELimit());
        }
        //-------------------------------------------------
        internal override void FillConfiguration(PAT815.ApplicationData.PAT815_TestProcedures.TestParameter values)
        {
            checkBoxEnable.Checked = true;

            // The cast throws InvalidCastException unless values carries RPE settings.
            defaultSettinTestParameterRPE settings=(defaultSettinTestParameterRPE)values.setting;
            textBoxRPE_I.SelectedValue = (RPESettings.RPECurrent)settings.I;
            // For a continuous test the spinner keeps whatever value it already had.
            if (settings.time == -1)
                labelRPE_time_continuity.Checked = true;
            else
                textBoxRPE_time.Value = Convert.ToDecimal(settings.time);
            textBoxRPE_Limit.Text = settings.limitR.ToString();

            comboboxTestMetod.SelectedValue = settings.metodTest;
        }
		//-------------------------------------------------
        private void textBoxRPE_time_ValueChanged(object sender, EventArgs e)
        {
            // The result is discarded; the call is made for its effect on the error labels.
            ValidateConfiguration();
        }
        //-------------------------------------------------
        private void labelRPE_time_continuity_CheckedChanged(object sender, EventArgs e)
        {
            // While the test is continuous, the fixed time cannot be edited.
            textBoxRPE_time.Enabled = !labelRPE_time_continuity.Checked;
            ValidateConfiguration();
        }
        //-------------------------------------------------
        public static bool ValidateRPETime(float time, int In, out string errorText)
        {
            // An int with no named RPECurrent member is checked as default(RPECurrent), the enum's
            // zero value. It falls to the default branch if zero has no name.
            if(Enum.IsDefined(typeof(RPESettings.RPECurrent), In))
                return ValidateRPETime(time, (RPESettings.RPECurrent)In, out errorText);
            else
                return ValidateRPETime(time, default(RPESettings.RPECurrent), out errorText);
        }
        //-------------------------------------------------
        public static bool ValidateRPETime(float time, RPESettings.RPECurrent In, out string errorText)
        {
            // For example, 12 s with In25A fails because 12 > 10. -1 with In0_2A passes because
            // that case skips the range check. -1 with In10A fails because -1 < 3, so only 0.2A
            // accepts a continuous test.
            switch (In)
            {
                case RPESettings.RPECurrent.In0_2A:
                    if (time != -1)
                        if ((time < 3) || (time > 60))
                        {
                            errorText = "For In=0.2mA ---> t = 3[s]...60[s]";
                            return false;
                        }
                    break;
                case RPESettings.RPECurrent.In10A:
                    if ((time < 3) || (time > 60))
                    {
                        errorText = "For In=10A ---> t = 3[s]...60[s]!!!";
                        return false;
                    }
                    break;
                case RPESettings.RPECurrent.In25A:
                    if ((time < 3) || (time > 10))
                    {
                        errorText = "For In=25A ---> t = 3[s]...10[s]!!!";
                        return false;
                    }
                    break;
                default:
                    errorText = "In=??? ---> t = ???[s]";
                    return false;
            }
            errorText = null;
            return true;
        }
        //-------------------------------------------------
        private bool validRPETime()
        {
            // Unlike GetConfiguration, this reads Checked without checking Visible.
            int time;
            if (labelRPE_time_continuity.Checked)
                time = -1;
            else
            {
                // Text that is not a whole number of seconds shows a generic message instead of a
                // range.
                if (!int.TryParse(textBoxRPE_time.Text, out time))
                {
                    labelRPE_TimeError.Text = "t = ???[s]";
                    labelRPE_TimeError.Visible = true;
                    return false;
                }
            }
            string errorText;
            if (!ValidateRPETime(time, ((System.Collections.Generic.KeyValuePair<RPESettings.RPECurrent, string>)textBoxRPE_I.SelectedItem).Key, out errorText))
            {
                labelRPE_TimeError.Text = errorText;
                labelRPE_TimeError.Visible = true;
                return false;
            }
            labelRPE_TimeError.Visible = false;
            return true;
        }
		//-------------------------------------------------
        private void textBoxRPE_I_SelectedValueChanged(object sender, EventArgs e)
        {
           ValidateConfiguration();
        }
        //-------------------------------------------------
        public static bool ValidateRPELimit(float limit, out string errorText)
        {
            // For example, 0.1 passes and 2.0 fails. The check is inclusive, so 0.01 and 1.99
            // themselves pass.
            if ((limit < 0.01f) || (limit > 1.99f))
            {
                errorText = "Limit = 0.01[Ω]...1.99[Ω] !!!";
                return false;
            }
            errorText = null;
            return true;
        }
        //-------------------------------------------------
        private bool validRPELimit()
        {
            float limit;
            // Text that does not parse as a float under the current culture shows "Is not value!"
            // instead of the range message.
            if (float.TryParse(this.textBoxRPE_Limit.Text, out limit))
            {
                string errorText;
                if (!ValidateRPELimit(limit, out errorText))
                {
                    this.labelRPE_LimitError.Text = errorText;
                    this.labelRPE_LimitError.Visible = true;
                    return false;
                }
                this.labelRPE_LimitError.Visible = false;
                return true;
            }
            labelRPE_LimitError.Text = "Is not value!";
            labelRPE_LimitError.Visible = true;
            return false;
        }
		//-------------------------------------------------
        private void textBoxRPE_Limit_TextChanged(object sender, EventArgs e)
        {
            ValidateConfiguration();
        }
    }
}
