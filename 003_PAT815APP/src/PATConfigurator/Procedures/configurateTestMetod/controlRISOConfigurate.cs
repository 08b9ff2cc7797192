/*
 * Provides a settings panel for one insulation test (typed RISO). The panel holds a voltage
 * choice, a duration or a continuous flag, a limit entered in MΩ, and one of three connection
 * modes. SetDefault fills the voltage list and default values, and FillConfiguration loads a
 * stored setting into the controls. GetConfiguration reads the controls back into a TestParameter,
 * or returns null while the enable box is unchecked. Control events rerun ValidateConfiguration,
 * which shows or hides red error labels beside the time and limit fields.
 */
using PAT815.ApplicationData;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using Math = System.Math;
using static PAT815.ApplicationData.PAT815_TestProcedures;
using PATConfigurator.Properties;
using static PAT815.ApplicationData.ApplicationSettingClass;

namespace PATConfigurator.Procedures.configurateTestMetod
{
    public class controlRISOConfigurate : controlTestBaseConfigurate
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TableLayoutPanel tableLayoutRISO;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel labelRISO_Uiso;
        private ComponentFactory.Krypton.Toolkit.KryptonComboBox textBoxRISO_UISO;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel labelRISO_time;
        private ComponentFactory.Krypton.Toolkit.KryptonNumericUpDown textBoxRISO_time;
        private ComponentFactory.Krypton.Toolkit.KryptonCheckBox labelRISO_time_continuity;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel labelRISO_Limit;
        private ComponentFactory.Krypton.Toolkit.KryptonTextBox textBoxRISO_Limit;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel labelRISO_TimeError;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel labelRISO_LimitError;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel labelRISO_Mode;
        private ComponentFactory.Krypton.Toolkit.KryptonRadioButton radioModeSocketProbe;
        private ComponentFactory.Krypton.Toolkit.KryptonRadioButton radioModeProbeProbe;
        private ComponentFactory.Krypton.Toolkit.KryptonRadioButton radioModeIEC;

        /// <summary>
        /// The measurement type is set after InitializeComponent, so the base class sees RISO for
        /// this panel.
        /// </summary>
        public controlRISOConfigurate()
        {
            InitializeComponent();
            _typPomiaru = TypPomiaruEnum.RISO;
        }

        internal override void SetDefault()
        {
            base.SetDefault();

            // Takes the table background from the current global Krypton palette so the panel
            // follows the active theme.
            tableLayoutRISO.BackColor = KryptonManager.CurrentGlobalPalette.GetBackColor1(PaletteBackStyle.ControlClient, PaletteState.Normal);

            // The dictionary keys 1 to 4 are what GetConfiguration stores as Uiso, and the strings
            // are only displayed. The 1000 V entry with key 4 exists only when isForPAT8x() is
            // true.
            Dictionary<int, string> testUiso = new Dictionary<int, string>();
            testUiso.Add(1, "100 V");
            testUiso.Add(2, "250 V");
            testUiso.Add(3, "500 V");
            if (isForPAT8x())
                testUiso.Add(4, "1000 V");
            textBoxRISO_UISO.DataSource = new BindingSource(testUiso, null);
            // With ValueMember set to Key, FillConfiguration can select an entry by assigning the
            // stored key to SelectedValue.
            textBoxRISO_UISO.DisplayMember = "Value";
            textBoxRISO_UISO.ValueMember = "Key";
            textBoxRISO_UISO.SelectedIndex = 0;

            // The designer sets a minimum of 5, so the value 10 is inside the old range when it is
            // assigned. The minimum is lowered to 3 afterwards to match ValidateRISOTime.
            textBoxRISO_time.Value = 10;
            textBoxRISO_time.Maximum = 180;
            textBoxRISO_time.Minimum = 3;

            textBoxRISO_Limit.Text = (1F).ToString();

            radioModeSocketProbe.Checked = true;
        }

        /// <summary>
        /// Returns null when the test is disabled, so callers must treat null as "test not
        /// included".
        /// </summary>
        internal override TestParameter GetConfiguration()
        {
            if (checkBoxEnable.Checked)
            {
                TestParameter testParametersRISO = new TestParameter();
                testParametersRISO.typ = TypPomiaruEnum.RISO;

                defaultSettinTestParameterRISO riso = new defaultSettinTestParameterRISO();

                // The cast works because SetDefault bound a Dictionary<int,string>, whose items
                // are KeyValuePair values.
                riso.Uiso = ((KeyValuePair<int, string>)(textBoxRISO_UISO.SelectedItem)).Key;
                // -1 encodes continuous measurement, and the numeric box is then ignored.
                if (labelRISO_time_continuity.Checked == true)
                    riso.time = -1;
                else
                    riso.time = int.Parse(textBoxRISO_time.Text);

                // float.Parse throws on text that does not parse, which ValidateConfiguration
                // checks first. Example: "1.234" rounds to 1.23, then 1.23 × 1,000,000 gives
                // 1230000.
                riso.limit = (float)(Math.Round(float.Parse(textBoxRISO_Limit.Text), 2) * 1000000);

                // Mode codes: socket-probe is 4, probe-probe is 0, IEC is 1.
                if (radioModeSocketProbe.Checked == true)
                    riso.mode = 4;
                else if (radioModeProbeProbe.Checked == true)
                    riso.mode = 0;
                else if (radioModeIEC.Checked == true)
                    riso.mode = 1;

                testParametersRISO.setting = riso;

                return testParametersRISO;
            }

            return null;
        }

        /// <summary>
        /// A disabled test always passes. The &amp;&amp; stops early, so when the time is invalid
        /// the limit is not checked and its error label keeps its previous state.
        /// </summary>
        internal override bool ValidateConfiguration()
        {
            if (checkBoxEnable.Checked == false)
                return true;
            return validRISOTime() && validRISOLimit();
        }

        internal override void FillConfiguration(TestParameter values)
        {
            checkBoxEnable.Checked = true;

            // The setting must be a defaultSettinTestParameterRISO, otherwise the cast throws
            // InvalidCastException.
            defaultSettinTestParameterRISO riso = (defaultSettinTestParameterRISO)values.setting;

            textBoxRISO_UISO.SelectedValue = riso.Uiso;
            // On -1 the numeric box keeps its current value and is disabled by the checkbox
            // handler.
            if (riso.time == -1)
                labelRISO_time_continuity.Checked = true;
            else
                textBoxRISO_time.Value = Convert.ToDecimal(riso.time);

            // Reverses the scaling used by GetConfiguration. Example: 1230000 × 1e-06 is shown as
            // "1.23".
            textBoxRISO_Limit.Text = (riso.limit * 1e-06).ToString("0.00");

            if (riso.mode == 4)
                radioModeSocketProbe.Checked = true;
            else if (riso.mode == 0)
                radioModeProbeProbe.Checked = true;
            else if (riso.mode == 1)
                radioModeIEC.Checked = true;
        }

        #region "Time
        /// <summary>
        /// InitializeComponent wires this handler to the voltage combo's SelectedIndexChanged. The
        /// result is discarded, because the call is made only to refresh the error labels.
        /// </summary>
        private void textBoxRISO_time_ValueChanged(object sender, EventArgs e)
        {
            ValidateConfiguration();
        }
        /// <summary>
        /// Continuous mode disables the duration entry.
        /// </summary>
        private void labelRISO_time_continuity_CheckedChanged(object sender, EventArgs e)
        {
            textBoxRISO_time.Enabled = !labelRISO_time_continuity.Checked;
            ValidateConfiguration();
        }

        /// <summary>
        /// Accepts 3 to 180 seconds inclusive. On success errortext is an empty string.
        /// </summary>
        public static bool ValidateRISOTime(float timeIN, out string errortext)
        {
            errortext = "";
            if (timeIN < 3.0F || timeIN > 180.0F)
            {
                errortext = "t = 3[s]...180[s]!!!";
                return false;
            }
            return true;
        }

        private bool validRISOTime()
        {
            // Validates the displayed text rather than Value. Text that does not parse as an
            // integer, such as empty text, shows "t = ???[s]".
            int timeInt;
            bool existTime = false;
            if (int.TryParse(textBoxRISO_time.Text, out timeInt))
                existTime = true;

            if (existTime)
            {
                if (!ValidateRISOTime(timeInt, out string errortext))
                {
                    labelRISO_TimeError.Text = errortext;
                    labelRISO_TimeError.Visible = true;
                    return false;
                }
                labelRISO_TimeError.Visible = false;
                return true;
            }
            labelRISO_TimeError.Text = "t = ???[s]";
            labelRISO_TimeError.Visible = true;
            return false;
        }
        #endregion
        #region "Limit"

        /// <summary>
        /// Accepts 0.01 to 99.9 MΩ inclusive. On success errorText is null.
        /// </summary>
        public static bool validateRISOLimit(float number, out string errorText)
        {
            if (number < 0.01F || number > 99.9F)
            {
                errorText = ("Limit = 0.01[MΩ]...99.9[MΩ] !!!");
                return false;
            }
            errorText = null;
            return true;
        }

        /// <summary>
        /// PAT8x models use the 0.01 to 99.9 MΩ range from validateRISOLimit, and other models
        /// allow up to 599.9 MΩ. For example, 150 passes only on non-PAT8x models.
        /// </summary>
        private bool validRISOLimit()
        {
            float number;
            bool isnumber = false;
            if (float.TryParse(textBoxRISO_Limit.Text, out number))
                isnumber = true;
            if (isnumber)
            {
                if (isForPAT8x())
                {
                    if (!validateRISOLimit(number, out string errorText))
                    {
                        labelRISO_LimitError.Text = errorText;
                        labelRISO_LimitError.Visible = true;
                        return false;
                    }
                }
                else if (number < 0.01F || number > 599.9F)
                {
                    labelRISO_LimitError.Text = ("Limit = 0.01[MΩ]...599.9[MΩ] !!!");
                    labelRISO_LimitError.Visible = true;
                    return false;
                }

                labelRISO_LimitError.Visible = false;
                return true;
            }
            else
            {
                labelRISO_LimitError.Text = ("Is not value!");
                labelRISO_LimitError.Visible = true;
                return false;
            }
        }

        #endregion

        /// <summary>
        /// CheckedChanged fires for both the button being checked and the one being unchecked, so
        /// only the newly checked button triggers validation.
        /// </summary>
        private void radioMetodSocket_CheckedChanged(object sender, EventArgs e)
        {
            if (radioModeSocketProbe.Checked)
            {
                ValidateConfiguration();
            }
        }

        private void radioMetodProbe_CheckedChanged(object sender, EventArgs e)
        {
            if (radioModeProbeProbe.Checked)
            {
                ValidateConfiguration();
            }
        }

        /// <summary>
        /// Disposes the designer container before the base control cleans up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// The table starts with Enabled false. SetDefault later replaces the designer's voltage
        /// items by data binding, and also replaces the time minimum and value of 5.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutRISO = new System.Windows.Forms.TableLayoutPanel();
            this.labelRISO_Mode = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.labelRISO_Uiso = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.textBoxRISO_UISO = new ComponentFactory.Krypton.Toolkit.KryptonComboBox();
            this.labelRISO_time = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.textBoxRISO_time = new ComponentFactory.Krypton.Toolkit.KryptonNumericUpDown();
            this.labelRISO_time_continuity = new ComponentFactory.Krypton.Toolkit.KryptonCheckBox();
            this.labelRISO_Limit = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.textBoxRISO_Limit = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
            this.labelRISO_TimeError = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.labelRISO_LimitError = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.radioModeSocketProbe = new ComponentFactory.Krypton.Toolkit.KryptonRadioButton();
            this.radioModeProbeProbe = new ComponentFactory.Krypton.Toolkit.KryptonRadioButton();
            this.radioModeIEC = new ComponentFactory.Krypton.Toolkit.KryptonRadioButton();
            this.tableLayoutRISO.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxRISO_UISO)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutRISO
            // 
            this.tableLayoutRISO.AutoSize = true;
            this.tableLayoutRISO.ColumnCount = 4;
            this.tableLayoutRISO.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutRISO.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutRISO.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutRISO.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutRISO.Controls.Add(this.labelRISO_Mode, 0, 3);
            this.tableLayoutRISO.Controls.Add(this.labelRISO_Uiso, 0, 0);
            this.tableLayoutRISO.Controls.Add(this.textBoxRISO_UISO, 1, 0);
            this.tableLayoutRISO.Controls.Add(this.labelRISO_time, 0, 1);
            this.tableLayoutRISO.Controls.Add(this.textBoxRISO_time, 1, 1);
            this.tableLayoutRISO.Controls.Add(this.labelRISO_time_continuity, 2, 1);
            this.tableLayoutRISO.Controls.Add(this.labelRISO_Limit, 0, 2);
            this.tableLayoutRISO.Controls.Add(this.textBoxRISO_Limit, 1, 2);
            this.tableLayoutRISO.Controls.Add(this.labelRISO_TimeError, 3, 1);
            this.tableLayoutRISO.Controls.Add(this.labelRISO_LimitError, 3, 2);
            this.tableLayoutRISO.Controls.Add(this.radioModeSocketProbe, 1, 3);
            this.tableLayoutRISO.Controls.Add(this.radioModeProbeProbe, 2, 3);
            this.tableLayoutRISO.Controls.Add(this.radioModeIEC, 3, 3);
            this.tableLayoutRISO.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutRISO.Enabled = false;
            this.tableLayoutRISO.Location = new System.Drawing.Point(0, 29);
            this.tableLayoutRISO.Name = "tableLayoutRISO";
            this.tableLayoutRISO.RowCount = 4;
            this.tableLayoutRISO.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutRISO.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutRISO.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutRISO.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutRISO.Size = new System.Drawing.Size(576, 109);
            this.tableLayoutRISO.TabIndex = 4;
            // 
            // labelRISO_Mode
            // 
            this.labelRISO_Mode.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.labelRISO_Mode.Location = new System.Drawing.Point(3, 86);
            this.labelRISO_Mode.Name = "labelRISO_Mode";
            this.labelRISO_Mode.Size = new System.Drawing.Size(100, 20);
            this.labelRISO_Mode.TabIndex = 12;
            this.labelRISO_Mode.Values.Text = "labelRISO_Mode";
            // 
            // labelRISO_Uiso
            // 
            this.labelRISO_Uiso.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.labelRISO_Uiso.Location = new System.Drawing.Point(11, 3);
            this.labelRISO_Uiso.Name = "labelRISO_Uiso";
            this.labelRISO_Uiso.Size = new System.Drawing.Size(92, 20);
            this.labelRISO_Uiso.TabIndex = 0;
            this.labelRISO_Uiso.Values.Text = "labelRISO_Uiso";
            // 
            // textBoxRISO_UISO
            // 
            this.textBoxRISO_UISO.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.textBoxRISO_UISO.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.textBoxRISO_UISO.DropDownWidth = 113;
            this.textBoxRISO_UISO.Items.AddRange(new object[] {
            "0.2A",
            "10A",
            "25A"});
            this.textBoxRISO_UISO.Location = new System.Drawing.Point(109, 3);
            this.textBoxRISO_UISO.Name = "textBoxRISO_UISO";
            this.textBoxRISO_UISO.Size = new System.Drawing.Size(113, 21);
            this.textBoxRISO_UISO.TabIndex = 1;
            this.textBoxRISO_UISO.SelectedIndexChanged += new System.EventHandler(this.textBoxRISO_time_ValueChanged);
            // 
            // labelRISO_time
            // 
            this.labelRISO_time.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.labelRISO_time.Location = new System.Drawing.Point(11, 31);
            this.labelRISO_time.Name = "labelRISO_time";
            this.labelRISO_time.Size = new System.Drawing.Size(92, 20);
            this.labelRISO_time.TabIndex = 2;
            this.labelRISO_time.Values.Text = "labelRISO_time";
            // 
            // textBoxRISO_time
            // 
            this.textBoxRISO_time.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.textBoxRISO_time.Location = new System.Drawing.Point(109, 30);
            this.textBoxRISO_time.Maximum = new decimal(new int[] {
            180,
            0,
            0,
            0});
            this.textBoxRISO_time.Minimum = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.textBoxRISO_time.Name = "textBoxRISO_time";
            this.textBoxRISO_time.Size = new System.Drawing.Size(113, 22);
            this.textBoxRISO_time.TabIndex = 3;
            this.textBoxRISO_time.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxRISO_time.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
            // 
            // labelRISO_time_continuity
            // 
            this.labelRISO_time_continuity.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.labelRISO_time_continuity.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
            this.labelRISO_time_continuity.Location = new System.Drawing.Point(266, 31);
            this.labelRISO_time_continuity.Name = "labelRISO_time_continuity";
            this.labelRISO_time_continuity.Size = new System.Drawing.Size(165, 20);
            this.labelRISO_time_continuity.TabIndex = 4;
            this.labelRISO_time_continuity.Text = "labelRISO_time_continuity";
            this.labelRISO_time_continuity.Values.Text = "labelRISO_time_continuity";
            this.labelRISO_time_continuity.CheckedChanged += new System.EventHandler(this.labelRISO_time_continuity_CheckedChanged);
            // 
            // labelRISO_Limit
            // 
            this.labelRISO_Limit.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.labelRISO_Limit.Location = new System.Drawing.Point(8, 59);
            this.labelRISO_Limit.Name = "labelRISO_Limit";
            this.labelRISO_Limit.Size = new System.Drawing.Size(95, 20);
            this.labelRISO_Limit.TabIndex = 5;
            this.labelRISO_Limit.Values.Text = "labelRISO_Limit";
            // 
            // textBoxRISO_Limit
            // 
            this.textBoxRISO_Limit.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.textBoxRISO_Limit.Location = new System.Drawing.Point(109, 59);
            this.textBoxRISO_Limit.Name = "textBoxRISO_Limit";
            this.textBoxRISO_Limit.Size = new System.Drawing.Size(113, 20);
            this.textBoxRISO_Limit.TabIndex = 7;
            // 
            // labelRISO_TimeError
            // 
            this.labelRISO_TimeError.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.labelRISO_TimeError.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.ToolTip;
            this.labelRISO_TimeError.Location = new System.Drawing.Point(437, 30);
            this.labelRISO_TimeError.Name = "labelRISO_TimeError";
            this.labelRISO_TimeError.Size = new System.Drawing.Size(136, 22);
            this.labelRISO_TimeError.StateCommon.ShortText.Color1 = System.Drawing.Color.Red;
            this.labelRISO_TimeError.TabIndex = 10;
            this.labelRISO_TimeError.Values.Image = Resources.info_16_3;
            this.labelRISO_TimeError.Values.Text = "labelRISO_TimeError";
            this.labelRISO_TimeError.Visible = false;
            // 
            // labelRISO_LimitError
            // 
            this.labelRISO_LimitError.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.labelRISO_LimitError.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.ToolTip;
            this.labelRISO_LimitError.Location = new System.Drawing.Point(437, 58);
            this.labelRISO_LimitError.Name = "labelRISO_LimitError";
            this.labelRISO_LimitError.Size = new System.Drawing.Size(136, 22);
            this.labelRISO_LimitError.StateCommon.ShortText.Color1 = System.Drawing.Color.Red;
            this.labelRISO_LimitError.TabIndex = 11;
            this.labelRISO_LimitError.Values.Image = Resources.info_16_3;
            this.labelRISO_LimitError.Values.Text = "labelRISO_LimitError";
            this.labelRISO_LimitError.Visible = false;
            // 
            // radioModeSocketProbe
            // 
            this.radioModeSocketProbe.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.radioModeSocketProbe.Location = new System.Drawing.Point(109, 86);
            this.radioModeSocketProbe.Name = "radioModeSocketProbe";
            this.radioModeSocketProbe.Size = new System.Drawing.Size(151, 20);
            this.radioModeSocketProbe.TabIndex = 13;
            this.radioModeSocketProbe.Values.Text = "radioModeSocketProbe";
            this.radioModeSocketProbe.CheckedChanged += new System.EventHandler(this.radioMetodSocket_CheckedChanged);
            // 
            // radioModeProbeProbe
            // 
            this.radioModeProbeProbe.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.radioModeProbeProbe.Location = new System.Drawing.Point(266, 86);
            this.radioModeProbeProbe.Name = "radioModeProbeProbe";
            this.radioModeProbeProbe.Size = new System.Drawing.Size(147, 20);
            this.radioModeProbeProbe.TabIndex = 14;
            this.radioModeProbeProbe.Values.Text = "radioModeProbeProbe";
            this.radioModeProbeProbe.CheckedChanged += new System.EventHandler(this.radioMetodProbe_CheckedChanged);
            // 
            // radioModeIEC
            // 
            this.radioModeIEC.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.radioModeIEC.Location = new System.Drawing.Point(437, 86);
            this.radioModeIEC.Name = "radioModeIEC";
            this.radioModeIEC.Size = new System.Drawing.Size(100, 20);
            this.radioModeIEC.TabIndex = 15;
            this.radioModeIEC.Values.Text = "radioModeIEC";
            // 
            // controlRISOConfigurate
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.Controls.Add(this.tableLayoutRISO);
            this.Name = "controlRISOConfigurate";
            this.Size = new System.Drawing.Size(576, 138);
            this.Controls.SetChildIndex(this.tableLayoutRISO, 0);
            this.tableLayoutRISO.ResumeLayout(false);
            this.tableLayoutRISO.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxRISO_UISO)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
