/*
 * Runs the procedure-list panel of the configurator. It opens or creates one test-procedure
 * database file, shows the file's procedures in a grid, and lets the user add, copy, rename,
 * delete and bulk-edit them through modal dialogs. OpenFile, LoadFile and CreateNew each dispose
 * the previous PAT815_TestProcedures engine, build a new one in bazaProcedur, then call
 * LoadProceduresList, which rebinds the grid to a fresh array. The button handlers find the
 * selected row through currentSelectProcedure, change the database through bazaProcedur and reload
 * the list. AddFromExcell turns parsed spreadsheet rows into procedures, mapping each text option
 * to a numeric setting code and stopping at the first value it cannot map or that a validator
 * rejects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using System.IO;
using DaslFetcher.Structures;
using PATConfigurator.Procedures;
using PATConfigurator.Procedures.configurateTestMetod;
using PAT815.ApplicationData;
using ComponentFactory.Krypton.Toolkit;
using xmlConfiguration;

namespace PATConfigurator
{
    internal partial class controlProcedureBuilder : mainFormChildrenControl
    {

        #region readonly property
        /// <summary>
        /// Holds the file entry last passed to OpenFile. It supplies the source path for
        /// isUserProcedure and CopyFile, and the file type that decides IsAutoProcedure in the add
        /// and edit dialogs. It stays null until the first OpenFile call, and CreateNew leaves it
        /// unchanged, so after CreateNew it can still describe a different file.
        /// </summary>
        private FilesStructure _currentElement;
        /// <summary>
        /// Holds the engine for the currently open procedure file, and every grid refresh and edit
        /// goes through it. Each load or create disposes the previous instance before making a new
        /// one. A failed open or create disposes the new instance too and leaves this field null
        /// until the next successful load. DestroyHandle disposes it when the control's window goes
        /// away.
        /// </summary>
        public PAT815_TestProcedures bazaProcedur;
        #endregion

        /// <summary>
        /// Builds the designer controls first, so the grid, labels and table layout exist before
        /// the runtime set-up below touches them.
        /// </summary>
        public controlProcedureBuilder()
        {
            InitializeComponent();
            // LicenseManager.UsageMode is Designtime while the control is shown in the Windows
            // Forms designer. In that case the palette colour, the translated texts and the
            // cleared label are skipped, and they are applied only when the control runs inside
            // the application.
            if (LicenseManager.UsageMode != LicenseUsageMode.Designtime)
            {
                // Gives the layout panel the PanelAlternate background that the designer also sets
                // as the grid's StyleBackground. The colour is read from the current global
                // Krypton palette in its Normal state, so the panel and the grid share one colour
                // when the palette changes between runs.
                tableLayoutPanel1.BackColor = KryptonManager.CurrentGlobalPalette.GetBackColor1(PaletteBackStyle.PanelAlternate, PaletteState.Normal);
                //wczytanie komunikatow
                pat8xxConfigurator.lang.WczytajAutoDlaKontenera(Controls, false, "controlProcedureBuilder");
                //wyczyszczenie textu
                labelDescriptionValue.Text = "";
            }
        }

        #region public property
        /// <summary>
        /// Zwraca true jesli sciezka aktualnie wczytanego dokumentu konczy sie na "userProcedure.proc"
        /// </summary>
        public bool isUserProcedure
        {
            // Computed on each read from _currentElement; nothing is cached, so it follows every
            // later OpenFile call.
            get
            {
                // No file has been opened yet, so there is no path to test.
                if (_currentElement == null) return false;
                if (_currentElement.FileInformation.Path.EndsWith("userProcedure.proc")) return true;
                return false;
            }
        }

        /// <summary>
        /// Gives read-only access to the element set by OpenFile, so callers can read it without
        /// replacing it. It is null before the first open.
        /// </summary>
        public FilesStructure CurrentElement
        {
            get
            {
                return _currentElement;
            }
        }

        #endregion

        #region public methode
        /// <summary>
        /// Otwiera pojedynczy plik z tekstem testu procedury
        /// </summary>
        /// <param name="currentElement">plik</param>
        /// <returns></returns>
        internal bool OpenFile(FilesStructure currentElement)
        {
            // The element is stored before loading, so it stays the current element even when
            // LoadFile fails and returns false.
            _currentElement = currentElement;
            // Opens an existing file at the element's path. This behaves the same as
            // OpenFile(currentElement, false).
            return LoadFile(currentElement.FileInformation.Path, false);
        }

        /// <summary>
        /// With isNew true, the engine creates a new database at the element's path instead of
        /// opening an existing one. Otherwise this matches the single-argument overload.
        /// </summary>
        internal bool OpenFile(FilesStructure currentElement, bool isNew)
        {
            _currentElement = currentElement;
            return LoadFile(currentElement.FileInformation.Path, isNew);
        }

        /// <summary>
        /// Usuniecie pliku
        /// </summary>
        /// <param name="FilePatch"></param>
        /// <returns></returns>
        internal bool DeleteFile(string FilePatch)
        {
            // Returns true when File.Delete completes. Any exception, for example a locked file or
            // a directory that does not exist, is swallowed and reported only as false.
            try
            {
                // File.Delete does not throw when the file itself is missing, so a path to a file
                // that does not exist still returns true.
                File.Delete(FilePatch);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                // Runs after success and failure alike, so the engine's connection is reopened
                // after every delete attempt. This step needs bazaProcedur to be set.
                bazaProcedur.connectionReOpen();
            }
        }
        /// <summary>
        /// Metoda kopiuje plik
        /// </summary>
        /// <param name="destDirectory"></param>
        /// <returns></returns>
        internal bool CopyFile(string destDirectory)
        {
            try
            {
                // Closes the engine's connection for the length of the copy. The finally block
                // reopens it whether File.Copy succeeds or throws.
                bazaProcedur.connectionClose();
                // The argument is used as the full destination file name, not as a folder. With
                // overwrite set to true, an existing file at that path is replaced. The source is
                // the path of the element last given to OpenFile.
                System.IO.File.Copy(_currentElement.FileInformation.Path, destDirectory, true);
                return true;
            }
            catch (Exception exp)
            {
                // Shows a copy failure to the user as the bare exception message, and the caller
                // only sees false.
                KryptonMessageBox.Show(exp.Message);
                return false;
            }
            finally
            {
                bazaProcedur.connectionReOpen();
            }
        }

        /// <summary>
        /// Creates a new database file at the given path and makes it the open one, following the
        /// same engine replacement as LoadFile with isNew. It does not update _currentElement.
        /// </summary>
        internal bool CreateNew(string file)
        {
            //usunicie istniejacego silnika bazy
            if (bazaProcedur != null) { bazaProcedur.Dispose(); bazaProcedur = null; }
            //tworzenie silnika bazy
            bazaProcedur = new PAT815_TestProcedures(file,PAT8XX.NaN);
            //proba otforzenia
            if (!bazaProcedur.CreateNew(file))
            {
                // Disposes the engine that failed to create the file, so no instance stays
                // attached to it. bazaProcedur is null afterwards and the grid keeps its previous
                // contents.
                bazaProcedur.Dispose(); bazaProcedur = null;
                return false;
            }
            // Rebinds the grid to whatever the newly created file holds. The column set-up runs
            // here as well if no file was loaded before.
            LoadProceduresList();

            return true;
        }



        #endregion
        #region private methode
        /// <summary>
        /// Holds the work shared by both OpenFile overloads. It returns false and leaves
        /// bazaProcedur null when the engine cannot open or create the file, and only a successful
        /// load refreshes the grid.
        /// </summary>
        private bool LoadFile(string file, bool isNew)
        {
            //usunicie istniejacego silnika bazy
            if (bazaProcedur != null) { bazaProcedur.Dispose(); bazaProcedur = null; }
            //tworzenie silnika bazy
            bazaProcedur = new PAT815_TestProcedures(file, PAT8XX.NaN);
            //proba otforzenia
            if (isNew == true)
            {
                // Runs for a new file: the engine is built over the path and then asked to create
                // the database there.
                if (!bazaProcedur.CreateNew(file))
                {
                    bazaProcedur.Dispose(); bazaProcedur = null;
                    return false;
                }
            }
            else
            {
                // Runs for an existing file: Open is called on the engine built over the same
                // path.
                if (!bazaProcedur.Open())
                {
                    bazaProcedur.Dispose(); bazaProcedur = null;
                    return false;
                }
            }
            // Runs only when the engine is ready, so the grid never binds to a disposed instance.
            LoadProceduresList();

            return true;
        }

        /// <summary>
        /// Metoda laduje dane do listy procedur testoeych
        /// </summary>
        private void LoadProceduresList()
        {
            // Keeps layout suspended while columns are created and the data source is swapped. It
            // resumes at the end, so the grid relayouts once.
            dataGridViewProcedureList.SuspendLayout();
            // Detaches the handler while DataSource changes, so the current-cell changes raised
            // during rebinding do not update the description label or panel visibility mid-rebind.
            // Removing a handler that is not attached, as on the first call, does nothing.
            dataGridViewProcedureList.CurrentCellChanged -= dataGridViewProcedureList_CurrentCellChanged;
            //konfiguracja kolumn
            if (dataGridViewProcedureList.Columns.Count == 0)
            {
                // Columns are built only on the first call, and later calls just swap the data
                // source. With AutoGenerateColumns off, the grid shows only the two columns added
                // here, each bound by DataPropertyName to the Procedure property of the same name.
                dataGridViewProcedureList.AutoGenerateColumns = false;

                KryptonDataGridViewTextBoxColumn colShortName = new KryptonDataGridViewTextBoxColumn();
                colShortName.Name = "ShortName";
                colShortName.DataPropertyName = "ShortName";
                // Reads the header text from the language resources, section
                // controlProcedureBuilder and key ShortName, so the column follows the selected
                // language.
                colShortName.HeaderText = pat8xxConfigurator.lang.ReadString("controlProcedureBuilder", "ShortName", "ShortName");
                // The short-name column sizes to its widest cell, while the Name column set to
                // Fill below takes the remaining width.
                colShortName.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
                dataGridViewProcedureList.Columns.Add(colShortName);


                KryptonDataGridViewTextBoxColumn colName = new KryptonDataGridViewTextBoxColumn();
                colName.Name = "Name";
                colName.DataPropertyName = "Name";
                // Reads the header for the Name column from the same language section, key Name.
                colName.HeaderText = pat8xxConfigurator.lang.ReadString("controlProcedureBuilder", "Name", "Name");
                colName.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                dataGridViewProcedureList.Columns.Add(colName);
            }
            // Fetched as an array because currentSelectProcedure casts DataSource back to
            // Procedure[] and indexes it by grid row. Binding any other collection type would make
            // the selection return null.
            PAT815_TestProcedures.Procedure[] list = bazaProcedur.Procedure_GetList(null);
            // Replacing the data source creates a fresh set of grid rows, one per array element,
            // in array order.
            dataGridViewProcedureList.DataSource = list;
            // Re-attached only after binding, so the description label tracks user selection again
            // from here on.
            dataGridViewProcedureList.CurrentCellChanged += dataGridViewProcedureList_CurrentCellChanged;

            dataGridViewProcedureList.ResumeLayout();
        }

        private void AddProcedureList()
        {
            frmEditProcedureName frm = new frmEditProcedureName();
            // Flags the dialog as automatic when the opened file's type is Auto_OME or function.
            // This needs _currentElement, which OpenFile sets.
            frm.IsAutoProcedure = (_currentElement.FileInformation.Type == FileParameters.FileType.Auto_OME || _currentElement.FileInformation.Type == FileParameters.FileType.function);
            // Passes the dialog the live engine itself.
            frm.silnikBazy = bazaProcedur;
            // Owns the dialog by the form that hosts this control, so it is modal to that window.
            // Only OK adds anything.
            if (frm.ShowDialog(this.FindForm()) == System.Windows.Forms.DialogResult.OK)
            {   //dodawanie
                PAT8XX[] meterType = frm.meterMerged;
                // Saves the dialog's Procedure together with the meter types chosen in it. The
                // reload afterwards shows the new row.
                bazaProcedur.AddNewProcedure(frm.Procedure, meterType);
                LoadProceduresList();
            }
            // Runs for OK and Cancel alike, so the dialog's resources are released either way.
            frm.Dispose();
        }

        private void CopyProcedureFromList()
        {
            try
            {
                // Does nothing when no row is current, and no dialog opens.
                if (currentSelectProcedure != null)
                {
                    frmCopyProcedureName frm = new frmCopyProcedureName();
                    // Reads the meter list and the full procedure detail from the database by the
                    // selected row's ID, rather than taking them from the grid's array entry.
                    PAT8XX[] meter = bazaProcedur.Procedure_GetMeterMerged(currentSelectProcedure.ID);
                    PAT815_TestProcedures.Procedure proc = bazaProcedur.Procedure_GetDetail(currentSelectProcedure.ID);
                    // Pre-fills the copy dialog with the source procedure's Name and ShortName for
                    // the user to change.
                    frm.SetName(proc.Name);
                    frm.SetShortName(proc.ShortName);
                    frm.silnikBazy = bazaProcedur;
                    if (frm.ShowDialog(this.FindForm()) == System.Windows.Forms.DialogResult.OK)
                    {
                        //sprawdz czy w nazwie nie ma znaku ';' poniewaz jesli jest to utworzy wiele procendur w jednym czasie
                        if (frm.GetShortName().Contains(";"))
                        {
                            // Splits a short name such as "A1;A2" into "A1" and "A2" and adds two
                            // procedures with the same Name, settings and meter list. String.Split
                            // keeps empty parts, so "A1;" also passes an empty ShortName to
                            // AddNewProcedure.
                            string[] tablica = frm.GetShortName().Split(';');
                            foreach (var item in tablica)
                            {
                                // Changes the same proc object and passes it again on each pass of
                                // the loop.
                                proc.ShortName = item;
                                proc.Name = frm.GetName();
                                bazaProcedur.AddNewProcedure(proc, meter);
                            }

                            // Reloads once after all the copies are added, not once per copy.
                            LoadProceduresList();
                        }
                        else
                        {
                            //tylko jeden
                            proc.ShortName = frm.GetShortName();
                            proc.Name = frm.GetName();
                            // Adds the copy as a new procedure carrying the source's settings and
                            // meter types under the entered names.
                            bazaProcedur.AddNewProcedure(proc, meter);
                            LoadProceduresList();
                        }
                    }
                    frm.Dispose();
                }
            }
            catch (Exception exp)
            {
                // Only logs exceptions from the dialogs or the engine, keeping just the message.
                // The grid is not reloaded on this path.
                Logger.WriteError(exp.Message);
            }


        }
        private void EditProcedureFromList()
        {
            try
            {
                // Does nothing when no row is selected.
                if (currentSelectProcedure != null)
                {
                    frmEditProcedureName frm = new frmEditProcedureName();
                    // Decides the automatic flag the same way as in AddProcedureList, from the
                    // opened file's type.
                    frm.IsAutoProcedure = (_currentElement.FileInformation.Type == FileParameters.FileType.Auto_OME || _currentElement.FileInformation.Type == FileParameters.FileType.function);
                    // Primes the dialog with the full stored procedure and its meter list, both
                    // read by the selected row's ID.
                    frm.Procedure = bazaProcedur.Procedure_GetDetail(currentSelectProcedure.ID);
                    frm.meterMerged = bazaProcedur.Procedure_GetMeterMerged(currentSelectProcedure.ID);
                    frm.silnikBazy = bazaProcedur;
                    if (frm.ShowDialog(this.FindForm()) == System.Windows.Forms.DialogResult.OK)
                    {
                        //edycja
                        PAT8XX[] meterType = frm.meterMerged;
                        // Writes the edited procedure and meter types back through the engine. The
                        // reload shows any name change in the grid.
                        bazaProcedur.UpdateProcedure(frm.Procedure, meterType);
                        LoadProceduresList();
                    }
                    frm.Dispose();
                }
            }
            catch (Exception exp)
            {
                // Logs only the exception message, and the list stays as it was.
                Logger.WriteError(exp.Message);
            }

        }

        /// <summary>
        /// Returns the text after prefix in the first entry that starts with it, or defaulString
        /// when no entry matches. For ["In=10A","t=5s"] and "t=", it returns "5s"; for "Limit=", it
        /// returns "". An entry holding only the prefix also gives "", the same as no match with
        /// the "" default used throughout. Matching is case-sensitive, so "T=5s" does not match
        /// "t=".
        /// </summary>
        private string GetValueFromList(List<string> list, string prefix, string defaulString = "")
        {
            // List.Find returns the first match in list order, or null when nothing matches. A
            // duplicated prefix therefore takes its first value.
            string val = list.Find(x => x.StartsWith(prefix));
            if (string.IsNullOrEmpty(val))
            {
                return defaulString;
            }
            else
            {
                // Cuts the prefix by its length, so "Limit=" applied to "Limit=1MOhm" leaves
                // "1MOhm".
                return val.Substring(prefix.Length); ;
            }
        }
        /// <summary>
        /// Shows the localized excelParseError text with %1% replaced by the sheet row plus code,
        /// %2% by the column name and %3% by the failing parameter name or validator message. For i
        /// = 0 and code "X1", %1% becomes "2 (code=X1)". It then reloads the grid, so procedures
        /// from rows saved before the failure appear.
        /// </summary>
        private void BreakParserWithError(int row, string procedure, string column, string parameter)
        {
            //row - pozycja na liscie; w arkuszu to wiersz row + 2 (wiersz 1 to naglowki)
            KryptonMessageBox.Show(pat8xxConfigurator.lang.ReadString("controlProcedureBuilder", "excelParseError", "excelParseError").Replace("%1%", (row + 2).ToString() + " (code=" + procedure + ")").Replace("%2%", column).Replace("%3%", parameter));
            LoadProceduresList();
        }

        /// <summary>
        /// Imports rows in order and saves each procedure as soon as its row is fully parsed. A
        /// value that cannot be mapped calls BreakParserWithError and returns, which stops the
        /// whole import. Earlier rows stay in the database, and the failing row and all later rows
        /// are not added. Every measurement needs its exact "Name=value" spelling, since each
        /// lookup compares whole strings.
        /// </summary>
        public void AddFromExcell(List<ProceduresFromExcell> excelList)
        {
            // Each pass of the loop handles one spreadsheet row, and the loop index is what error
            // messages turn into a sheet row number.
            for (int i = 0; i < excelList.Count; i++)
            {
                // Assigns every imported procedure the single meter type PAT8x, whatever the row
                // contains.
                PAT8XX[] meters = new PAT8XX[] { PAT8XX.PAT8x };
                PAT815_TestProcedures.Procedure proc = new PAT815_TestProcedures.Procedure();
                proc.Name = excelList[i].name();
                proc.ShortName = excelList[i].code();
                // Copies the row's multibox flag straight into the procedure's MultiBoxMode.
                proc.MultiBoxMode = excelList[i].isMultibox();
                // Starts Description empty for imported procedures.
                proc.Description = "";

                // Skips a row that has no measurements entirely, because the save below sits
                // inside this check, so such a row is never stored.
                if (excelList[i].measurements().Count != 0)
                {
                    foreach (var item in excelList[i].measurements())
                    {
                        // Builds one test parameter per measurement column. item.Key names the
                        // column, and item.Value holds that column's "Name=value" strings.
                        PAT815_TestProcedures.TestParameter ob = new PAT815_TestProcedures.TestParameter();
                        switch (item.Key)
                        {
                            case ProceduresFromExcell.ColumnName.VISUAL:
                                ob.typ = controlTestBaseConfigurate.TypPomiaruEnum.VisualInspection;
                                ApplicationSettingClass.defaultSettinTestParameterVisualityTest settingVis = new ApplicationSettingClass.defaultSettinTestParameterVisualityTest();
                                // Stops the import when a visual-inspection column has no entries,
                                // reporting "---" as the parameter.
                                if (item.Value.Count == 0)
                                {
                                    BreakParserWithError(i, proc.ShortName, item.Key.ToString(),"---");
                                    return;
                                }
                                // Stores the column's strings unchanged, in their spreadsheet
                                // order, as the inspection items.
                                settingVis.items = item.Value.ToArray();
                                ob.setting = settingVis;

                                break;

                            case ProceduresFromExcell.ColumnName.RPE:
                                {
                                    ob.typ = controlTestBaseConfigurate.TypPomiaruEnum.RPE;
                                    ApplicationSettingClass.defaultSettinTestParameterRPE setingIN = new ApplicationSettingClass.defaultSettinTestParameterRPE();
                                    // Maps "In=0.2A" to I = 1, "10A" to 2 and "25A" to 3. Any
                                    // other text, including a missing In= entry, stops the import
                                    // with parameter "I".
                                    string parametr = GetValueFromList(item.Value, "In=", "");

                                    if (parametr == "0.2A")
                                    {
                                        setingIN.I = 1;
                                    }
                                    else if (parametr == "10A")
                                    {
                                        setingIN.I = 2;
                                    }
                                    else if (parametr == "25A")
                                    {
                                        setingIN.I = 3;
                                    }
                                    else
                                    {
                                        BreakParserWithError(i, proc.ShortName, item.Key.ToString(), "I");
                                        return;
                                    }

                                    float iValueTemp;
                                    string tValue;
                                    // Removes every "s" before parsing, so "t=5s" gives 5.
                                    // float.TryParse follows the current culture, so which decimal
                                    // separator is accepted depends on system settings.
                                    if(float.TryParse(GetValueFromList(item.Value, "t=", "").Replace("s",null),out iValueTemp))
                                    {
                                        setingIN.time = iValueTemp;
                                        string errTextTime;
                                        // Checks the time together with the current code already
                                        // set above, which is why In= must be parsed before t=.
                                        if (!controlRPEConfigurate.ValidateRPETime(setingIN.time, setingIN.I, out errTextTime))
                                        {
                                            BreakParserWithError(i, proc.ShortName, item.Key.ToString(), errTextTime);
                                            return;
                                        }
                                    }
                                    else
                                    {
                                        BreakParserWithError(i, proc.ShortName, item.Key.ToString(), "t");
                                        return;
                                    }

                                    // Turns "Limit=0.1Ohm" into 0.1 once "Ohm" is removed. The
                                    // plain number is stored and validated as it is, with no
                                    // prefix conversion.
                                    if (float.TryParse(GetValueFromList(item.Value, "Limit=", "").Replace("Ohm",null), out iValueTemp))
                                    {
                                        setingIN.limitR = iValueTemp;
                                        string errTextLimit;
                                        if (!controlRPEConfigurate.ValidateRPELimit(setingIN.limitR, out errTextLimit))
                                        {
                                            BreakParserWithError(i, proc.ShortName, item.Key.ToString(), errTextLimit);
                                            return;
                                        }
                                    }
                                    else
                                    {
                                        BreakParserWithError(i, proc.ShortName, item.Key.ToString(), "Limit");
                                        return;
                                    }
                                  
                                    // Maps the Type entry to metodTest as Socket 1, Probe 2, IEC 3
                                    // and PRCD 4. Any other text stops the import with parameter
                                    // "Type".
                                    tValue = GetValueFromList(item.Value, "Type=", "");
                                    if (tValue == "Socket")
                                    {
                                        setingIN.metodTest = 1;
                                    }
                                    else if (tValue == "Probe")
                                    {
                                        setingIN.metodTest = 2;
                                    }
                                    else if (tValue == "IEC")
                                    {
                                        setingIN.metodTest = 3;
                                    }
                                    else if (tValue == "PRCD")
                                    {
                                        setingIN.metodTest = 4;
                                    }
                                    else
                                    {
                                        BreakParserWithError(i, proc.ShortName, item.Key.ToString(), "Type");
                                        return;
                                    }

                                    ob.setting = setingIN;
                                    break;
                                }
                            case ProceduresFromExcell.ColumnName.RISO:
                                {
                                    ob.typ = controlTestBaseConfigurate.TypPomiaruEnum.RISO;
                                    ApplicationSettingClass.defaultSettinTestParameterRISO seting = new ApplicationSettingClass.defaultSettinTestParameterRISO();
                                    // Maps Un as 100V to 1, 250V to 2 and 500V to 3. "1000V" is
                                    // not accepted here, unlike the welder variants below, and
                                    // stops the import with "UN".
                                    string parametr = GetValueFromList(item.Value, "Un=", "");
                                    if (parametr == "100V")
                                    {
                                        seting.Uiso = 1;
                                    }
                                    else if (parametr == "250V")
                                    {
                                        seting.Uiso = 2;
                                    }
                                    else if (parametr == "500V")
                                    {
                                        seting.Uiso = 3;
                                    }
                                    else
                                    {
                                        BreakParserWithError(i, proc.ShortName, item.Key.ToString(), "UN");
                                        return;
                                    }

                                    float iValueTemp;
                                    // Uses the same time parsing as RPE: every "s" is removed, a
                                    // float is parsed and it goes to the RISO time validator.
                                    if(float.TryParse(GetValueFromList(item.Value, "t=", "").Replace("s",null),out iValueTemp))
                                    {
                                        seting.time = iValueTemp;
                                        string errTime;
                                        if (!controlRISOConfigurate.ValidateRISOTime(seting.time, out errTime))
                                        {
                                            BreakParserWithError(i, proc.ShortName, item.Key.ToString(), errTime);
                                            return;
                                        }
                                    }
                                    else
                                    {
                                        BreakParserWithError(i, proc.ShortName, item.Key.ToString(), "t");
                                        return;
                                    }

                                    // Requires the limit to end in "M" once "Ohm" is removed:
                                    // "Limit=1MOhm" becomes "1M", then decimal 1. "1kOhm" and
                                    // "1Ohm" stop the import with "Limit not 'M'", and a missing
                                    // entry gives "" and fails the length check.
                                    string limitString = GetValueFromList(item.Value, "Limit=", "").Replace("Ohm",null);
                                    if (limitString.Length > 0 && limitString.Substring(limitString.Length - 1, 1) == "M")
                                    {
                                        decimal val;
                                        if (decimal.TryParse(limitString.Substring(0, limitString.Length - 1), out val))
                                        {
                                            float limitFloat = 0;
                                            // Stores the typed number converted by
                                            // KrookooUnit.ConvertFromTo from prefix M to NaN and
                                            // then re-parsed from its string form. If that
                                            // re-parse fails, limitFloat stays 0.
                                            float.TryParse(KrookooUnit.ConvertFromTo(val, EnumPrefix.M, EnumPrefix.NaN).ToString(), out limitFloat);
                                            seting.limit = limitFloat;
                                            string errLimit;
                                            // Passes the validator the number as typed before the
                                            // M, for example 1 for "1M", not the converted value
                                            // stored above.
                                            if (!controlRISOConfigurate.validateRISOLimit((float)val, out errLimit))
                                            {
                                                BreakParserWithError(i, proc.ShortName, item.Key.ToString(), errLimit);
                                                return;
                                            }
                                        }
                                        else
                                        {
                                            BreakParserWithError(i, proc.ShortName, item.Key.ToString(), "Limit");
                                            return;
                                        }
                                    }
                                    else
                                    {
                                        BreakParserWithError(i, proc.ShortName, item.Key.ToString(), "Limit not 'M'");
                                        return;
                                    }

                                    // Maps the Type entry to mode as ProbeToProbe 0, IEC 1, Socket
                                    // 2 and SocketToProbe 4. Any other text stops the import with
                                    // parameter "Type".
                                    string tValue = GetValueFromList(item.Value, "Type=", "");
                                    if (tValue == "Socket")
                                    {
                                        seting.mode = 2;
                                    }
                                    else if (tValue == "ProbeToProbe")
                                    {
                                        seting.mode = 0;
                                    }
                                    else if (tValue == "IEC")
                                    {
                                        seting.mode = 1;
                                    }
                                    else if (tValue == "SocketToProbe")
                                    {
                                        seting.mode = 4;
                                    }
                                    else
                                    {
                                        BreakParserWithError(i, proc.ShortName, item.Key.ToString(), "Type");
                                        return;
                                    }

                                    ob.setting = seting;
                                    break;
                                }
                            case ProceduresFromExcell.ColumnName.RISO_LNS:
                                {
                                    ob.typ = controlTestBaseConfigurate.TypPomiaruEnum.RisoWelderLNW;
                                    ApplicationSettingClass.defaultSettinTestParameterRISOWelderLNW seting = new ApplicationSettingClass.defaultSettinTestParameterRISOWelderLNW();
                                    // Uses the RISO voltage codes and also accepts "1000V" as 4.
                                    string un = GetValueFromList(item.Value, "Un=", "");

                                    if (un == "100V")
                                    {
                                        seting.Uiso = 1;
                                    }
                                    else if (un == "250V")
                                    {
                                        seting.Uiso = 2;
                                    }
                                    else if (un == "500V")
                                    {
                                        seting.Uiso = 3;
                                    }
                                    else if (un == "1000V")
                                    {
                                        seting.Uiso = 4;
                                    }
                                    else
                                    {
                                        BreakParserWithError(i, proc.ShortName, item.Key.ToString(), "UN");
                                        return;
                                    }
                                    float temp1;
                                    // Parses the time as in RISO but checks it with the LNW
                                    // configurator's own validator.
                                    if (float.TryParse(GetValueFromList(item.Value, "t=", "").Replace("s", null), out temp1))
                                    {
                                        seting.time = temp1;
                                        string erMssge;
                                        if (!controlRisoWelderLNWConfigurate.ValidateRISOTime(seting.time, out erMssge))
                                        {
                                            BreakParserWithError(i, proc.ShortName, item.Key.ToString(), erMssge);
                                            return;
                                        }
                                    }
                                    else
                                    {
                                        BreakParserWithError(i, proc.ShortName, item.Key.ToString(), "t");
                                        return;
                                    }

                                    // Parses the limit as in RISO: a trailing M is required, the
                                    // value is stored converted and validated as typed. No Type
                                    // entry is read for this measurement.
                                    string limitString = GetValueFromList(item.Value, "Limit=", "").Replace("Ohm", null);
                                    if (limitString.Length > 0 && limitString.Substring(limitString.Length - 1, 1) == "M")
                                    {
                                        decimal val;
                                        if (decimal.TryParse(limitString.Substring(0, limitString.Length - 1), out val))
                                        {
                                            float limitFloat = 0;
                                            float.TryParse(KrookooUnit.ConvertFromTo(val, EnumPrefix.M, EnumPrefix.NaN).ToString(), out limitFloat);
                                            seting.limit = limitFloat;
                                            string errLimit;
                                            if (!controlRisoWelderLNWConfigurate.ValidateRISOLimit((float)val, out errLimit))
                                            {
                                                BreakParserWithError(i, proc.ShortName, item.Key.ToString(), errLimit);
                                                return;
                                            }
                                        }
                                        else
                                        {
                                            BreakParserWithError(i, proc.ShortName, item.Key.ToString(), "Limit");
                                            return;
                                        }
                                    }
                                    else
                                    {
                                        BreakParserWithError(i, proc.ShortName, item.Key.ToString(), "Limit not 'M'");
                                        return;
                                    }
                                    ob.setting = seting;
                                    break;
                                }
                            case ProceduresFromExcell.ColumnName.RISO_PES:
                                {
                                    ob.typ = controlTestBaseConfigurate.TypPomiaruEnum.RisoWelderPES;
                                    ApplicationSettingClass.defaultSettinTestParameterRISOWelderPES seting = new ApplicationSettingClass.defaultSettinTestParameterRISOWelderPES();
                                    // Uses the same voltage codes as the LNW variant, including
                                    // "1000V" as 4.
                                    string un = GetValueFromList(item.Value, "Un=", "");

                                    if (un == "100V")
                                    {
                                        seting.Uiso = 1;
                                    }
                                    else if (un == "250V")
                                    {
                                        seting.Uiso = 2;
                                    }
                                    else if (un == "500V")
                                    {
                                        seting.Uiso = 3;
                                    }
                                    else if (un == "1000V")
                                    {
                                        seting.Uiso = 4;
                                    }
                                    else
                                    {
                                        BreakParserWithError(i, proc.ShortName, item.Key.ToString(), "UN");
                                        return;
                                    }
                                    float temp1;
                                    if (float.TryParse(GetValueFromList(item.Value, "t=", "").Replace("s", null), out temp1))
                                    {
                                        seting.time = temp1;
                                        string erMssge;
                                        if (!controlRisoWelderPESConfigurate.ValidateRISOTime(seting.time, out erMssge))
                                        {
                                            BreakParserWithError(i, proc.ShortName, item.Key.ToString(), erMssge);
                                            return;
                                        }
                                    }
                                    else
                                    {
                                        BreakParserWithError(i, proc.ShortName, item.Key.ToString(), "t");
                                        return;
                                    }

                                    // Follows the LNW limit rules but uses the PES configurator's
                                    // validators, and reads no Type entry.
                                    string limitString = GetValueFromList(item.Value, "Limit=", "").Replace("Ohm", null);
                                    if (limitString.Length > 0 && limitString.Substring(limitString.Length - 1, 1) == "M")
                                    {
                                        decimal val;
                                        if (decimal.TryParse(limitString.Substring(0, limitString.Length - 1), out val))
                                        {
                                            float limitFloat = 0;
                                            float.TryParse(KrookooUnit.ConvertFromTo(val, EnumPrefix.M, EnumPrefix.NaN).ToString(), out limitFloat);
                                            seting.limit = limitFloat;
                                            string errLimit;
                                            if (!controlRisoWelderPESConfigurate.ValidateRISOLimit((float)val, out errLimit))
                                            {
                                                BreakParserWithError(i, proc.ShortName, item.Key.ToString(), errLimit);
                                                return;
                                            }
                                        }
                                        else
                                        {
                                            BreakParserWithError(i, proc.ShortName, item.Key.ToString(), "Limit");
                                            return;
                                        }
                                    }
                                    else
                                    {
                                        BreakParserWithError(i, proc.ShortName, item.Key.ToString(), "Limit not 'M'");
                                        return;
                                    }



                                    ob.setting = seting;
                                    break;
                                }
                            case ProceduresFromExcell.ColumnName.ISUB:
                                {
                                    ob.typ = controlTestBaseConfigurate.TypPomiaruEnum.ISUB;
                                    ApplicationSettingClass.defaultSettinTestParameterIsub seting = new ApplicationSettingClass.defaultSettinTestParameterIsub();
                                    float temp1;
                                    // Takes only a time and a limit for this measurement; there
                                    // are no polarity or type options.
                                    if (float.TryParse(GetValueFromList(item.Value, "t=", "").Replace("s", null), out temp1))
                                    {
                                        seting.time = temp1;
                                        string erMess;
                                        if (!controlISUBConfigurate.validateISUBTime(seting.time, out erMess))
                                        {
                                            BreakParserWithError(i, proc.ShortName, item.Key.ToString(), erMess);
                                            return;
                                        }
                                    }
                                    else
                                    {
                                        BreakParserWithError(i, proc.ShortName, item.Key.ToString(), "t");
                                        return;
                                    }

                                    // Removes every "A", and what remains must end in a lowercase
                                    // m. "Limit=0.75mA" becomes "0.75m", then 0.75, while "0.75A"
                                    // leaves "0.75" and stops the import with "Limit not 'm'".
                                    string limitString = GetValueFromList(item.Value, "Limit=", "").Replace("A", null);
                                    if (limitString.Length > 0 && limitString.Substring(limitString.Length - 1, 1) == "m")
                                    {
                                        decimal val;
                                        if (decimal.TryParse(limitString.Substring(0, limitString.Length - 1), out val))
                                        {
                                            float limitFloat = 0;
                                            // Stores the limit converted from prefix m to NaN,
                                            // while the validator below receives the typed 0.75.
                                            float.TryParse(KrookooUnit.ConvertFromTo(val, EnumPrefix.m, EnumPrefix.NaN).ToString(), out limitFloat);
                                            seting.Limit = limitFloat;
                                            string errMess;
                                            if (!controlISUBConfigurate.validateISUBLimit((float)val, out errMess))
                                            {
                                                BreakParserWithError(i, proc.ShortName, item.Key.ToString(), errMess);
                                                return;
                                            }
                                        }
                                        else
                                        {
                                            BreakParserWithError(i, proc.ShortName, item.Key.ToString(), "Limit");
                                            return;
                                        }
                                    }
                                    else
                                    {
                                        BreakParserWithError(i, proc.ShortName, item.Key.ToString(), "Limit not 'm'");
                                        return;
                                    }

                                    ob.setting = seting;
                                    break;
                                }
                            case ProceduresFromExcell.ColumnName.IPE:
                                {
                                    ob.typ = controlTestBaseConfigurate.TypPomiaruEnum.IPE;
                                    ApplicationSettingClass.defaultSettinTestParameterIPE seting = new ApplicationSettingClass.defaultSettinTestParameterIPE();
                                    // Accepts exactly YES or NO for Polarity; lower case or a
                                    // missing entry stops the import.
                                    string temp = GetValueFromList(item.Value, "Polarity=", "");
                                    if (temp == "YES")
                                    {
                                        seting.changePolarity = true;
                                    }
                                    else if (temp == "NO")
                                    {
                                        seting.changePolarity = false;
                                    }
                                    else
                                    {
                                        BreakParserWithError(i, proc.ShortName, item.Key.ToString(), "Polarity");
                                        return;

                                    }

                                    float temp2;
                                    if (float.TryParse(GetValueFromList(item.Value, "t=","").Replace("s", null), out temp2))
                                    {
                                        // Casting to int drops the fraction, so "t=2.9s" is stored
                                        // and validated as 2.
                                        seting.time = (int)temp2;
                                        string errMess;
                                        if(!controlIPEControls.validateIPETime(seting.time,out errMess))
                                        {
                                            BreakParserWithError(i, proc.ShortName, item.Key.ToString(), errMess);
                                            return;
                                        }
                                    }
                                    else
                                    {
                                        BreakParserWithError(i, proc.ShortName, item.Key.ToString(), "t");
                                        return;
                                    }

                                    string limitString = GetValueFromList(item.Value, "Limit=", "").Replace("A",null);
                                    if (limitString.Length > 0 && limitString.Substring(limitString.Length - 1, 1) == "m")
                                    {
                                        decimal val;
                                        if (decimal.TryParse(limitString.Substring(0, limitString.Length - 1), out val))
                                        {
                                            // Stores the converted limit as a decimal here and in
                                            // IP and IDIFF, whereas ISUB, IT and IL store a float.
                                            decimal limitFloat = 0;
                                            decimal.TryParse(KrookooUnit.ConvertFromTo(val, EnumPrefix.m, EnumPrefix.NaN).ToString(), out limitFloat);
                                            seting.Limit = limitFloat;
                                            string errMsg;
                                            if (!controlIPEControls.validateIPELimit((float)val, out errMsg))
                                            {
                                                BreakParserWithError(i, proc.ShortName, item.Key.ToString(), errMsg);
                                                return;
                                            }
                                        }
                                        else
                                        {
                                            BreakParserWithError(i, proc.ShortName, item.Key.ToString(), "Limit");
                                            return;
                                        }
                                    }
                                    else
                                    {
                                        BreakParserWithError(i, proc.ShortName, item.Key.ToString(), "Limit not 'm'");
                                        return;
                                    }

                                    // Maps the Type entry to testMetod as Socket 1, Clamp 2 (which
                                    // also sets the clamp flag) and Probe 3.
                                    string metod = GetValueFromList(item.Value, "Type=", "");
                                    if (metod == "Socket")
                                    {
                                        seting.testMetod = 1;
                                    }
                                    else if (metod == "Probe")
                                    {
                                        seting.testMetod = 3;
                                    }
                                    else if (metod == "Clamp")
                                    {
                                        seting.testMetod = 2;
                                        seting.clamp = true;
                                    }
                                    else
                                    {
                                        BreakParserWithError(i, proc.ShortName, item.Key.ToString(), "Type");
                                        return;
                                    }

                                    ob.setting = seting;
                                    break;
                                }
                            case ProceduresFromExcell.ColumnName.IP:
                                {
                                    ob.typ = controlTestBaseConfigurate.TypPomiaruEnum.IP;
                                    ApplicationSettingClass.defaultSettinTestParameterIP seting = new ApplicationSettingClass.defaultSettinTestParameterIP();

                                    // Uses the same YES/NO polarity rule as IPE.
                                    string temp = GetValueFromList(item.Value, "Polarity=", "");
                                    if (temp == "YES")
                                    {
                                        seting.changePolarity = true;
                                    }
                                    else if (temp == "NO")
                                    {
                                        seting.changePolarity = false;
                                    }
                                    else
                                    {
                                        BreakParserWithError(i, proc.ShortName, item.Key.ToString(), "Polarity");
                                        return;

                                    }

                                    float temp2;
                                    if (float.TryParse(GetValueFromList(item.Value, "t=", "").Replace("s", null), out temp2))
                                    {
                                        // Truncates to whole seconds, as in IPE, before
                                        // validation.
                                        seting.time = (int)temp2;
                                        string errMess;
                                        if (!controlIPControls.validateIPETime(seting.time, out errMess))
                                        {
                                            BreakParserWithError(i, proc.ShortName, item.Key.ToString(), errMess);
                                            return;
                                        }
                                    }
                                    else
                                    {
                                        BreakParserWithError(i, proc.ShortName, item.Key.ToString(), "t");
                                        return;
                                    }

                                    // Uses the mA limit rule as in IPE: every "A" is removed, a
                                    // trailing m is required and the value is stored converted as
                                    // a decimal.
                                    string limitString = GetValueFromList(item.Value, "Limit=", "").Replace("A", null);
                                    if (limitString.Length > 0 && limitString.Substring(limitString.Length - 1, 1) == "m")
                                    {
                                        decimal val;
                                        if (decimal.TryParse(limitString.Substring(0, limitString.Length - 1), out val))
                                        {
                                            decimal limitFloat = 0;
                                            decimal.TryParse(KrookooUnit.ConvertFromTo(val, EnumPrefix.m, EnumPrefix.NaN).ToString(), out limitFloat);
                                            seting.Limit = limitFloat;
                                            string errMsg;
                                            if (!controlIPControls.ValidateIPELimit((float)val, out errMsg))
                                            {
                                                BreakParserWithError(i, proc.ShortName, item.Key.ToString(), errMsg);
                                                return;
                                            }
                                        }
                                        else
                                        {
                                            BreakParserWithError(i, proc.ShortName, item.Key.ToString(), "Limit");
                                            return;
                                        }
                                    }
                                    else
                                    {
                                        BreakParserWithError(i, proc.ShortName, item.Key.ToString(), "Limit not 'm'");
                                        return;
                                    }

                                    // Maps the Type entry to metohod as Socket 0 and Adapter 1.
                                    string metod = GetValueFromList(item.Value, "Type=", "");
                                    if (metod == "Socket")
                                    {
                                        seting.metohod = 0;
                                    }
                                    else if (metod == "Adapter")
                                    {
                                        seting.metohod = 1;
                                    }
                                    else
                                    {
                                        BreakParserWithError(i, proc.ShortName, item.Key.ToString(), "Type");
                                        return;
                                    }

                                    ob.setting = seting;
                                    break;
                                }
                            case ProceduresFromExcell.ColumnName.IDIFF:
                                {
                                    // Stores the IDIFF column under the IDELTA measurement type.
                                    ob.typ = controlTestBaseConfigurate.TypPomiaruEnum.IDELTA;
                                    ApplicationSettingClass.defaultSettinTestParameterIdelta seting = new ApplicationSettingClass.defaultSettinTestParameterIdelta();
                                    string temp = GetValueFromList(item.Value, "Polarity=", "");
                                    if (temp == "YES")
                                    {
                                        seting.changePolarity = true;
                                    }
                                    else if (temp == "NO")
                                    {
                                        seting.changePolarity = false;
                                    }
                                    else
                                    {
                                        BreakParserWithError(i, proc.ShortName, item.Key.ToString(), "Polarity");
                                        return;

                                    }

                                    float temp2;
                                    if (float.TryParse(GetValueFromList(item.Value, "t=", "").Replace("s", null), out temp2))
                                    {
                                        // Truncates to whole seconds, as in IPE.
                                        seting.time = (int)temp2;
                                        string errMess;
                                        if (!controlIdeltaConfigurate.validateIdeltaTime(seting.time, out errMess))
                                        {
                                            BreakParserWithError(i, proc.ShortName, item.Key.ToString(), errMess);
                                            return;
                                        }
                                    }
                                    else
                                    {
                                        BreakParserWithError(i, proc.ShortName, item.Key.ToString(), "t");
                                        return;
                                    }

                                    string limitString = GetValueFromList(item.Value, "Limit=", "").Replace("A", null);
                                    if (limitString.Length > 0 && limitString.Substring(limitString.Length - 1, 1) == "m")
                                    {
                                        decimal val;
                                        if (decimal.TryParse(limitString.Substring(0, limitString.Length - 1), out val))
                                        {
                                            decimal limitFloat = 0;
                                            decimal.TryParse(KrookooUnit.ConvertFromTo(val, EnumPrefix.m, EnumPrefix.NaN).ToString(), out limitFloat);
                                            // Stores the converted mA limit in limitI.
                                            seting.limitI = limitFloat;
                                            string errMsg;
                                            if (!controlIdeltaConfigurate.validateIdeltaLimit((float)val, out errMsg))
                                            {
                                                BreakParserWithError(i, proc.ShortName, item.Key.ToString(), errMsg);
                                                return;
                                            }
                                        }
                                        else
                                        {
                                            BreakParserWithError(i, proc.ShortName, item.Key.ToString(), "Limit");
                                            return;
                                        }
                                    }
                                    else
                                    {
                                        BreakParserWithError(i, proc.ShortName, item.Key.ToString(), "Limit not 'm'");
                                        return;
                                    }

                                    string metod = GetValueFromList(item.Value, "Type=", "");
                                    // Maps the Type entry to testMetod as Socket 1, Probe 2 and
                                    // Clamp 3 with the clamp flag. Here Clamp is 3, while IPE uses
                                    // 2.
                                    if (metod == "Socket")
                                    {
                                        seting.testMetod = 1;
                                    }
                                    else if (metod == "Probe")
                                    {
                                        seting.testMetod = 2;
                                    }
                                    else if (metod == "Clamp")
                                    {
                                        seting.testMetod = 3;
                                        seting.clamp = true;
                                    }
                                    else
                                    {
                                        BreakParserWithError(i, proc.ShortName, item.Key.ToString(), "Type");
                                        return;
                                    }

                                    ob.setting = seting;
                                    break;
                                }
                            case ProceduresFromExcell.ColumnName.IT:
                                {
                                    ob.typ = controlTestBaseConfigurate.TypPomiaruEnum.IT;
                                    ApplicationSettingClass.defaultSettinTestParameterIt seting = new ApplicationSettingClass.defaultSettinTestParameterIt();

                                    string temp = GetValueFromList(item.Value, "Polarity=", "");
                                    if (temp == "YES")
                                    {
                                        seting.changePolarity = true;
                                    }
                                    else if (temp == "NO")
                                    {
                                        seting.changePolarity = false;
                                    }
                                    else
                                    {
                                        BreakParserWithError(i, proc.ShortName, item.Key.ToString(), "Polarity");
                                        return;

                                    }

                                    float temp1;
                                    if (float.TryParse(GetValueFromList(item.Value, "t=", "").Replace("s", null), out temp1))
                                    {
                                        // Keeps the time as a float, unlike IPE, IP and IDIFF,
                                        // which truncate it to int.
                                        seting.time = temp1;
                                        string errMss;
                                        if (!controlItConfigurate.validateItTime(seting.time, out errMss))
                                        {
                                            BreakParserWithError(i, proc.ShortName, item.Key.ToString(), errMss);
                                            return;
                                        }
                                    }
                                    else
                                    {
                                        BreakParserWithError(i, proc.ShortName, item.Key.ToString(), "t");
                                        return;
                                    }

                                    // Requires an mA limit with a trailing m and stores it
                                    // converted, as a float.
                                    string limitString = GetValueFromList(item.Value, "Limit=", "").Replace("A", null);
                                    if (limitString.Length > 0 && limitString.Substring(limitString.Length - 1, 1) == "m")
                                    {
                                        decimal val;
                                        if (decimal.TryParse(limitString.Substring(0, limitString.Length - 1), out val))
                                        {
                                            float finishFloat = 0;
                                            float.TryParse(KrookooUnit.ConvertFromTo(val, EnumPrefix.m, EnumPrefix.NaN).ToString(), out finishFloat);
                                            seting.Limit = finishFloat;
                                            string errMsg;
                                            if (!controlItConfigurate.validateItLimit((float)val, out errMsg))
                                            {
                                                BreakParserWithError(i, proc.ShortName, item.Key.ToString(), errMsg);
                                                return;
                                            }
                                        }
                                        else
                                        {
                                            BreakParserWithError(i, proc.ShortName, item.Key.ToString(), "Limit");
                                            return;
                                        }
                                    }
                                    else
                                    {
                                        BreakParserWithError(i, proc.ShortName, item.Key.ToString(), "Limit not 'm'");
                                        return;
                                    }

                                    string metod = GetValueFromList(item.Value, "Type=", "");
                                    // Maps the Type entry to testMetod as Probe 1 and PRCD 2.
                                    if (metod == "Probe")
                                    {
                                        seting.testMetod = 1;
                                    }
                                    else if (metod == "PRCD")
                                    {
                                        seting.testMetod = 2;
                                    }
                                    else
                                    {
                                        BreakParserWithError(i, proc.ShortName, item.Key.ToString(), "Type");
                                        return;
                                    }

                                    ob.setting = seting;
                                    break;
                                }
                            case ProceduresFromExcell.ColumnName.IL:
                                {
                                    ob.typ = controlTestBaseConfigurate.TypPomiaruEnum.IL;
                                    ApplicationSettingClass.defaultSettinTestParameterIL seting = new ApplicationSettingClass.defaultSettinTestParameterIL();
                                    float temp1;
                                    // Checks the time with a validator that the IL configurator
                                    // names ValidateISUBTime.
                                    if (float.TryParse(GetValueFromList(item.Value, "t=", "").Replace("s", null), out temp1))
                                    {
                                        seting.time = temp1;
                                        string errMss;
                                        if (!controlILConfigurate.ValidateISUBTime(seting.time, out errMss))
                                        {
                                            BreakParserWithError(i, proc.ShortName, item.Key.ToString(), errMss);
                                            return;
                                        }
                                    }
                                    else
                                    {
                                        BreakParserWithError(i, proc.ShortName, item.Key.ToString(), "t");
                                        return;
                                    }

                                    // Uses the mA limit rule as in ISUB, with the IL
                                    // configurator's validator.
                                    string limitString = GetValueFromList(item.Value, "Limit=", "").Replace("A", null);
                                    if (limitString.Length > 0 && limitString.Substring(limitString.Length - 1, 1) == "m")
                                    {
                                        decimal val;
                                        if (decimal.TryParse(limitString.Substring(0, limitString.Length - 1), out val))
                                        {
                                            float limitFloat = 0;
                                            float.TryParse(KrookooUnit.ConvertFromTo(val, EnumPrefix.m, EnumPrefix.NaN).ToString(), out limitFloat);
                                            seting.Limit = limitFloat;
                                            string errMss;
                                            if (!controlILConfigurate.validateISUBLimit((float)val, out errMss))
                                            {
                                                BreakParserWithError(i, proc.ShortName, item.Key.ToString(), errMss);
                                                return;
                                            }
                                        }
                                        else
                                        {
                                            BreakParserWithError(i, proc.ShortName, item.Key.ToString(), "Limit");
                                            return;
                                        }
                                    }
                                    else
                                    {
                                        BreakParserWithError(i, proc.ShortName, item.Key.ToString(), "Limit not 'm'");
                                        return;
                                    }
                                    ob.setting = seting;
                                    break;
                                }
                            case ProceduresFromExcell.ColumnName.U0:
                                {
                                    ob.typ = controlTestBaseConfigurate.TypPomiaruEnum.U0;
                                    ApplicationSettingClass.defaultSettinTestParameterU0 seting = new ApplicationSettingClass.defaultSettinTestParameterU0();

                                    // Requires the "15%=" entry to be YES or NO; it sets PEAK15.
                                    string peak15Str = GetValueFromList(item.Value, "15%=", "");
                                    if (peak15Str == "YES")
                                    {
                                        seting.PEAK15 = true;
                                    }
                                    else if (peak15Str == "NO")
                                    {
                                        seting.PEAK15 = false;
                                    }
                                    else
                                    {
                                        BreakParserWithError(i, proc.ShortName, item.Key.ToString(), "PEAK15");
                                        return;
                                    }

                                    // Reads Type before the limits because AC and DC take
                                    // different limit rules below. AC is 0 and DC is 1.
                                    string typeU0 = GetValueFromList(item.Value, "Type=", "");
                                    if (typeU0 == "AC")
                                    {
                                        seting.UType = 0;
                                    }
                                    else if (typeU0 == "DC")
                                    {
                                        seting.UType = 1;
                                    }
                                    else
                                    {
                                        BreakParserWithError(i, proc.ShortName, item.Key.ToString(), "Type");
                                        return;
                                    }

                                    string limitPeakStr = GetValueFromList(item.Value, "LimitPEAK=", "");
                                    string limitRMSStr = GetValueFromList(item.Value, "LimitRMS=", "");

                                    if (seting.UType == 0)
                                    {
                                        // For AC, both limits must name the same step: "---"/"---"
                                        // gives 0, 68V/48V gives 1, 113V/80V gives 2 and 141V/100V
                                        // gives 3. A mixed pair such as 68V with 80V stops the
                                        // import.
                                        if (limitPeakStr == "---" && limitRMSStr == "---")
                                        {
                                            seting.LimitPEAK = 0;
                                            seting.LimitRMS = 0;
                                        }
                                        else if (limitPeakStr == "68V" && limitRMSStr == "48V")
                                        {
                                            seting.LimitPEAK = 1;
                                            seting.LimitRMS = 1;
                                        }
                                        else if (limitPeakStr == "113V" && limitRMSStr == "80V")
                                        {
                                            seting.LimitPEAK = 2;
                                            seting.LimitRMS = 2;
                                        }
                                        else if (limitPeakStr == "141V" && limitRMSStr == "100V")
                                        {
                                            seting.LimitPEAK = 3;
                                            seting.LimitRMS = 3;
                                        }
                                        else
                                        {
                                            BreakParserWithError(i, proc.ShortName, item.Key.ToString(), "LimirPeak or Limit RMS");
                                            return;
                                        }

                                    }
                                    else
                                    {
                                        // For DC, only LimitPEAK is mapped, using the same codes.
                                        // LimitRMS is read but not checked, and this branch does
                                        // not set it.
                                        if (limitPeakStr == "---")
                                        {
                                            seting.LimitPEAK = 0;
                                        }
                                        else if (limitPeakStr == "68V")
                                        {
                                            seting.LimitPEAK = 1;
                                        }
                                        else if (limitPeakStr == "113V")
                                        {
                                            seting.LimitPEAK = 2;
                                        }
                                        else if (limitPeakStr == "141V")
                                        {
                                            seting.LimitPEAK = 3;
                                        }
                                        else
                                        {
                                            BreakParserWithError(i, proc.ShortName, item.Key.ToString(), "LimirPeak");
                                            return;
                                        }
                                    }

                                    // Removes every "V", so "V=230V" becomes "230". The value must
                                    // be an integer, so "230.5" stops the import, and int.TryParse
                                    // writes straight into the U0 field.
                                    string uStr = GetValueFromList(item.Value, "V=", "").Replace("V", null);
                                    if (!int.TryParse(uStr, out seting.U0))
                                    {
                                        BreakParserWithError(i, proc.ShortName, item.Key.ToString(), "V");
                                        return;
                                    }

                                    ob.setting = seting;
                                    break;
                                }
                            case ProceduresFromExcell.ColumnName.RCD:
                                {
                                    ob.typ = controlTestBaseConfigurate.TypPomiaruEnum.RCD;
                                    ApplicationSettingClass.defaultSettinTestParameterRCD seting = new ApplicationSettingClass.defaultSettinTestParameterRCD();
                                    string idnString = GetValueFromList(item.Value, "Idn=", "");

                                    // Maps Idn as 10mA to 0, 15mA to 1 and 30mA to 2. Any other
                                    // value stops the import.
                                    if (idnString == "10mA")
                                    {
                                        seting.Idn = 0;
                                    }
                                    else if (idnString == "15mA")
                                    {
                                        seting.Idn = 1;
                                    }
                                    else if (idnString == "30mA")
                                    {
                                        seting.Idn = 2;
                                    }
                                    else
                                    {
                                        BreakParserWithError(i, proc.ShortName, item.Key.ToString(), "Idn");
                                        return;
                                    }

                                    string rcdString = GetValueFromList(item.Value, "RCD=", "");
                                    // Maps the RCD entry to fuseTyp as Normal 0 and Short 1.
                                    if (rcdString == "Normal")
                                    {
                                        seting.fuseTyp = 0;
                                    }
                                    else if (rcdString == "Short")
                                    {
                                        seting.fuseTyp = 1;
                                    }
                                    else
                                    {
                                        BreakParserWithError(i, proc.ShortName, item.Key.ToString(), "RCD");
                                        return;
                                    }

                                    string phasePos = GetValueFromList(item.Value, "PhasePositive=", "");
                                    string phaseNeg = GetValueFromList(item.Value, "PhaseNegative=", "");

                                    // Sets phase to 1 for positive only, 0 for negative only and
                                    // -1 for both. Both NO, or any other text, stops the import
                                    // with "Phase".
                                    if (phasePos == "YES" && phaseNeg == "NO")
                                    {
                                        seting.phase = 1;
                                    }
                                    else if (phasePos == "NO" && phaseNeg == "YES")
                                    {
                                        seting.phase = 0;
                                    }
                                    else if (phasePos == "YES" && phaseNeg == "YES")
                                    {
                                        seting.phase = -1;
                                    }
                                    else
                                    {
                                        BreakParserWithError(i, proc.ShortName, item.Key.ToString(), "Phase");
                                        return;
                                    }

                                    // Ia and the four multiplier flags that follow each need
                                    // exactly YES or NO, and each failure names its own flag.
                                    string IaString = GetValueFromList(item.Value, "Ia=", "");
                                    if (IaString == "YES")
                                    {
                                        seting.Ia = true;
                                    }
                                    else if (IaString == "NO")
                                    {
                                        seting.Ia = false;
                                    }
                                    else
                                    {
                                        BreakParserWithError(i, proc.ShortName, item.Key.ToString(), "Ia");
                                        return;
                                    }

                                    string ta1string = GetValueFromList(item.Value, "ta1x=", "");
                                    if (ta1string == "YES")
                                    {
                                        seting.tax1 = true;
                                    }
                                    else if (ta1string == "NO")
                                    {
                                        seting.tax1 = false;
                                    }
                                    else
                                    {
                                        BreakParserWithError(i, proc.ShortName, item.Key.ToString(), "tax1");
                                        return;
                                    }

                                    string ta2string = GetValueFromList(item.Value, "ta2x=", "");
                                    if (ta2string == "YES")
                                    {
                                        seting.tax2 = true;
                                    }
                                    else if (ta2string == "NO")
                                    {
                                        seting.tax2 = false;
                                    }
                                    else
                                    {
                                        BreakParserWithError(i, proc.ShortName, item.Key.ToString(), "tax2");
                                        return;
                                    }

                                    string ta5string = GetValueFromList(item.Value, "ta5x=", "");
                                    if (ta5string == "YES")
                                    {
                                        seting.tax5 = true;
                                    }
                                    else if (ta5string == "NO")
                                    {
                                        seting.tax5 = false;
                                    }
                                    else
                                    {
                                        BreakParserWithError(i, proc.ShortName, item.Key.ToString(), "tax5");
                                        return;
                                    }

                                    // Reads this flag under the prefix "ta0.5x=" and stores it as
                                    // tax05.
                                    string ta05string = GetValueFromList(item.Value, "ta0.5x=", "");
                                    if (ta05string == "YES")
                                    {
                                        seting.tax05 = true;
                                    }
                                    else if (ta05string == "NO")
                                    {
                                        seting.tax05 = false;
                                    }
                                    else
                                    {
                                        BreakParserWithError(i, proc.ShortName, item.Key.ToString(), "tax05");
                                        return;
                                    }

                                    ob.setting = seting;
                                    break;
                                }
                            case ProceduresFromExcell.ColumnName.PRCD:
                                {
                                    // Uses the same parsing and settings class as RCD, but stores
                                    // the result under the RCDIEC measurement type.
                                    ob.typ = controlTestBaseConfigurate.TypPomiaruEnum.RCDIEC;
                                    ApplicationSettingClass.defaultSettinTestParameterRCD seting = new ApplicationSettingClass.defaultSettinTestParameterRCD();
                                    string idnString = GetValueFromList(item.Value, "Idn=", "");
                                    if (idnString == "10mA")
                                    {
                                        seting.Idn = 0;
                                    }
                                    else if (idnString == "15mA")
                                    {
                                        seting.Idn = 1;
                                    }
                                    else if (idnString == "30mA")
                                    {
                                        seting.Idn = 2;
                                    }
                                    else
                                    {
                                        BreakParserWithError(i, proc.ShortName, item.Key.ToString(), "Idn");
                                        return;
                                    }

                                    string rcdString = GetValueFromList(item.Value, "RCD=", "");
                                    if (rcdString == "Normal")
                                    {
                                        seting.fuseTyp = 0;
                                    }
                                    else if (rcdString == "Short")
                                    {
                                        seting.fuseTyp = 1;
                                    }
                                    else
                                    {
                                        BreakParserWithError(i, proc.ShortName, item.Key.ToString(), "RCD");
                                        return;
                                    }

                                    string phasePos = GetValueFromList(item.Value, "PhasePositive=", "");
                                    string phaseNeg = GetValueFromList(item.Value, "PhaseNegative=", "");

                                    if (phasePos == "YES" && phaseNeg == "NO")
                                    {
                                        seting.phase = 1;
                                    }
                                    else if (phasePos == "NO" && phaseNeg == "YES")
                                    {
                                        seting.phase = 0;
                                    }
                                    else if (phasePos == "YES" && phaseNeg == "YES")
                                    {
                                        seting.phase = -1;
                                    }
                                    else
                                    {
                                        BreakParserWithError(i, proc.ShortName, item.Key.ToString(), "Phase");
                                        return;
                                    }

                                    string IaString = GetValueFromList(item.Value, "Ia=", "");
                                    if (IaString == "YES")
                                    {
                                        seting.Ia = true;
                                    }
                                    else if (IaString == "NO")
                                    {
                                        seting.Ia = false;
                                    }
                                    else
                                    {
                                        BreakParserWithError(i, proc.ShortName, item.Key.ToString(), "Ia");
                                        return;
                                    }

                                    string ta1string = GetValueFromList(item.Value, "ta1x=", "");
                                    if (ta1string == "YES")
                                    {
                                        seting.tax1 = true;
                                    }
                                    else if (ta1string == "NO")
                                    {
                                        seting.tax1 = false;
                                    }
                                    else
                                    {
                                        BreakParserWithError(i, proc.ShortName, item.Key.ToString(), "tax1");
                                        return;
                                    }

                                    string ta2string = GetValueFromList(item.Value, "ta2x=", "");
                                    if (ta2string == "YES")
                                    {
                                        seting.tax2 = true;
                                    }
                                    else if (ta2string == "NO")
                                    {
                                        seting.tax2 = false;
                                    }
                                    else
                                    {
                                        BreakParserWithError(i, proc.ShortName, item.Key.ToString(), "tax2");
                                        return;
                                    }

                                    string ta5string = GetValueFromList(item.Value, "ta5x=", "");
                                    if (ta5string == "YES")
                                    {
                                        seting.tax5 = true;
                                    }
                                    else if (ta5string == "NO")
                                    {
                                        seting.tax5 = false;
                                    }
                                    else
                                    {
                                        BreakParserWithError(i, proc.ShortName, item.Key.ToString(), "tax5");
                                        return;
                                    }

                                    string ta05string = GetValueFromList(item.Value, "ta0.5x=", "");
                                    if (ta05string == "YES")
                                    {
                                        seting.tax05 = true;
                                    }
                                    else if (ta05string == "NO")
                                    {
                                        seting.tax05 = false;
                                    }
                                    else
                                    {
                                        BreakParserWithError(i, proc.ShortName, item.Key.ToString(), "tax05");
                                        return;
                                    }

                                    ob.setting = seting;

                                    break;
                                }
                            case ProceduresFromExcell.ColumnName.SELV_PELV:
                                {
                                    ob.typ = controlTestBaseConfigurate.TypPomiaruEnum.UPelvSelv;
                                    ApplicationSettingClass.defaultSettinTestParameterUPelvSelv seting = new ApplicationSettingClass.defaultSettinTestParameterUPelvSelv();
                                    float time;
                                    // Removes every "s" from the time, as elsewhere, before the
                                    // PELV/SELV time validator checks it.
                                    if (float.TryParse(GetValueFromList(item.Value, "t=", "").Replace("s",null), out time))
                                    {
                                        seting.time = time;
                                        string errMss;
                                        if(!controlUPelvSelvConfigurate.validateISUBTime(seting.time,out errMss))
                                        {
                                            BreakParserWithError(i, proc.ShortName, item.Key.ToString(), errMss);
                                            return;
                                        }
                                    }
                                    else
                                    {
                                        BreakParserWithError(i, proc.ShortName, item.Key.ToString(), "t");
                                        return;
                                    }

                                    float lowerLimit;
                                    // Removes every "V" from the limit, so "LimitLOW=12V" becomes
                                    // 12. Each limit goes to its own validator.
                                    if (float.TryParse(GetValueFromList(item.Value, "LimitLOW=", "").Replace("V",null), out lowerLimit))
                                    {
                                        seting.LimitLower = lowerLimit;
                                        string errMss;
                                        if(!controlUPelvSelvConfigurate.validateUPelvSelvLowerLimit(seting.LimitLower,out errMss))
                                        {
                                            BreakParserWithError(i, proc.ShortName, item.Key.ToString(), errMss);
                                            return;
                                        }
                                    }
                                    else
                                    {
                                        BreakParserWithError(i, proc.ShortName, item.Key.ToString(), "lowerLimit");
                                        return;
                                    }

                                    float upperLimit;
                                    // Reads the upper limit from "LimitUP=" with the same V
                                    // stripping.
                                    if (float.TryParse(GetValueFromList(item.Value, "LimitUP=", "").Replace("V",null), out upperLimit))
                                    {
                                        seting.LimitUpper = upperLimit;
                                        string errMss;
                                        if(!controlUPelvSelvConfigurate.validateUPelvSelvUpperLimit(seting.LimitUpper,out errMss))
                                        {
                                            BreakParserWithError(i, proc.ShortName, item.Key.ToString(), errMss);
                                            return;
                                        }
                                    }
                                    else
                                    {
                                        BreakParserWithError(i, proc.ShortName, item.Key.ToString(), "upperLimit");
                                        return;
                                    }

                                    ob.setting = seting;
                                    break;
                                }
                            case ProceduresFromExcell.ColumnName.POWER:
                                {
                                    ob.typ = controlTestBaseConfigurate.TypPomiaruEnum.S;
                                    ApplicationSettingClass.defaultSettinTestParameterPower seting = new ApplicationSettingClass.defaultSettinTestParameterPower();

                                    // Requires the CLAMPS entry to be YES or NO; it sets the clamp
                                    // flag for the power measurement, stored as type S.
                                    string clampsString = GetValueFromList(item.Value, "CLAMPS=", "");
                                    if (clampsString == "YES")
                                    {
                                        seting.clamp = true;
                                    }
                                    else if (clampsString == "NO")
                                    {
                                        seting.clamp = false;
                                    }
                                    else
                                    {
                                        BreakParserWithError(i, proc.ShortName, item.Key.ToString(), "CLAMPS");
                                        return;
                                    }


                                    float time;
                                    // Uses the usual seconds parsing for the power measurement's
                                    // time, checked by its own validator.
                                    if (float.TryParse(GetValueFromList(item.Value, "t=", "").Replace("s",null), out time))
                                    {
                                        seting.time = time;
                                        string errMess;
                                        if(!controlPowerTestConfigurate.validatePowerTestTime(seting.time,out errMess))
                                        {
                                            BreakParserWithError(i, proc.ShortName, item.Key.ToString(), errMess);
                                            return;
                                        }
                                    }
                                    else
                                    {
                                        BreakParserWithError(i, proc.ShortName, item.Key.ToString(), "t");
                                        return;
                                    }
                                    ob.setting = seting;

                                    break;
                                }
                            case ProceduresFromExcell.ColumnName.IEC:
                                {
                                    ob.typ = controlTestBaseConfigurate.TypPomiaruEnum.IEC;
                                    ApplicationSettingClass.defaultSettinTestParameterIEC seting = new ApplicationSettingClass.defaultSettinTestParameterIEC();

                                    // Unlike the other columns, compares the first raw string
                                    // whole, with no prefix. An empty column gives null from
                                    // FirstOrDefault and stops the import with "Bad Input".
                                    string parametr = item.Value.FirstOrDefault();
                                    if (parametr == "YES")
                                    {
                                        seting.IEC_PRCD = true;
                                    }
                                    else if (parametr == "NO")
                                    {
                                        seting.IEC_PRCD = false;
                                    }
                                    else
                                    {
                                        BreakParserWithError(i, proc.ShortName, item.Key.ToString(), "Bad Input");
                                        return;
                                    }

                                    ob.setting = seting;
                                    break;
                                }
                        }
                        // Every handled case assigns ob.setting before break. This check keeps a
                        // parameter out of the procedure when none was assigned.
                        if (ob.setting != null)
                        {
                            proc.configuration.Add(ob);
                        }

                    }
                    // Saves each procedure as soon as its row is finished, before the next row is
                    // parsed, so a later error does not undo it.
                    bazaProcedur.AddNewProcedure(proc, meters);
                }

            }
            // Reached only when every row parsed; the error path reloads through
            // BreakParserWithError instead.
            LoadProceduresList();
        }


        /// <summary>
        /// Maps the grid's current row back to its element in the bound array. This works because
        /// the grid rows follow array order. It returns null when there is no current cell or when
        /// the data source is not a Procedure array, for example before any file is loaded.
        /// </summary>
        private PAT815_TestProcedures.Procedure currentSelectProcedure
        {
            get
            {
                if (dataGridViewProcedureList.CurrentCell != null)
                {
                    if (dataGridViewProcedureList.DataSource is PAT815_TestProcedures.Procedure[])
                    {
                        PAT815_TestProcedures.Procedure[] list = (PAT815_TestProcedures.Procedure[])dataGridViewProcedureList.DataSource;
                        // The row index addresses the same position in the array that
                        // LoadProceduresList bound.
                        return list[dataGridViewProcedureList.CurrentCell.RowIndex];
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Keeps the description label and panel visibility in step with the grid's current row.
        /// </summary>
        private void dataGridViewProcedureList_CurrentCellChanged(object sender, EventArgs e)
        {
            if (dataGridViewProcedureList.CurrentCell == null)
            {
                // Hides the whole layout panel, which holds the grid, buttons and labels, and
                // clears the description when no cell is current.
                tableLayoutPanel1.Visible = false;
                labelDescriptionValue.Text = "";
            }
            else
            {
                // Shows the selected procedure's full Name next to the list.
                labelDescriptionValue.Text = currentSelectProcedure.Name;
                tableLayoutPanel1.Visible = true;
            }
        }

        private void buttonEditName_Click(object sender, EventArgs e)
        {
            // Opens the edit dialog for the selected procedure.
            EditProcedureFromList();
        }
        private void buttonCopyName_Click(object sender, EventArgs e)
        {
            // Opens the copy dialog for the selected procedure.
            CopyProcedureFromList();
        }

        private void buttonAddNew_Click(object sender, EventArgs e)
        {
            // Opens the dialog for a new procedure in the open file.
            AddProcedureList();
        }
        #endregion

        /// <summary>
        /// Releases the database engine when the control's window handle is destroyed, before the
        /// base class tears the handle down.
        /// </summary>
        protected override void DestroyHandle()
        {
            if (bazaProcedur != null)
            {
                bazaProcedur.Dispose();
                bazaProcedur = null;
                // Forces a garbage collection so that unreferenced objects left by the engine can
                // be finalized before the pools are cleared.
                System.GC.Collect();
                // Clears all System.Data.SQLite connection pools, so pooled connections to the
                // procedure file are released as well.
                System.Data.SQLite.SQLiteConnection.ClearAllPools();
            }
            // Runs whether or not an engine was open.
            base.DestroyHandle();
        }



        private void buttonDelete_Click(object sender, EventArgs e)
        {
            // Asks for confirmation in a Yes/No box whose default is the second button, No, so
            // pressing Enter does not delete.
            if (KryptonMessageBox.Show(pat8xxConfigurator.lang.ReadString("controlProcedureBuilder", "confirmDelete", "confirmDelete"), buttonDelete.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == System.Windows.Forms.DialogResult.Yes)
            {
                // Deletes the procedure of the current row, then reloads so the grid matches the
                // file.
                bazaProcedur.DeleteProcedure(currentSelectProcedure);
                LoadProceduresList();
            }
        }

        private void buttonLoadFromFile_Click(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();

        }

        private void buttonUpdateAllVisualInspection_Click(object sender, EventArgs e)
        {
            try
            {
                frmGlobalVisualInspection frm = new frmGlobalVisualInspection();
                // Only OK applies anything, and the dialog is disposed afterwards in both cases.
                if (frm.ShowDialog(this.FindForm()) == System.Windows.Forms.DialogResult.OK)
                {
                    // Applies the dialog's parameters to the open file through a single engine
                    // call. The grid is not reloaded here.
                    bazaProcedur.UpdateAllVisualTest(frm.parametry);
                }
                frm.Dispose();

            }
            catch (Exception exp)
            {
                // Logs failures with the handler name as a prefix, so the entry can be traced in
                // the log; nothing is shown to the user.
                Logger.WriteError("buttonUpdateAllVisualInspection_Click:" + exp.Message);
            }

        }
    }
}
