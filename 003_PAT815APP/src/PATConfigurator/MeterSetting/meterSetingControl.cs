/*
 * Edits the files the host hands over, each passed in through OpenFile, which sorts them by name.
 * Dictionary.db goes to DictionaryClass, any .bmp joins the logo list, and every other file is
 * opened as a settings file with ApplicationSettingClass. Plain settings are edited in a grid.
 * Keys listed in defaultTests are edited through the matching step control, whose configuration is
 * serialized back into the settings file when another test is chosen or the file closes.
 * Dictionary edits are written on every change, and a logo is changed by copying a chosen bitmap
 * over the host's file. Dispose saves the pending default test and closes both files.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using ComponentFactory.Krypton.Navigator;
using DaslFetcher.Structures;
using PAT815.ApplicationData;
using PATConfigurator.Procedures;
using PATConfigurator.Procedures.configurateTestMetod;

namespace PATConfigurator.MeterSetting
{
    /// <summary>
    /// Strona ustawien miernika: plik ustawien (Settings.db, przez ApplicationSettingClass) - ustawienia i domyslne parametry testow,
    /// slownik (Dictionary.db, przez DictionaryClass) i logo (*.bmp) otrzymane od hosta. Zmiany trafiaja do tych plikow;
    /// zamkniecie kontrolki zapisuje bufor ustawien i zamyka pliki, ktore GetConfiguration oddaje hostowi.
    /// </summary>
    internal class meterSetingControl : mainFormChildrenControl
    {
        private FilesStructure _settings;
        private FilesStructure _dictionary;
        private List<FilesStructure> _logos;
        private ApplicationSettingClass settingFile;
        private DictionaryClass dictionaryFile;

        /// <summary>Klucze domyslnych parametrow testow i kontrolki krokow, ktorymi sa edytowane.</summary>
        private static readonly Dictionary<ApplicationSettingClass.settingKey, Func<controlTestBaseConfigurate>> defaultTests = new Dictionary<ApplicationSettingClass.settingKey, Func<controlTestBaseConfigurate>>()
        {
            { ApplicationSettingClass.settingKey.testDefaultSetting_VisualTest, () => new controlVisualityTestConfigurate() },
            { ApplicationSettingClass.settingKey.testDefaultSetting_RPE, () => new controlRPEConfigurate() },
            { ApplicationSettingClass.settingKey.testDefaultSetting_RISO, () => new controlRISOConfigurate() },
            { ApplicationSettingClass.settingKey.testDefaultSetting_Isub, () => new controlISUBConfigurate() },
            { ApplicationSettingClass.settingKey.testDefaultSetting_IPE, () => new controlIPEControls() },
            { ApplicationSettingClass.settingKey.testDefaultSetting_Idelta, () => new controlIdeltaConfigurate() },
            { ApplicationSettingClass.settingKey.testDefaultSetting_It, () => new controlItConfigurate() },
            { ApplicationSettingClass.settingKey.testDefaultSetting_Power, () => new controlPowerTestConfigurate() },
            { ApplicationSettingClass.settingKey.testDefaultSetting_IEC, () => new controlIECControls() },
            { ApplicationSettingClass.settingKey.testDefaultSetting_HV, () => new controlHVConfigurate() },
            { ApplicationSettingClass.settingKey.testDefaultSetting_RCD, () => new controlRCDControls() },
        };

        private KryptonNavigator navigator;
        private KryptonPage pageMeterSettings;
        private KryptonPage pageDefaultTests;
        private KryptonPage pageDictionary;
        private KryptonPage pageLogo;
        private KryptonDataGridView gridSettings;
        private KryptonComboBox comboDefaultTest;
        private Panel panelDefaultTest;
        /// <summary>
        /// Key of the test whose control is in panelDefaultTest. Null means none, which makes
        /// SaveDefaultTest do nothing.
        /// </summary>
        private ApplicationSettingClass.settingKey? currentDefaultTest;
        private KryptonComboBox comboDictionaryType;
        private KryptonComboBox comboDictionaryLang;
        private KryptonDataGridView gridDictionary;
        private KryptonTextBox textBoxDictionaryValue;
        private KryptonButton buttonDictionaryAdd;
        private KryptonButton buttonDictionaryDelete;
        private ListBox listLogo;
        private PictureBox pictureLogo;
        private KryptonButton buttonLogoChange;

        public meterSetingControl()
        {
            navigator = new KryptonNavigator() { Name = "navigator", Dock = DockStyle.Fill };
            pageMeterSettings = NewPage("pageMeterSettings");
            pageDefaultTests = NewPage("pageDefaultTests");
            pageDictionary = NewPage("pageDictionary");
            pageLogo = NewPage("pageLogo");

            gridSettings = NewGrid("gridSettings");
            gridSettings.Columns.Add("settingKey", "settingKey");
            gridSettings.Columns.Add("settingValue", "settingValue");
            // Column 0 shows the key name and cannot be edited. Only column 1 changes are written
            // back.
            gridSettings.Columns[0].ReadOnly = true;
            gridSettings.CellValueChanged += gridSettings_CellValueChanged;
            pageMeterSettings.Controls.Add(gridSettings);

            comboDefaultTest = new KryptonComboBox() { Name = "comboDefaultTest", Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList };
            // The combo items are boxed settingKey values, which
            // comboDefaultTest_SelectedIndexChanged casts back.
            comboDefaultTest.Items.AddRange(new List<ApplicationSettingClass.settingKey>(defaultTests.Keys).ConvertAll(k => (object)k).ToArray());
            comboDefaultTest.SelectedIndexChanged += comboDefaultTest_SelectedIndexChanged;
            panelDefaultTest = new Panel() { Name = "panelDefaultTest", Dock = DockStyle.Fill };
            // A Fill control is added before the Top control, since WinForms docks the last added
            // control first and leaves the Fill control the space that remains.
            pageDefaultTests.Controls.Add(panelDefaultTest);
            pageDefaultTests.Controls.Add(comboDefaultTest);

            comboDictionaryType = new KryptonComboBox() { Name = "comboDictionaryType", Width = 200, DropDownStyle = ComboBoxStyle.DropDownList };
            comboDictionaryType.Items.AddRange(Array.ConvertAll((DictionaryClass.DictionaryType[])Enum.GetValues(typeof(DictionaryClass.DictionaryType)), t => (object)t));
            comboDictionaryLang = new KryptonComboBox() { Name = "comboDictionaryLang", Width = 80, DropDownStyle = ComboBoxStyle.DropDownList };
            // Selected items are later cast to string, so these entries must be strings.
            comboDictionaryLang.Items.AddRange(pat8xxConfigurator.subportedLang);
            comboDictionaryType.SelectedIndexChanged += (s, e) => LoadDictionary();
            // Changing either the type or the language reloads the grid for that pair.
            comboDictionaryLang.SelectedIndexChanged += (s, e) => LoadDictionary();
            textBoxDictionaryValue = new KryptonTextBox() { Name = "textBoxDictionaryValue", Width = 200 };
            buttonDictionaryAdd = new KryptonButton() { Name = "buttonDictionaryAdd", AutoSize = true };
            buttonDictionaryAdd.Values.Image = Properties.Resources.add_32;
            buttonDictionaryAdd.Click += buttonDictionaryAdd_Click;
            buttonDictionaryDelete = new KryptonButton() { Name = "buttonDictionaryDelete", AutoSize = true };
            buttonDictionaryDelete.Values.Image = Properties.Resources.delete_32;
            buttonDictionaryDelete.Click += buttonDictionaryDelete_Click;
            FlowLayoutPanel dictionaryBar = new FlowLayoutPanel() { Name = "dictionaryBar", Dock = DockStyle.Top, AutoSize = true };
            dictionaryBar.Controls.AddRange(new Control[] { comboDictionaryType, comboDictionaryLang, textBoxDictionaryValue, buttonDictionaryAdd, buttonDictionaryDelete });
            gridDictionary = NewGrid("gridDictionary");
            gridDictionary.Columns.Add("DIC_Value", "DIC_Value");
            gridDictionary.CellValueChanged += gridDictionary_CellValueChanged;
            pageDictionary.Controls.Add(gridDictionary);
            pageDictionary.Controls.Add(dictionaryBar);

            listLogo = new ListBox() { Name = "listLogo", Dock = DockStyle.Left, Width = 200 };
            listLogo.SelectedIndexChanged += (s, e) => ShowLogo();
            pictureLogo = new PictureBox() { Name = "pictureLogo", Dock = DockStyle.Fill, SizeMode = PictureBoxSizeMode.Zoom };
            buttonLogoChange = new KryptonButton() { Name = "buttonLogoChange", Dock = DockStyle.Bottom, Height = 40 };
            buttonLogoChange.Values.Image = Properties.Resources.open_directory_32;
            buttonLogoChange.Click += buttonLogoChange_Click;
            // The Fill picture is added first so the list and button are docked before it and the
            // picture takes the rest.
            pageLogo.Controls.AddRange(new Control[] { pictureLogo, listLogo, buttonLogoChange });

            navigator.Pages.AddRange(new KryptonPage[] { pageMeterSettings, pageDefaultTests, pageDictionary, pageLogo });
            Controls.Add(navigator);
            if (pat8xxConfigurator.lang != null)
            {
                // This walk only covers controls. Pages get their text by name below, and column
                // headers, which are not controls, are handled after that; in both cases the name
                // is the fallback text.
                pat8xxConfigurator.lang.WczytajAutoDlaKontenera(Controls, false, "meterSetingControl");
                foreach (KryptonPage page in navigator.Pages)
                    page.Text = pat8xxConfigurator.lang.ReadString("meterSetingControl", page.Name, page.Name);
                foreach (DataGridViewColumn column in new List<DataGridViewColumn>() { gridSettings.Columns[0], gridSettings.Columns[1], gridDictionary.Columns[0] })
                    column.HeaderText = pat8xxConfigurator.lang.ReadString("meterSetingControl", column.Name, column.Name);
            }
        }

        internal bool ServiceMode { get; set; }

        internal void OpenFile(FilesStructure structure)
        {
            // Lowercasing makes the name match case-insensitive, so "Dictionary.DB" counts as the
            // dictionary.
            string fileName = Path.GetFileName(structure.FileInformation.Path).ToLower();
            if (fileName == "dictionary.db")
            {
                _dictionary = structure;
                // The previous dictionary is closed before the new one opens. If Open fails,
                // dictionaryFile stays null and the page is hidden, but _dictionary still holds
                // the structure.
                CloseDictionary();
                dictionaryFile = new DictionaryClass();
                dictionaryFile.customPathToSettingFile = structure.FileInformation.Path;
                if (!dictionaryFile.Open())
                    CloseDictionary();
                // Setting an index can already trigger LoadDictionary; the explicit call covers
                // the case where the index was already 0 and no event fires.
                comboDictionaryType.SelectedIndex = 0;
                comboDictionaryLang.SelectedIndex = 0;
                LoadDictionary();
            }
            else if (Path.GetExtension(fileName) == ".bmp")
            {
                // _logos stays null until the first bitmap arrives. While it is null, the logo
                // page is hidden and LogoList returns null.
                if (_logos == null)
                    _logos = new List<FilesStructure>();
                _logos.Add(structure);
                listLogo.Items.Add(Path.GetFileName(structure.FileInformation.Path));
                // Selecting the first logo triggers ShowLogo, so a picture is shown at once.
                if (listLogo.SelectedIndex < 0)
                    listLogo.SelectedIndex = 0;
            }
            else
            {
                _settings = structure;
                // settingFile is still the previous object here, so any pending default test is
                // saved into the previous file before it is replaced.
                CloseSettings();
                settingFile = new ApplicationSettingClass();
                settingFile.customPathToSettingFile = structure.FileInformation.Path;
                if (!settingFile.Open())
                    CloseSettings();
                // Runs even when Open failed; it then only clears the grid.
                LoadSettings();
            }
            // Page visibility follows the files open now; a settings file that failed to open
            // hides both settings pages.
            pageMeterSettings.Visible = pageDefaultTests.Visible = settingFile != null;
            pageDictionary.Visible = dictionaryFile != null;
            pageLogo.Visible = _logos != null;
        }

        internal FilesStructure CurrentElementSettings
        {
            get { return _settings; }
        }

        internal FilesStructure CurrentElementDictionary
        {
            get { return _dictionary; }
        }

        internal List<FilesStructure> LogoList
        {
            get { return _logos; }
        }

        #region Ustawienia

        private void LoadSettings()
        {
            gridSettings.Rows.Clear();
            if (settingFile == null)
                return;
            // The handler is detached while rows are filled, so loading cannot write values back
            // to the file.
            gridSettings.CellValueChanged -= gridSettings_CellValueChanged;
            foreach (ApplicationSettingClass.settingKey key in Enum.GetValues(typeof(ApplicationSettingClass.settingKey)))
            {
                if (!defaultTests.ContainsKey(key))
                    gridSettings.Rows[gridSettings.Rows.Add(key.ToString(), settingFile.Get(key, ""))].Tag = key;
            }
            gridSettings.CellValueChanged += gridSettings_CellValueChanged;
            comboDefaultTest.SelectedIndex = -1;
            // Going through -1 forces SelectedIndexChanged even if 0 was already selected, so the
            // step control is rebuilt from the new file. The -1 pass only disposes the old
            // control: CloseSettings already cleared currentDefaultTest, so nothing is saved.
            comboDefaultTest.SelectedIndex = 0;
        }

        private void gridSettings_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Only value cells are written. Convert.ToString turns a null cell into "".
            if (settingFile != null && e.RowIndex >= 0 && e.ColumnIndex == 1)
                settingFile.Set((ApplicationSettingClass.settingKey)gridSettings.Rows[e.RowIndex].Tag, Convert.ToString(gridSettings.Rows[e.RowIndex].Cells[1].Value));
        }

        private controlTestBaseConfigurate CurrentDefaultTestControl
        {
            // The panel holds at most one control, the step for currentDefaultTest.
            get { return panelDefaultTest.Controls.Count > 0 ? panelDefaultTest.Controls[0] as controlTestBaseConfigurate : null; }
        }

        /// <summary>Zapisuje do bufora ustawien domyslne parametry testu z kontrolki kroku, jesli sa wlaczone i poprawne.</summary>
        private void SaveDefaultTest()
        {
            controlTestBaseConfigurate control = CurrentDefaultTestControl;
            // An invalid configuration is not written, so the value stored earlier stays in the
            // file.
            if (settingFile == null || control == null || currentDefaultTest == null || !control.ValidateConfiguration())
                return;
            PAT815_TestProcedures.TestParameter parameter = control.GetConfiguration();
            if (parameter != null)
                settingFile.Set(currentDefaultTest.Value, ApplicationSettingClass.SerializeDefaulSettng(parameter.setting));
        }

        private void comboDefaultTest_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Saves before the old control is disposed; after disposal its values would be gone.
            SaveDefaultTest();
            if (CurrentDefaultTestControl != null)
                CurrentDefaultTestControl.Dispose();
            currentDefaultTest = null;
            if (settingFile == null || comboDefaultTest.SelectedItem == null)
                return;
            currentDefaultTest = (ApplicationSettingClass.settingKey)comboDefaultTest.SelectedItem;
            controlTestBaseConfigurate control = defaultTests[currentDefaultTest.Value]();
            control.Dock = DockStyle.Fill;
            control.Name = control.GetType().Name;
            control.BindingContext = new BindingContext(); //listy kroku wiazane z danymi, takze gdy strona nie jest wyswietlona
            panelDefaultTest.Controls.Add(control);
            control.LoadLang();
            // Defaults are set first and then overwritten by stored values, so a key never saved
            // shows the control's defaults.
            control.SetDefault();
            string stored = settingFile.Get(currentDefaultTest.Value);
            if (!string.IsNullOrEmpty(stored))
            {
                PAT815_TestProcedures.TestParameter parameter = new PAT815_TestProcedures.TestParameter();
                parameter.typ = control.TypPomiaru;
                // Parsed into an empty settings object of the control's type, the same way
                // Procedure_GetDetail reads steps.
                parameter.setting = ApplicationSettingClass.DeserializeDefaultSetting(stored, ApplicationSettingClass.CreateSpecyficSetting(control.TypPomiaru));
                control.FillConfiguration(parameter);
            }
        }

        private void CloseSettings()
        {
            if (settingFile != null)
            {
                // The pending default test is saved before the file is disposed, so the edit
                // reaches the file.
                SaveDefaultTest();
                currentDefaultTest = null;
                settingFile.Dispose();
                settingFile = null;
            }
        }

        #endregion

        #region Slownik

        private void LoadDictionary()
        {
            gridDictionary.Rows.Clear();
            if (dictionaryFile == null || comboDictionaryType.SelectedItem == null || comboDictionaryLang.SelectedItem == null)
                return;
            gridDictionary.CellValueChanged -= gridDictionary_CellValueChanged;
            foreach (DataRow row in dictionaryFile.LoadDictionary((DictionaryClass.DictionaryType)comboDictionaryType.SelectedItem, (string)comboDictionaryLang.SelectedItem).Rows)
                gridDictionary.Rows[gridDictionary.Rows.Add(Convert.ToString(row["DIC_Value"]))].Tag = Convert.ToInt64(row["DICk_1_ID"]);
            gridDictionary.CellValueChanged += gridDictionary_CellValueChanged;
        }

        private void gridDictionary_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Every edit is written at once, with the type and language currently selected.
            if (e.RowIndex >= 0)
                dictionaryFile.UpdateDictionary((DictionaryClass.DictionaryType)comboDictionaryType.SelectedItem, (string)comboDictionaryLang.SelectedItem, (long)gridDictionary.Rows[e.RowIndex].Tag, Convert.ToString(gridDictionary.Rows[e.RowIndex].Cells[0].Value));
        }

        private void buttonDictionaryAdd_Click(object sender, EventArgs e)
        {
            // Blank or whitespace-only input is ignored. The grid is reloaded afterwards so the
            // new row gets its ID in Tag.
            if (dictionaryFile == null || textBoxDictionaryValue.Text.Trim().Length == 0)
                return;
            dictionaryFile.AddToDictionary((DictionaryClass.DictionaryType)comboDictionaryType.SelectedItem, (string)comboDictionaryLang.SelectedItem, textBoxDictionaryValue.Text.Trim());
            textBoxDictionaryValue.Text = "";
            LoadDictionary();
        }

        private void buttonDictionaryDelete_Click(object sender, EventArgs e)
        {
            if (dictionaryFile == null || gridDictionary.CurrentRow == null)
                return;
            // Deletes by the current row's ID, then reloads the grid.
            dictionaryFile.DeleteDictionary((DictionaryClass.DictionaryType)comboDictionaryType.SelectedItem, (string)comboDictionaryLang.SelectedItem, (long)gridDictionary.CurrentRow.Tag);
            LoadDictionary();
        }

        private void CloseDictionary()
        {
            if (dictionaryFile != null)
            {
                dictionaryFile.Dispose();
                dictionaryFile = null;
            }
        }

        #endregion

        #region Logo

        private void ShowLogo()
        {
            // The previous image is disposed before it is replaced, so its resources are released.
            if (pictureLogo.Image != null)
                pictureLogo.Image.Dispose();
            pictureLogo.Image = null;
            if (listLogo.SelectedIndex < 0)
                return;
            try
            {
                //obraz z kopii w pamieci, aby plik logo mozna bylo zastapic
                pictureLogo.Image = Image.FromStream(new MemoryStream(File.ReadAllBytes(_logos[listLogo.SelectedIndex].FileInformation.Path)));
            }
            catch (Exception ex)
            {
                // An unreadable file is only logged, and the picture stays empty.
                Logger.WriteError("meterSetingControl.ShowLogo:" + ex.Message);
            }
        }

        private void buttonLogoChange_Click(object sender, EventArgs e)
        {
            if (listLogo.SelectedIndex < 0)
                return;
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = "*.bmp|*.bmp";
                if (dialog.ShowDialog((IWin32Window)FindForm()) == DialogResult.OK)
                {
                    // Overwrites the host's file in place and keeps its name, so the host receives
                    // the new picture under the old file name; ShowLogo then reloads it.
                    File.Copy(dialog.FileName, _logos[listLogo.SelectedIndex].FileInformation.Path, true);
                    ShowLogo();
                }
            }
        }

        #endregion

        /// <summary>
        /// Pages start hidden until OpenFile shows those whose files are open; their text is the
        /// name until the language text replaces it.
        /// </summary>
        private static KryptonPage NewPage(string name)
        {
            KryptonPage page = new KryptonPage() { Name = name, Text = name };
            page.Visible = false;
            return page;
        }

        /// <summary>
        /// Rows cannot be added or deleted in the grid; dictionary rows are added and removed only
        /// through the buttons.
        /// </summary>
        private static KryptonDataGridView NewGrid(string name)
        {
            KryptonDataGridView grid = new KryptonDataGridView();
            grid.Name = name;
            grid.Dock = DockStyle.Fill;
            grid.AllowUserToAddRows = false;
            grid.AllowUserToDeleteRows = false;
            grid.RowHeadersVisible = false;
            grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            return grid;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Runs before base.Dispose, which disposes child controls, so SaveDefaultTest can
                // still read the step control.
                CloseSettings();
                CloseDictionary();
                if (pictureLogo.Image != null)
                    pictureLogo.Image.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
