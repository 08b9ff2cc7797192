/*
 * Edits the IP step: time, mA limit, a Socket/Adapter method combo and a polarity-change box,
 * mapped to and from defaultSettinTestParameterIP. Only time and limit are validated, through this
 * class's IPE-named validators (4..180 s and 0.01..1.99 mA). Method and polarity accept any value.
 * Edits to time and limit re-run validation. A disabled step returns null from GetConfiguration
 * and true from ValidateConfiguration.
 */
using System;
using System.Collections.Generic;
using ComponentFactory.Krypton.Toolkit;
using static PAT815.ApplicationData.ApplicationSettingClass;
using static PAT815.ApplicationData.PAT815_TestProcedures;

namespace PATConfigurator.Procedures.configurateTestMetod
{
    /// <summary>Krok IP (prad dotykowy): czas, limit w mA, metoda, zmiana polaryzacji.</summary>
    public class controlIPControls : controlTestBaseConfigurate
    {
        private KryptonNumericUpDown textBoxIP_time;
        private KryptonTextBox textBoxIP_Limit;
        private KryptonComboBox comboBoxIP_Metod;
        private KryptonCheckBox checkBoxIP_Polarity;
        private KryptonLabel labelIP_TimeError;
        private KryptonLabel labelIP_LimitError;

        public controlIPControls()
        {
            _typPomiaru = TypPomiaruEnum.IP;
            textBoxIP_time = NewNumeric("textBoxIP_time", 4, 180, 10);
            textBoxIP_Limit = new KryptonTextBox() { Name = "textBoxIP_Limit" };
            // The method keys 0 and 1 are the values stored in metohod and selected again in
            // FillConfiguration.
            comboBoxIP_Metod = NewCombo("comboBoxIP_Metod", new Dictionary<int, string>() { { 0, "Socket" }, { 1, "Adapter" } });
            checkBoxIP_Polarity = NewCheckBox("checkBoxIP_Polarity");
            labelIP_TimeError = NewErrorLabel("labelIP_TimeError");
            labelIP_LimitError = NewErrorLabel("labelIP_LimitError");
            AddRow("labelIP_time", textBoxIP_time, labelIP_TimeError);
            AddRow("labelIP_Limit", textBoxIP_Limit, labelIP_LimitError);
            // The polarity box shares the method row, and neither control is wired to validation.
            AddRow("labelIP_Metod", comboBoxIP_Metod, checkBoxIP_Polarity);
            textBoxIP_time.ValueChanged += (s, e) => ValidateConfiguration();
            textBoxIP_Limit.TextChanged += (s, e) => ValidateConfiguration();
        }

        internal override void SetDefault()
        {
            base.SetDefault();
            textBoxIP_time.Value = 10;
            textBoxIP_Limit.Text = (0.25f).ToString();
            comboBoxIP_Metod.SelectedIndex = 0;
            checkBoxIP_Polarity.Checked = true;
        }

        internal override TestParameter GetConfiguration()
        {
            if (!checkBoxEnable.Checked)
                return null;
            defaultSettinTestParameterIP setting = new defaultSettinTestParameterIP();
            // The numeric's decimal value is cast to int, which drops any fraction.
            setting.time = (int)textBoxIP_time.Value;
            // Uses decimal arithmetic. "0.255" rounds to 0.26 (midpoint to even) and is stored as
            // 0.00026 A. decimal.Parse throws on text that is not a number.
            setting.Limit = Math.Round(decimal.Parse(textBoxIP_Limit.Text), 2) * 0.001M;
            setting.metohod = (int)comboBoxIP_Metod.SelectedValue;
            setting.changePolarity = checkBoxIP_Polarity.Checked;
            return new TestParameter() { typ = TypPomiaruEnum.IP, setting = setting };
        }

        internal override bool ValidateConfiguration()
        {
            if (!checkBoxEnable.Checked)
                return true;
            string errorText;
            // The time result is kept in a local so that the limit check below still runs and both
            // labels update.
            bool time = ShowValidation(labelIP_TimeError, validateIPETime((float)textBoxIP_time.Value, out errorText), errorText);
            return ValidText(textBoxIP_Limit.Text, ValidateIPELimit, labelIP_LimitError) && time;
        }

        internal override void FillConfiguration(TestParameter values)
        {
            base.FillConfiguration(values);
            defaultSettinTestParameterIP setting = (defaultSettinTestParameterIP)values.setting;
            // The int setting.time is clamped against the numeric's bounds, so an out-of-range
            // stored time lands on the nearest bound.
            textBoxIP_time.Value = Math.Max(textBoxIP_time.Minimum, Math.Min(textBoxIP_time.Maximum, setting.time));
            // Converts amps back to mA with two decimals, so 0.00025 shows as "0.25".
            textBoxIP_Limit.Text = (setting.Limit * 1000M).ToString("0.00");
            comboBoxIP_Metod.SelectedValue = setting.metohod;
            checkBoxIP_Polarity.Checked = setting.changePolarity;
        }

        public static bool validateIPETime(float time, out string errorText)
        {
            return ValidRange(time, 4, 180, "t = 4[s]...180[s]!!!", out errorText);
        }

        /// <param name="limit">mA</param>
        public static bool ValidateIPELimit(float limit, out string errorText)
        {
            return ValidRange(limit, 0.01f, 1.99f, "Limit = 0.01[mA]...1.99[mA] !!!", out errorText);
        }
    }
}
