/*
 * Edits the IPE step: time, mA limit, a Socket/Probe/Clamp method combo and a polarity box, mapped
 * to and from defaultSettinTestParameterIPE. The clamp choice is stored twice in the setting, as
 * testMetod 2 and as the clamp flag, and FillConfiguration gives the flag priority. Time (4..180
 * s) and limit (0.01..19.9 mA) are validated on each edit. A disabled step validates as true and
 * yields no parameter.
 */
using System;
using System.Collections.Generic;
using ComponentFactory.Krypton.Toolkit;
using static PAT815.ApplicationData.ApplicationSettingClass;
using static PAT815.ApplicationData.PAT815_TestProcedures;

namespace PATConfigurator.Procedures.configurateTestMetod
{
    /// <summary>Krok IPE (prad w przewodzie ochronnym): czas, limit w mA, metoda (gniazdo, sonda, cegi), zmiana polaryzacji.</summary>
    public class controlIPEControls : controlTestBaseConfigurate
    {
        private KryptonNumericUpDown textBoxIPE_time;
        private KryptonTextBox textBoxIPE_Limit;
        private KryptonComboBox comboBoxIPE_Metod;
        private KryptonCheckBox checkBoxIPE_Polarity;
        private KryptonLabel labelIPE_TimeError;
        private KryptonLabel labelIPE_LimitError;

        public controlIPEControls()
        {
            _typPomiaru = TypPomiaruEnum.IPE;
            textBoxIPE_time = NewNumeric("textBoxIPE_time", 4, 180, 10);
            textBoxIPE_Limit = new KryptonTextBox() { Name = "textBoxIPE_Limit" };
            // The keys are not in display order: Probe is 3 and Clamp is 2. testMetod stores these
            // keys, not the list positions.
            comboBoxIPE_Metod = NewCombo("comboBoxIPE_Metod", new Dictionary<int, string>() { { 1, "Socket" }, { 3, "Probe" }, { 2, "Clamp" } });
            checkBoxIPE_Polarity = NewCheckBox("checkBoxIPE_Polarity");
            labelIPE_TimeError = NewErrorLabel("labelIPE_TimeError");
            labelIPE_LimitError = NewErrorLabel("labelIPE_LimitError");
            AddRow("labelIPE_time", textBoxIPE_time, labelIPE_TimeError);
            AddRow("labelIPE_Limit", textBoxIPE_Limit, labelIPE_LimitError);
            AddRow("labelIPE_Metod", comboBoxIPE_Metod, checkBoxIPE_Polarity);
            textBoxIPE_time.ValueChanged += (s, e) => ValidateConfiguration();
            textBoxIPE_Limit.TextChanged += (s, e) => ValidateConfiguration();
        }

        internal override void SetDefault()
        {
            base.SetDefault();
            textBoxIPE_time.Value = 10;
            textBoxIPE_Limit.Text = (3.5f).ToString();
            comboBoxIPE_Metod.SelectedIndex = 0;
            checkBoxIPE_Polarity.Checked = true;
        }

        internal override TestParameter GetConfiguration()
        {
            if (!checkBoxEnable.Checked)
                return null;
            defaultSettinTestParameterIPE setting = new defaultSettinTestParameterIPE();
            setting.time = (int)textBoxIPE_time.Value;
            // "3.5" becomes 3.50 mA and is stored as 0.0035 A. decimal.Parse throws on text that
            // is not a number.
            setting.Limit = Math.Round(decimal.Parse(textBoxIPE_Limit.Text), 2) * 0.001M;
            setting.testMetod = (int)comboBoxIPE_Metod.SelectedValue;
            // The clamp flag follows the method choice, so it is true exactly when Clamp (key 2)
            // is selected.
            setting.clamp = setting.testMetod == 2;
            setting.changePolarity = checkBoxIPE_Polarity.Checked;
            return new TestParameter() { typ = TypPomiaruEnum.IPE, setting = setting };
        }

        internal override bool ValidateConfiguration()
        {
            if (!checkBoxEnable.Checked)
                return true;
            string errorText;
            // The time result is kept in a local so that the limit check below still runs and both
            // labels update.
            bool time = ShowValidation(labelIPE_TimeError, validateIPETime((float)textBoxIPE_time.Value, out errorText), errorText);
            return ValidText(textBoxIPE_Limit.Text, validateIPELimit, labelIPE_LimitError) && time;
        }

        internal override void FillConfiguration(TestParameter values)
        {
            base.FillConfiguration(values);
            defaultSettinTestParameterIPE setting = (defaultSettinTestParameterIPE)values.setting;
            // Clamps the int stored time into the numeric's bounds.
            textBoxIPE_time.Value = Math.Max(textBoxIPE_time.Minimum, Math.Min(textBoxIPE_time.Maximum, setting.time));
            // Converts amps back to mA with two decimals, so 0.0035 shows as "3.50".
            textBoxIPE_Limit.Text = (setting.Limit * 1000M).ToString("0.00");
            // A setting with clamp set selects Clamp whatever testMetod holds. Otherwise testMetod
            // picks the entry by key; for example, 3 selects Probe.
            comboBoxIPE_Metod.SelectedValue = setting.clamp ? 2 : setting.testMetod;
            checkBoxIPE_Polarity.Checked = setting.changePolarity;
        }

        public static bool validateIPETime(float time, out string errorText)
        {
            return ValidRange(time, 4, 180, "t = 4[s]...180[s]!!!", out errorText);
        }

        /// <param name="limit">mA</param>
        public static bool validateIPELimit(float limit, out string errorText)
        {
            return ValidRange(limit, 0.01f, 19.9f, "Limit = 0.01[mA]...19.9[mA] !!!", out errorText);
        }
    }
}
