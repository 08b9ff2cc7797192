/*
 * Builds the editor rows for the HV step and converts between its controls and a TestParameter
 * holding defaultSettinTestParameterHV. The constructor creates the voltage combo, the time
 * numeric and the limit text box through base-class helpers, and wires edits to
 * ValidateConfiguration. SetDefault and FillConfiguration load values into the controls, and
 * GetConfiguration reads them back. The limit is edited in mA but stored in amps, and a disabled
 * step validates as true and yields no parameter.
 */
using System;
using System.Collections.Generic;
using ComponentFactory.Krypton.Toolkit;
using static PAT815.ApplicationData.ApplicationSettingClass;
using static PAT815.ApplicationData.PAT815_TestProcedures;

namespace PATConfigurator.Procedures.configurateTestMetod
{
    /// <summary>Krok HV (proba napieciowa): napiecie, czas i limit pradu w mA.</summary>
    public class controlHVConfigurate : controlTestBaseConfigurate
    {
        private KryptonComboBox comboBoxHV_U;
        private KryptonNumericUpDown textBoxHV_time;
        private KryptonTextBox textBoxHV_Limit;
        private KryptonLabel labelHV_TimeError;
        private KryptonLabel labelHV_LimitError;

        public controlHVConfigurate()
        {
            _typPomiaru = TypPomiaruEnum.HV;
            // GetConfiguration casts SelectedValue into U, and FillConfiguration selects by it, so
            // the step stores the int keys 1 and 2, not the texts.
            comboBoxHV_U = NewCombo("comboBoxHV_U", new Dictionary<int, string>() { { 1, "1500 V" }, { 2, "3000 V" } });
            textBoxHV_time = NewNumeric("textBoxHV_time", 1, 60, 5);
            textBoxHV_Limit = new KryptonTextBox() { Name = "textBoxHV_Limit" };
            labelHV_TimeError = NewErrorLabel("labelHV_TimeError");
            labelHV_LimitError = NewErrorLabel("labelHV_LimitError");
            AddRow("labelHV_U", comboBoxHV_U);
            AddRow("labelHV_time", textBoxHV_time, labelHV_TimeError);
            AddRow("labelHV_Limit", textBoxHV_Limit, labelHV_LimitError);
            textBoxHV_time.ValueChanged += (s, e) => ValidateConfiguration();
            textBoxHV_Limit.TextChanged += (s, e) => ValidateConfiguration();
        }

        internal override void SetDefault()
        {
            base.SetDefault();
            comboBoxHV_U.SelectedIndex = 0;
            textBoxHV_time.Value = 5;
            textBoxHV_Limit.Text = (5f).ToString();
        }

        internal override TestParameter GetConfiguration()
        {
            // A step whose enable box is cleared yields null instead of a parameter.
            if (!checkBoxEnable.Checked)
                return null;
            defaultSettinTestParameterHV setting = new defaultSettinTestParameterHV();
            setting.U = (int)comboBoxHV_U.SelectedValue;
            setting.time = (float)textBoxHV_time.Value;
            // The mA text is rounded to two decimals and scaled to amps. "2.345" rounds to 2.34
            // (midpoint to even) and is stored as 0.00234. decimal.Parse throws on text that is
            // not a number.
            setting.limitI = Math.Round(decimal.Parse(textBoxHV_Limit.Text), 2) * 0.001M;
            return new TestParameter() { typ = TypPomiaruEnum.HV, setting = setting };
        }

        internal override bool ValidateConfiguration()
        {
            if (!checkBoxEnable.Checked)
                return true;
            string errorText;
            // The time check is kept in a local so that the limit check below still runs and both
            // error labels update; if it sat after the && it would be skipped whenever the limit
            // failed.
            bool time = ShowValidation(labelHV_TimeError, validateHVTime((float)textBoxHV_time.Value, out errorText), errorText);
            return ValidText(textBoxHV_Limit.Text, validateHVLimit, labelHV_LimitError) && time;
        }

        internal override void FillConfiguration(TestParameter values)
        {
            base.FillConfiguration(values);
            defaultSettinTestParameterHV setting = (defaultSettinTestParameterHV)values.setting;
            comboBoxHV_U.SelectedValue = setting.U;
            // Clamps a stored time into the numeric's Minimum..Maximum. With bounds 1 and 60, a
            // stored 90 becomes 60.
            textBoxHV_time.Value = Math.Max(textBoxHV_time.Minimum, Math.Min(textBoxHV_time.Maximum, (decimal)setting.time));
            // Converts amps back to mA with two decimals, so 0.005 shows as "5.00".
            textBoxHV_Limit.Text = (setting.limitI * 1000M).ToString("0.00");
        }

        public static bool validateHVTime(float time, out string errorText)
        {
            return ValidRange(time, 1, 60, "t = 1[s]...60[s]!!!", out errorText);
        }

        /// <param name="limit">mA</param>
        public static bool validateHVLimit(float limit, out string errorText)
        {
            return ValidRange(limit, 0.1f, 10f, "Limit = 0.1[mA]...10[mA] !!!", out errorText);
        }
    }
}
