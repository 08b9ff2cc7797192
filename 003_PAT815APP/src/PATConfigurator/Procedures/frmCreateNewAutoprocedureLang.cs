/*
 * Dialog for picking the language of a new automatic procedure file. The combo lists a default
 * entry with an empty key, followed by each supported language, and the caller reads or presets
 * the choice through selectedLang. Both buttons carry a DialogResult, so either one closes the
 * dialog without further checks.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;

namespace PATConfigurator.Procedures
{
    /// <summary>Wybor jezyka nowego pliku procedur automatycznych (autoProcedure_XX.proc; pusty - plik domyslny).</summary>
    internal class frmCreateNewAutoprocedureLang : KryptonForm
    {
        private KryptonLabel labelLang;
        private KryptonComboBox comboBoxLang;
        private KryptonButton buttonOK;
        private KryptonButton buttonCancel;

        public frmCreateNewAutoprocedureLang()
        {
            labelLang = new KryptonLabel() { Name = "labelLang", Location = new System.Drawing.Point(12, 15) };
            labelLang.Values.Text = "labelLang";
            comboBoxLang = new KryptonComboBox() { Name = "comboBoxLang", Location = new System.Drawing.Point(12, 40), Width = 260, DropDownStyle = ComboBoxStyle.DropDownList };
            buttonOK = new KryptonButton() { Name = "buttonOK", Location = new System.Drawing.Point(12, 80), Size = new System.Drawing.Size(125, 38), DialogResult = DialogResult.OK };
            buttonOK.Values.Text = "buttonOK";
            buttonOK.Values.Image = Properties.Resources.ok_32;
            buttonCancel = new KryptonButton() { Name = "buttonCancel", Location = new System.Drawing.Point(147, 80), Size = new System.Drawing.Size(125, 38), DialogResult = DialogResult.Cancel };
            buttonCancel.Values.Text = "buttonCancel";
            buttonCancel.Values.Image = Properties.Resources.close3_32;
            Controls.AddRange(new Control[] { labelLang, comboBoxLang, buttonOK, buttonCancel });
            Name = "frmCreateNewAutoprocedureLang";
            Text = "frmCreateNewAutoprocedureLang";
            ClientSize = new System.Drawing.Size(284, 130);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;

            // Form texts load before the list is built; the default entry's label is read from the
            // controlAutoProceduresListViewer section.
            pat8xxConfigurator.lang.WczytajAutoDlaKontenera(Controls, true, "frmCreateNewAutoprocedureLang");
            Dictionary<string, string> languages = new Dictionary<string, string>();
            // The empty key stands for the default file; its shown text is localized, while the
            // other entries show the language string itself.
            languages.Add("", pat8xxConfigurator.lang.ReadString("controlAutoProceduresListViewer", "defaultLanguage", "defaultLanguage"));
            // Dictionary.Add throws on a duplicate key, so subportedLang must not repeat an entry
            // or contain an empty string.
            foreach (string language in pat8xxConfigurator.subportedLang)
                languages.Add(language, language);
            // Each bound pair shows its Value and gives its Key as SelectedValue.
            comboBoxLang.DataSource = new BindingSource(languages, null);
            comboBoxLang.DisplayMember = "Value";
            comboBoxLang.ValueMember = "Key";
        }

        /// <summary>Wybrany jezyk ("" - domyslny); null, gdy nic nie wybrano.</summary>
        internal string selectedLang
        {
            // The as-cast yields null instead of throwing when nothing is selected.
            get { return comboBoxLang.SelectedValue as string; }
            set { comboBoxLang.SelectedValue = value; }
        }
    }
}
