/*
 * Edits the settings of the IDELTA measurement inside a base configurator control, which supplies
 * the enable checkbox and the PAT8x check. SetDefault sets the time range, the defaults and the
 * test-method list. It should run before FillConfiguration so that the time box accepts stored
 * values. ValidateConfiguration checks the time and limit text and shows the red error labels.
 * GetConfiguration then turns the fields into a TestParameter, or returns null when the test is
 * disabled, and FillConfiguration loads a stored TestParameter back into the fields.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using ComponentFactory.Krypton.Toolkit;
using PAT815.ApplicationData;
using static PAT815.ApplicationData.PAT815_TestProcedures;

namespace PATConfigurator.Procedures.configurateTestMetod
{
    public partial class controlIdeltaConfigurate : controlTestBaseConfigurate
    {
        public controlIdeltaConfigurate()
        {
            InitializeComponent();

            // Tags the control with its measurement type through the base class field.
            _typPomiaru = TypPomiaruEnum.IDELTA;
        }

        internal override void SetDefault()
        {
            tableLayoutIdelta.BackColor = KryptonManager.CurrentGlobalPalette.GetBackColor1(PaletteBackStyle.PanelAlternate, PaletteState.Normal);
            
            // Keys are the method numbers stored in testMetod and read back through SelectedValue.
            // Values are localized names that fall back to the key text.
            Dictionary<int, string> metodTest = new Dictionary<int, string>()
            {
                {1, pat8xxConfigurator.lang.ReadString(this.Name, "metodTest1", "metodTest1") },
                {2, pat8xxConfigurator.lang.ReadString(this.Name, "metodTest2", "metodTest2") },
            };
            // PAT8x gets a 4..180 s range, a 10 s default and a third method. Other devices get
            // 2..180 s with a 5 s default. Minimum is set before Value so that the new default is
            // in range, because NumericUpDown throws on an out-of-range Value.
            if (isForPAT8x())
            {
                textBoxIdelta_time.Minimum = 1 * 4;
                textBoxIdelta_time.Maximum = 45 * 4;       //Ustawiony maksymalnie na 180s
                textBoxIdelta_time.Value = 2 * 5;

                metodTest.Add(3, pat8xxConfigurator.lang.ReadString(this.Name, "metodTest3", "metodTest3"));
            }
            else
            {
                textBoxIdelta_time.Minimum = 1 * 2;
                textBoxIdelta_time.Maximum = 45 * 4;        //Ustawiony maksymalnie na 180s
                textBoxIdelta_time.Value = 5;
            }
            // The default limit is in mA and is formatted with the current culture, the same
            // culture the validation and GetConfiguration use to parse it.
            textBoxIdelta_Limit.Text = 0.1f.ToString();

            // The BindingSource exposes each KeyValuePair, so the Value and Key member names
            // resolve. SelectedIndex 0 picks method 1.
            comboBoxMetodTest.DataSource = new BindingSource(metodTest, null);
            comboBoxMetodTest.DisplayMember = "Value";
            comboBoxMetodTest.ValueMember = "Key";

            comboBoxMetodTest.SelectedIndex = 0;
        }

        internal override TestParameter GetConfiguration()
        {
            if (checkBoxEnable.Checked)
            {
                TestParameter ret = new TestParameter();
                ApplicationSettingClass.defaultSettinTestParameterIdelta set = new ApplicationSettingClass.defaultSettinTestParameterIdelta();
                ret.typ = TypPomiaruEnum.IDELTA;

                // -1 marks continuous time, and FillConfiguration turns it back into the checked
                // checkbox.
                if(checkBox_t_continuity.Checked)
                {
                    set.time = -1;
                }
                else
                {
                    set.time = int.Parse(textBoxIdelta_time.Text);
                }

                // Assumes ValidateConfiguration passed, since decimal.Parse throws on text it
                // cannot read. The mA text is rounded and scaled: "1.234" becomes 1.23, then
                // 0.00123.
                set.limitI = decimal.Round(decimal.Parse(textBoxIdelta_Limit.Text), 2) * 0.001m;
                // Only method 2 turns clamp on.
                set.clamp = (int)comboBoxMetodTest.SelectedValue == 2;
                set.testMetod = (int)comboBoxMetodTest.SelectedValue;
                set.changePolarity = checkBoxPolarity.Checked;

                ret.setting = set;

                return ret;
            }


            return null;
        }

        internal override bool ValidateConfiguration()
        {
            // Short-circuits: if the time fails, the limit is not checked, and its error label
            // keeps whatever state it had before.
            return !checkBoxEnable.Checked  || (validIdeltaTime() && validIdeltaLimit());
        }

        internal override void FillConfiguration(PAT815.ApplicationData.PAT815_TestProcedures.TestParameter values)
        {
            checkBoxEnable.Checked = true;

            // The cast throws InvalidCastException if the setting belongs to another measurement
            // type.
            ApplicationSettingClass.defaultSettinTestParameterIdelta set = (ApplicationSettingClass.defaultSettinTestParameterIdelta)values.setting;

            // Checking continuity disables the time box through its handler and leaves the old
            // Value unchanged.
            if (set.time == -1f)
            {
                checkBox_t_continuity.Checked = true;
            }
            else
            {
                checkBox_t_continuity.Checked = false;
                // The stored time must lie within the range set by SetDefault, or NumericUpDown
                // throws.
                textBoxIdelta_time.Value = Convert.ToDecimal(set.time);
            }

            // Converts back to mA: 0.0001 becomes "0.10".
            textBoxIdelta_Limit.Text = (set.limitI*1000m).ToString("0.00");

            // Method 3 is in the list only on PAT8x, so on other devices that value has no
            // matching entry.
            comboBoxMetodTest.SelectedValue = set.testMetod;

            checkBoxPolarity.Checked = set.changePolarity;
        }

        #region Idelta

        #region Czas testu
        private void textBoxIdelta_time_ValueChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Public and static so the PAT8x time range can be checked without a control instance.
        /// Both bounds are inclusive.
        /// </summary>
        public static bool validateIdeltaTime(float number, out string errorText)
        {
            if (number < 4f || number > 180f)
            {
                errorText = "t = 4[s]...180[s]!!!";
                return false;
            }
            else
            {
                errorText = null;
                return true;
            }
        }

        private bool validIdeltaTime()
        {
            // Parses with the current culture. Unreadable text shows "???" instead of a range.
            if (float.TryParse(textBoxIdelta_time.Text, out float x))
            {
                if (isForPAT8x())
                {
                    if(!validateIdeltaTime((float)x, out string error))
                    {
                        labelIdelta_TimeError.Text = error;
                        labelIdelta_TimeError.Visible = true;
                        return false;
                    }
                }
                else
                {
                    // The range for devices other than PAT8x is checked inline, not through the
                    // static helper.
                    if (x < 2 || x > 180)
                    {
                        labelIdelta_TimeError.Text = "t = 2[s]...180[s]!!!";
                        labelIdelta_TimeError.Visible = true;
                        return false;
                    }
                }
                labelIdelta_TimeError.Visible = false;
                return true;
            }
            else
            {
                labelIdelta_TimeError.Text = "t = ???[s]";
                labelIdelta_TimeError.Visible = true;
                return false;
            }
        }
        #endregion

        #region Limit ΔI
        private void textBoxIdelta_Limit_TextChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Inclusive PAT8x limit range in mA, matching the unit of the text box before
        /// GetConfiguration scales it.
        /// </summary>
        public static bool validateIdeltaLimit(float number, out string errorText)
        {
            if (number < 0.01f || number > 19.9f)
            {
                errorText = "Limit = 0.01[mA]...19.9[mA] !!!";
                return false;
            }
            else
            {
                errorText = null;
                return true;
            }
        }

        private bool validIdeltaLimit()
        {
            if (float.TryParse(textBoxIdelta_Limit.Text, out float x))
            {
                if(isForPAT8x())
                {
                    if(!validateIdeltaLimit((float)x, out string error))
                    {
                        labelIdelta_LimitError.Text = error;
                        labelIdelta_LimitError.Visible = true;
                        return false;
                    }
                }
                else
                {
                    // Devices other than PAT8x allow at most 9.9 mA instead of 19.9 mA.
                    if (x < 0.01f || x > 9.9f)
                    {
                        labelIdelta_LimitError.Text = "Limit = 0.01[mA]...9.9[mA] !!!";
                        labelIdelta_LimitError.Visible = true;
                        return false;
                    }
                }
                labelIdelta_LimitError.Visible = false;
                return true;
            }
            else
            {
                labelIdelta_LimitError.Text = "Is not value!";
                labelIdelta_LimitError.Visible = true;
                return false;
            }
        }
        #endregion

        #endregion Idelta

        private void checkBox_t_continuity_CheckedChanged(object sender, EventArgs e)
        {
            // A continuous test has no duration, so the time box is locked while the checkbox is
            // checked.
            textBoxIdelta_time.Enabled = !checkBox_t_continuity.Checked;
        }
    }
}
