namespace PATConfigurator
{
    partial class controlProcedureBuilder
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.dataGridViewProcedureList = new ComponentFactory.Krypton.Toolkit.KryptonDataGridView();
            this.buttonAddNew = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.buttonDelete = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.labelDescription = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.labelDescriptionValue = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.buttonCopyName = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.kryptonBorderEdge1 = new ComponentFactory.Krypton.Toolkit.KryptonBorderEdge();
            this.buttonUpdateAllVisualInspection = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.buttonEditName = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewProcedureList)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // dataGridViewProcedureList
            // 
            this.dataGridViewProcedureList.AllowUserToAddRows = false;
            this.dataGridViewProcedureList.AllowUserToDeleteRows = false;
            this.dataGridViewProcedureList.AllowUserToResizeRows = false;
            this.dataGridViewProcedureList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridViewProcedureList.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dataGridViewProcedureList.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.dataGridViewProcedureList.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.Disable;
            this.dataGridViewProcedureList.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewProcedureList.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.dataGridViewProcedureList.GridStyles.Style = ComponentFactory.Krypton.Toolkit.DataGridViewStyle.Mixed;
            this.dataGridViewProcedureList.GridStyles.StyleBackground = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.PanelAlternate;
            this.dataGridViewProcedureList.GridStyles.StyleColumn = ComponentFactory.Krypton.Toolkit.GridStyle.Sheet;
            this.dataGridViewProcedureList.GridStyles.StyleDataCells = ComponentFactory.Krypton.Toolkit.GridStyle.Sheet;
            this.dataGridViewProcedureList.GridStyles.StyleRow = ComponentFactory.Krypton.Toolkit.GridStyle.Sheet;
            this.dataGridViewProcedureList.Location = new System.Drawing.Point(3, 3);
            this.dataGridViewProcedureList.MultiSelect = false;
            this.dataGridViewProcedureList.Name = "dataGridViewProcedureList";
            this.dataGridViewProcedureList.ReadOnly = true;
            this.dataGridViewProcedureList.RowHeadersWidth = 4;
            this.dataGridViewProcedureList.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.tableLayoutPanel1.SetRowSpan(this.dataGridViewProcedureList, 4);
            this.dataGridViewProcedureList.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridViewProcedureList.Size = new System.Drawing.Size(216, 359);
            this.dataGridViewProcedureList.TabIndex = 0;
            // 
            // buttonAddNew
            // 
            this.buttonAddNew.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonAddNew.AutoSize = true;
            this.buttonAddNew.Location = new System.Drawing.Point(3, 368);
            this.buttonAddNew.Name = "buttonAddNew";
            this.buttonAddNew.Size = new System.Drawing.Size(216, 38);
            this.buttonAddNew.TabIndex = 1;
            this.buttonAddNew.Values.Image = global::PATConfigurator.Properties.Resources.add_32;
            this.buttonAddNew.Values.Text = "buttonAddNew";
            this.buttonAddNew.Click += new System.EventHandler(this.buttonAddNew_Click);
            // 
            // buttonDelete
            // 
            this.buttonDelete.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonDelete.AutoSize = true;
            this.buttonDelete.Location = new System.Drawing.Point(3, 412);
            this.buttonDelete.Name = "buttonDelete";
            this.buttonDelete.Size = new System.Drawing.Size(216, 38);
            this.buttonDelete.TabIndex = 2;
            this.buttonDelete.Values.Image = global::PATConfigurator.Properties.Resources.delete_32;
            this.buttonDelete.Values.Text = "buttonDelete";
            this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.ColumnCount = 4;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.buttonDelete, 0, 6);
            this.tableLayoutPanel1.Controls.Add(this.buttonAddNew, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.dataGridViewProcedureList, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.labelDescription, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.labelDescriptionValue, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.buttonCopyName, 2, 2);
            this.tableLayoutPanel1.Controls.Add(this.kryptonBorderEdge1, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.buttonUpdateAllVisualInspection, 2, 6);
            this.tableLayoutPanel1.Controls.Add(this.buttonEditName, 2, 3);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 7;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(700, 453);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // labelDescription
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.labelDescription, 2);
            this.labelDescription.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.BoldControl;
            this.labelDescription.Location = new System.Drawing.Point(232, 3);
            this.labelDescription.Name = "labelDescription";
            this.labelDescription.Size = new System.Drawing.Size(105, 20);
            this.labelDescription.TabIndex = 0;
            this.labelDescription.Values.Text = "labelDescription";
            // 
            // labelDescriptionValue
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.labelDescriptionValue, 2);
            this.labelDescriptionValue.Location = new System.Drawing.Point(232, 29);
            this.labelDescriptionValue.Name = "labelDescriptionValue";
            this.labelDescriptionValue.Size = new System.Drawing.Size(129, 20);
            this.labelDescriptionValue.TabIndex = 1;
            this.labelDescriptionValue.Values.Text = "labelDescriptionValue";
            // 
            // buttonCopyName
            // 
            this.buttonCopyName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCopyName.AutoSize = true;
            this.buttonCopyName.Location = new System.Drawing.Point(232, 55);
            this.buttonCopyName.Name = "buttonCopyName";
            this.buttonCopyName.Size = new System.Drawing.Size(141, 38);
            this.buttonCopyName.TabIndex = 2;
            this.buttonCopyName.Values.Image = global::PATConfigurator.Properties.Resources.Edit32;
            this.buttonCopyName.Values.Text = "buttonCopyName";
            this.buttonCopyName.Click += new System.EventHandler(this.buttonCopyName_Click);
            // 
            // kryptonBorderEdge1
            // 
            this.kryptonBorderEdge1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
            this.kryptonBorderEdge1.Location = new System.Drawing.Point(225, 3);
            this.kryptonBorderEdge1.Name = "kryptonBorderEdge1";
            this.kryptonBorderEdge1.Orientation = System.Windows.Forms.Orientation.Vertical;
            this.tableLayoutPanel1.SetRowSpan(this.kryptonBorderEdge1, 7);
            this.kryptonBorderEdge1.Size = new System.Drawing.Size(1, 447);
            this.kryptonBorderEdge1.Text = "kryptonBorderEdge1";
            // 
            // buttonUpdateAllVisualInspection
            // 
            this.buttonUpdateAllVisualInspection.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.buttonUpdateAllVisualInspection.AutoSize = true;
            this.tableLayoutPanel1.SetColumnSpan(this.buttonUpdateAllVisualInspection, 2);
            this.buttonUpdateAllVisualInspection.Location = new System.Drawing.Point(232, 412);
            this.buttonUpdateAllVisualInspection.Name = "buttonUpdateAllVisualInspection";
            this.buttonUpdateAllVisualInspection.Size = new System.Drawing.Size(223, 38);
            this.buttonUpdateAllVisualInspection.TabIndex = 5;
            this.buttonUpdateAllVisualInspection.Values.Image = global::PATConfigurator.Properties.Resources.Edit32;
            this.buttonUpdateAllVisualInspection.Values.Text = "buttonUpdateAllVisualInspection";
            this.buttonUpdateAllVisualInspection.Click += new System.EventHandler(this.buttonUpdateAllVisualInspection_Click);
            // 
            // buttonEditName
            // 
            this.buttonEditName.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.buttonEditName.Location = new System.Drawing.Point(232, 99);
            this.buttonEditName.Name = "buttonEditName";
            this.buttonEditName.Size = new System.Drawing.Size(141, 38);
            this.buttonEditName.TabIndex = 2;
            this.buttonEditName.Values.Image = global::PATConfigurator.Properties.Resources.Edit32;
            this.buttonEditName.Values.Text = "buttonEditName";
            this.buttonEditName.Click += new System.EventHandler(this.buttonEditName_Click);
            // 
            // controlProcedureBuilder
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "controlProcedureBuilder";
            this.Size = new System.Drawing.Size(700, 453);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewProcedureList)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private ComponentFactory.Krypton.Toolkit.KryptonDataGridView dataGridViewProcedureList;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel labelDescription;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel labelDescriptionValue;
        private ComponentFactory.Krypton.Toolkit.KryptonButton buttonEditName;
        private ComponentFactory.Krypton.Toolkit.KryptonButton buttonCopyName;
        private ComponentFactory.Krypton.Toolkit.KryptonButton buttonAddNew;
        private ComponentFactory.Krypton.Toolkit.KryptonButton buttonDelete;
        private ComponentFactory.Krypton.Toolkit.KryptonBorderEdge kryptonBorderEdge1;
        private ComponentFactory.Krypton.Toolkit.KryptonButton buttonUpdateAllVisualInspection;
    }
}
