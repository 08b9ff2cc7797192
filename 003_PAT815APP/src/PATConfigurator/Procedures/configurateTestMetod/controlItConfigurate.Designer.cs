namespace PATConfigurator.Procedures.configurateTestMetod
{
    partial class controlItConfigurate
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutIdelta = new System.Windows.Forms.TableLayoutPanel();
            this.labelIt_time = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.textBoxIt_time = new ComponentFactory.Krypton.Toolkit.KryptonNumericUpDown();
            this.labelIt_Limit = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.textBoxIt_Limit = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
            this.labelIt_TimeError = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.labelIt_LimitError = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.checkBox_t_continuity = new ComponentFactory.Krypton.Toolkit.KryptonCheckBox();
            this.checkBoxPolarity = new ComponentFactory.Krypton.Toolkit.KryptonCheckBox();
            this.comboboxTestMetod = new ComponentFactory.Krypton.Toolkit.KryptonComboBox();
            this.labelIt_testMetod = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.tableLayoutIdelta.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboboxTestMetod)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutIdelta
            // 
            this.tableLayoutIdelta.AutoSize = true;
            this.tableLayoutIdelta.ColumnCount = 4;
            this.tableLayoutIdelta.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutIdelta.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutIdelta.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutIdelta.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutIdelta.Controls.Add(this.labelIt_time, 0, 0);
            this.tableLayoutIdelta.Controls.Add(this.textBoxIt_time, 1, 0);
            this.tableLayoutIdelta.Controls.Add(this.labelIt_Limit, 0, 1);
            this.tableLayoutIdelta.Controls.Add(this.textBoxIt_Limit, 1, 1);
            this.tableLayoutIdelta.Controls.Add(this.labelIt_TimeError, 3, 0);
            this.tableLayoutIdelta.Controls.Add(this.labelIt_LimitError, 3, 1);
            this.tableLayoutIdelta.Controls.Add(this.checkBox_t_continuity, 2, 0);
            this.tableLayoutIdelta.Controls.Add(this.checkBoxPolarity, 1, 3);
            this.tableLayoutIdelta.Controls.Add(this.comboboxTestMetod, 1, 2);
            this.tableLayoutIdelta.Controls.Add(this.labelIt_testMetod, 0, 2);
            this.tableLayoutIdelta.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutIdelta.Enabled = false;
            this.tableLayoutIdelta.Location = new System.Drawing.Point(0, 29);
            this.tableLayoutIdelta.Name = "tableLayoutIdelta";
            this.tableLayoutIdelta.RowCount = 4;
            this.tableLayoutIdelta.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutIdelta.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutIdelta.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutIdelta.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutIdelta.Size = new System.Drawing.Size(510, 110);
            this.tableLayoutIdelta.TabIndex = 6;
            // 
            // labelIt_time
            // 
            this.labelIt_time.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.labelIt_time.Location = new System.Drawing.Point(35, 4);
            this.labelIt_time.Name = "labelIt_time";
            this.labelIt_time.Size = new System.Drawing.Size(73, 20);
            this.labelIt_time.TabIndex = 2;
            this.labelIt_time.Values.Text = "labelIt_time";
            // 
            // textBoxIt_time
            // 
            this.textBoxIt_time.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.textBoxIt_time.Location = new System.Drawing.Point(114, 3);
            this.textBoxIt_time.Maximum = new decimal(new int[] {
            60,
            0,
            0,
            0});
            this.textBoxIt_time.Minimum = new decimal(new int[] {
            4,
            0,
            0,
            0});
            this.textBoxIt_time.Name = "textBoxIt_time";
            this.textBoxIt_time.Size = new System.Drawing.Size(121, 22);
            this.textBoxIt_time.TabIndex = 3;
            this.textBoxIt_time.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxIt_time.Value = new decimal(new int[] {
            4,
            0,
            0,
            0});
            this.textBoxIt_time.ValueChanged += new System.EventHandler(this.textBoxIdelta_time_ValueChanged);
            // 
            // labelIt_Limit
            // 
            this.labelIt_Limit.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.labelIt_Limit.Location = new System.Drawing.Point(14, 32);
            this.labelIt_Limit.Name = "labelIt_Limit";
            this.labelIt_Limit.Size = new System.Drawing.Size(94, 20);
            this.labelIt_Limit.TabIndex = 5;
            this.labelIt_Limit.Tag = "labelIt_Limit";
            this.labelIt_Limit.Values.Text = "labelISUB_Limit";
            // 
            // textBoxIt_Limit
            // 
            this.textBoxIt_Limit.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.textBoxIt_Limit.Location = new System.Drawing.Point(114, 31);
            this.textBoxIt_Limit.Name = "textBoxIt_Limit";
            this.textBoxIt_Limit.Size = new System.Drawing.Size(121, 23);
            this.textBoxIt_Limit.TabIndex = 7;
            this.textBoxIt_Limit.TextChanged += new System.EventHandler(this.textBoxIdelta_Limit_TextChanged);
            // 
            // labelIt_TimeError
            // 
            this.labelIt_TimeError.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.labelIt_TimeError.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.ToolTip;
            this.labelIt_TimeError.Location = new System.Drawing.Point(390, 3);
            this.labelIt_TimeError.Name = "labelIt_TimeError";
            this.labelIt_TimeError.Size = new System.Drawing.Size(117, 22);
            this.labelIt_TimeError.StateCommon.ShortText.Color1 = System.Drawing.Color.Red;
            this.labelIt_TimeError.TabIndex = 10;
            this.labelIt_TimeError.Values.Image = global::PATConfigurator.Properties.Resources.info_16_3;
            this.labelIt_TimeError.Values.Text = "labelIt_TimeError";
            this.labelIt_TimeError.Visible = false;
            // 
            // labelIt_LimitError
            // 
            this.labelIt_LimitError.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.labelIt_LimitError.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.ToolTip;
            this.labelIt_LimitError.Location = new System.Drawing.Point(390, 31);
            this.labelIt_LimitError.Name = "labelIt_LimitError";
            this.labelIt_LimitError.Size = new System.Drawing.Size(117, 22);
            this.labelIt_LimitError.StateCommon.ShortText.Color1 = System.Drawing.Color.Red;
            this.labelIt_LimitError.TabIndex = 11;
            this.labelIt_LimitError.Values.Image = global::PATConfigurator.Properties.Resources.info_16_3;
            this.labelIt_LimitError.Values.Text = "labelIt_LimitError";
            this.labelIt_LimitError.Visible = false;
            // 
            // checkBox_t_continuity
            // 
            this.checkBox_t_continuity.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.checkBox_t_continuity.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
            this.checkBox_t_continuity.Location = new System.Drawing.Point(241, 4);
            this.checkBox_t_continuity.Name = "checkBox_t_continuity";
            this.checkBox_t_continuity.Size = new System.Drawing.Size(143, 20);
            this.checkBox_t_continuity.TabIndex = 12;
            this.checkBox_t_continuity.Text = "checkBox_t_continuity";
            this.checkBox_t_continuity.Values.Text = "checkBox_t_continuity";
            this.checkBox_t_continuity.CheckedChanged += new System.EventHandler(this.checkBox_t_continuity_CheckedChanged);
            // 
            // checkBoxPolarity
            // 
            this.tableLayoutIdelta.SetColumnSpan(this.checkBoxPolarity, 2);
            this.checkBoxPolarity.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
            this.checkBoxPolarity.Location = new System.Drawing.Point(114, 87);
            this.checkBoxPolarity.Name = "checkBoxPolarity";
            this.checkBoxPolarity.Size = new System.Drawing.Size(115, 20);
            this.checkBoxPolarity.TabIndex = 13;
            this.checkBoxPolarity.Text = "checkBoxPolarity";
            this.checkBoxPolarity.Values.Text = "checkBoxPolarity";
            // 
            // comboboxTestMetod
            // 
            this.comboboxTestMetod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboboxTestMetod.DropDownWidth = 121;
            this.comboboxTestMetod.Location = new System.Drawing.Point(114, 60);
            this.comboboxTestMetod.Name = "comboboxTestMetod";
            this.comboboxTestMetod.Size = new System.Drawing.Size(121, 21);
            this.comboboxTestMetod.TabIndex = 14;
            // 
            // labelIt_testMetod
            // 
            this.labelIt_testMetod.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.labelIt_testMetod.Location = new System.Drawing.Point(3, 60);
            this.labelIt_testMetod.Name = "labelIt_testMetod";
            this.labelIt_testMetod.Size = new System.Drawing.Size(105, 20);
            this.labelIt_testMetod.TabIndex = 15;
            this.labelIt_testMetod.Values.Text = "labelIt_testMetod";
            // 
            // controlItConfigurate
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.Controls.Add(this.tableLayoutIdelta);
            this.Name = "controlItConfigurate";
            this.Size = new System.Drawing.Size(510, 139);
            this.Controls.SetChildIndex(this.tableLayoutIdelta, 0);
            this.tableLayoutIdelta.ResumeLayout(false);
            this.tableLayoutIdelta.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboboxTestMetod)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutIdelta;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel labelIt_time;
        private ComponentFactory.Krypton.Toolkit.KryptonNumericUpDown textBoxIt_time;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel labelIt_Limit;
        private ComponentFactory.Krypton.Toolkit.KryptonTextBox textBoxIt_Limit;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel labelIt_TimeError;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel labelIt_LimitError;
        private ComponentFactory.Krypton.Toolkit.KryptonCheckBox checkBox_t_continuity;
        private ComponentFactory.Krypton.Toolkit.KryptonCheckBox checkBoxPolarity;
        private ComponentFactory.Krypton.Toolkit.KryptonComboBox comboboxTestMetod;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel labelIt_testMetod;
    }
}
