namespace PATConfigurator.Procedures
{
    partial class frmEditProcedureName
    {
        /// <summary>
        /// Wymagana zmienna projektanta.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Wyczyść wszystkie używane zasoby.
        /// </summary>
        /// <param name="disposing">prawda, jeżeli zarządzane zasoby powinny zostać zlikwidowane; Fałsz w przeciwnym wypadku.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Kod generowany przez Projektanta formularzy systemu Windows

        /// <summary>
        /// Metoda wymagana do obsługi projektanta — nie należy modyfikować
        /// jej zawartości w edytorze kodu.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.labelShortName = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.textBoxShortName = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
            this.labelName = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.textBoxName = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
            this.buttonOK = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.buttonCancel = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.labelMeterMerge = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.kryptonCheckedListBox1 = new ComponentFactory.Krypton.Toolkit.KryptonCheckedListBox();
            this.textBoxDescription = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
            this.labelDescription = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.checkBoxMultibox = new ComponentFactory.Krypton.Toolkit.KryptonCheckBox();
            this.testList = new ComponentFactory.Krypton.Navigator.KryptonNavigator();
            this.pageVisualityTest = new ComponentFactory.Krypton.Navigator.KryptonPage();
            this.pageRPE = new ComponentFactory.Krypton.Navigator.KryptonPage();
            this.pageRISO = new ComponentFactory.Krypton.Navigator.KryptonPage();
            this.pageISUB = new ComponentFactory.Krypton.Navigator.KryptonPage();
            this.pageIPE = new ComponentFactory.Krypton.Navigator.KryptonPage();
            this.pageIdelta = new ComponentFactory.Krypton.Navigator.KryptonPage();
            this.pageIt = new ComponentFactory.Krypton.Navigator.KryptonPage();
            this.pageHV = new ComponentFactory.Krypton.Navigator.KryptonPage();
            this.pagePowerTest = new ComponentFactory.Krypton.Navigator.KryptonPage();
            this.pageIEC = new ComponentFactory.Krypton.Navigator.KryptonPage();
            this.pageFlashTest = new ComponentFactory.Krypton.Navigator.KryptonPage();
            this.pageRCD = new ComponentFactory.Krypton.Navigator.KryptonPage();
            this.controlVisualityTestConfigurate = new PATConfigurator.Procedures.configurateTestMetod.controlVisualityTestConfigurate();
            this.controlRPEConfigurate = new PATConfigurator.Procedures.configurateTestMetod.controlRPEConfigurate();
            this.controlRISOConfigurate = new PATConfigurator.Procedures.configurateTestMetod.controlRISOConfigurate();
            this.controlISUBConfigurate = new PATConfigurator.Procedures.configurateTestMetod.controlISUBConfigurate();
            this.controlIPEControls = new PATConfigurator.Procedures.configurateTestMetod.controlIPEControls();
            this.controlIdeltaConfigurate = new PATConfigurator.Procedures.configurateTestMetod.controlIdeltaConfigurate();
            this.controlItConfigurate = new PATConfigurator.Procedures.configurateTestMetod.controlItConfigurate();
            this.controlHVConfigurate = new PATConfigurator.Procedures.configurateTestMetod.controlHVConfigurate();
            this.controlPowerTestConfigurate = new PATConfigurator.Procedures.configurateTestMetod.controlPowerTestConfigurate();
            this.controlIECControls = new PATConfigurator.Procedures.configurateTestMetod.controlIECControls();
            this.controlRCDControls = new PATConfigurator.Procedures.configurateTestMetod.controlRCDControls();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.testList)).BeginInit();
            this.testList.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pageVisualityTest)).BeginInit();
            this.pageVisualityTest.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pageRPE)).BeginInit();
            this.pageRPE.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pageRISO)).BeginInit();
            this.pageRISO.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pageISUB)).BeginInit();
            this.pageISUB.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pageIPE)).BeginInit();
            this.pageIPE.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pageIdelta)).BeginInit();
            this.pageIdelta.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pageIt)).BeginInit();
            this.pageIt.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pageHV)).BeginInit();
            this.pageHV.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pagePowerTest)).BeginInit();
            this.pagePowerTest.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pageIEC)).BeginInit();
            this.pageIEC.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pageFlashTest)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pageRCD)).BeginInit();
            this.pageRCD.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.labelShortName, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.textBoxShortName, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.labelName, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.textBoxName, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.buttonOK, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.buttonCancel, 1, 5);
            this.tableLayoutPanel1.Controls.Add(this.testList, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.labelMeterMerge, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.kryptonCheckedListBox1, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.textBoxDescription, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.labelDescription, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.checkBoxMultibox, 0, 3);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 6;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(794, 665);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // labelShortName
            // 
            this.labelShortName.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.labelShortName.Location = new System.Drawing.Point(4, 3);
            this.labelShortName.Name = "labelShortName";
            this.labelShortName.Size = new System.Drawing.Size(98, 20);
            this.labelShortName.TabIndex = 0;
            this.labelShortName.Values.Text = "labelShortName";
            // 
            // textBoxShortName
            // 
            this.textBoxShortName.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.textBoxShortName.Location = new System.Drawing.Point(108, 3);
            this.textBoxShortName.Name = "textBoxShortName";
            this.textBoxShortName.Size = new System.Drawing.Size(100, 20);
            this.textBoxShortName.TabIndex = 1;
            this.textBoxShortName.TextChanged += new System.EventHandler(this.textBoxShortName_TextChanged);
            // 
            // labelName
            // 
            this.labelName.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.labelName.Location = new System.Drawing.Point(33, 29);
            this.labelName.Name = "labelName";
            this.labelName.Size = new System.Drawing.Size(69, 20);
            this.labelName.TabIndex = 2;
            this.labelName.Values.Text = "labelName";
            // 
            // textBoxName
            // 
            this.textBoxName.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.textBoxName.Location = new System.Drawing.Point(108, 29);
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.Size = new System.Drawing.Size(340, 20);
            this.textBoxName.TabIndex = 3;
            this.textBoxName.TextChanged += new System.EventHandler(this.textBoxName_TextChanged);
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOK.AutoSize = true;
            this.buttonOK.Location = new System.Drawing.Point(5, 624);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(97, 38);
            this.buttonOK.TabIndex = 6;
            this.buttonOK.Values.Image = global::PATConfigurator.Properties.Resources.ok_32;
            this.buttonOK.Values.Text = "buttonOK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.AutoSize = true;
            this.buttonCancel.Location = new System.Drawing.Point(108, 624);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(116, 38);
            this.buttonCancel.TabIndex = 7;
            this.buttonCancel.Values.Image = global::PATConfigurator.Properties.Resources.close3_32;
            this.buttonCancel.Values.Text = "buttonCancel";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // labelMeterMerge
            // 
            this.labelMeterMerge.Location = new System.Drawing.Point(454, 3);
            this.labelMeterMerge.Name = "labelMeterMerge";
            this.labelMeterMerge.Size = new System.Drawing.Size(105, 20);
            this.labelMeterMerge.TabIndex = 9;
            this.labelMeterMerge.Values.Text = "labelMeterMerge";
            // 
            // kryptonCheckedListBox1
            // 
            this.kryptonCheckedListBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.kryptonCheckedListBox1.CheckOnClick = true;
            this.kryptonCheckedListBox1.Location = new System.Drawing.Point(454, 29);
            this.kryptonCheckedListBox1.Name = "kryptonCheckedListBox1";
            this.tableLayoutPanel1.SetRowSpan(this.kryptonCheckedListBox1, 4);
            this.kryptonCheckedListBox1.Size = new System.Drawing.Size(337, 52);
            this.kryptonCheckedListBox1.TabIndex = 10;
            // 
            // textBoxDescription
            // 
            this.textBoxDescription.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxDescription.Location = new System.Drawing.Point(108, 55);
            this.textBoxDescription.Multiline = true;
            this.textBoxDescription.Name = "textBoxDescription";
            this.textBoxDescription.Size = new System.Drawing.Size(340, 70);
            this.textBoxDescription.TabIndex = 5;
            // 
            // labelDescription
            // 
            this.labelDescription.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelDescription.Location = new System.Drawing.Point(3, 55);
            this.labelDescription.Name = "labelDescription";
            this.labelDescription.Size = new System.Drawing.Size(99, 20);
            this.labelDescription.TabIndex = 4;
            this.labelDescription.Values.Text = "labelDescription";
            // 
            // checkBoxMultibox
            // 
            this.checkBoxMultibox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel1.SetColumnSpan(this.checkBoxMultibox, 2);
            this.checkBoxMultibox.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
            this.checkBoxMultibox.Location = new System.Drawing.Point(3, 131);
            this.checkBoxMultibox.Name = "checkBoxMultibox";
            this.checkBoxMultibox.Size = new System.Drawing.Size(445, 20);
            this.checkBoxMultibox.TabIndex = 0;
            this.checkBoxMultibox.Text = "checkBoxMultibox";
            this.checkBoxMultibox.Values.Text = "checkBoxMultibox";
            // 
            // testList
            // 
            this.testList.AllowPageDrag = true;
            this.testList.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.testList.AutoSize = true;
            this.testList.Bar.BarOrientation = ComponentFactory.Krypton.Toolkit.VisualOrientation.Left;
            this.testList.Bar.ItemOrientation = ComponentFactory.Krypton.Toolkit.ButtonOrientation.FixedTop;
            this.testList.Bar.ItemSizing = ComponentFactory.Krypton.Navigator.BarItemSizing.SameWidthAndHeight;
            this.testList.Bar.TabBorderStyle = ComponentFactory.Krypton.Toolkit.TabBorderStyle.SquareEqualSmall;
            this.testList.Bar.TabStyle = ComponentFactory.Krypton.Toolkit.TabStyle.StandardProfile;
            this.testList.Button.ButtonDisplayLogic = ComponentFactory.Krypton.Navigator.ButtonDisplayLogic.Context;
            this.testList.Button.CloseButtonAction = ComponentFactory.Krypton.Navigator.CloseButtonAction.None;
            this.testList.Button.CloseButtonDisplay = ComponentFactory.Krypton.Navigator.ButtonDisplay.Hide;
            this.testList.Button.CloseButtonShortcut = System.Windows.Forms.Keys.None;
            this.tableLayoutPanel1.SetColumnSpan(this.testList, 3);
            this.testList.Location = new System.Drawing.Point(3, 157);
            this.testList.Name = "testList";
            this.testList.Pages.AddRange(new ComponentFactory.Krypton.Navigator.KryptonPage[] {
            this.pageVisualityTest,
            this.pageRPE,
            this.pageRISO,
            this.pageISUB,
            this.pageIPE,
            this.pageIdelta,
            this.pageIt,
            this.pageHV,
            this.pagePowerTest,
            this.pageIEC,
            this.pageFlashTest,
            this.pageRCD});
            this.testList.SelectedIndex = 0;
            this.testList.Size = new System.Drawing.Size(788, 461);
            this.testList.StateCommon.Tab.Content.Image.ImageH = ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Near;
            this.testList.StateCommon.Tab.Content.ShortText.TextH = ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Near;
            this.testList.StateCommon.Tab.Content.ShortText.TextV = ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Center;
            this.testList.TabIndex = 8;
            this.testList.Text = "kryptonNavigator1";
            // 
            // pageVisualityTest
            // 
            this.pageVisualityTest.AutoHiddenSlideSize = new System.Drawing.Size(200, 200);
            this.pageVisualityTest.Controls.Add(this.controlVisualityTestConfigurate);
            this.pageVisualityTest.Flags = 65534;
            this.pageVisualityTest.LastVisibleSet = true;
            this.pageVisualityTest.MinimumSize = new System.Drawing.Size(50, 50);
            this.pageVisualityTest.Name = "pageVisualityTest";
            this.pageVisualityTest.Padding = new System.Windows.Forms.Padding(5);
            this.pageVisualityTest.Size = new System.Drawing.Size(672, 459);
            this.pageVisualityTest.Text = "pageVisualityTest";
            this.pageVisualityTest.ToolTipTitle = "Page ToolTip";
            this.pageVisualityTest.UniqueName = "E3FF7269662B4D844787A9998C99E66D";
            // 
            // pageRPE
            // 
            this.pageRPE.AutoHiddenSlideSize = new System.Drawing.Size(200, 200);
            this.pageRPE.Controls.Add(this.controlRPEConfigurate);
            this.pageRPE.Flags = 65534;
            this.pageRPE.ImageSmall = global::PATConfigurator.Properties.Resources.close3_32;
            this.pageRPE.LastVisibleSet = true;
            this.pageRPE.MinimumSize = new System.Drawing.Size(50, 50);
            this.pageRPE.Name = "pageRPE";
            this.pageRPE.Padding = new System.Windows.Forms.Padding(10);
            this.pageRPE.Size = new System.Drawing.Size(679, 459);
            this.pageRPE.Tag = "pageRPE";
            this.pageRPE.Text = "pageRPE";
            this.pageRPE.ToolTipTitle = "Page ToolTip";
            this.pageRPE.UniqueName = "28A76F47A2EC40218EBDC904123493B3";
            // 
            // pageRISO
            // 
            this.pageRISO.AutoHiddenSlideSize = new System.Drawing.Size(200, 200);
            this.pageRISO.Controls.Add(this.controlRISOConfigurate);
            this.pageRISO.Flags = 65534;
            this.pageRISO.LastVisibleSet = true;
            this.pageRISO.MinimumSize = new System.Drawing.Size(50, 50);
            this.pageRISO.Name = "pageRISO";
            this.pageRISO.Padding = new System.Windows.Forms.Padding(10);
            this.pageRISO.Size = new System.Drawing.Size(814, 360);
            this.pageRISO.Tag = "pageRISO";
            this.pageRISO.Text = "pageRISO";
            this.pageRISO.ToolTipTitle = "Page ToolTip";
            this.pageRISO.UniqueName = "11F2336649464A894FB1327BFCA267BE";
            // 
            // pageISUB
            // 
            this.pageISUB.AutoHiddenSlideSize = new System.Drawing.Size(200, 200);
            this.pageISUB.Controls.Add(this.controlISUBConfigurate);
            this.pageISUB.Flags = 65534;
            this.pageISUB.LastVisibleSet = true;
            this.pageISUB.MinimumSize = new System.Drawing.Size(50, 50);
            this.pageISUB.Name = "pageISUB";
            this.pageISUB.Padding = new System.Windows.Forms.Padding(10);
            this.pageISUB.Size = new System.Drawing.Size(814, 360);
            this.pageISUB.Tag = "pageISUB";
            this.pageISUB.Text = "pageISUB";
            this.pageISUB.ToolTipTitle = "Page ToolTip";
            this.pageISUB.UniqueName = "9AB2CFF33B0547368B977B730C7B38E3";
            // 
            // pageIPE
            // 
            this.pageIPE.AutoHiddenSlideSize = new System.Drawing.Size(200, 200);
            this.pageIPE.Controls.Add(this.controlIPEControls);
            this.pageIPE.Flags = 65534;
            this.pageIPE.LastVisibleSet = true;
            this.pageIPE.MinimumSize = new System.Drawing.Size(50, 50);
            this.pageIPE.Name = "pageIPE";
            this.pageIPE.Padding = new System.Windows.Forms.Padding(10);
            this.pageIPE.Size = new System.Drawing.Size(814, 360);
            this.pageIPE.Tag = "pageIPE";
            this.pageIPE.Text = "pageIPE";
            this.pageIPE.ToolTipTitle = "Page ToolTip";
            this.pageIPE.UniqueName = "81AF72D2E07049B57F90AC7E662AEC15";
            // 
            // pageIdelta
            // 
            this.pageIdelta.AutoHiddenSlideSize = new System.Drawing.Size(200, 200);
            this.pageIdelta.Controls.Add(this.controlIdeltaConfigurate);
            this.pageIdelta.Flags = 65534;
            this.pageIdelta.LastVisibleSet = true;
            this.pageIdelta.MinimumSize = new System.Drawing.Size(50, 50);
            this.pageIdelta.Name = "pageIdelta";
            this.pageIdelta.Size = new System.Drawing.Size(814, 360);
            this.pageIdelta.Text = "pageIdelta";
            this.pageIdelta.ToolTipTitle = "Page ToolTip";
            this.pageIdelta.UniqueName = "B2525C320C6740C3C3AEB9BE888520F2";
            // 
            // pageIt
            // 
            this.pageIt.AutoHiddenSlideSize = new System.Drawing.Size(200, 200);
            this.pageIt.Controls.Add(this.controlItConfigurate);
            this.pageIt.Flags = 65534;
            this.pageIt.LastVisibleSet = true;
            this.pageIt.MinimumSize = new System.Drawing.Size(50, 50);
            this.pageIt.Name = "pageIt";
            this.pageIt.Size = new System.Drawing.Size(814, 360);
            this.pageIt.Text = "pageIt";
            this.pageIt.ToolTipTitle = "Page ToolTip";
            this.pageIt.UniqueName = "751AFB2AEA364C1C0B8662B90C60F772";
            // 
            // pageHV
            // 
            this.pageHV.AutoHiddenSlideSize = new System.Drawing.Size(200, 200);
            this.pageHV.Controls.Add(this.controlHVConfigurate);
            this.pageHV.Flags = 65534;
            this.pageHV.LastVisibleSet = true;
            this.pageHV.MinimumSize = new System.Drawing.Size(50, 50);
            this.pageHV.Name = "pageHV";
            this.pageHV.Size = new System.Drawing.Size(814, 511);
            this.pageHV.Text = "pageHV";
            this.pageHV.TextTitle = "pageHV";
            this.pageHV.ToolTipTitle = "Page ToolTip";
            this.pageHV.UniqueName = "EF6B2312CECD4CEB96B44046484C106C";
            // 
            // pagePowerTest
            // 
            this.pagePowerTest.AutoHiddenSlideSize = new System.Drawing.Size(200, 200);
            this.pagePowerTest.Controls.Add(this.controlPowerTestConfigurate);
            this.pagePowerTest.Flags = 65534;
            this.pagePowerTest.LastVisibleSet = true;
            this.pagePowerTest.MinimumSize = new System.Drawing.Size(50, 50);
            this.pagePowerTest.Name = "pagePowerTest";
            this.pagePowerTest.Size = new System.Drawing.Size(814, 360);
            this.pagePowerTest.Text = "pagePowerTest";
            this.pagePowerTest.ToolTipTitle = "Page ToolTip";
            this.pagePowerTest.UniqueName = "BE62F4F811A8454AB9BD8B8F7ABE0A57";
            // 
            // pageIEC
            // 
            this.pageIEC.AutoHiddenSlideSize = new System.Drawing.Size(200, 200);
            this.pageIEC.Controls.Add(this.controlIECControls);
            this.pageIEC.Flags = 65534;
            this.pageIEC.LastVisibleSet = true;
            this.pageIEC.MinimumSize = new System.Drawing.Size(50, 50);
            this.pageIEC.Name = "pageIEC";
            this.pageIEC.Size = new System.Drawing.Size(814, 360);
            this.pageIEC.Text = "pageIEC";
            this.pageIEC.TextTitle = "pageIEC";
            this.pageIEC.ToolTipTitle = "Page ToolTip";
            this.pageIEC.UniqueName = "74F7599085594644EF9B9A6A01F13C4A";
            // 
            // pageFlashTest
            // 
            this.pageFlashTest.AutoHiddenSlideSize = new System.Drawing.Size(200, 200);
            this.pageFlashTest.Flags = 65534;
            this.pageFlashTest.LastVisibleSet = false;
            this.pageFlashTest.MinimumSize = new System.Drawing.Size(50, 50);
            this.pageFlashTest.Name = "pageFlashTest";
            this.pageFlashTest.Size = new System.Drawing.Size(814, 360);
            this.pageFlashTest.Text = "pageFlashTest";
            this.pageFlashTest.TextTitle = "pageFlashTest";
            this.pageFlashTest.ToolTipTitle = "Page ToolTip";
            this.pageFlashTest.UniqueName = "CCF70319C85D4B3D0E95DB9B94974240";
            this.pageFlashTest.Visible = false;
            // 
            // pageRCD
            // 
            this.pageRCD.AutoHiddenSlideSize = new System.Drawing.Size(200, 200);
            this.pageRCD.Controls.Add(this.controlRCDControls);
            this.pageRCD.Flags = 65534;
            this.pageRCD.LastVisibleSet = true;
            this.pageRCD.MinimumSize = new System.Drawing.Size(50, 50);
            this.pageRCD.Name = "pageRCD";
            this.pageRCD.Size = new System.Drawing.Size(814, 511);
            this.pageRCD.Text = "pageRCD";
            this.pageRCD.TextTitle = "pageRCD";
            this.pageRCD.ToolTipTitle = "Page ToolTip";
            this.pageRCD.UniqueName = "4EF86422297B4FD7F0A3025DCF850DF6";
            // 
            // controlVisualityTestConfigurate
            // 
            this.controlVisualityTestConfigurate.Dock = System.Windows.Forms.DockStyle.Fill;
            this.controlVisualityTestConfigurate.Location = new System.Drawing.Point(5, 5);
            this.controlVisualityTestConfigurate.Name = "controlVisualityTestConfigurate";
            this.controlVisualityTestConfigurate.Size = new System.Drawing.Size(662, 449);
            this.controlVisualityTestConfigurate.TabIndex = 0;
            // 
            // controlRPEConfigurate
            // 
            this.controlRPEConfigurate.AutoSize = true;
            this.controlRPEConfigurate.Location = new System.Drawing.Point(5, 5);
            this.controlRPEConfigurate.Name = "controlRPEConfigurate";
            this.controlRPEConfigurate.Size = new System.Drawing.Size(550, 150);
            this.controlRPEConfigurate.TabIndex = 0;
            // 
            // controlRISOConfigurate
            // 
            this.controlRISOConfigurate.AutoSize = true;
            this.controlRISOConfigurate.Location = new System.Drawing.Point(5, 5);
            this.controlRISOConfigurate.Name = "controlRISOConfigurate";
            this.controlRISOConfigurate.Size = new System.Drawing.Size(540, 136);
            this.controlRISOConfigurate.TabIndex = 0;
            // 
            // controlISUBConfigurate
            // 
            this.controlISUBConfigurate.AutoSize = true;
            this.controlISUBConfigurate.Location = new System.Drawing.Point(5, 5);
            this.controlISUBConfigurate.Name = "controlISUBConfigurate";
            this.controlISUBConfigurate.Size = new System.Drawing.Size(385, 83);
            this.controlISUBConfigurate.TabIndex = 0;
            // 
            // controlIPEControls
            // 
            this.controlIPEControls.AutoSize = true;
            this.controlIPEControls.Location = new System.Drawing.Point(5, 5);
            this.controlIPEControls.Name = "controlIPEControls";
            this.controlIPEControls.Size = new System.Drawing.Size(359, 135);
            this.controlIPEControls.TabIndex = 0;
            // 
            // controlIdeltaConfigurate
            // 
            this.controlIdeltaConfigurate.AutoSize = true;
            this.controlIdeltaConfigurate.Location = new System.Drawing.Point(5, 5);
            this.controlIdeltaConfigurate.Name = "controlIdeltaConfigurate";
            this.controlIdeltaConfigurate.Size = new System.Drawing.Size(369, 135);
            this.controlIdeltaConfigurate.TabIndex = 0;
            // 
            // controlItConfigurate
            // 
            this.controlItConfigurate.AutoSize = true;
            this.controlItConfigurate.Location = new System.Drawing.Point(5, 5);
            this.controlItConfigurate.Name = "controlItConfigurate";
            this.controlItConfigurate.Size = new System.Drawing.Size(368, 109);
            this.controlItConfigurate.TabIndex = 0;
            // 
            // controlHVConfigurate
            // 
            this.controlHVConfigurate.AutoSize = true;
            this.controlHVConfigurate.Location = new System.Drawing.Point(8, 7);
            this.controlHVConfigurate.Name = "controlHVConfigurate";
            this.controlHVConfigurate.Size = new System.Drawing.Size(267, 110);
            this.controlHVConfigurate.TabIndex = 0;
            // 
            // controlPowerTestConfigurate
            // 
            this.controlPowerTestConfigurate.AutoSize = true;
            this.controlPowerTestConfigurate.Location = new System.Drawing.Point(5, 5);
            this.controlPowerTestConfigurate.Name = "controlPowerTestConfigurate";
            this.controlPowerTestConfigurate.Size = new System.Drawing.Size(396, 83);
            this.controlPowerTestConfigurate.TabIndex = 0;
            // 
            // controlIECControls
            // 
            this.controlIECControls.AutoSize = true;
            this.controlIECControls.Location = new System.Drawing.Point(8, 5);
            this.controlIECControls.Name = "controlIECControls";
            this.controlIECControls.Size = new System.Drawing.Size(390, 216);
            this.controlIECControls.TabIndex = 0;
            // 
            // controlRCDControls
            // 
            this.controlRCDControls.AutoSize = true;
            this.controlRCDControls.Location = new System.Drawing.Point(7, 7);
            this.controlRCDControls.Name = "controlRCDControls";
            this.controlRCDControls.Size = new System.Drawing.Size(513, 240);
            this.controlRCDControls.TabIndex = 0;
            // 
            // frmEditProcedureName
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(794, 665);
            this.Controls.Add(this.tableLayoutPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmEditProcedureName";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "frmEditProcedureName";
            this.Load += new System.EventHandler(this.frmEditProcedureName_Load);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.testList)).EndInit();
            this.testList.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pageVisualityTest)).EndInit();
            this.pageVisualityTest.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pageRPE)).EndInit();
            this.pageRPE.ResumeLayout(false);
            this.pageRPE.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pageRISO)).EndInit();
            this.pageRISO.ResumeLayout(false);
            this.pageRISO.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pageISUB)).EndInit();
            this.pageISUB.ResumeLayout(false);
            this.pageISUB.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pageIPE)).EndInit();
            this.pageIPE.ResumeLayout(false);
            this.pageIPE.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pageIdelta)).EndInit();
            this.pageIdelta.ResumeLayout(false);
            this.pageIdelta.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pageIt)).EndInit();
            this.pageIt.ResumeLayout(false);
            this.pageIt.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pageHV)).EndInit();
            this.pageHV.ResumeLayout(false);
            this.pageHV.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pagePowerTest)).EndInit();
            this.pagePowerTest.ResumeLayout(false);
            this.pagePowerTest.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pageIEC)).EndInit();
            this.pageIEC.ResumeLayout(false);
            this.pageIEC.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pageFlashTest)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pageRCD)).EndInit();
            this.pageRCD.ResumeLayout(false);
            this.pageRCD.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel labelShortName;
        private ComponentFactory.Krypton.Toolkit.KryptonTextBox textBoxShortName;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel labelName;
        private ComponentFactory.Krypton.Toolkit.KryptonTextBox textBoxName;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel labelDescription;
        private ComponentFactory.Krypton.Toolkit.KryptonButton buttonOK;
        private ComponentFactory.Krypton.Toolkit.KryptonButton buttonCancel;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel labelMeterMerge;
        private ComponentFactory.Krypton.Toolkit.KryptonCheckedListBox kryptonCheckedListBox1;
        private ComponentFactory.Krypton.Toolkit.KryptonTextBox textBoxDescription;
        private ComponentFactory.Krypton.Toolkit.KryptonCheckBox checkBoxMultibox;
        private ComponentFactory.Krypton.Navigator.KryptonNavigator testList;
        private ComponentFactory.Krypton.Navigator.KryptonPage pageVisualityTest;
        private configurateTestMetod.controlVisualityTestConfigurate controlVisualityTestConfigurate;
        private ComponentFactory.Krypton.Navigator.KryptonPage pageRPE;
        private configurateTestMetod.controlRPEConfigurate controlRPEConfigurate;
        private ComponentFactory.Krypton.Navigator.KryptonPage pageRISO;
        private configurateTestMetod.controlRISOConfigurate controlRISOConfigurate;
        private ComponentFactory.Krypton.Navigator.KryptonPage pageISUB;
        private configurateTestMetod.controlISUBConfigurate controlISUBConfigurate;
        private ComponentFactory.Krypton.Navigator.KryptonPage pageIPE;
        private configurateTestMetod.controlIPEControls controlIPEControls;
        private ComponentFactory.Krypton.Navigator.KryptonPage pageIdelta;
        private configurateTestMetod.controlIdeltaConfigurate controlIdeltaConfigurate;
        private ComponentFactory.Krypton.Navigator.KryptonPage pageIt;
        private configurateTestMetod.controlItConfigurate controlItConfigurate;
        private ComponentFactory.Krypton.Navigator.KryptonPage pageHV;
        private configurateTestMetod.controlHVConfigurate controlHVConfigurate;
        private ComponentFactory.Krypton.Navigator.KryptonPage pagePowerTest;
        private configurateTestMetod.controlPowerTestConfigurate controlPowerTestConfigurate;
        private ComponentFactory.Krypton.Navigator.KryptonPage pageIEC;
        private configurateTestMetod.controlIECControls controlIECControls;
        private ComponentFactory.Krypton.Navigator.KryptonPage pageFlashTest;
        private ComponentFactory.Krypton.Navigator.KryptonPage pageRCD;
        private configurateTestMetod.controlRCDControls controlRCDControls;
    }
}
