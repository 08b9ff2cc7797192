using ComponentFactory.Krypton.Toolkit;

namespace PATConfigurator.Procedures.configurateTestMetod
{

    partial class controlPowerTestConfigurate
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
            this.checkBoxClamp = new ComponentFactory.Krypton.Toolkit.KryptonCheckBox();
            this.labelPowerTest_TimeError = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.labelPowerTest_time = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.textBoxPowerTest_time = new ComponentFactory.Krypton.Toolkit.KryptonNumericUpDown();
            this.checkBox_t_continuity = new ComponentFactory.Krypton.Toolkit.KryptonCheckBox();
            this.tableLayoutIdelta.SuspendLayout();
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
            this.tableLayoutIdelta.Controls.Add(this.labelPowerTest_time, 0, 0);
            this.tableLayoutIdelta.Controls.Add(this.textBoxPowerTest_time, 1, 0);
            this.tableLayoutIdelta.Controls.Add(this.labelPowerTest_TimeError, 3, 0);
            this.tableLayoutIdelta.Controls.Add(this.checkBox_t_continuity, 2, 0);
            this.tableLayoutIdelta.Controls.Add(this.checkBoxClamp, 1, 1);
            this.tableLayoutIdelta.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutIdelta.Enabled = false;
            this.tableLayoutIdelta.Location = new System.Drawing.Point(0, 29);
            this.tableLayoutIdelta.Name = "tableLayoutIdelta";
            this.tableLayoutIdelta.RowCount = 2;
            this.tableLayoutIdelta.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutIdelta.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutIdelta.Size = new System.Drawing.Size(542, 54);
            this.tableLayoutIdelta.TabIndex = 6;
            // 
            // checkBoxClamp
            // 
            this.checkBoxClamp.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
            this.checkBoxClamp.Location = new System.Drawing.Point(131, 31);
            this.checkBoxClamp.Name = "checkBoxClamp";
            this.checkBoxClamp.Size = new System.Drawing.Size(109, 20);
            this.checkBoxClamp.TabIndex = 12;
            this.checkBoxClamp.Text = "checkBoxClamp";
            this.checkBoxClamp.Values.Text = "checkBoxClamp";
            // 
            // labelPowerTest_TimeError
            // 
            this.labelPowerTest_TimeError.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.labelPowerTest_TimeError.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.ToolTip;
            this.labelPowerTest_TimeError.Location = new System.Drawing.Point(399, 3);
            this.labelPowerTest_TimeError.Name = "labelPowerTest_TimeError";
            this.labelPowerTest_TimeError.Size = new System.Drawing.Size(140, 22);
            this.labelPowerTest_TimeError.StateCommon.ShortText.Color1 = System.Drawing.Color.Red;
            this.labelPowerTest_TimeError.TabIndex = 10;
            this.labelPowerTest_TimeError.Values.Image = global::PATConfigurator.Properties.Resources.info_16_3;
            this.labelPowerTest_TimeError.Values.Text = "labelIdelta_TimeError";
            this.labelPowerTest_TimeError.Visible = false;
            // 
            // labelPowerTest_time
            // 
            this.labelPowerTest_time.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.labelPowerTest_time.Location = new System.Drawing.Point(3, 4);
            this.labelPowerTest_time.Name = "labelPowerTest_time";
            this.labelPowerTest_time.Size = new System.Drawing.Size(122, 20);
            this.labelPowerTest_time.TabIndex = 2;
            this.labelPowerTest_time.Values.Text = "labelPowerTest_time";
            // 
            // textBoxPowerTest_time
            // 
            this.textBoxPowerTest_time.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.textBoxPowerTest_time.Location = new System.Drawing.Point(131, 3);
            this.textBoxPowerTest_time.Maximum = new decimal(new int[] {
            60,
            0,
            0,
            0});
            this.textBoxPowerTest_time.Minimum = new decimal(new int[] {
            4,
            0,
            0,
            0});
            this.textBoxPowerTest_time.Name = "textBoxPowerTest_time";
            this.textBoxPowerTest_time.Size = new System.Drawing.Size(113, 22);
            this.textBoxPowerTest_time.TabIndex = 3;
            this.textBoxPowerTest_time.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxPowerTest_time.Value = new decimal(new int[] {
            4,
            0,
            0,
            0});
            this.textBoxPowerTest_time.ValueChanged += new System.EventHandler(this.textBoxPowerTest_time_ValueChanged);
            // 
            // checkBox_t_continuity
            // 
            this.checkBox_t_continuity.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
            this.checkBox_t_continuity.Location = new System.Drawing.Point(250, 3);
            this.checkBox_t_continuity.Name = "checkBox_t_continuity";
            this.checkBox_t_continuity.Size = new System.Drawing.Size(143, 20);
            this.checkBox_t_continuity.TabIndex = 11;
            this.checkBox_t_continuity.Text = "checkBox_t_continuity";
            this.checkBox_t_continuity.Values.Text = "checkBox_t_continuity";
            this.checkBox_t_continuity.CheckedChanged += new System.EventHandler(this.checkBox_t_continuity_CheckedChanged);
            // 
            // controlPowerTestConfigurate
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.Controls.Add(this.tableLayoutIdelta);
            this.Name = "controlPowerTestConfigurate";
            this.Size = new System.Drawing.Size(542, 83);
            this.Controls.SetChildIndex(this.tableLayoutIdelta, 0);
            this.tableLayoutIdelta.ResumeLayout(false);
            this.tableLayoutIdelta.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
        private System.Windows.Forms.TableLayoutPanel tableLayoutIdelta;
        private KryptonLabel labelPowerTest_time;
        private KryptonNumericUpDown textBoxPowerTest_time;
        private KryptonLabel labelPowerTest_TimeError;
        private KryptonCheckBox checkBox_t_continuity;
        private KryptonCheckBox checkBoxClamp;
    }
}
