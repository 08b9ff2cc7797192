/*
 * Edits the IL step: a time numeric and an mA limit text box, converted to a
 * defaultSettinTestParameterIL and back. Each edit re-runs ValidateConfiguration. It uses this
 * class's ISUB-named validators to check a time of 3..180 s and a limit of 0.01..19.9 mA. A
 * disabled step returns null from GetConfiguration.
 */
using System;
using ComponentFactory.Krypton.Toolkit;
using static PAT815.ApplicationData.ApplicationSettingClass;
using static PAT815.ApplicationData.PAT815_TestProcedures;

namespace PATConfigurator.Procedures.configurateTestMetod
{
    /// <summary>Krok IL (prad uplywu): czas i limit w mA.</summary>
    public class controlILConfigurate : controlTestBaseConfigurate
    {
        private KryptonNumericUpDown textBoxIL_time;
        private KryptonTextBox textBoxIL_Limit;
        private KryptonLabel labelIL_TimeError;
        private KryptonLabel labelIL_LimitError;

        public controlILConfigurate()
        {
            _typPomiaru = TypPomiaruEnum.IL;
            textBoxIL_time = NewNumeric("textBoxIL_time", 3, 180, 5);
            textBoxIL_Limit = new KryptonTextBox() { Name = "textBoxIL_Limit" };
            labelIL_TimeError = NewErrorLabel("labelIL_TimeError");
            labelIL_LimitError = NewErrorLabel("labelIL_LimitError");
            AddRow("labelIL_time", textBoxIL_time, labelIL_TimeError);
            AddRow("labelIL_Limit", textBoxIL_Limit, labelIL_LimitError);
            textBoxIL_time.ValueChanged += (s, e) => ValidateConfiguration();
            textBoxIL_Limit.TextChanged += (s, e) => ValidateConfiguration();
        }

        internal override void SetDefault()
        {
            base.SetDefault();
            textBoxIL_time.Value = 5;
            textBoxIL_Limit.Text = (0.75f).ToString();
        }

        internal override TestParameter GetConfiguration()
        {
            if (!checkBoxEnable.Checked)
                return null;
            defaultSettinTestParameterIL setting = new defaultSettinTestParameterIL();
            setting.time = (float)textBoxIL_time.Value;
            // Uses float arithmetic. "0.75" parses to 0.75f, Math.Round rounds it as a double to
            // 0.75, and the result is cast to float and scaled to 0.00075 A. float.Parse throws on
            // text that is not a number.
            setting.Limit = (float)Math.Round(float.Parse(textBoxIL_Limit.Text), 2) * 0.001f;
            return new TestParameter() { typ = TypPomiaruEnum.IL, setting = setting };
        }

        internal override bool ValidateConfiguration()
        {
            if (!checkBoxEnable.Checked)
                return true;
            string errorText;
            // The time result is kept in a local so that the limit check below still runs and both
            // labels update.
            bool time = ShowValidation(labelIL_TimeError, ValidateISUBTime((float)textBoxIL_time.Value, out errorText), errorText);
            return ValidText(textBoxIL_Limit.Text, validateISUBLimit, labelIL_LimitError) && time;
        }

        internal override void FillConfiguration(TestParameter values)
        {
            base.FillConfiguration(values);
            defaultSettinTestParameterIL setting = (defaultSettinTestParameterIL)values.setting;
            // Clamps a stored time outside the numeric's bounds to the nearest bound.
            textBoxIL_time.Value = Math.Max(textBoxIL_time.Minimum, Math.Min(textBoxIL_time.Maximum, (decimal)setting.time));
            // Scales back to mA as a double and formats with two decimals, so the float 0.00075
            // shows as "0.75" despite float rounding error.
            textBoxIL_Limit.Text = (setting.Limit * 1000d).ToString("0.00");
        }

        public static bool ValidateISUBTime(float time, out string errorText)
        {
            return ValidRange(time, 3, 180, "t = 3[s]...180[s]!!!", out errorText);
        }

        /// <param name="limit">mA</param>
        public static bool validateISUBLimit(float limit, out string errorText)
        {
            return ValidRange(limit, 0.01f, 19.9f, "Limit = 0.01[mA]...19.9[mA] !!!", out errorText);
        }
    }
}
