/*
 * Edits, checks and round-trips the settings of the IT measurement for one test procedure, on top
 * of the shared enable checkbox and type field of controlTestBaseConfigurate. SetDefault picks the
 * time range, default values and test-method list according to isForPAT8x(). FillConfiguration
 * loads a stored defaultSettinTestParameterIt into the controls, and GetConfiguration builds one
 * back from them. Edits to time or limit call ValidateConfiguration, which shows or hides the red
 * error labels beside each field.
 */
using static PAT815.ApplicationData.ApplicationSettingClass;
using static PAT815.ApplicationData.PAT815_TestProcedures;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace PATConfigurator.Procedures.configurateTestMetod
{
    public partial class controlItConfigurate : controlTestBaseConfigurate
    {
        public controlItConfigurate() : base()
        {
            InitializeComponent();
            _typPomiaru = TypPomiaruEnum.IT;
        }

        /// <summary>
        /// Sets the time range before the value, so the new default always lies inside the range
        /// just set.
        /// </summary>
        internal override void SetDefault()
        {
            tableLayoutIdelta.BackColor = ComponentFactory.Krypton.Toolkit.KryptonManager.CurrentGlobalPalette.GetBackColor1(ComponentFactory.Krypton.Toolkit.PaletteBackStyle.ButtonListItem, ComponentFactory.Krypton.Toolkit.PaletteState.Normal);

            // Keys 1 and 2 become the stored testMetod values; the texts are the localized
            // captions, with the key name as fallback.
            Dictionary<int, string> testMetod = new Dictionary<int, string>();
            testMetod.Add(1, pat8xxConfigurator.lang.ReadString(this.Name, "metodTest1", "metodTest1"));
            testMetod.Add(2, pat8xxConfigurator.lang.ReadString(this.Name, "metodTest2", "metodTest2"));

            //PAT8xx
            if (isForPAT8x())
            {
                textBoxIt_time.Minimum = 4;
                textBoxIt_time.Maximum = 180;
                textBoxIt_time.Value = 10;

                comboboxTestMetod.DataSource = new BindingSource(testMetod, null);
                comboboxTestMetod.DisplayMember = "Value";
                comboboxTestMetod.ValueMember = "Key";
                comboboxTestMetod.SelectedIndex = 0;
                comboboxTestMetod.Visible = labelIt_testMetod.Visible = true;
            }
            else
            {
                textBoxIt_time.Minimum = 1;
                textBoxIt_time.Maximum = 180;
                textBoxIt_time.Value = 5;

                comboboxTestMetod.Visible = labelIt_testMetod.Visible = false;
            }

            // Uses the current culture's decimal separator, matching the float.Parse calls that
            // later read this text.
            textBoxIt_Limit.Text = 0.1f.ToString();
        }

        /// <summary>
        /// Returns null when the test is disabled, otherwise a TestParameter carrying the values
        /// currently in the controls.
        /// </summary>
        internal override TestParameter GetConfiguration()
        {
            if (checkBoxEnable.Checked)
            {
                TestParameter setToDevice = new TestParameter();
                setToDevice.typ = controlTestBaseConfigurate.TypPomiaruEnum.IT;

                defaultSettinTestParameterIt setangs = new defaultSettinTestParameterIt();
                if (checkBox_t_continuity.Checked)
                {
                    // A time of -1 marks continuous mode, and FillConfiguration reads it back as
                    // such.
                    setangs.time = -1;
                }
                else
                {
                    setangs.time = int.Parse(textBoxIt_time.Text);
                }
                // The limit is typed in mA (as the error texts show) and stored scaled by 0.001
                // after rounding to two decimals, e.g. "1.234" gives 1.23 and then 0.00123.
                setangs.Limit = Convert.ToSingle(Math.Round(float.Parse(textBoxIt_Limit.Text), 2) * 0.001);
                setangs.changePolarity = checkBoxPolarity.Checked;
                // Only on PAT8x is the combobox bound, so its SelectedValue is a dictionary key;
                // on other devices -1 is stored.
                setangs.testMetod = isForPAT8x() ? (int)comboboxTestMetod.SelectedValue : -1;
                setToDevice.setting = setangs;
                return setToDevice;
            }
            else
                return null;
        }

        /// <summary>
        /// The &amp;&amp; stops at the first failure, so the limit label is not refreshed while the
        /// time is invalid.
        /// </summary>
        internal override Boolean ValidateConfiguration()
        {
            if (checkBoxEnable.Checked)
            {
                return validItTime() &&
                       validItLimit();
            }
            else
                return true;
        }

        /// <summary>
        /// The cast throws if the setting is of another type, so callers must pass a TestParameter
        /// of the IT kind.
        /// </summary>
        internal override void FillConfiguration(PAT815.ApplicationData.PAT815_TestProcedures.TestParameter values)
        {
            checkBoxEnable.Checked = true;

            defaultSettinTestParameterIt setangs = (defaultSettinTestParameterIt)values.setting;
            if (setangs.time == -1)
            {
                checkBox_t_continuity.Checked = true;
            }
            else
            {
                textBoxIt_time.Value = Convert.ToDecimal(setangs.time);
            }
            // Turns the stored value back to mA with two decimals, e.g. 0.00123 gives "1.23".
            textBoxIt_Limit.Text = (setangs.Limit * 1000d).ToString("0.00");
            // When testMetod is -1 the combobox keeps its current selection.
            if (setangs.testMetod != -1)
            {
                comboboxTestMetod.SelectedValue = setangs.testMetod;
            }

            checkBoxPolarity.Checked = setangs.changePolarity;
        }

        private void textBoxIdelta_time_ValueChanged(object sender, EventArgs e)
        {
            // The result is dropped; the call is made only for the error labels it updates.
            ValidateConfiguration();
        }

        /// <summary>
        /// Accepts 4 to 180 seconds inclusive; errorText is null on success.
        /// </summary>
        public static Boolean validateItTime(float number, out string errorText)
        {
            if (number < 4 || number > 180)
            {
                errorText = "t = 4[s]...180[s]!!!";
                return false;
            }
            errorText = null;
            return true;
        }

        /// <summary>
        /// Reads the displayed text instead of Value, so a failed parse shows "???" instead of a
        /// range message.
        /// </summary>
        private Boolean validItTime()
        {
            if (float.TryParse(textBoxIt_time.Text, out float timeInSecInt))
            {
                if(isForPAT8x())
                {
                    if (!validateItTime(timeInSecInt, out string errorTimeText))
                    {
                        labelIt_TimeError.Text = errorTimeText;
                        labelIt_TimeError.Visible = true;
                        return false;
                    }
                }
                else 
                {
                    if (timeInSecInt < 1 || timeInSecInt > 180)
                    {
                        labelIt_TimeError.Text = "t = 1[s]...180[s]!!!";
                        labelIt_TimeError.Visible = true;
                        return false;
                    }
                }
                labelIt_TimeError.Visible = false;
                return true;
            }
            else
            {
                labelIt_TimeError.Text = "t = ???[s]";
                labelIt_TimeError.Visible = true;
                return false;
            }
        }

        private void textBoxIdelta_Limit_TextChanged(object sender, EventArgs e)
        {
            ValidateConfiguration();
        }

        /// <summary>
        /// Accepts 0.01 to 19.9 inclusive in the units typed by the user.
        /// </summary>
        public static Boolean validateItLimit(float number, out string errorText)
        {
            if (number < 0.01f || number > 19.9f)
            {
                errorText = "Limit = 0.01[mA]...19.9[mA] !!!";
                return false;
            }
            errorText = null;
            return true;
        }

        private Boolean validItLimit()
        {
            if (float.TryParse(textBoxIt_Limit.Text, out float limitInt))
            {
                if (isForPAT8x())
                {
                    if (!validateItLimit(limitInt, out string errorLimitText))
                    {
                        labelIt_LimitError.Text = errorLimitText;
                        labelIt_LimitError.Visible = true;
                        return false;
                    }
                }
                else
                {
                    // Devices other than PAT8x accept a narrower range, up to 2.5.
                    if (limitInt < 0.01f || limitInt > 2.5f)
                    {
                        labelIt_LimitError.Text = "Limit = 0.01[mA]...2.50[mA] !!!";
                        labelIt_LimitError.Visible = true;
                        return false;
                    }
                }
                labelIt_LimitError.Visible = false;
                return true;
            }
            else
            {
                labelIt_LimitError.Text = "Is not value!";
                labelIt_LimitError.Visible = true;
                return false;
            }
        }

        private void checkBox_t_continuity_CheckedChanged(object sender, EventArgs e)
        {
            // In continuous mode the time field is disabled, and GetConfiguration ignores it.
            textBoxIt_time.Enabled = !checkBox_t_continuity.Checked;
        }
    }
}
