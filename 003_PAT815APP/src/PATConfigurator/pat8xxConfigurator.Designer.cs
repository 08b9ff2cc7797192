using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using ComponentFactory.Krypton.Navigator;
using DaslFetcher.Structures;
using System.IO;
using PATConfigurator.Properties;
using DaslFetcher.Structures.Base;
using PATConfigurator.Procedures;

namespace PATConfigurator
{
    public class pat8xxConfigurator : UserControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        #region Controls
        private ComponentFactory.Krypton.Navigator.KryptonNavigator kryptonNavigator1;
        private PATConfigurator.Procedures.controlAutoProceduresListViewer controlAutoProceduresListViewer1;
        private PATConfigurator.MeterSetting.meterSetingControl meterSetingControl;
        #endregion
        #region controls charasteristics
        private DaslFetcher.Structures.FilesStructure[] _structures;
        #endregion
        internal static string[] subportedLang = new string[] { "EN", "PL", "NZ", "NL", "DE" };
        internal static Lang lang = null;
        public static int autoProceduresCount = 0;
        internal string[] proceduresToDelete = new string[] { "upWeld", "urWeld" };
        /// <summary>
        /// Initializes a new instance of the <see cref="pat8xxConfigurator"/> class.
        /// </summary>
        public pat8xxConfigurator()
        {
            InitializeComponent();
            if (LicenseManager.CurrentContext.UsageMode != LicenseUsageMode.Designtime)
            {

                HandleDestroyed += new EventHandler(Pat8xxConfigurator_HandleDestroyed);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="pat8xxConfigurator"/> class.
        /// </summary>
        /// <param name="structures">The structures.</param>
        /// <param name="language">The language.</param>
        public pat8xxConfigurator(FilesStructure[] structures,string language)
        {
            _structures = structures;
            lang = new Lang(Zasoby.LoadLang(language));
            InitializeComponent();
            lang.WczytajAutoDlaKontenera(this.Controls,false,"pat8xxConfigurator");
            FillControls();
            this.HandleDestroyed += new EventHandler(Pat8xxConfigurator_HandleDestroyed);
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="pat8xxConfigurator"/> class.
        /// </summary>
        /// <param name="language">The language.</param>
        public pat8xxConfigurator(string language)
        {
            lang = new Lang(Zasoby.LoadLang(language));
            InitializeComponent();
            lang.WczytajAutoDlaKontenera(this.Controls, false, "pat8xxConfigurator");
            FillControlsStandalone();
            pageSettings.Visible = false;
            pageDevelopSetting.Visible = false;
            this.HandleDestroyed += new EventHandler(Pat8xxConfigurator_HandleDestroyed);
            controlAutoProceduresListViewer1.SetAutoprocedure();
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="pat8xxConfigurator"/> class.
        /// </summary>
        /// <param name="files">The files.</param>
        /// <param name="language">The language.</param>
        public pat8xxConfigurator(string[] files, string language)
        {
            lang = new Lang(Zasoby.LoadLang(language));
            InitializeComponent();
            lang.WczytajAutoDlaKontenera(this.Controls, false, "pat8xxConfigurator");
            pageAutoProcedure.Visible = false;
            pageDevelopSetting.Visible = false;
            pageSettings.Visible = false;
            OpenFile(files);
            this.HandleDestroyed += new EventHandler(Pat8xxConfigurator_HandleDestroyed);
        }
        /// <summary>
        /// Handles the HandleDestroyed event of the Pat8xxConfigurator control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void Pat8xxConfigurator_HandleDestroyed(object sender, EventArgs e)
        {
        }
        #region Properites

        private bool _serwiceMode;
        public bool serviceMode
        {
            get { return _serwiceMode; }
            set { _serwiceMode = value; PrepareSerwiceView(); }
        }

        #endregion
        #region importat
        /// <summary>
        /// Prepares the standalone.
        /// </summary>
        private void PrepareStandalone()
        {
            if (pageDevelopSetting != null)
            {
                pageDevelopSetting.Visible = _serwiceMode;
            }
            if (controlAutoProceduresListViewer1 != null)
            {
                if (!pageAutoProcedure.Visible)
                {
                    controlAutoProceduresListViewer1.prepareDefaultState();
                    pageAutoProcedure.Visible = true;
                }
                else
                {
                    controlAutoProceduresListViewer1.prepareDefaultStateStandalone();
                }
            }
            if (meterSetingControl != null)
            {
                meterSetingControl.ServiceMode = _serwiceMode;
            }
        }

        /// <summary>
        /// Prepares the serwice view.
        /// </summary>
        private void PrepareSerwiceView()
        {
            if (pageDevelopSetting != null)
            {
                pageDevelopSetting.Visible = _serwiceMode;
            }
            if (controlAutoProceduresListViewer1 != null)
            {
                controlAutoProceduresListViewer1.SerwiceMode = _serwiceMode;
                if (!pageAutoProcedure.Visible)
                {
                    controlAutoProceduresListViewer1.prepareDefaultState();
                    pageAutoProcedure.Visible = true;
                }
            }
            if (meterSetingControl != null)
            {
                meterSetingControl.ServiceMode = _serwiceMode;
            }
        }

        private void OpenFile(string[] files)
        {
            List<FilesStructure> structures = new List<FilesStructure>();
            autoProceduresCount = 0;
            for (int i = 0; i < files.Length; i++)
            {
                string file = files[i];
                if (File.Exists(file))
                {
                    string fileName = Path.GetFileName(file);
                    if (Path.GetExtension(file).ToLower() == ".proc".ToLower())
                    {
                        if (fileName.ToLower().StartsWith("autoProcedure".ToLower()))
                        {
                            pageAutoProcedure.Visible = true;
                            FilesStructure struc = new FilesStructure();
                            struc.FileInformation = new FileParameters();
                            struc.FileInformation.Path = file;
                            struc.FileInformation.Type = FileParameters.FileType.file;
                            struc.StructureType = MemoryStructure.MemoryType.autoProcedures;
                            DeleteOldProcedures(struc.FileInformation.Path);
                            autoProceduresCount++;
                            structures.Add(struc);
                        }
                        else if (fileName.ToLower().StartsWith("userProcedure".ToLower()))
                        {
                            pageAutoProcedure.Visible = true;
                            FilesStructure struc = new FilesStructure();
                            struc.FileInformation = new FileParameters();
                            struc.FileInformation.Path = file;
                            struc.FileInformation.Type = FileParameters.FileType.file;
                            struc.StructureType = MemoryStructure.MemoryType.autoProcedures;
                            DeleteOldProcedures(struc.FileInformation.Path);
                            structures.Add(struc);
                        }

                    }
                    else if (fileName.ToLower() == "Settings.db".ToLower() || fileName.ToLower() == "Settings.db3".ToLower())
                    {
                        FilesStructure struc = new FilesStructure();
                        struc.FileInformation = new FileParameters();
                        struc.FileInformation.Path = file;
                        struc.FileInformation.Type = FileParameters.FileType.file;
                        struc.StructureType = MemoryStructure.MemoryType.fileSettings;
                        structures.Add(struc);
                    }
                    else if (fileName.ToLower() == "Dictionary.db".ToLower())
                    {
                        FilesStructure struc = new FilesStructure();
                        struc.FileInformation = new FileParameters();
                        struc.FileInformation.Path = file;
                        struc.FileInformation.Type = FileParameters.FileType.file;
                        struc.StructureType = MemoryStructure.MemoryType.fileSettings;
                        structures.Add(struc);
                    }
                    else if (fileName.ToLower() == "meterConfiguration.sqlite".ToLower())
                    {
                        FilesStructure struc = new FilesStructure();
                        struc.FileInformation = new FileParameters();
                        struc.FileInformation.Path = file;
                        struc.FileInformation.Type = FileParameters.FileType.file;
                        struc.StructureType = MemoryStructure.MemoryType.fileSettings;
                        structures.Add(struc);
                    }else if (Path.GetExtension(file)==".bmp")
                    {
                        FilesStructure struc = new FilesStructure();
                        struc.FileInformation = new FileParameters();
                        struc.FileInformation.Path = file;
                        struc.FileInformation.Type = FileParameters.FileType.file;
                        struc.StructureType = MemoryStructure.MemoryType.fileSettings;
                        structures.Add(struc);
                    }
                }
            }
            _structures = structures.ToArray();
            FillControls();
        }

        private void DeleteOldProcedures(string currentFilePath)
        {
            PAT815.ApplicationData.MeterSettingClass dataBase = new PAT815.ApplicationData.MeterSettingClass(currentFilePath);
            for (int i = 0; i <= proceduresToDelete.Length - 1; i++)
            {
                dataBase.DeleteProcedures(proceduresToDelete[i]);
            }
        }

        /// <summary>
        /// Fills the controls standalone.
        /// </summary>
        private void FillControlsStandalone()
        {
            try
            {

                var procedureStructure = new FilesStructure();
                procedureStructure.FileInformation = new FileParameters();
                procedureStructure.FileInformation.Path = Path.GetTempPath() + @"\userProcedure.proc";
                controlAutoProceduresListViewer1.OpenAutoProcedure(procedureStructure,true);

            }
            catch (Exception ex)
            {
                KryptonMessageBox.Show(ex.Message);
            }
            finally
            {
                PrepareStandalone();
            }
        }


        /// <summary>
        /// Fills the controls.
        /// </summary>
        private void FillControls()
        {
            try
            {
                for (int i = 0; i < _structures.Length; i++)
                {
                    FilesStructure structure = _structures[i];
                    if (structure.FileInformation.Type == FileParameters.FileType.function ||
                        structure.FileInformation.Type == FileParameters.FileType.standard)
                    {
                        controlAutoProceduresListViewer1.OpenAutoProcedure(structure);
                    }
                    else if (structure.FileInformation.Type == FileParameters.FileType.file)
                    {
                        if (structure.FileInformation.Path.EndsWith(".proc"))
                        {
                            if (structure.FileInformation.Path.EndsWith("userProcedure.proc"))
                            {
                                structure.FileInformation.Type = FileParameters.FileType.standard;
                            }
                            else
                            {
                                structure.FileInformation.Type = FileParameters.FileType.function;
                            }
                            controlAutoProceduresListViewer1.OpenAutoProcedure(structure);
                        }
                        else if (structure.FileInformation.Path.EndsWith("meterConfiguration.sqlite"))
                        {
                            developerMeterSettingControl.OpenFile(structure);
                        }
                        else if (structure.FileInformation.Path.EndsWith(".bmp"))
                        {
                            meterSetingControl.OpenFile(structure);
                        }
                        else
                        {
                            meterSetingControl.OpenFile(structure);
                            pageSettings.Visible = true;
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                KryptonMessageBox.Show(ex.Message);
            }
            finally
            {
                PrepareSerwiceView();
            }

        }

        /// <summary>
        /// Gets the configuration.
        /// </summary>
        /// <returns></returns>
        public FilesStructure[] GetConfiguration()
        {
            List<FilesStructure> structures = new List<FilesStructure>();
            if (pageSettings.Visible)
            {
                structures.Add(meterSetingControl.CurrentElementSettings);
                structures.Add(meterSetingControl.CurrentElementDictionary);
            }
            
            if (pageDevelopSetting.Visible)
            {
                FilesStructure element = developerMeterSettingControl.CurrentElement;
                if (element != null)
                {
                    structures.Add(element);
                }
            }
            if (pageAutoProcedure.Visible)
            {
                structures.AddRange(controlAutoProceduresListViewer1.GetProcedures());
            }
            List<FilesStructure> t = meterSetingControl.LogoList;
            if (t != null) structures.AddRange(t);

            controlAutoProceduresListViewer1.Dispose();
            controlAutoProceduresListViewer1 = null;
            meterSetingControl.Dispose();
            meterSetingControl = null;
            developerMeterSettingControl.Dispose();
            developerMeterSettingControl = null;

            return structures.ToArray();
        }
        #endregion
        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.HandleDestroyed" /> event.
        /// </summary>
        /// <param name="e">An <see cref="T:System.EventArgs" /> that contains the event data.</param>
        protected override void OnHandleDestroyed(EventArgs e)
        {
            base.OnHandleDestroyed(e);
        }
        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="T:System.Windows.Forms.Control" /> and its child controls and optionally releases the managed resources.
        /// </summary>
        protected override void DestroyHandle()
        {
            if (meterSetingControl != null)
            {
                meterSetingControl.Dispose();
                meterSetingControl = null;
            }
            if (controlAutoProceduresListViewer1 != null)
            {
                controlAutoProceduresListViewer1.Dispose();
                controlAutoProceduresListViewer1 = null;
            }
            if (developerMeterSettingControl != null)
            {
                developerMeterSettingControl.Dispose();
                developerMeterSettingControl = null;
            }
             lang= null;
            if (_structures != null)
            {
                Array.Clear(_structures, 0, _structures.Length);
                _structures = null;
            }
            base.DestroyHandle();
            GC.Collect();
        }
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

        #region Kod generowany przez Projektanta składników

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.kryptonNavigator1 = new ComponentFactory.Krypton.Navigator.KryptonNavigator();
            this.pageSettings = new ComponentFactory.Krypton.Navigator.KryptonPage();
            this.meterSetingControl = new PATConfigurator.MeterSetting.meterSetingControl();
            this.pageAutoProcedure = new ComponentFactory.Krypton.Navigator.KryptonPage();
            this.controlAutoProceduresListViewer1 = new PATConfigurator.Procedures.controlAutoProceduresListViewer();
            this.pageDevelopSetting = new ComponentFactory.Krypton.Navigator.KryptonPage();
            this.developerMeterSettingControl = new PATConfigurator.MeterSetting.developerMeterSettingControl();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonNavigator1)).BeginInit();
            this.kryptonNavigator1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pageSettings)).BeginInit();
            this.pageSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pageAutoProcedure)).BeginInit();
            this.pageAutoProcedure.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pageDevelopSetting)).BeginInit();
            this.pageDevelopSetting.SuspendLayout();
            this.SuspendLayout();
            // 
            // kryptonNavigator1
            // 
            this.kryptonNavigator1.Bar.BarMapImage = ComponentFactory.Krypton.Navigator.MapKryptonPageImage.LargeMedium;
            this.kryptonNavigator1.Bar.TabBorderStyle = ComponentFactory.Krypton.Toolkit.TabBorderStyle.SlantOutsizeFar;
            this.kryptonNavigator1.Bar.TabStyle = ComponentFactory.Krypton.Toolkit.TabStyle.OneNote;
            this.kryptonNavigator1.Button.ButtonDisplayLogic = ComponentFactory.Krypton.Navigator.ButtonDisplayLogic.None;
            this.kryptonNavigator1.Button.CloseButtonAction = ComponentFactory.Krypton.Navigator.CloseButtonAction.None;
            this.kryptonNavigator1.Button.CloseButtonDisplay = ComponentFactory.Krypton.Navigator.ButtonDisplay.Hide;
            this.kryptonNavigator1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kryptonNavigator1.Location = new System.Drawing.Point(0, 0);
            this.kryptonNavigator1.Name = "kryptonNavigator1";
            this.kryptonNavigator1.Pages.AddRange(new ComponentFactory.Krypton.Navigator.KryptonPage[] {
            this.pageSettings,
            this.pageDevelopSetting,
            this.pageAutoProcedure});
            this.kryptonNavigator1.Panel.PanelBackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.PanelAlternate;
            this.kryptonNavigator1.SelectedIndex = 1;
            this.kryptonNavigator1.Size = new System.Drawing.Size(515, 336);
            this.kryptonNavigator1.TabIndex = 0;
            this.kryptonNavigator1.Text = "kryptonNavigator1";
            // 
            // pageSettings
            // 
            this.pageSettings.AutoHiddenSlideSize = new System.Drawing.Size(200, 200);
            this.pageSettings.Controls.Add(this.meterSetingControl);
            this.pageSettings.Flags = 65534;
            this.pageSettings.ImageLarge = global::PATConfigurator.Properties.Resources.configureMeter_38;
            this.pageSettings.LastVisibleSet = true;
            this.pageSettings.MinimumSize = new System.Drawing.Size(50, 50);
            this.pageSettings.Name = "pageSettings";
            this.pageSettings.Size = new System.Drawing.Size(513, 289);
            this.pageSettings.Text = "pageSettings";
            this.pageSettings.ToolTipTitle = "Page ToolTip";
            this.pageSettings.UniqueName = "ACBE754F90724BF46E850F0D270A2EA8";
            // 
            // meterSetingControl
            // 
            this.meterSetingControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.meterSetingControl.Location = new System.Drawing.Point(0, 0);
            this.meterSetingControl.Name = "meterSetingControl";
            this.meterSetingControl.Size = new System.Drawing.Size(513, 289);
            this.meterSetingControl.TabIndex = 0;
            // 
            // pageAutoProcedure
            // 
            this.pageAutoProcedure.AutoHiddenSlideSize = new System.Drawing.Size(200, 200);
            this.pageAutoProcedure.Controls.Add(this.controlAutoProceduresListViewer1);
            this.pageAutoProcedure.Flags = 65534;
            this.pageAutoProcedure.ImageLarge = global::PATConfigurator.Properties.Resources.autoTest_38;
            this.pageAutoProcedure.LastVisibleSet = true;
            this.pageAutoProcedure.MinimumSize = new System.Drawing.Size(50, 50);
            this.pageAutoProcedure.Name = "pageAutoProcedure";
            this.pageAutoProcedure.Size = new System.Drawing.Size(513, 289);
            this.pageAutoProcedure.Text = "pageAutoProcedure";
            this.pageAutoProcedure.ToolTipTitle = "Page ToolTip";
            this.pageAutoProcedure.UniqueName = "A55D5E4DD7874113B19456C4A9C628FB";
            // 
            // controlAutoProceduresListViewer1
            // 
            this.controlAutoProceduresListViewer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.controlAutoProceduresListViewer1.Location = new System.Drawing.Point(0, 0);
            this.controlAutoProceduresListViewer1.Name = "controlAutoProceduresListViewer1";
            this.controlAutoProceduresListViewer1.Size = new System.Drawing.Size(513, 289);
            this.controlAutoProceduresListViewer1.TabIndex = 0;
            // 
            // pageDevelopSetting
            // 
            this.pageDevelopSetting.AutoHiddenSlideSize = new System.Drawing.Size(200, 200);
            this.pageDevelopSetting.Controls.Add(this.developerMeterSettingControl);
            this.pageDevelopSetting.Flags = 65534;
            this.pageDevelopSetting.ImageLarge = global::PATConfigurator.Properties.Resources.computer_38;
            this.pageDevelopSetting.LastVisibleSet = true;
            this.pageDevelopSetting.MinimumSize = new System.Drawing.Size(50, 50);
            this.pageDevelopSetting.Name = "pageDevelopSetting";
            this.pageDevelopSetting.Size = new System.Drawing.Size(513, 289);
            this.pageDevelopSetting.Text = "pageDevelopSetting";
            this.pageDevelopSetting.ToolTipTitle = "Page ToolTip";
            this.pageDevelopSetting.UniqueName = "BA336DDF37124139499451DD8E8A96A5";
            // 
            // developerMeterSettingControl
            // 
            this.developerMeterSettingControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.developerMeterSettingControl.Location = new System.Drawing.Point(0, 0);
            this.developerMeterSettingControl.Name = "developerMeterSettingControl";
            this.developerMeterSettingControl.Size = new System.Drawing.Size(513, 289);
            this.developerMeterSettingControl.TabIndex = 4;
            // 
            // pat8xxConfigurator
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.kryptonNavigator1);
            this.Name = "pat8xxConfigurator";
            this.Size = new System.Drawing.Size(515, 336);
            ((System.ComponentModel.ISupportInitialize)(this.kryptonNavigator1)).EndInit();
            this.kryptonNavigator1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pageSettings)).EndInit();
            this.pageSettings.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pageAutoProcedure)).EndInit();
            this.pageAutoProcedure.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pageDevelopSetting)).EndInit();
            this.pageDevelopSetting.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
        private ComponentFactory.Krypton.Navigator.KryptonPage pageSettings;
        private ComponentFactory.Krypton.Navigator.KryptonPage pageDevelopSetting;
        private ComponentFactory.Krypton.Navigator.KryptonPage pageAutoProcedure;
        private MeterSetting.developerMeterSettingControl developerMeterSettingControl;
 
    }

}
