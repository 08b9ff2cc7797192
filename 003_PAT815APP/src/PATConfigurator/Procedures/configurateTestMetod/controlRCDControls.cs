/*
 * Edits the RCD step: rated-current, type and phase combos plus five checkboxes that choose which
 * quantities to measure, mapped to and from defaultSettinTestParameterRCD. All three combos store
 * their int keys, not their texts. Validation only requires at least one checkbox to be checked,
 * reports through a single label beside the rated-current combo, and re-runs whenever a checkbox
 * changes. A disabled step returns null from GetConfiguration and passes validation.
 */
using System.Collections.Generic;
using ComponentFactory.Krypton.Toolkit;
using static PAT815.ApplicationData.ApplicationSettingClass;
using static PAT815.ApplicationData.PAT815_TestProcedures;

namespace PATConfigurator.Procedures.configurateTestMetod
{
    /// <summary>Krok RCD (wylacznik roznicowopradowy w urzadzeniu): IΔn, typ, faza i mierzone wielkosci (Ia, t przy 0.5/1/2/5 IΔn).</summary>
    public class controlRCDControls : controlTestBaseConfigurate
    {
        private KryptonComboBox comboBoxRCD_Idn;
        private KryptonComboBox comboBoxRCD_Typ;
        private KryptonComboBox comboBoxRCD_Phase;
        private KryptonCheckBox checkBoxRCD_Ia;
        private KryptonCheckBox checkBoxRCD_tax05;
        private KryptonCheckBox checkBoxRCD_tax1;
        private KryptonCheckBox checkBoxRCD_tax2;
        private KryptonCheckBox checkBoxRCD_tax5;
        private KryptonLabel labelRCD_Error;

        public controlRCDControls()
        {
            _typPomiaru = TypPomiaruEnum.RCD;
            // Keys 0..2 stand for 10, 15 and 30 mA. setting.Idn holds the key, so 2 means 30 mA.
            comboBoxRCD_Idn = NewCombo("comboBoxRCD_Idn", new Dictionary<int, string>() { { 0, "10 mA" }, { 1, "15 mA" }, { 2, "30 mA" } });
            comboBoxRCD_Typ = NewCombo("comboBoxRCD_Typ", new Dictionary<int, string>() { { 0, "Normal" }, { 1, "Short" } });
            // Phase keys: 1 is 0°, 0 is 180°, and -1 requests both. The key is what goes into
            // setting.phase.
            comboBoxRCD_Phase = NewCombo("comboBoxRCD_Phase", new Dictionary<int, string>() { { 1, "0°" }, { 0, "180°" }, { -1, "0° + 180°" } });
            checkBoxRCD_Ia = NewCheckBox("checkBoxRCD_Ia");
            checkBoxRCD_tax05 = NewCheckBox("checkBoxRCD_tax05");
            checkBoxRCD_tax1 = NewCheckBox("checkBoxRCD_tax1");
            checkBoxRCD_tax2 = NewCheckBox("checkBoxRCD_tax2");
            checkBoxRCD_tax5 = NewCheckBox("checkBoxRCD_tax5");
            labelRCD_Error = NewErrorLabel("labelRCD_Error");
            // The single error label sits in the rated-current row, although it reports on the
            // measurement checkboxes.
            AddRow("labelRCD_Idn", comboBoxRCD_Idn, labelRCD_Error);
            AddRow("labelRCD_Typ", comboBoxRCD_Typ);
            AddRow("labelRCD_Phase", comboBoxRCD_Phase);
            AddRow("labelRCD_Measure", checkBoxRCD_Ia, checkBoxRCD_tax05);
            AddRow("labelRCD_Time", checkBoxRCD_tax1, checkBoxRCD_tax2);
            AddRow("labelRCD_Time5", checkBoxRCD_tax5);
            // Only the checkboxes trigger validation, because the rule looks only at them.
            foreach (KryptonCheckBox checkBox in new KryptonCheckBox[] { checkBoxRCD_Ia, checkBoxRCD_tax05, checkBoxRCD_tax1, checkBoxRCD_tax2, checkBoxRCD_tax5 })
                checkBox.CheckedChanged += (s, e) => ValidateConfiguration();
        }

        internal override void SetDefault()
        {
            base.SetDefault();
            // Selects by key, not by index, so 2 picks "30 mA".
            comboBoxRCD_Idn.SelectedValue = 2;
            comboBoxRCD_Typ.SelectedIndex = 0;
            comboBoxRCD_Phase.SelectedIndex = 0;
            // All five quantities start checked, so a fresh step passes validation.
            checkBoxRCD_Ia.Checked = checkBoxRCD_tax05.Checked = checkBoxRCD_tax1.Checked = checkBoxRCD_tax2.Checked = checkBoxRCD_tax5.Checked = true;
        }

        internal override TestParameter GetConfiguration()
        {
            if (!checkBoxEnable.Checked)
                return null;
            defaultSettinTestParameterRCD setting = new defaultSettinTestParameterRCD();
            setting.Idn = (int)comboBoxRCD_Idn.SelectedValue;
            setting.fuseTyp = (int)comboBoxRCD_Typ.SelectedValue;
            // The value -1 here means both phases, and setting.phase carries it unchanged.
            setting.phase = (int)comboBoxRCD_Phase.SelectedValue;
            setting.Ia = checkBoxRCD_Ia.Checked;
            setting.tax05 = checkBoxRCD_tax05.Checked;
            setting.tax1 = checkBoxRCD_tax1.Checked;
            setting.tax2 = checkBoxRCD_tax2.Checked;
            setting.tax5 = checkBoxRCD_tax5.Checked;
            return new TestParameter() { typ = TypPomiaruEnum.RCD, setting = setting };
        }

        /// <summary>Krok musi mierzyc co najmniej jedna wielkosc.</summary>
        internal override bool ValidateConfiguration()
        {
            if (!checkBoxEnable.Checked)
                return true;
            bool any = checkBoxRCD_Ia.Checked || checkBoxRCD_tax05.Checked || checkBoxRCD_tax1.Checked || checkBoxRCD_tax2.Checked || checkBoxRCD_tax5.Checked;
            return ShowValidation(labelRCD_Error, any, "Ia / t ???");
        }

        internal override void FillConfiguration(TestParameter values)
        {
            base.FillConfiguration(values);
            defaultSettinTestParameterRCD setting = (defaultSettinTestParameterRCD)values.setting;
            // Each combo is selected by its stored key, the reverse of GetConfiguration.
            comboBoxRCD_Idn.SelectedValue = setting.Idn;
            comboBoxRCD_Typ.SelectedValue = setting.fuseTyp;
            comboBoxRCD_Phase.SelectedValue = setting.phase;
            // Restoring a setting whose five flags are all false leaves the step failing
            // validation until a box is checked.
            checkBoxRCD_Ia.Checked = setting.Ia;
            checkBoxRCD_tax05.Checked = setting.tax05;
            checkBoxRCD_tax1.Checked = setting.tax1;
            checkBoxRCD_tax2.Checked = setting.tax2;
            checkBoxRCD_tax5.Checked = setting.tax5;
        }
    }
}
