/*
 * Base user control for configuring one procedure step. The constructor docks a strip holding the
 * enable check box at the top. Derived step controls set _typPomiaru and fill StepTable through
 * AddRow and the New* factories. The virtual SetDefault, FillConfiguration, ValidateConfiguration
 * and GetConfiguration form the step's load, check and save cycle. Static validators are built on
 * ValidRange, and ValidText with ShowValidation turns their result into a visible error label.
 * Toggling the check box enables or disables every other child and raises onEnableTestChange with
 * the step type.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using PAT815.ApplicationData;

namespace PATConfigurator.Procedures
{
    /// <summary>
    /// Podstawa kontrolek konfiguracji jednego kroku procedury: pasek z polem "wlacz test" (checkBoxEnable) nad ustawieniami kroku;
    /// wlaczenie/wylaczenie kroku udostepnia ustawienia i zglasza onEnableTestChange.
    /// </summary>
    public class controlTestBaseConfigurate : UserControl
    {
        /// <summary>
        /// Underlying values come from position (VisualInspection = 0, RPE = 1, … U0 = 20), so
        /// inserting or reordering members renumbers every member after the change.
        /// </summary>
        public enum TypPomiaruEnum
        {
            VisualInspection, RPE, RISO, ISUB, IPE, IDELTA, IT, S, IEC, HV, RCD, RCDIEC, ICLAMP,
            RisoWelderLNW, RisoWelderPES, upWeld, urWeld, UPelvSelv, IL, IP, U0
        }

        /// <summary>
        /// Subscribers receive the step type and the new checked state; the event fires after the
        /// children have already been enabled or disabled.
        /// </summary>
        public delegate void onEnableTestChangeDelegat(TypPomiaruEnum testType, bool enableTestMetod);

        public event onEnableTestChangeDelegat onEnableTestChange;

        /// <summary>
        /// Set by each derived constructor; if one does not, it keeps the enum default
        /// VisualInspection (0) and the event reports that type.
        /// </summary>
        protected TypPomiaruEnum _typPomiaru;
        protected KryptonCheckBox checkBoxEnable;
        private Panel panelEnable;

        /// <summary>
        /// The handler is attached here so that every later change of Checked, including those from
        /// SetDefault and FillConfiguration, runs checkBoxEnable_CheckedChanged;
        /// ResumeLayout(false) ends the suspension without forcing an immediate layout pass.
        /// </summary>
        public controlTestBaseConfigurate()
        {
            panelEnable = new Panel();
            checkBoxEnable = new KryptonCheckBox();
            panelEnable.SuspendLayout();
            SuspendLayout();
            checkBoxEnable.Location = new System.Drawing.Point(3, 5);
            checkBoxEnable.Name = "checkBoxEnable";
            checkBoxEnable.LabelStyle = LabelStyle.BoldControl;
            checkBoxEnable.Values.Text = "checkBoxEnable";
            checkBoxEnable.CheckedChanged += new EventHandler(checkBoxEnable_CheckedChanged);
            panelEnable.Controls.Add(checkBoxEnable);
            panelEnable.Dock = DockStyle.Top;
            // The fixed 29-pixel strip docked at the top stays above StepTable, which fills the
            // remaining area.
            panelEnable.Height = 29;
            panelEnable.Name = "panelEnable";
            Controls.Add(panelEnable);
            panelEnable.ResumeLayout(false);
            ResumeLayout(false);
        }

        public TypPomiaruEnum TypPomiaru
        {
            get { return _typPomiaru; }
        }

        protected bool designTime
        {
            get { return LicenseManager.UsageMode == LicenseUsageMode.Designtime; }
        }

        /// <summary>
        /// Kontrolki krokow sa wspolne z programem miernika PAT815; w konfiguratorze serii PAT8xx
        /// (zestaw pat8xxConfigurator) obowiazuja zakresy i metody PAT8x.
        /// </summary>
        internal bool isForPAT8x()
        {
            // GetType() is the runtime derived type, so the result depends on which assembly
            // defines the concrete step control, not this base class.
            return GetType().Assembly == typeof(pat8xxConfigurator).Assembly;
        }

        /// <summary>Teksty kontrolek kroku z sekcji o nazwie kontrolki.</summary>
        internal void LoadLang()
        {
            // Without a loaded language object, texts stay as set in code, which for AddRow labels
            // and NewCheckBox is the control name.
            if (pat8xxConfigurator.lang != null)
                pat8xxConfigurator.lang.WczytajAutoDlaKontenera(Controls, false, Name);
        }

        internal virtual void SetDefault()
        {
            // Clearing the box also disables the step's settings through the CheckedChanged
            // handler when it was checked before.
            checkBoxEnable.Checked = false;
        }

        internal virtual PAT815_TestProcedures.TestParameter GetConfiguration()
        {
            // The base returns null, meaning no parameters; frmGlobalVisualInspection treats null
            // as no result.
            return null;
        }

        internal virtual bool ValidateConfiguration()
        {
            return true;
        }

        internal virtual void FillConfiguration(PAT815_TestProcedures.TestParameter values)
        {
            // A null values object means the step is absent from the procedure, so the box is
            // cleared; any non-null object checks it.
            checkBoxEnable.Checked = values != null;
        }

        #region Budowa kontrolek krokow

        private TableLayoutPanel tableStep;

        /// <summary>Tabela ustawien kroku pod paskiem checkBoxEnable (etykieta, wartosc, dodatek/blad).</summary>
        protected TableLayoutPanel StepTable
        {
            get
            {
                // Created lazily on first access, so a step that adds no rows gets no table; its
                // Enabled state copies the check box at that moment.
                if (tableStep == null)
                {
                    tableStep = new TableLayoutPanel();
                    tableStep.Name = "tableStep";
                    tableStep.ColumnCount = 3;
                    tableStep.Dock = DockStyle.Fill;
                    tableStep.Enabled = checkBoxEnable.Checked;
                    tableStep.BackColor = KryptonManager.CurrentGlobalPalette.GetBackColor1(PaletteBackStyle.PanelAlternate, PaletteState.Normal);
                    Controls.Add(tableStep);
                    // Index 0 puts the table at the front of the z-order, which WinForms docks
                    // last, so the Fill table takes only the space left under the top strip.
                    Controls.SetChildIndex(tableStep, 0);
                }
                return tableStep;
            }
        }

        /// <summary>Dodaje wiersz: etykieta (nazwa = klucz tekstu), kontrolka wartosci i opcjonalnie kontrolka obok.</summary>
        protected void AddRow(string labelName, Control value, Control extra = null)
        {
            KryptonLabel label = new KryptonLabel();
            label.Name = labelName;
            label.Values.Text = labelName;
            label.Anchor = AnchorStyles.Right;
            // Post-increment returns the old count as the row index: the first call uses row 0 and
            // leaves RowCount at 1.
            int row = StepTable.RowCount++;
            StepTable.Controls.Add(label, 0, row);
            StepTable.Controls.Add(value, 1, row);
            if (extra != null)
                StepTable.Controls.Add(extra, 2, row);
        }

        protected static KryptonLabel NewErrorLabel(string name)
        {
            KryptonLabel label = new KryptonLabel();
            label.Name = name;
            label.LabelStyle = LabelStyle.ToolTip;
            label.StateCommon.ShortText.Color1 = Color.Red;
            label.Values.Image = Properties.Resources.info_16_3;
            // Starts hidden; ShowValidation sets its text and shows it only for invalid input.
            label.Visible = false;
            return label;
        }

        protected static KryptonNumericUpDown NewNumeric(string name, decimal minimum, decimal maximum, decimal value)
        {
            KryptonNumericUpDown numeric = new KryptonNumericUpDown();
            numeric.Name = name;
            numeric.Minimum = minimum;
            numeric.Maximum = maximum;
            // Value is set after both bounds so it is checked against the new range; it must lie
            // within minimum..maximum.
            numeric.Value = value;
            return numeric;
        }

        protected static KryptonComboBox NewCombo(string name, Dictionary<int, string> items)
        {
            KryptonComboBox combo = new KryptonComboBox();
            combo.Name = name;
            combo.DropDownStyle = ComboBoxStyle.DropDownList;
            // Items bind as key/value pairs in the dictionary's enumeration order; the text shown
            // is the value and SelectedValue yields the int key.
            combo.DataSource = new BindingSource(items, null);
            combo.DisplayMember = "Value";
            combo.ValueMember = "Key";
            return combo;
        }

        protected static KryptonCheckBox NewCheckBox(string name)
        {
            KryptonCheckBox checkBox = new KryptonCheckBox();
            checkBox.Name = name;
            checkBox.Values.Text = name;
            return checkBox;
        }

        /// <summary>Pokazuje albo chowa blad walidacji; zwraca valid.</summary>
        protected static bool ShowValidation(KryptonLabel errorLabel, bool valid, string errorText)
        {
            // Text is set even when valid, so a valid call with a null errorText clears the
            // previous message.
            errorLabel.Text = errorText;
            errorLabel.Visible = !valid;
            // Returning valid lets callers combine several field checks into one result.
            return valid;
        }

        /// <summary>Sprawdza wartosc z pola tekstowego walidatorem kroku.</summary>
        protected delegate bool Validator(float value, out string errorText);

        protected static bool ValidText(string text, Validator validator, KryptonLabel errorLabel)
        {
            float value;
            // Parsing uses the current culture, so the accepted decimal separator follows system
            // settings; unparsable text shows a fixed message and returns false without calling
            // the validator.
            if (!float.TryParse(text, out value))
                return ShowValidation(errorLabel, false, "Is not value!");
            string errorText;
            return ShowValidation(errorLabel, validator(value, out errorText), errorText);
        }

        protected static bool ValidRange(float value, float min, float max, string errorText, out string error)
        {
            // Both bounds are inclusive: with 3 and 180, values 3 and 180 pass and 180.5 fails; a
            // null error signals success.
            error = (value < min || value > max) ? errorText : null;
            return error == null;
        }

        #endregion

        private void checkBoxEnable_CheckedChanged(object sender, EventArgs e)
        {
            // Only direct children are touched: the strip panel is skipped so the check box itself
            // stays usable, and everything else, including StepTable once created, follows the
            // box.
            foreach (Control control in Controls)
            {
                if (control != panelEnable)
                    control.Enabled = checkBoxEnable.Checked;
            }
            onEnableTestChange?.Invoke(_typPomiaru, checkBoxEnable.Checked);
        }
    }
}
