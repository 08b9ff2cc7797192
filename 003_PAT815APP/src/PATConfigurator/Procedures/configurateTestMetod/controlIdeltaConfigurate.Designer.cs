namespace PATConfigurator.Procedures.configurateTestMetod
{
    partial class controlIdeltaConfigurate
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutIdelta = new System.Windows.Forms.TableLayoutPanel();
            this.labelIdelta_time = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.textBoxIdelta_time = new ComponentFactory.Krypton.Toolkit.KryptonNumericUpDown();
            this.labelIdelta_Limit = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.textBoxIdelta_Limit = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
            this.labelIdelta_TimeError = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.labelIdelta_LimitError = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.checkBox_t_continuity = new ComponentFactory.Krypton.Toolkit.KryptonCheckBox();
            this.checkBoxPolarity = new ComponentFactory.Krypton.Toolkit.KryptonCheckBox();
            this.comboBoxMetodTest = new ComponentFactory.Krypton.Toolkit.KryptonComboBox();
            this.labelIdelta_testMetod = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.tableLayoutIdelta.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxMetodTest)).BeginInit();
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
            this.tableLayoutIdelta.Controls.Add(this.labelIdelta_time, 0, 0);
            this.tableLayoutIdelta.Controls.Add(this.textBoxIdelta_time, 1, 0);
            this.tableLayoutIdelta.Controls.Add(this.labelIdelta_Limit, 0, 1);
            this.tableLayoutIdelta.Controls.Add(this.textBoxIdelta_Limit, 1, 1);
            this.tableLayoutIdelta.Controls.Add(this.labelIdelta_TimeError, 3, 0);
            this.tableLayoutIdelta.Controls.Add(this.labelIdelta_LimitError, 3, 1);
            this.tableLayoutIdelta.Controls.Add(this.checkBox_t_continuity, 2, 0);
            this.tableLayoutIdelta.Controls.Add(this.checkBoxPolarity, 1, 3);
            this.tableLayoutIdelta.Controls.Add(this.comboBoxMetodTest, 1, 2);
            this.tableLayoutIdelta.Controls.Add(this.labelIdelta_testMetod, 0, 2);
            this.tableLayoutIdelta.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutIdelta.Enabled = false;
            this.tableLayoutIdelta.Location = new System.Drawing.Point(0, 29);
            this.tableLayoutIdelta.Name = "tableLayoutIdelta";
            this.tableLayoutIdelta.RowCount = 4;
            this.tableLayoutIdelta.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutIdelta.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutIdelta.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutIdelta.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutIdelta.Size = new System.Drawing.Size(556, 110);
            this.tableLayoutIdelta.TabIndex = 6;
            // 
            // labelIdelta_time
            // 
            this.labelIdelta_time.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.labelIdelta_time.Location = new System.Drawing.Point(40, 4);
            this.labelIdelta_time.Name = "labelIdelta_time";
            this.labelIdelta_time.Size = new System.Drawing.Size(91, 20);
            this.labelIdelta_time.TabIndex = 2;
            this.labelIdelta_time.Values.Text = "labelISUB_time";
            // 
            // textBoxIdelta_time
            // 
            this.textBoxIdelta_time.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.textBoxIdelta_time.Location = new System.Drawing.Point(137, 3);
            this.textBoxIdelta_time.Maximum = new decimal(new int[] {
            60,
            0,
            0,
            0});
            this.textBoxIdelta_time.Minimum = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.textBoxIdelta_time.Name = "textBoxIdelta_time";
            this.textBoxIdelta_time.Size = new System.Drawing.Size(121, 22);
            this.textBoxIdelta_time.TabIndex = 3;
            this.textBoxIdelta_time.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxIdelta_time.Value = new decimal(new int[] {
            4,
            0,
            0,
            0});
            this.textBoxIdelta_time.ValueChanged += new System.EventHandler(this.textBoxIdelta_time_ValueChanged);
            // 
            // labelIdelta_Limit
            // 
            this.labelIdelta_Limit.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.labelIdelta_Limit.Location = new System.Drawing.Point(37, 32);
            this.labelIdelta_Limit.Name = "labelIdelta_Limit";
            this.labelIdelta_Limit.Size = new System.Drawing.Size(94, 20);
            this.labelIdelta_Limit.TabIndex = 5;
            this.labelIdelta_Limit.Tag = "labelISUB_Limit";
            this.labelIdelta_Limit.Values.Text = "labelISUB_Limit";
            // 
            // textBoxIdelta_Limit
            // 
            this.textBoxIdelta_Limit.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.textBoxIdelta_Limit.Location = new System.Drawing.Point(137, 31);
            this.textBoxIdelta_Limit.Name = "textBoxIdelta_Limit";
            this.textBoxIdelta_Limit.Size = new System.Drawing.Size(121, 23);
            this.textBoxIdelta_Limit.TabIndex = 7;
            this.textBoxIdelta_Limit.TextChanged += new System.EventHandler(this.textBoxIdelta_Limit_TextChanged);
            // 
            // labelIdelta_TimeError
            // 
            this.labelIdelta_TimeError.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.labelIdelta_TimeError.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.ToolTip;
            this.labelIdelta_TimeError.Location = new System.Drawing.Point(413, 3);
            this.labelIdelta_TimeError.Name = "labelIdelta_TimeError";
            this.labelIdelta_TimeError.Size = new System.Drawing.Size(140, 22);
            this.labelIdelta_TimeError.StateCommon.ShortText.Color1 = System.Drawing.Color.Red;
            this.labelIdelta_TimeError.TabIndex = 10;
            this.labelIdelta_TimeError.Values.Image = global::PATConfigurator.Properties.Resources.info_16_3;
            this.labelIdelta_TimeError.Values.Text = "labelIdelta_TimeError";
            this.labelIdelta_TimeError.Visible = false;
            // 
            // labelIdelta_LimitError
            // 
            this.labelIdelta_LimitError.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.labelIdelta_LimitError.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.ToolTip;
            this.labelIdelta_LimitError.Location = new System.Drawing.Point(413, 31);
            this.labelIdelta_LimitError.Name = "labelIdelta_LimitError";
            this.labelIdelta_LimitError.Size = new System.Drawing.Size(140, 22);
            this.labelIdelta_LimitError.StateCommon.ShortText.Color1 = System.Drawing.Color.Red;
            this.labelIdelta_LimitError.TabIndex = 11;
            this.labelIdelta_LimitError.Values.Image = global::PATConfigurator.Properties.Resources.info_16_3;
            this.labelIdelta_LimitError.Values.Text = "labelIdelta_LimitError";
            this.labelIdelta_LimitError.Visible = false;
            // 
            // checkBox_t_continuity
            // 
            this.checkBox_t_continuity.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.checkBox_t_continuity.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
            this.checkBox_t_continuity.Location = new System.Drawing.Point(264, 4);
            this.checkBox_t_continuity.Name = "checkBox_t_continuity";
            this.checkBox_t_continuity.Size = new System.Drawing.Size(143, 20);
            this.checkBox_t_continuity.TabIndex = 12;
            this.checkBox_t_continuity.Text = "checkBox_t_continuity";
            this.checkBox_t_continuity.Values.Text = "checkBox_t_continuity";
            this.checkBox_t_continuity.CheckedChanged += new System.EventHandler(this.checkBox_t_continuity_CheckedChanged);
            // 
            // checkBoxPolarity
            // 
            this.tableLayoutIdelta.SetColumnSpan(this.checkBoxPolarity, 3);
            this.checkBoxPolarity.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
            this.checkBoxPolarity.Location = new System.Drawing.Point(137, 87);
            this.checkBoxPolarity.Name = "checkBoxPolarity";
            this.checkBoxPolarity.Size = new System.Drawing.Size(115, 20);
            this.checkBoxPolarity.TabIndex = 14;
            this.checkBoxPolarity.Text = "checkBoxPolarity";
            this.checkBoxPolarity.Values.Text = "checkBoxPolarity";
            // 
            // comboBoxMetodTest
            // 
            this.comboBoxMetodTest.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxMetodTest.DropDownWidth = 121;
            this.comboBoxMetodTest.Location = new System.Drawing.Point(137, 60);
            this.comboBoxMetodTest.Name = "comboBoxMetodTest";
            this.comboBoxMetodTest.Size = new System.Drawing.Size(121, 21);
            this.comboBoxMetodTest.TabIndex = 15;
            // 
            // labelIdelta_testMetod
            // 
            this.labelIdelta_testMetod.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.labelIdelta_testMetod.Location = new System.Drawing.Point(3, 60);
            this.labelIdelta_testMetod.Name = "labelIdelta_testMetod";
            this.labelIdelta_testMetod.Size = new System.Drawing.Size(128, 20);
            this.labelIdelta_testMetod.TabIndex = 16;
            this.labelIdelta_testMetod.Values.Text = "labelIdelta_testMetod";
            // 
            // controlIdeltaConfigurate
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.Controls.Add(this.tableLayoutIdelta);
            this.Name = "controlIdeltaConfigurate";
            this.Size = new System.Drawing.Size(556, 139);
            this.Controls.SetChildIndex(this.tableLayoutIdelta, 0);
            this.tableLayoutIdelta.ResumeLayout(false);
            this.tableLayoutIdelta.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxMetodTest)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutIdelta;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel labelIdelta_time;
        private ComponentFactory.Krypton.Toolkit.KryptonNumericUpDown textBoxIdelta_time;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel labelIdelta_Limit;
        private ComponentFactory.Krypton.Toolkit.KryptonTextBox textBoxIdelta_Limit;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel labelIdelta_TimeError;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel labelIdelta_LimitError;
        private ComponentFactory.Krypton.Toolkit.KryptonCheckBox checkBox_t_continuity;
        private ComponentFactory.Krypton.Toolkit.KryptonCheckBox checkBoxPolarity;
        private ComponentFactory.Krypton.Toolkit.KryptonComboBox comboBoxMetodTest;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel labelIdelta_testMetod;
    }
}
