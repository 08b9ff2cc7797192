/*
 * Hosts a tabbed editor for procedure files, where each tab holds a controlProcedureBuilder and
 * two radio buttons filter the tabs by each builder's isUserProcedure flag. Adding, loading or
 * importing from Excel builds a FilesStructure whose path lies in the system temp directory and
 * passes it to OpenAutoProcedure, which adds a tab only when the builder's OpenFile succeeds.
 * Deleting a tab marks its element with Delete and records it in proceduresToDelete. GetProcedures
 * returns those records first and then the open tabs' elements. Tab titles come from
 * DecodeLanguage and SetPageName, and most lookups find tabs by bare file name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using ComponentFactory.Krypton.Navigator;
using DaslFetcher;
using DaslFetcher.Structures;
using ClosedXML.Excel;
using System.Security;

namespace PATConfigurator.Procedures
{
    internal class controlAutoProceduresListViewer : UserControl
    {
        /// <summary>
        /// Base names of the default files. A tab whose file is exactly "autoProcedure.proc" or
        /// "userProcedure.proc" (ignoring case) cannot be deleted from the UI and is titled with
        /// the localised defaultLanguage text. Language variants append "_" plus the language code
        /// before the extension.
        /// </summary>
        private const string autoProcedureFileName = "autoProcedure";
        private const string customProcedureFileName = "userProcedure";
        private const string autoProcedureFileExtension = ".proc";
        private const string autoProcedureExcelExtension = ".xlsx";
        /// <summary>
        /// Backing field for SerwiceMode. It is false until the property is set, so GetProcedures
        /// leaves out Auto_OME tabs by default.
        /// </summary>
        private bool _serwiceMode = false;

        /// <summary>
        /// Created on the first DeletePage call and null before that. Each entry already has Delete
        /// set to true. The list is cleared and nulled in OnHandleDestroyed.
        /// </summary>
        private List<FilesStructure> proceduresToDelete;

        private System.ComponentModel.IContainer components = null;
        private KryptonNavigator kryptonNavigator1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private ButtonSpecNavigator buttonAddNew;
        private ButtonSpecNavigator buttonDelete;
        private KryptonRadioButton radioAutoProcedure;
        private KryptonRadioButton radioCustomProcedures;
        private ButtonSpecNavigator buttonLoad;
        private ButtonSpecNavigator buttonSend;
        private ButtonSpecNavigator buttonSave;

        public controlAutoProceduresListViewer()
        {
            this.InitializeComponent();

            // Localised texts are loaded only at run time, so the designer keeps the placeholder
            // texts set in InitializeComponent.
            if (LicenseManager.UsageMode == LicenseUsageMode.Runtime)
            {
                this.buttonAddNew.Text = pat8xxConfigurator.lang.ReadString("controlAutoProceduresListViewer", "buttonAddNew", "buttonAddNew");
                this.radioAutoProcedure.Text = pat8xxConfigurator.lang.ReadString("controlAutoProceduresListViewer", "radioAutoProcedure", "radioAutoProcedure");
                this.radioCustomProcedures.Text = pat8xxConfigurator.lang.ReadString("controlAutoProceduresListViewer", "radioCustomProcedures", "radioCustomProcedures");
                this.buttonSave.Text = pat8xxConfigurator.lang.ReadString("controlAutoProceduresListViewer", "buttonSave", "buttonSave");
                this.buttonLoad.Text = pat8xxConfigurator.lang.ReadString("controlAutoProceduresListViewer", "buttonLoad", "buttonLoad");
                this.buttonSend.Text = pat8xxConfigurator.lang.ReadString("controlAutoProceduresListViewer", "buttonSend", "buttonSend");
            }
        }

        /// <summary>
        /// The setter shows the auto-procedure radio only in service mode. When service mode is
        /// switched off it forces the user-procedure radio on, and then it refilters the tabs.
        /// Switching service mode on keeps whichever radio is currently checked.
        /// </summary>
        internal bool SerwiceMode
        {
            get
            {
                return this._serwiceMode;
            }

            set
            {
                this._serwiceMode = value;

                this.radioAutoProcedure.Visible = this._serwiceMode;
                if (!this._serwiceMode)
                {

                    this.radioCustomProcedures.Checked = true;
                }
                // The auto flag is ANDed with service mode, so auto tabs stay hidden outside
                // service mode even if radioAutoProcedure still reports Checked.
                this.procedureShowTypChange(this.radioAutoProcedure.Checked && this._serwiceMode, this.radioCustomProcedures.Checked);
            }
        }

        /// <summary>
        /// Opens an existing file, so isNew is false.
        /// </summary>
        internal void OpenAutoProcedure(FilesStructure currentElement)
        {
            this.OpenAutoProcedure(currentElement, false);
        }

        /// <summary>
        /// Gives each call its own editor. OpenFile decides whether the element can be opened; if
        /// it cannot, the editor is disposed and no tab is added. Callers therefore cannot assume
        /// that a tab exists afterwards, which is why they test FileExists again. The title is
        /// derived from the element before bazaProcedur.Defragmentacja runs and before the page
        /// enters the navigator.
        /// </summary>
        internal void OpenAutoProcedure(FilesStructure currentElement, bool isNew)
        {
            controlProcedureBuilder controlProcedureBuilder = new controlProcedureBuilder();

            if (controlProcedureBuilder.OpenFile(currentElement, isNew))
            {
                controlProcedureBuilder.Dock = DockStyle.Fill;

                KryptonPage newPage = new KryptonPage();
                newPage.Controls.Add(controlProcedureBuilder);
                newPage.Text = this.DecodeLanguage(currentElement);

                controlProcedureBuilder.bazaProcedur.Defragmentacja();

                this.kryptonNavigator1.Pages.Add(newPage);
            }
            else
            {
                controlProcedureBuilder.Dispose();
                controlProcedureBuilder = null;
            }
        }

        /// <summary>
        /// Same as the two-argument form, except for the order of steps. The tab is added first,
        /// then the Excel rows are passed to AddFromExcell, and only then do bazaProcedur.Open and
        /// Defragmentacja run.
        /// </summary>
        internal void OpenAutoProcedure(FilesStructure currentElement, bool isNew, List<ProceduresFromExcell> excelList)
        {
            controlProcedureBuilder controlProcedureBuilder = new controlProcedureBuilder();

            if (controlProcedureBuilder.OpenFile(currentElement, isNew))
            {
                controlProcedureBuilder.Dock = DockStyle.Fill;

                KryptonPage newPage = new KryptonPage();
                newPage.Controls.Add(controlProcedureBuilder);
                newPage.Text = this.DecodeLanguage(currentElement);

                this.kryptonNavigator1.Pages.Add(newPage);
                controlProcedureBuilder.AddFromExcell(excelList);

                controlProcedureBuilder.bazaProcedur.Open();

                controlProcedureBuilder.bazaProcedur.Defragmentacja();
            }
            else
            {
                controlProcedureBuilder.Dispose();
                controlProcedureBuilder = null;
            }
        }

        /// <summary>
        /// Example: one deleted entry, one open Auto_OME tab and one open Auto_USER tab, with
        /// service mode off, give [deleted, Auto_USER]. Tabs whose first control is not a builder
        /// are skipped. Hidden tabs still count, because visibility is not checked.
        /// </summary>
        public FilesStructure[] GetProcedures()
        {
            var s = new System.Collections.Generic.List<FilesStructure>();
            if (this.proceduresToDelete != null)
            {
                s.AddRange(this.proceduresToDelete.ToArray());
            }

            for (int i = 0; i < this.kryptonNavigator1.Pages.Count; i++)
            {
                if (this.kryptonNavigator1.Pages[i].Controls[0] is controlProcedureBuilder)
                {
                    // Only Auto_OME elements depend on service mode. Auto_USER, Procedure and
                    // every other type are always included.
                    if (((controlProcedureBuilder)this.kryptonNavigator1.Pages[i].Controls[0]).CurrentElement.FileInformation.Type == FileParameters.FileType.Auto_OME)
                    {
                        if (this._serwiceMode)
                        {
                            s.Add(((controlProcedureBuilder)this.kryptonNavigator1.Pages[i].Controls[0]).CurrentElement);
                        }
                    }
                    else
                    {
                        s.Add(((controlProcedureBuilder)this.kryptonNavigator1.Pages[i].Controls[0]).CurrentElement);
                    }
                }
            }

            return s.ToArray();
        }

        /// <summary>
        /// Turns a language suffix into a tab title. With autoProceduresCount equal to 1, "NZ_85"
        /// becomes "iPAT2" and "NZ_86" becomes "iPAT3". In every other case the text is split on
        /// '_'.
        /// </summary>
        private string SetPageName(string lang)
        {
            if (pat8xxConfigurator.autoProceduresCount == 1)
            {
                switch (lang)
                {
                    case "NZ_85":
                        return "iPAT2";

                    case "NZ_86":
                        return "iPAT3";
                }
            }

            string[] p = lang.Split('_');


            // One part, e.g. "85", gives "PAT-85". More than two parts, e.g. "A_B_C", are returned
            // unchanged. Two parts are swapped, so "NZ_85" (when the count is not 1) gives
            // "PAT-85_NZ".
            if (p.Length == 1)
            {
                return "PAT-" + p[0];
            }
            if (p.Length > 2)
            {
                return lang;

            }

            return "PAT-" + p[1] + "_" + p[0];
        }

        /// <summary>
        /// Derives a tab title from the file name without its extension. Auto_OME names are
        /// stripped and formatted, so "autoProcedure_NZ_85.proc" gives "NZ_85" and then
        /// "PAT-85_NZ". Auto_USER and Procedure names are only stripped, so "userProcedure_EN.proc"
        /// gives "EN". Any other type gives an empty title.
        /// </summary>
        private string DecodeLanguage(FilesStructure currentElement)
        {
            string pageName = "";

            if (currentElement.FileInformation.Type == FileParameters.FileType.Auto_OME)
            {
                pageName = System.IO.Path.GetFileNameWithoutExtension(currentElement.FileInformation.Path);
                // The test for the bare default name ignores case. The Replace calls that follow
                // are case-sensitive and remove every occurrence of the prefix, not only a leading
                // one.
                if (pageName.ToLower() == autoProcedureFileName.ToLower())
                {
                    return pat8xxConfigurator.lang.ReadString("controlAutoProceduresListViewer", "defaultLanguage", "defaultLanguage");
                }
                pageName = pageName.Replace("autoProcedure_", null);
                pageName = this.SetPageName(pageName);
            }


            else if (currentElement.FileInformation.Type == FileParameters.FileType.Auto_USER)
            {
                pageName = System.IO.Path.GetFileNameWithoutExtension(currentElement.FileInformation.Path);
                if (pageName.ToLower() == customProcedureFileName.ToLower())
                {
                    return pat8xxConfigurator.lang.ReadString("controlAutoProceduresListViewer", "defaultLanguage", "defaultLanguage");
                }
                pageName = pageName.Replace("userProcedure_", null);
            }

            else if (currentElement.FileInformation.Type == FileParameters.FileType.Procedure)
            {
                pageName = System.IO.Path.GetFileNameWithoutExtension(currentElement.FileInformation.Path);

                // Procedure files may carry either prefix. This prefix test is case-sensitive,
                // while the default-name check inside it ignores case.
                if (pageName.StartsWith("autoProcedure_"))
                {
                    pageName = pageName.Replace("autoProcedure_", null);
                }
                else
                {
                    if (pageName.StartsWith(customProcedureFileName))
                    {
                        if (pageName.ToLower() == customProcedureFileName.ToLower())
                        {
                            return pat8xxConfigurator.lang.ReadString("controlAutoProceduresListViewer", "defaultLanguage", "defaultLanguage");
                        }
                        pageName = pageName.Replace("userProcedure_", null);
                    }
                }
            }

            return pageName;


        }

        /// <summary>
        /// Sets each builder tab's visibility from its isUserProcedure flag: user tabs follow
        /// showCustom and the others follow showAuto. The add-new button is shown only in the auto
        /// view.
        /// </summary>
        private void procedureShowTypChange(bool showAuto, bool showCustom)
        {
            for (int i = 0; i < this.kryptonNavigator1.Pages.Count; i++)
            {
                if (this.kryptonNavigator1.Pages[i].Controls[0] is controlProcedureBuilder)
                {
                    if (((controlProcedureBuilder)this.kryptonNavigator1.Pages[i].Controls[0]).isUserProcedure)
                    {
                        this.kryptonNavigator1.Pages[i].Visible = showCustom;
                    }
                    else
                    {
                        this.kryptonNavigator1.Pages[i].Visible = showAuto;
                    }
                }
            }

            // If the user view would be left with no visible tab, the default user procedure is
            // created. buttonAddNew_Click chooses its branch from radioAutoProcedure.Checked, not
            // from these arguments.
            if (this.kryptonNavigator1.Pages.VisibleCount == 0 && showCustom)
            {
                this.buttonAddNew_Click(this.buttonAddNew, new EventArgs());
            }

            this.buttonAddNew.Visible = showAuto;

        }

        /// <summary>
        /// CheckedChanged fires for both the radio being checked and the one being cleared. The
        /// Checked guard makes a switch refilter only once.
        /// </summary>
        private void radioAutoProcedure_CheckedChanged(object sender, EventArgs e)
        {
            if (this.radioAutoProcedure.Checked)
            {
                this.procedureShowTypChange(true, false);
            }
        }

        private void radioCustomProcedures_CheckedChanged(object sender, EventArgs e)
        {
            if (this.radioCustomProcedures.Checked)
            {
                this.procedureShowTypChange(false, true);
            }
        }

        /// <summary>
        /// For a builder tab, Delete is disabled only for the two default files (case-insensitive),
        /// Save is enabled, and Add New follows the auto radio. With no selection, or a tab without
        /// a builder, Delete and Save are both disabled.
        /// </summary>
        private void kryptonNavigator1_SelectedPageChanged(object sender, EventArgs e)
        {
            if (this.kryptonNavigator1.SelectedPage != null)
            {
                if (this.kryptonNavigator1.SelectedPage.Controls[0] is controlProcedureBuilder)
                {
                    string fileName = System.IO.Path.GetFileName(((controlProcedureBuilder)this.kryptonNavigator1.SelectedPage.Controls[0]).CurrentElement.FileInformation.Path);
                    if (fileName.ToLower() == (autoProcedureFileName + autoProcedureFileExtension).ToLower() || fileName.ToLower() == (customProcedureFileName + autoProcedureFileExtension).ToLower())
                    {
                        this.buttonDelete.Enabled = ButtonEnabled.False;
                    }
                    else
                    {
                        this.buttonDelete.Enabled = ButtonEnabled.True;
                    }
                    this.buttonSave.Enabled = ButtonEnabled.True;
                    if (this.radioAutoProcedure.Checked)
                    {
                        this.buttonAddNew.Visible = true;
                    }
                    else
                    {
                        this.buttonAddNew.Visible = false;
                    }

                    return;
                }
            }

            this.buttonDelete.Enabled = this.buttonSave.Enabled = ButtonEnabled.False;





        }

        /// <summary>
        /// The element is marked and recorded before any file work, so GetProcedures reports the
        /// deletion even when the file no longer exists. Callers pass FindPage results only after
        /// FileExists has returned true for the same name, so page is not null there.
        /// </summary>
        private void DeletePage(controlProcedureBuilder page)
        {
            string filePath = "";

            filePath = page.CurrentElement.FileInformation.Path;
            FilesStructure fs = page.CurrentElement;
            fs.Delete = true;

            if (this.proceduresToDelete == null)
            {
                this.proceduresToDelete = new List<FilesStructure>();
            }
            this.proceduresToDelete.Add(fs);

            if (System.IO.File.Exists(filePath))
            {
                // While a tab is selected, deletion goes through the builder's DeleteFile. When
                // DeleteFile reports failure, bazaProcedur.connectionReOpen is called and the tab
                // is still removed. With no selection, the file is deleted directly.
                if (this.kryptonNavigator1.SelectedPage != null)
                {
                    if (!page.DeleteFile(filePath))
                    {
                        page.bazaProcedur.connectionReOpen();

                    }
                }
                else
                {
                    System.IO.File.Delete(filePath);
                }
            }

            if (page.Parent is KryptonPage)
            {
                this.kryptonNavigator1.Pages.Remove(page.Parent as KryptonPage);
            }

            page.Dispose();

            // Selects the first tab that is still visible, which raises SelectedPageChanged and
            // refreshes the button states. If no tab is visible, the selection is left to the
            // navigator.
            for (int i = 0; i < this.kryptonNavigator1.Pages.Count; i++)
            {
                if (this.kryptonNavigator1.Pages[i].Visible)
                {
                    this.kryptonNavigator1.SelectedPage = this.kryptonNavigator1.Pages[i];
                    break;
                }
            }


        }

        /// <summary>
        /// Nothing happens unless the user answers Yes, and then only if the selected tab's first
        /// control is a builder.
        /// </summary>
        private void buttonDelete_Click(object sender, EventArgs e)
        {
            if (KryptonMessageBox.Show(pat8xxConfigurator.lang.ReadString("controlAutoProceduresListViewer", "confirmDeleteText", "confirmDeleteText"), pat8xxConfigurator.lang.ReadString("controlAutoProceduresListViewer", "confirmDeleteTitle", "confirmDeleteTitle"), MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                if (this.kryptonNavigator1.SelectedPage.Controls[0] is controlProcedureBuilder)
                {
                    this.DeletePage(this.kryptonNavigator1.SelectedPage.Controls[0] as controlProcedureBuilder);
                }
            }

        }

        /// <summary>
        /// Matches the exact, case-sensitive file name without its directory across all tabs,
        /// hidden ones included. So "userProcedure.proc" matches regardless of which temp folder
        /// holds it.
        /// </summary>
        private bool FileExists(string newFile)
        {
            for (int i = 0; i < this.kryptonNavigator1.Pages.Count; i++)
            {
                if (this.kryptonNavigator1.Pages[i].Controls[0] is controlProcedureBuilder)
                {
                    if (System.IO.Path.GetFileName(((controlProcedureBuilder)this.kryptonNavigator1.Pages[i].Controls[0]).CurrentElement.FileInformation.Path) == newFile)
                    {
                        return true;
                    }
                }
            }
            return false;
        }



        /// <summary>
        /// Uses the same matching rule as FileExists and returns the first matching builder, or
        /// null when none matches.
        /// </summary>
        private controlProcedureBuilder FindPage(string newFile)
        {
            for (int i = 0; i < this.kryptonNavigator1.Pages.Count; i++)
            {
                if (this.kryptonNavigator1.Pages[i].Controls[0] is controlProcedureBuilder)
                {
                    if (System.IO.Path.GetFileName(((controlProcedureBuilder)this.kryptonNavigator1.Pages[i].Controls[0]).CurrentElement.FileInformation.Path) == newFile)
                    {
                        return (controlProcedureBuilder)this.kryptonNavigator1.Pages[i].Controls[0];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Checking the user radio refilters the tabs, which may already create userProcedure.proc
        /// when no tab is visible. The explicit call then finds that file open and returns early,
        /// so at most one default user tab results.
        /// </summary>
        internal void prepareDefaultState()
        {
            this.radioCustomProcedures.Checked = true;
            this.buttonAddNew_Click(null, null);
        }

        /// <summary>
        /// Only hides the radios. The current filter and the tabs are left as they are.
        /// </summary>
        internal void prepareDefaultStateStandalone()
        {
            this.radioCustomProcedures.Visible = false;
            this.radioAutoProcedure.Visible = false;
        }

        /// <summary>
        /// Checking the auto radio shows the auto tabs through its CheckedChanged handler. Send
        /// stays disabled until an add or load enables it again.
        /// </summary>
        public void SetAutoprocedure()
        {
            this.radioAutoProcedure.Checked = true;
            this.radioCustomProcedures.Visible = false;
            buttonSend.Enabled = ButtonEnabled.False;
        }

        /// <summary>
        /// The auto branch asks for a language and builds "autoProcedure" plus "_" and lang plus
        /// ".proc". For example, "NZ_85" gives "autoProcedure_NZ_85.proc" and "" gives
        /// "autoProcedure.proc". A null language aborts. If that name is already open, Yes deletes
        /// the old tab first; No keeps it, and the second FileExists check then opens nothing.
        /// </summary>
        private void buttonAddNew_Click(object sender, EventArgs e)
        {
            if (this.radioAutoProcedure.Checked)
            {
                frmCreateNewAutoprocedureLang frm = new frmCreateNewAutoprocedureLang();

                if (frm.ShowDialog() == DialogResult.OK)
                {
                    string lang = frm.selectedLang;

                    if (lang == null)
                    {
                        frm.Dispose();
                        return;
                    }

                    string newFile = "";
                    if (this.radioAutoProcedure.Checked)
                    {
                        newFile = autoProcedureFileName;
                    }
                    if (lang.Length > 0)
                    {
                        newFile += "_" + lang;
                    }

                    newFile += autoProcedureFileExtension;

                    if (this.FileExists(newFile))
                    {
                        if (KryptonMessageBox.Show((IWin32Window)this.FindForm(), pat8xxConfigurator.lang.ReadString("controlAutoProceduresListViewer", "confirmOverrideFile", "confirmOverrideFile"), this.buttonLoad.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                        {
                            this.DeletePage(this.FindPage(newFile));
                        }
                    }

                    if (!this.FileExists(newFile))
                    {
                        FilesStructure fs = new FilesStructure();
                        fs.Overwrite = true;
                        fs.FileInformation = new FileParameters();
                        // GetTempPath ends with a directory separator, so the name is appended
                        // directly. isNew is true, so OpenFile receives an element whose file is
                        // new.
                        fs.FileInformation.Path = System.IO.Path.GetTempPath() + newFile;
                        if (this.radioAutoProcedure.Checked)
                        {
                            fs.FileInformation.Type = FileParameters.FileType.Auto_OME;
                        }
                        else
                        {
                            fs.FileInformation.Type = FileParameters.FileType.Auto_USER;
                        }

                        this.OpenAutoProcedure(fs, true);

                    }
                    frm.Dispose();
                }
                else
                {
                    frm.Dispose();
                }
            }
            else
            {



                // The user branch always uses the single file "userProcedure.proc", and it returns
                // early when that file is already open, in which case Send is not enabled.
                string newFile = customProcedureFileName + autoProcedureFileExtension;

                if (this.FileExists(newFile))
                {
                    return;
                }

                if (!this.FileExists(newFile))
                {
                    FilesStructure fs = new FilesStructure();
                    fs.Overwrite = true;
                    fs.FileInformation = new FileParameters();
                    fs.FileInformation.Path = System.IO.Path.GetTempPath() + newFile;

                    fs.FileInformation.Type = FileParameters.FileType.Auto_USER;


                    this.OpenAutoProcedure(fs, true);

                }
            }
            // Send is enabled after the auto branch even when the language dialog was cancelled.
            buttonSend.Enabled = ButtonEnabled.True;
        }

        /// <summary>
        /// Call GetProcedures before the handle is destroyed, because afterwards the deletion
        /// record is gone and the tabs no longer hold their builders.
        /// </summary>
        protected override void OnHandleDestroyed(EventArgs e)
        {
            //odpinanie kontrolek aby uaktualnic wielkosc zuzywanej pamieci
            for (int i = 0; i < this.kryptonNavigator1.Pages.Count; i++)
            {
                if (this.kryptonNavigator1.Pages[i].Controls[0] is controlProcedureBuilder)
                {
                    this.kryptonNavigator1.Pages[i].Controls[0].Dispose();
                    this.kryptonNavigator1.Pages[i].Controls.Clear();
                }
            }
            if (this.proceduresToDelete != null)
            {
                this.proceduresToDelete.Clear();
                this.proceduresToDelete = null;
            }

            base.OnHandleDestroyed(e);
        }

        /// <summary>
        /// The dialog proposes the temp file's name. The builder's CopyFile writes to the path the
        /// user picks, and only .proc is offered.
        /// </summary>
        private void buttonSave_Click(object sender, EventArgs e)
        {
            if (this.kryptonNavigator1.SelectedPage.Controls[0] is controlProcedureBuilder)
            {
                string tempFile = ((controlProcedureBuilder)this.kryptonNavigator1.SelectedPage.Controls[0]).CurrentElement.FileInformation.Path;
                System.Windows.Forms.SaveFileDialog s = new SaveFileDialog();
                s.FileName = System.IO.Path.GetFileName(tempFile);
                s.Filter = "*.proc|*.proc";
                if (s.ShowDialog((IWin32Window)this.FindForm()) == DialogResult.OK)
                {
                    ((controlProcedureBuilder)this.kryptonNavigator1.SelectedPage.Controls[0]).CopyFile(s.FileName);
                }
                s.Dispose();
                s = null;
            }
        }

        /// <summary>
        /// Copies the selected tab's file into a "tempDir" folder under the temp path as
        /// "userProcedure.proc", whatever the tab's type. It overwrites an earlier copy and creates
        /// the folder when it is missing. It then shows the credentials dialog modally.
        /// </summary>
        private async void buttonSend_Click(object sender, EventArgs e)
        {
            if (this.kryptonNavigator1.SelectedPage.Controls[0] is controlProcedureBuilder)
            {
                string tempDir = System.IO.Path.GetTempPath() + "tempDir";
                if (!System.IO.Directory.Exists(tempDir))
                {
                    System.IO.Directory.CreateDirectory(tempDir);
                }
                System.IO.File.Copy(((controlProcedureBuilder)this.kryptonNavigator1.SelectedPage.Controls[0]).CurrentElement.FileInformation.Path, tempDir + "\\userProcedure.proc", true);

                using (frmEnterCredentials frm = new frmEnterCredentials())
                {
                    frm.ShowDialog();
                }
            }



        }

        /// <summary>
        /// Chooses one of three paths. An .xlsx file (case-insensitive extension) always goes into
        /// the user procedure, whatever radio is checked. A .proc file in the user view is copied
        /// over the temp userProcedure.proc. In the auto view a language is asked for first. Every
        /// path asks before replacing an open tab of the same name.
        /// </summary>
        private void buttonLoad_Click(object sender, EventArgs e)
        {
            OpenFileDialog s = new OpenFileDialog();
            s.Filter = "*.proc;*.xlsx|*.proc;*.xlsx";
            if (s.ShowDialog((IWin32Window)this.FindForm()) == DialogResult.OK)
            {
                if (Path.GetExtension(s.FileName).ToLower() == autoProcedureExcelExtension)
                {

                    string newFile = customProcedureFileName + autoProcedureFileExtension;

                    if (this.FileExists(newFile))
                    {
                        if (KryptonMessageBox.Show((IWin32Window)this.FindForm(), pat8xxConfigurator.lang.ReadString("controlAutoProceduresListViewer", "confirmOverrideFile", "confirmOverrideFile"), this.buttonLoad.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                        {
                            this.DeletePage(this.FindPage(newFile));
                        }
                    }

                    if (!this.FileExists(newFile))
                    {

                        // The workbook is parsed only after any overwrite prompt. The rows then go
                        // into a new element (isNew is true) through the Excel overload of
                        // OpenAutoProcedure.
                        List<ProceduresFromExcell> ppp = this.ParseExcellAutoprocedures(s.FileName);

                        FilesStructure fs = new FilesStructure();
                        fs.Overwrite = true;
                        fs.FileInformation = new FileParameters();
                        fs.FileInformation.Path = System.IO.Path.GetTempPath() + newFile;
                        fs.FileInformation.Type = FileParameters.FileType.Auto_USER;

                        this.OpenAutoProcedure(fs, true, ppp);
                    }
                    buttonSend.Enabled = ButtonEnabled.True;

                    return;

                }

                if (this.radioCustomProcedures.Checked)
                {
                    string newFile = customProcedureFileName + autoProcedureFileExtension;

                    if (this.FileExists(newFile))
                    {
                        if (KryptonMessageBox.Show((IWin32Window)this.FindForm(), pat8xxConfigurator.lang.ReadString("controlAutoProceduresListViewer", "confirmOverrideFile", "confirmOverrideFile"), this.buttonLoad.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                        {
                            this.DeletePage(this.FindPage(newFile));
                        }
                    }

                    if (!this.FileExists(newFile))
                    {
                        FilesStructure fs = new FilesStructure();
                        fs.Destinition = null;
                        fs.Overwrite = true;
                        fs.FileInformation = new FileParameters();
                        fs.FileInformation.Path = System.IO.Path.GetTempPath() + newFile;
                        // The picked file is copied into the temp path with overwrite, and it is
                        // then opened as an existing file (isNew is false).
                        System.IO.File.Copy(s.FileName, fs.FileInformation.Path, true);
                        fs.FileInformation.Type = FileParameters.FileType.Auto_USER;
                        this.OpenAutoProcedure(fs, false);
                    }
                }
                else
                {
                    frmCreateNewAutoprocedureLang frm = new frmCreateNewAutoprocedureLang();

                    if (frm.ShowDialog() == DialogResult.OK)
                    {
                        string lang = frm.selectedLang;

                        if (lang == null)
                        {
                            frm.Dispose();
                            return;
                        }

                        string newFile = "";
                        if (this.radioAutoProcedure.Checked)
                        {
                            newFile = autoProcedureFileName;
                        }
                        else
                        {
                            newFile = customProcedureFileName;
                        }

                        if (lang.Length > 0)
                        {
                            newFile += "_" + lang;
                        }

                        string val = "";


                        // Looks for an open tab whose ToString() text equals "KryptonPage " plus
                        // lang and "_" followed by 86, 85 or 80, or "KryptonPage " followed by one
                        // of those numbers when lang is empty. A match is turned into a suffix;
                        // for example, lang "NZ" and a tab "KryptonPage NZ_85" give val "_NZ_85".
                        foreach (KryptonPage p in kryptonNavigator1.Pages)
                        {
                            string oldText = lang.Length == 0 ? newFile.Replace(newFile, "KryptonPage ") : newFile.Replace(newFile, "KryptonPage " + lang + "_");
                            if (p.ToString() == oldText + "86" || p.ToString() == oldText + "85" || p.ToString() == oldText + "80")
                            {
                                val = p.ToString();
                                val = val.Replace("KryptonPage ", "_");
                                break;
                            }
                        }

                        // Continuing the example, val becomes "NZ_85" and newFile loses "NZ",
                        // leaving "autoProcedure_". The final name is therefore
                        // "autoProcedure_NZ_85.proc". With an empty lang and a match on "85", the
                        // name is "autoProcedure_85.proc".
                        if (lang.Length > 0)
                        {
                            val = val.Replace("_" + lang, lang);
                            newFile = newFile.Replace(lang, null);
                        }
                        newFile = newFile + val + autoProcedureFileExtension;

                        if (this.FileExists(newFile))
                        {
                            if (KryptonMessageBox.Show((IWin32Window)this.FindForm(), pat8xxConfigurator.lang.ReadString("controlAutoProceduresListViewer", "confirmOverrideFile", "confirmOverrideFile"), this.buttonLoad.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                            {
                                this.DeletePage(this.FindPage(newFile));
                            }
                        }

                        if (!this.FileExists(newFile))
                        {
                            FilesStructure fs = new FilesStructure();
                            fs.Destinition = null;
                            fs.Overwrite = true;
                            fs.FileInformation = new FileParameters();
                            fs.FileInformation.Path = System.IO.Path.GetTempPath() + newFile;
                            System.IO.File.Copy(s.FileName, fs.FileInformation.Path, true);
                            if (this.radioAutoProcedure.Checked)
                            {
                                fs.FileInformation.Type = FileParameters.FileType.Auto_OME;
                            }
                            else
                            {
                                fs.FileInformation.Type = FileParameters.FileType.Auto_USER;
                            }
                            this.OpenAutoProcedure(fs, false);

                        }
                        frm.Dispose();
                    }
                    else
                    {
                        frm.Dispose();
                    }
                }
            }
            // Send is enabled after every .proc path, even when a dialog was cancelled.
            s.Dispose();
            s = null;
            buttonSend.Enabled = ButtonEnabled.True;

        }

        /// <summary>
        /// Reads only the first worksheet. Row 1 supplies the property names, and each later row up
        /// to the last used row becomes one ProceduresFromExcell. For every column up to the last
        /// used one, setProperty receives the trimmed header and the trimmed cell text. Example:
        /// headers in A1:C1 and data down to row 4 give 3 objects with 3 calls each. A sheet whose
        /// last used row is 1 gives an empty list.
        /// </summary>
        private List<ProceduresFromExcell> ParseExcellAutoprocedures(string fileName)
        {

            // Open the Excel file using ClosedXML.
            using (XLWorkbook workBook = new XLWorkbook(fileName))
            {
                //Read the first Sheet from Excel file.
                IXLWorksheet workSheet = workBook.Worksheet(1);

                int cc = workSheet.LastColumnUsed().ColumnNumber();
                int rr = workSheet.LastRowUsed().RowNumber();

                if (rr <= 1)
                {
                    return new List<ProceduresFromExcell>();
                }

                List<ProceduresFromExcell> r = new List<ProceduresFromExcell>(); 

                //Loop through the Worksheet rows.
                for (int i = 2; i <= rr; i++)
                {
                    ProceduresFromExcell s = new ProceduresFromExcell();

                    for (int ii = 1; ii <= cc; ii++)
                    {
                        s.setProperty( workSheet.Cell(1, ii).GetString().Trim(),workSheet.Cell(i, ii).GetString().Trim() );
                    }

                    r.Add(s);
                    
                }

                // Runs a full collection and waits for finalizers while the workbook is still open
                // inside the using block.
                System.GC.Collect();
                System.GC.WaitForPendingFinalizers();

                return r;
            }
        }

        /// <summary>
        /// Disposes the designer container when it exists, then the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The five actions are ButtonSpecs in the navigator's button area, not
        /// separate controls. Page reordering and the close button are turned off. The radios sit
        /// in a top-docked panel above the fill-docked navigator. The auto radio starts checked, so
        /// the auto view is active until SerwiceMode or another setup call changes it.
        /// </summary>
        private void InitializeComponent()
        {
            this.kryptonNavigator1 = new KryptonNavigator();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.radioAutoProcedure = new KryptonRadioButton();
            this.radioCustomProcedures = new KryptonRadioButton();
            this.buttonAddNew = new ButtonSpecNavigator();
            this.buttonDelete = new ButtonSpecNavigator();
            this.buttonLoad = new ButtonSpecNavigator();
            this.buttonSend = new ButtonSpecNavigator();
            this.buttonSave = new ButtonSpecNavigator();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonNavigator1)).BeginInit();
            this.kryptonNavigator1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // kryptonNavigator1
            // 
            this.kryptonNavigator1.AllowPageReorder = false;
            this.kryptonNavigator1.Bar.ItemOrientation = ButtonOrientation.FixedLeft;
            this.kryptonNavigator1.Bar.ItemSizing = BarItemSizing.SameWidthAndHeight;
            this.kryptonNavigator1.Bar.TabBorderStyle = TabBorderStyle.RoundedOutsizeLarge;
            this.kryptonNavigator1.Bar.TabStyle = TabStyle.Dock;
            this.kryptonNavigator1.Button.ButtonDisplayLogic = ButtonDisplayLogic.None;
            this.kryptonNavigator1.Button.ButtonSpecs.AddRange(new ButtonSpecNavigator[] {
            this.buttonAddNew,
            this.buttonDelete,
            this.buttonLoad,
            this.buttonSend,
            this.buttonSave});
            this.kryptonNavigator1.Button.CloseButtonAction = CloseButtonAction.None;
            this.kryptonNavigator1.Button.CloseButtonDisplay = ButtonDisplay.Hide;
            this.kryptonNavigator1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kryptonNavigator1.Location = new System.Drawing.Point(0, 40);
            this.kryptonNavigator1.Name = "kryptonNavigator1";
            this.kryptonNavigator1.Panel.PanelBackStyle = PaletteBackStyle.ControlClient;
            this.kryptonNavigator1.Size = new System.Drawing.Size(815, 501);
            this.kryptonNavigator1.TabIndex = 0;
            this.kryptonNavigator1.Text = "kryptonNavigator1";
            this.kryptonNavigator1.SelectedPageChanged += new System.EventHandler(this.kryptonNavigator1_SelectedPageChanged);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.radioAutoProcedure, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.radioCustomProcedures, 1, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(815, 40);
            this.tableLayoutPanel1.TabIndex = 1;
            // 
            // radioAutoProcedure
            // 
            this.radioAutoProcedure.Checked = true;
            this.radioAutoProcedure.LabelStyle = LabelStyle.TitleControl;
            this.radioAutoProcedure.Location = new System.Drawing.Point(3, 3);
            this.radioAutoProcedure.Name = "radioAutoProcedure";
            this.radioAutoProcedure.Size = new System.Drawing.Size(235, 34);
            this.radioAutoProcedure.TabIndex = 2;
            this.radioAutoProcedure.Values.Image = PATConfigurator.Properties.Resources.start_32;
            this.radioAutoProcedure.Values.Text = "radioAutoProcedure";
            this.radioAutoProcedure.CheckedChanged += new System.EventHandler(this.radioAutoProcedure_CheckedChanged);
            // 
            // radioCustomProcedures
            // 
            this.radioCustomProcedures.LabelStyle = LabelStyle.TitleControl;
            this.radioCustomProcedures.Location = new System.Drawing.Point(244, 3);
            this.radioCustomProcedures.Name = "radioCustomProcedures";
            this.radioCustomProcedures.Size = new System.Drawing.Size(267, 34);
            this.radioCustomProcedures.TabIndex = 3;
            this.radioCustomProcedures.Values.Image = PATConfigurator.Properties.Resources.userProcedure32;
            this.radioCustomProcedures.Values.Text = "radioCustomProcedures";
            this.radioCustomProcedures.CheckedChanged += new System.EventHandler(this.radioCustomProcedures_CheckedChanged);
            // 
            // buttonAddNew
            // 
            this.buttonAddNew.Image = PATConfigurator.Properties.Resources.add_32;
            this.buttonAddNew.Style = PaletteButtonStyle.Standalone;
            this.buttonAddNew.Text = "buttonAddNew";
            this.buttonAddNew.UniqueName = "F71B3AA872D74D0D29903C2175277BB9";
            this.buttonAddNew.Click += new System.EventHandler(this.buttonAddNew_Click);
            // 
            // buttonDelete
            // 
            this.buttonDelete.Image = PATConfigurator.Properties.Resources.delete_32;
            this.buttonDelete.Style = PaletteButtonStyle.Standalone;
            this.buttonDelete.UniqueName = "D9D75BF095F14E940D9F55FCF99387AE";
            this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
            // 
            // buttonLoad
            // 
            this.buttonLoad.Image = PATConfigurator.Properties.Resources.open_directory_32;
            this.buttonLoad.Style = PaletteButtonStyle.Standalone;
            this.buttonLoad.Text = "buttonLoad";
            this.buttonLoad.UniqueName = "15E28F18F95E4478A6A9548F6A316CA1";
            this.buttonLoad.Click += new System.EventHandler(this.buttonLoad_Click);
            // 
            // buttonSend
            // 
            this.buttonSend.Image = PATConfigurator.Properties.Resources.web_upload;
            this.buttonSend.Style = PaletteButtonStyle.Standalone;
            this.buttonSend.Text = "buttonSend";
            this.buttonSend.UniqueName = "15E28F18F95E4478A6A9548F6A316AA1";
            this.buttonSend.Click += new System.EventHandler(this.buttonSend_Click);
            // 
            // buttonSave
            // 
            this.buttonSave.Image = PATConfigurator.Properties.Resources.save_32;
            this.buttonSave.Style = PaletteButtonStyle.Standalone;
            this.buttonSave.Text = "buttonSave";
            this.buttonSave.UniqueName = "09FF9B3B05E44F98768023D90FA639C3";
            this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
            // 
            // controlAutoProceduresListViewer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.kryptonNavigator1);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "controlAutoProceduresListViewer";
            this.Size = new System.Drawing.Size(815, 541);
            ((System.ComponentModel.ISupportInitialize)(this.kryptonNavigator1)).EndInit();
            this.kryptonNavigator1.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
