/*
 * Edits the ISUB step: a time numeric and an mA limit text box, converted to and from
 * defaultSettinTestParameterIsub. The time must be 3..180 s and the limit 0.01..19.9 mA, and both
 * are revalidated on every edit. The limit goes through float arithmetic and is stored in amps. A
 * disabled step returns null from GetConfiguration.
 */
using System;
using ComponentFactory.Krypton.Toolkit;
using static PAT815.ApplicationData.ApplicationSettingClass;
using static PAT815.ApplicationData.PAT815_TestProcedures;

namespace PATConfigurator.Procedures.configurateTestMetod
{
    /// <summary>Krok ISUB (prad zastepczy uplywu): czas i limit w mA.</summary>
    public class controlISUBConfigurate : controlTestBaseConfigurate
    {
        private KryptonNumericUpDown textBoxISUB_time;
        private KryptonTextBox textBoxISUB_Limit;
        private KryptonLabel labelISUB_TimeError;
        private KryptonLabel labelISUB_LimitError;

        public controlISUBConfigurate()
        {
            _typPomiaru = TypPomiaruEnum.ISUB;
            textBoxISUB_time = NewNumeric("textBoxISUB_time", 3, 180, 5);
            textBoxISUB_Limit = new KryptonTextBox() { Name = "textBoxISUB_Limit" };
            labelISUB_TimeError = NewErrorLabel("labelISUB_TimeError");
            labelISUB_LimitError = NewErrorLabel("labelISUB_LimitError");
            AddRow("labelISUB_time", textBoxISUB_time, labelISUB_TimeError);
            AddRow("labelISUB_Limit", textBoxISUB_Limit, labelISUB_LimitError);
            textBoxISUB_time.ValueChanged += (s, e) => ValidateConfiguration();
            textBoxISUB_Limit.TextChanged += (s, e) => ValidateConfiguration();
        }

        internal override void SetDefault()
        {
            base.SetDefault();
            textBoxISUB_time.Value = 5;
            // The default limit text is in mA. (0.75f).ToString() uses the current culture's
            // decimal separator, the same one float.Parse uses in GetConfiguration.
            textBoxISUB_Limit.Text = (0.75f).ToString();
        }

        internal override TestParameter GetConfiguration()
        {
            if (!checkBoxEnable.Checked)
                return null;
            defaultSettinTestParameterIsub setting = new defaultSettinTestParameterIsub();
            setting.time = (float)textBoxISUB_time.Value;
            // "1.234" parses to about 1.234f, rounds to 1.23 and is stored as roughly 0.00123 A.
            // float.Parse throws on text that is not a number.
            setting.Limit = (float)Math.Round(float.Parse(textBoxISUB_Limit.Text), 2) * 0.001f;
            return new TestParameter() { typ = TypPomiaruEnum.ISUB, setting = setting };
        }

        internal override bool ValidateConfiguration()
        {
            if (!checkBoxEnable.Checked)
                return true;
            string errorText;
            // The time result is kept in a local so that the limit check below still runs and both
            // labels update.
            bool time = ShowValidation(labelISUB_TimeError, validateISUBTime((float)textBoxISUB_time.Value, out errorText), errorText);
            return ValidText(textBoxISUB_Limit.Text, validateISUBLimit, labelISUB_LimitError) && time;
        }

        internal override void FillConfiguration(TestParameter values)
        {
            base.FillConfiguration(values);
            defaultSettinTestParameterIsub setting = (defaultSettinTestParameterIsub)values.setting;
            // Clamps a stored time outside the numeric's bounds to the nearest bound.
            textBoxISUB_time.Value = Math.Max(textBoxISUB_time.Minimum, Math.Min(textBoxISUB_time.Maximum, (decimal)setting.time));
            // Converts back to mA as a double with two decimals, so the default 0.75 returns as
            // "0.75".
            textBoxISUB_Limit.Text = (setting.Limit * 1000d).ToString("0.00");
        }

        public static bool validateISUBTime(float time, out string errorText)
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
