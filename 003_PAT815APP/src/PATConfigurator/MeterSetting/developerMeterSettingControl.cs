/*
 * Lets a service user browse and edit every user table of an SQLite file received from the host as
 * a FilesStructure. OpenFile opens one connection and lists the table names in the combo; choosing
 * a table runs LoadTable. LoadTable first saves the previous table through its adapter, then loads
 * the new one into a DataTable bound to the grid. Close, which Dispose also calls, saves pending
 * edits before closing the connection, so the host receives the file with the changes.
 */
using System;
using System.Data;
using System.Data.SQLite;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using DaslFetcher.Structures;

namespace PATConfigurator.MeterSetting
{
    /// <summary>
    /// Strona serwisowa: plik konfiguracji miernika (meterConfiguration.sqlite) otrzymany od hosta - tabele pliku do przegladania
    /// i edycji; zmiany tabeli sa zapisywane przy zmianie tabeli i przy zamknieciu kontrolki (przed oddaniem pliku hostowi).
    /// </summary>
    internal class developerMeterSettingControl : mainFormChildrenControl
    {
        private FilesStructure _currentElement;
        private SQLiteConnection connection;
        private SQLiteDataAdapter adapter;
        private DataTable table;
        private KryptonComboBox comboTables;
        private KryptonDataGridView gridTable;

        public developerMeterSettingControl()
        {
            gridTable = new KryptonDataGridView() { Name = "gridTable", Dock = DockStyle.Fill};
            comboTables = new KryptonComboBox() { Name = "comboTables", Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList };
            // Also fires when OpenFile sets SelectedIndex to 0, which performs the first load.
            comboTables.SelectedIndexChanged += (s, e) => LoadTable();
            Controls.Add(gridTable);
            Controls.Add(comboTables);
            BindingContext = new BindingContext(); //tabela wiazana z siatka, takze gdy strona nie jest wyswietlona
        }

        internal void OpenFile(FilesStructure structure)
        {
            // Saves and closes the previous file first. _currentElement is set even if opening
            // then fails.
            Close();
            _currentElement = structure;
            try
            {
                connection = new SQLiteConnection("Data Source=" + structure.FileInformation.Path + ";Version=3;");
                connection.Open();
                // Lists user tables only; names starting with sqlite_ are SQLite's internal
                // tables.
                using (SQLiteCommand command = new SQLiteCommand("SELECT name FROM sqlite_master WHERE type = 'table' AND name NOT LIKE 'sqlite_%' ORDER BY name;", connection))
                using (SQLiteDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                        comboTables.Items.Add(reader.GetString(0));
                }
                if (comboTables.Items.Count > 0)
                    comboTables.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                Logger.WriteError("developerMeterSettingControl.OpenFile:" + ex.Message);
            }
        }

        internal FilesStructure CurrentElement
        {
            get { return _currentElement; }
        }

        private void LoadTable()
        {
            SaveTable();
            if (comboTables.SelectedItem == null)
                return;
            // Backquotes inside the table name are doubled, so the whole name stays one quoted
            // identifier.
            adapter = new SQLiteDataAdapter("SELECT * FROM `" + ((string)comboTables.SelectedItem).Replace("`", "``") + "`;", connection);
            // The builder attaches itself to the adapter and generates INSERT, UPDATE and DELETE
            // from the SELECT. Updates and deletes need a primary key or unique column in the
            // table.
            new SQLiteCommandBuilder(adapter);
            table = new DataTable();
            adapter.Fill(table);
            gridTable.DataSource = table;
        }

        /// <summary>Zapisuje zmiany biezacej tabeli do pliku.</summary>
        private void SaveTable()
        {
            if (adapter == null || table == null)
                return;
            try
            {
                gridTable.EndEdit();
                // Ending both the grid edit and the binding edit pushes a cell still being typed
                // into the DataTable; otherwise Update would miss that last change.
                BindingContext[table].EndCurrentEdit();
                adapter.Update(table);
            }
            catch (Exception ex)
            {
                Logger.WriteError("developerMeterSettingControl.SaveTable:" + ex.Message);
                // On failure the edits stay in the DataTable unsaved, and the user sees the
                // message.
                KryptonMessageBox.Show(ex.Message);
            }
        }

        private void Close()
        {
            SaveTable();
            // Cleared before Items.Clear: if clearing raises SelectedIndexChanged, the resulting
            // LoadTable finds nothing to save and no selection to load.
            adapter = null;
            table = null;
            comboTables.Items.Clear();
            if (connection != null)
            {
                connection.Close();
                connection.Dispose();
                connection = null;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Close runs before base.Dispose so the grid still exists when SaveTable ends its
            // edit.
            if (disposing)
                Close();
            base.Dispose(disposing);
        }
    }
}
