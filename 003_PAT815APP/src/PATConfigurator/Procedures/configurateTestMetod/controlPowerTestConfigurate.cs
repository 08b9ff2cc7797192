/*
 * Edits the power test entry. A numeric box holds the test time in seconds, a continuity check box
 * replaces that time with -1, and a clamp check box is stored as it stands. Edits to the time or
 * the continuity box rerun ValidateConfiguration, which shows or hides the red error label next to
 * the time. GetConfiguration and FillConfiguration convert between the controls and a power
 * settings object, using -1 in both directions to mean continuous.
 */
using System;
using System.Windows.Forms;
using PAT815.ApplicationData;

namespace PATConfigurator.Procedures.configurateTestMetod
{
    public partial class controlPowerTestConfigurate : controlTestBaseConfigurate
    {
        /// <summary>
        /// These bounds replace the designer's 4...60 range in the constructor.
        /// validatePowerTestTime checks the same 1...180 range with its own literals, so both
        /// places must change together.
        /// </summary>
        int timeMin = 1;
        int timeMax = 180;
        public controlPowerTestConfigurate() 
        {
            InitializeComponent();
            _typPomiaru = TypPomiaruEnum.S;
            textBoxPowerTest_time.Minimum = timeMin;
            textBoxPowerTest_time.Maximum = timeMax;
        }

        internal override void SetDefault()
        {
            tableLayoutIdelta.BackColor = ComponentFactory.Krypton.Toolkit.KryptonManager.CurrentGlobalPalette.GetBackColor1(
                    ComponentFactory.Krypton.Toolkit.PaletteBackStyle.PanelAlternate, ComponentFactory.Krypton.Toolkit.PaletteState.Normal);
            textBoxPowerTest_time.Value = 10;
       }

        internal override PAT815.ApplicationData.PAT815_TestProcedures.TestParameter GetConfiguration()
        {
            if (checkBoxEnable.Checked == true)
            {
                PAT815.ApplicationData.PAT815_TestProcedures.TestParameter result = new PAT815.ApplicationData.PAT815_TestProcedures.TestParameter();
                result.typ = TypPomiaruEnum.S;
                PAT815.ApplicationData.ApplicationSettingClass.defaultSettinTestParameterPower setting = new PAT815.ApplicationData.ApplicationSettingClass.defaultSettinTestParameterPower();
                if (checkBox_t_continuity.Checked == true)
                {
                    // -1 stands for continuous operation; FillConfiguration maps it back to a
                    // ticked continuity box.
                    setting.time = -1;
                }
                else
                {
                    // int.Parse throws on text that is not a whole number, which is the case
                    // validPowerTestTime reports as "t = ???[s]".
                    setting.time = int.Parse(textBoxPowerTest_time.Text);
                }
                setting.clamp = checkBoxClamp.Checked;
                result.setting = setting;
                return result;
            }
            return null;
        }

        internal override bool ValidateConfiguration()
        {
            // Validation runs only while the test is enabled. The time text is still checked when
            // continuity is ticked and the time box is disabled.
            if (checkBoxEnable.Checked == true)
            {
                return validPowerTestTime();
            }
            else
            {
                return true;
            }
        }

        internal override void FillConfiguration(PAT815.ApplicationData.PAT815_TestProcedures.TestParameter values)
        {
            checkBoxEnable.Checked = true;
            // The cast throws InvalidCastException for another settings type. A stored time
            // outside 1...180 makes the Value assignment throw ArgumentOutOfRangeException,
            // because NumericUpDown rejects values beyond Minimum and Maximum.
            PAT815.ApplicationData.ApplicationSettingClass.defaultSettinTestParameterPower setting = (PAT815.ApplicationData.ApplicationSettingClass.defaultSettinTestParameterPower)values.setting;
            if(setting.time == -1)
            {
                checkBox_t_continuity.Checked = true;
            }
            else
            {
                checkBox_t_continuity.Checked = false;
                textBoxPowerTest_time.Value = Convert.ToDecimal(setting.time);
            }
            checkBoxClamp.Checked = setting.clamp;
        }

        private void textBoxPowerTest_time_ValueChanged(object sender, EventArgs e)
        {
            ValidateConfiguration();
        }

        /// <summary>
        /// Accepts 1 to 180 inclusive, so 0.5 fails and 180 passes; on success errortext is empty.
        /// </summary>
        public static bool validatePowerTestTime(float timeIN, out string errortext)
        {
            if (timeIN >= 1 && timeIN <= 180)
            {
                errortext = "";
                return true;
            }
            else
            {
                errortext = "t = 1[s]...180[s]!!!";
                return false;
            }
        }
        /// <summary>
        /// Reads Text rather than Value, so what is typed in the box is judged. Text that is not a
        /// whole number gets its own message.
        /// </summary>
        private bool validPowerTestTime()
        {
            int time;
            if (int.TryParse(textBoxPowerTest_time.Text, out time))
            {
                string errortext;
                if (!validatePowerTestTime(time, out errortext))
                {
                    labelPowerTest_TimeError.Text = errortext;
                    labelPowerTest_TimeError.Visible = true;
                    return false;
                }
                else
                {
                    labelPowerTest_TimeError.Visible = false;
                    return true;
                }
            }
            else
            {
                labelPowerTest_TimeError.Text = "t = ???[s]";
                labelPowerTest_TimeError.Visible = true;
                return false;
            }
            
        }

        private void checkBox_t_continuity_CheckedChanged(object sender, EventArgs e)
        {
            // The time box is disabled while continuity is ticked, because -1 replaces the typed
            // time in GetConfiguration.
            textBoxPowerTest_time.Enabled = !checkBox_t_continuity.Checked;
            ValidateConfiguration();
        }
    }
}
