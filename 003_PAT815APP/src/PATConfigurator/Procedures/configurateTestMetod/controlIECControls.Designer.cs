using ComponentFactory.Krypton.Toolkit;

namespace PATConfigurator.Procedures.configurateTestMetod
{

    partial class controlIECControls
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
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.labePolarity = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.label_IEC = new ComponentFactory.Krypton.Toolkit.KryptonRadioButton();
            this.label_PRCD = new ComponentFactory.Krypton.Toolkit.KryptonRadioButton();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Controls.Add(this.labePolarity, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.label_IEC, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.label_PRCD, 1, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 29);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(532, 191);
            this.tableLayoutPanel1.TabIndex = 1;
            // 
            // labePolarity
            // 
            this.labePolarity.Location = new System.Drawing.Point(3, 3);
            this.labePolarity.Name = "labePolarity";
            this.labePolarity.Size = new System.Drawing.Size(74, 20);
            this.labePolarity.Tag = "labePolarity";
            this.labePolarity.TabIndex = 16;
            this.labePolarity.Values.Text = "labePolarity";
            // 
            // label_IEC
            // 
            this.label_IEC.Checked = true;
            this.label_IEC.Location = new System.Drawing.Point(83, 3);
            this.label_IEC.Name = "label_IEC";
            this.label_IEC.Size = new System.Drawing.Size(71, 20);
            this.label_IEC.Tag = "label_IEC";
            this.label_IEC.TabIndex = 17;
            this.label_IEC.Values.Text = "label_IEC";
            // 
            // label_PRCD
            // 
            this.label_PRCD.Location = new System.Drawing.Point(83, 29);
            this.label_PRCD.Name = "label_PRCD";
            this.label_PRCD.Size = new System.Drawing.Size(84, 20);
            this.label_PRCD.Tag = "label_PRCD";
            this.label_PRCD.TabIndex = 18;
            this.label_PRCD.Values.Text = "label_PRCD";
            // 
            // controlIECControls
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "controlIECControls";
            this.Size = new System.Drawing.Size(532, 220);
            this.Controls.SetChildIndex(this.tableLayoutPanel1, 0);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private KryptonLabel labePolarity;
        private KryptonRadioButton label_IEC;
        private KryptonRadioButton label_PRCD;
    }
}
