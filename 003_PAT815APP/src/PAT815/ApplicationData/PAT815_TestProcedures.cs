/*
 * Keeps automatic test procedures in a SQLite file with three tables: procedure headers, ordered
 * steps holding a measurement type name and serialized settings, and the meter types each
 * procedure is meant for. Open or CreateNew must succeed first, because every query runs on the
 * single connection they create, and OpenConnection adds any missing tables. Reads return
 * Procedure objects built by ReadProcedure, with steps rebuilt through ApplicationSettingClass.
 * Writes run in one transaction: the header is inserted or updated, old step and meter rows are
 * removed, and new ones are written from the procedure's configuration list. The meter given to
 * the constructor filters only the list query, and PAT8XX.NaN turns that filter off.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using PATConfigurator.Procedures;
using xmlConfiguration;

namespace PAT815.ApplicationData
{
    /// <summary>
    /// Plik procedur automatycznych (*.proc, SQLite v3): procedury, ich kroki (typ pomiaru i ustawienia
    /// zapisane przez ApplicationSettingClass.SerializeDefaulSettng) w kolejnosci wykonania oraz mierniki, dla ktorych procedura jest przeznaczona.
    /// </summary>
    public class PAT815_TestProcedures : IDisposable
    {
        /// <summary>
        /// One procedure step: the measurement type, stored by name in STP_Type, and its settings
        /// object, serialized into STP_Setting on write and rebuilt by Procedure_GetDetail on read.
        /// </summary>
        public class TestParameter
        {
            public controlTestBaseConfigurate.TypPomiaruEnum typ;
            public ApplicationSettingClass.defaultSettinTestParameter setting;
        }

        /// <summary>
        /// In-memory copy of one Procedures row. Only Procedure_GetDetail fills configuration;
        /// Procedure_GetList leaves it empty.
        /// </summary>
        public class Procedure
        {
            /// <summary>
            /// PRO_ID. AddNewProcedure ignores it and lets the database assign a new one;
            /// UpdateProcedure and DeleteProcedure use it to find the row.
            /// </summary>
            public int ID { get; set; }
            public string ShortName { get; set; }
            public string Name { get; set; }
            public string Description { get; set; }
            /// <summary>
            /// Stored as INTEGER 1 or 0 in PRO_MultiBox.
            /// </summary>
            public bool MultiBoxMode { get; set; }
            /// <summary>
            /// On save each list index becomes STP_Order, so reordering this list changes the
            /// execution order.
            /// </summary>
            public List<TestParameter> configuration = new List<TestParameter>();
        }

        /// <summary>
        /// Table names are spliced into the SQL text inside backquotes, so they stay constants; all
        /// values go through parameters.
        /// </summary>
        internal const string tableProcedures = "Procedures";
        internal const string tableSteps = "ProcedureSteps";
        /// <summary>
        /// This table has no key, so a procedure has one row per meter type name it is meant for.
        /// </summary>
        internal const string tableMeters = "ProcedureMeters";

        /// <summary>
        /// Path used by Open and connectionReOpen. CreateNew takes its own path and does not change
        /// this field.
        /// </summary>
        private readonly string filePath;
        /// <summary>
        /// Filter for Procedure_GetList only; the other queries ignore it.
        /// </summary>
        private readonly PAT8XX meter;
        /// <summary>
        /// Null while closed. Only Procedure_GetList and Defragmentacja check it, so the other
        /// queries need a successful Open or CreateNew first.
        /// </summary>
        private SQLiteConnection connection;

        /// <param name="file">sciezka pliku .proc</param>
        /// <param name="meter">miernik, ktorego procedury zwraca lista; PAT8XX.NaN - wszystkie</param>
        public PAT815_TestProcedures(string file, PAT8XX meter)
        {
            filePath = file;
            this.meter = meter;
        }

        #region Plik

        /// <summary>Tworzy nowy, pusty plik procedur (istniejacy plik jest zastepowany) i otwiera go.</summary>
        public bool CreateNew(string file)
        {
            try
            {
                // Any earlier connection is closed first, which releases its handle on the file
                // before the delete.
                connectionClose();
                // After the delete, opening makes SQLite create a fresh database, and
                // OpenConnection adds the empty tables.
                if (File.Exists(file))
                    File.Delete(file);
                // The connection now points at file while filePath still names the constructor's
                // path, so connectionReOpen would reopen that path and not this one.
                return OpenConnection(file);
            }
            catch (Exception ex)
            {
                Logger.WriteError("PAT815_TestProcedures.CreateNew:" + ex.Message);
                return false;
            }
        }

        /// <summary>Otwiera istniejacy plik procedur.</summary>
        public bool Open()
        {
            try
            {
                // Closing first lets Open be called again without leaving the previous connection
                // open.
                connectionClose();
                // SQLite would create an empty database for a missing path, so this check makes
                // Open return false and leave no new file.
                if (!File.Exists(filePath))
                    return false;
                return OpenConnection(filePath);
            }
            catch (Exception ex)
            {
                Logger.WriteError("PAT815_TestProcedures.Open:" + ex.Message);
                // A CREATE TABLE can fail after the connection is already open; closing it returns
                // the object to the null-connection state.
                connectionClose();
                return false;
            }
        }

        private bool OpenConnection(string file)
        {
            // Version=3 selects the SQLite 3 file format. Open creates the file if the path does
            // not exist.
            connection = new SQLiteConnection("Data Source=" + file + ";Version=3;");
            connection.Open();
            // IF NOT EXISTS lets the same call serve new and existing files. An existing table
            // keeps its data and is not altered.
            Execute("CREATE TABLE IF NOT EXISTS `" + tableProcedures + "` (PRO_ID INTEGER PRIMARY KEY AUTOINCREMENT, PRO_ShortName TEXT, PRO_Name TEXT, PRO_Description TEXT, PRO_MultiBox INTEGER);");
            // PRO_ID links each step to its procedure. There is no foreign key, so
            // DeleteStepsAndMeters removes steps and meters explicitly.
            Execute("CREATE TABLE IF NOT EXISTS `" + tableSteps + "` (STP_ID INTEGER PRIMARY KEY AUTOINCREMENT, PRO_ID INTEGER, STP_Order INTEGER, STP_Type TEXT, STP_Setting TEXT);");
            Execute("CREATE TABLE IF NOT EXISTS `" + tableMeters + "` (PRO_ID INTEGER, MET_Type TEXT);");
            return true;
        }

        /// <summary>
        /// Safe to call again: once the connection is null, a second call does nothing.
        /// </summary>
        public void connectionClose()
        {
            if (connection != null)
            {
                connection.Close();
                connection.Dispose();
                // The null is the closed state that Procedure_GetList and Defragmentacja test for.
                connection = null;
            }
        }

        /// <summary>Ponownie laczy z plikiem, jesli plik jest na dysku.</summary>
        public void connectionReOpen()
        {
            try
            {
                connectionClose();
                // If the file is gone, the object stays closed and no error is logged.
                if (File.Exists(filePath))
                    OpenConnection(filePath);
            }
            catch (Exception ex)
            {
                // Errors are only logged, so the caller is not told whether the reconnect worked.
                Logger.WriteError("PAT815_TestProcedures.connectionReOpen:" + ex.Message);
            }
        }

        /// <summary>
        /// Runs SQLite VACUUM, which rebuilds the file to reclaim space left by deleted rows. A
        /// closed object is skipped, and errors are only logged.
        /// </summary>
        public void Defragmentacja()
        {
            try
            {
                if (connection != null)
                    Execute("VACUUM;");
            }
            catch (Exception ex)
            {
                Logger.WriteError("PAT815_TestProcedures.Defragmentacja:" + ex.Message);
            }
        }

        public void Dispose()
        {
            // Only the connection is released, so Open can still be called on this object after
            // Dispose.
            connectionClose();
        }

        #endregion

        #region Procedury

        /// <summary>Lista procedur (bez krokow); filter - fragment nazwy lub numeru, null - wszystkie.</summary>
        public Procedure[] Procedure_GetList(string filter)
        {
            List<Procedure> list = new List<Procedure>();
            // With no connection the result is an empty array, not an exception.
            if (connection == null)
                return list.ToArray();
            using (SQLiteCommand command = new SQLiteCommand(connection))
            {
                // WHERE 1=1 lets each optional condition below be appended with AND without
                // tracking whether one came before.
                command.CommandText = "SELECT PRO_ID, PRO_ShortName, PRO_Name, PRO_Description, PRO_MultiBox FROM `" + tableProcedures + "` p WHERE 1=1";
                if (!string.IsNullOrEmpty(filter))
                {
                    // The filter is wrapped in % and matched against both columns. For example,
                    // "12" matches a ShortName "112" or a Name containing "12". Any % or _ in the
                    // filter keeps its LIKE meaning.
                    command.CommandText += " AND (PRO_ShortName LIKE @filter OR PRO_Name LIKE @filter)";
                    command.Parameters.AddWithValue("@filter", "%" + filter + "%");
                }
                if (meter != PAT8XX.NaN)
                {
                    // EXISTS returns a procedure once even if it has several meter rows. The meter
                    // is compared by its enum name, as WriteStepsAndMeters stores it.
                    command.CommandText += " AND EXISTS (SELECT 1 FROM `" + tableMeters + "` m WHERE m.PRO_ID = p.PRO_ID AND m.MET_Type = @meter)";
                    command.Parameters.AddWithValue("@meter", meter.ToString());
                }
                // Numeric short names sort by value, then by text. SQLite casts non-numeric text
                // to 0, so "10", "2", "B" come out as "B", "2", "10".
                command.CommandText += " ORDER BY CAST(PRO_ShortName AS INTEGER), PRO_ShortName;";
                using (SQLiteDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                        list.Add(ReadProcedure(reader));
                }
            }
            return list.ToArray();
        }

        /// <summary>Procedura z krokami w kolejnosci wykonania; null, gdy jej nie ma.</summary>
        public Procedure Procedure_GetDetail(int ID)
        {
            // The header is read first; if no row has this ID, null is returned and the step query
            // never runs.
            Procedure procedure = null;
            using (SQLiteCommand command = new SQLiteCommand("SELECT PRO_ID, PRO_ShortName, PRO_Name, PRO_Description, PRO_MultiBox FROM `" + tableProcedures + "` WHERE PRO_ID = @id;", connection))
            {
                command.Parameters.AddWithValue("@id", ID);
                using (SQLiteDataReader reader = command.ExecuteReader())
                {
                    if (reader.Read())
                        procedure = ReadProcedure(reader);
                }
            }
            if (procedure == null)
                return null;

            using (SQLiteCommand command = new SQLiteCommand("SELECT STP_Type, STP_Setting FROM `" + tableSteps + "` WHERE PRO_ID = @id ORDER BY STP_Order;", connection))
            {
                command.Parameters.AddWithValue("@id", ID);
                using (SQLiteDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        controlTestBaseConfigurate.TypPomiaruEnum typ;
                        // A type name that does not parse into TypPomiaruEnum is logged and
                        // skipped, so the returned procedure can have fewer steps than the file.
                        if (!Enum.TryParse(reader.GetString(0), out typ))
                        {
                            Logger.WriteError("PAT815_TestProcedures.Procedure_GetDetail: unknown step " + reader.GetString(0));
                            continue;
                        }
                        // Supplies an empty settings object of the class that matches the type. If
                        // it is null, the step is dropped without a log entry.
                        ApplicationSettingClass.defaultSettinTestParameter setting = ApplicationSettingClass.CreateSpecyficSetting(typ);
                        if (setting == null)
                            continue;
                        TestParameter step = new TestParameter();
                        step.typ = typ;
                        // A NULL STP_Setting is passed on as null, together with the fresh
                        // settings object.
                        step.setting = ApplicationSettingClass.DeserializeDefaultSetting(reader.IsDBNull(1) ? null : reader.GetString(1), setting);
                        procedure.configuration.Add(step);
                    }
                }
            }
            return procedure;
        }

        /// <summary>Mierniki, dla ktorych jest procedura.</summary>
        public PAT8XX[] Procedure_GetMeterMerged(int ID)
        {
            List<PAT8XX> list = new List<PAT8XX>();
            using (SQLiteCommand command = new SQLiteCommand("SELECT MET_Type FROM `" + tableMeters + "` WHERE PRO_ID = @id;", connection))
            {
                command.Parameters.AddWithValue("@id", ID);
                using (SQLiteDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        PAT8XX m;
                        // Meter names that no longer parse are skipped silently.
                        if (Enum.TryParse(reader.GetString(0), out m))
                            list.Add(m);
                    }
                }
            }
            return list.ToArray();
        }

        /// <summary>Dodaje procedure z krokami i miernikami jako nowy wpis (ID procedury nie jest brane pod uwage).</summary>
        public bool AddNewProcedure(Procedure procedure, PAT8XX[] meters)
        {
            // One transaction covers the header, steps and meters, so either all of them are
            // stored or none are.
            using (SQLiteTransaction transaction = connection.BeginTransaction())
            {
                try
                {
                    using (SQLiteCommand command = new SQLiteCommand("INSERT INTO `" + tableProcedures + "` (PRO_ShortName, PRO_Name, PRO_Description, PRO_MultiBox) VALUES (@short, @name, @desc, @multi);", connection, transaction))
                    {
                        SetProcedureParameters(command, procedure);
                        command.ExecuteNonQuery();
                    }
                    // Read right after the INSERT on the same connection, before any other insert,
                    // so it is the PRO_ID just assigned. procedure.ID is not updated with it.
                    int id = (int)connection.LastInsertRowId;
                    WriteStepsAndMeters(transaction, id, procedure, meters);
                    transaction.Commit();
                    return true;
                }
                catch (Exception ex)
                {
                    // Rollback also undoes the header insert, so a failure while writing steps
                    // leaves no partly written procedure.
                    transaction.Rollback();
                    Logger.WriteError("PAT815_TestProcedures.AddNewProcedure:" + ex.Message);
                    return false;
                }
            }
        }

        /// <summary>Zapisuje procedure o ID procedure.ID: nazwy, kroki i mierniki.</summary>
        public bool UpdateProcedure(Procedure procedure, PAT8XX[] meters)
        {
            using (SQLiteTransaction transaction = connection.BeginTransaction())
            {
                try
                {
                    using (SQLiteCommand command = new SQLiteCommand("UPDATE `" + tableProcedures + "` SET PRO_ShortName = @short, PRO_Name = @name, PRO_Description = @desc, PRO_MultiBox = @multi WHERE PRO_ID = @id;", connection, transaction))
                    {
                        SetProcedureParameters(command, procedure);
                        command.Parameters.AddWithValue("@id", procedure.ID);
                        command.ExecuteNonQuery();
                    }
                    // Old rows are removed before the rewrite. Without this, saving 3 steps over 5
                    // would leave the rows with STP_Order 3 and 4, and meter rows would be
                    // duplicated.
                    DeleteStepsAndMeters(transaction, procedure.ID);
                    WriteStepsAndMeters(transaction, procedure.ID, procedure, meters);
                    transaction.Commit();
                    return true;
                }
                catch (Exception ex)
                {
                    transaction.Rollback();
                    Logger.WriteError("PAT815_TestProcedures.UpdateProcedure:" + ex.Message);
                    return false;
                }
            }
        }

        /// <summary>
        /// Only procedure.ID is used. Child rows are deleted before the header, inside one
        /// transaction.
        /// </summary>
        public bool DeleteProcedure(Procedure procedure)
        {
            if (procedure == null)
                return false;
            using (SQLiteTransaction transaction = connection.BeginTransaction())
            {
                try
                {
                    DeleteStepsAndMeters(transaction, procedure.ID);
                    using (SQLiteCommand command = new SQLiteCommand("DELETE FROM `" + tableProcedures + "` WHERE PRO_ID = @id;", connection, transaction))
                    {
                        command.Parameters.AddWithValue("@id", procedure.ID);
                        command.ExecuteNonQuery();
                    }
                    transaction.Commit();
                    return true;
                }
                catch (Exception ex)
                {
                    transaction.Rollback();
                    Logger.WriteError("PAT815_TestProcedures.DeleteProcedure:" + ex.Message);
                    return false;
                }
            }
        }

        /// <summary>Zastepuje liste ogledzin (krok VisualInspection) we wszystkich procedurach, ktore ja maja.</summary>
        public bool UpdateAllVisualTest(TestParameter visualTest)
        {
            // Every VisualInspection step in every procedure gets the same serialized setting,
            // whatever the meter filter. Exceptions are not caught here and reach the caller.
            if (visualTest == null || visualTest.setting == null)
                return false;
            using (SQLiteCommand command = new SQLiteCommand("UPDATE `" + tableSteps + "` SET STP_Setting = @setting WHERE STP_Type = @type;", connection))
            {
                command.Parameters.AddWithValue("@setting", ApplicationSettingClass.SerializeDefaulSettng(visualTest.setting));
                command.Parameters.AddWithValue("@type", controlTestBaseConfigurate.TypPomiaruEnum.VisualInspection.ToString());
                command.ExecuteNonQuery();
            }
            return true;
        }

        /// <summary>Usuwa kroki podanego typu pomiaru ze wszystkich procedur.</summary>
        internal int DeleteSteps(string typPomiaru)
        {
            // Matches the raw STP_Type text, so it can remove steps whose name no longer parses
            // into TypPomiaruEnum. It returns the number of rows deleted. Remaining steps keep
            // their STP_Order values with gaps, which reads only sort by. Exceptions reach the
            // caller, and MeterSettingClass catches them.
            using (SQLiteCommand command = new SQLiteCommand("DELETE FROM `" + tableSteps + "` WHERE STP_Type = @type;", connection))
            {
                command.Parameters.AddWithValue("@type", typPomiaru);
                return command.ExecuteNonQuery();
            }
        }

        #endregion

        /// <summary>
        /// Expects the column order PRO_ID, ShortName, Name, Description, MultiBox used by both
        /// SELECTs. NULL text becomes "", and a NULL or 0 MultiBox becomes false.
        /// </summary>
        private static Procedure ReadProcedure(SQLiteDataReader reader)
        {
            Procedure procedure = new Procedure();
            // Convert.ToInt32 is used because SQLite hands INTEGER values back as long.
            procedure.ID = Convert.ToInt32(reader.GetValue(0));
            procedure.ShortName = reader.IsDBNull(1) ? "" : reader.GetString(1);
            procedure.Name = reader.IsDBNull(2) ? "" : reader.GetString(2);
            procedure.Description = reader.IsDBNull(3) ? "" : reader.GetString(3);
            procedure.MultiBoxMode = !reader.IsDBNull(4) && Convert.ToInt32(reader.GetValue(4)) != 0;
            return procedure;
        }

        /// <summary>
        /// Shared by the INSERT and the UPDATE, so both statements must use these same parameter
        /// names.
        /// </summary>
        private static void SetProcedureParameters(SQLiteCommand command, Procedure procedure)
        {
            command.Parameters.AddWithValue("@short", procedure.ShortName);
            command.Parameters.AddWithValue("@name", procedure.Name);
            command.Parameters.AddWithValue("@desc", procedure.Description);
            command.Parameters.AddWithValue("@multi", procedure.MultiBoxMode ? 1 : 0);
        }

        /// <summary>
        /// Every command joins the caller's transaction. Each step's STP_Order is its list index,
        /// starting at 0.
        /// </summary>
        private void WriteStepsAndMeters(SQLiteTransaction transaction, int id, Procedure procedure, PAT8XX[] meters)
        {
            for (int i = 0; i < procedure.configuration.Count; i++)
            {
                TestParameter step = procedure.configuration[i];
                using (SQLiteCommand command = new SQLiteCommand("INSERT INTO `" + tableSteps + "` (PRO_ID, STP_Order, STP_Type, STP_Setting) VALUES (@id, @order, @type, @setting);", connection, transaction))
                {
                    command.Parameters.AddWithValue("@id", id);
                    command.Parameters.AddWithValue("@order", i);
                    command.Parameters.AddWithValue("@type", step.typ.ToString());
                    command.Parameters.AddWithValue("@setting", ApplicationSettingClass.SerializeDefaulSettng(step.setting));
                    command.ExecuteNonQuery();
                }
            }
            // With null meters the steps are still written but no meter rows are, so a list
            // filtered by meter will not show the procedure.
            if (meters == null)
                return;
            foreach (PAT8XX m in meters)
            {
                using (SQLiteCommand command = new SQLiteCommand("INSERT INTO `" + tableMeters + "` (PRO_ID, MET_Type) VALUES (@id, @meter);", connection, transaction))
                {
                    command.Parameters.AddWithValue("@id", id);
                    command.Parameters.AddWithValue("@meter", m.ToString());
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Removes the steps and meter rows of one procedure but keeps its header row. Callers
        /// supply the transaction.
        /// </summary>
        private void DeleteStepsAndMeters(SQLiteTransaction transaction, int id)
        {
            foreach (string table in new string[] { tableSteps, tableMeters })
            {
                using (SQLiteCommand command = new SQLiteCommand("DELETE FROM `" + table + "` WHERE PRO_ID = @id;", connection, transaction))
                {
                    command.Parameters.AddWithValue("@id", id);
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Runs outside any transaction. It serves the schema statements and VACUUM, which SQLite
        /// does not allow inside a transaction.
        /// </summary>
        private void Execute(string sql)
        {
            using (SQLiteCommand command = new SQLiteCommand(sql, connection))
            {
                command.ExecuteNonQuery();
            }
        }
    }
}
