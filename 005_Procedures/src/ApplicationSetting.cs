/*
 * Keeps the application's settings in a single SQLite file and in memory. Open resolves the file
 * path, opens the file (retrying with a password and then clearing it), creates or migrates the
 * tables, and loads every Settings row into a dictionary keyed by settingKey. The typed Get and
 * Set overloads and the flag properties work only on that dictionary; nothing reaches the file
 * until SaveBuffer or Dispose. The same connection also serves a DeviceTyps table and a Dictionary
 * table of ranked text values, which are cached per DictionaryName. Nested parameter classes turn
 * default test settings into separator-delimited strings and back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using System.IO;
using System.Reflection;
using System.Globalization;

namespace PAT815.ApplicationData
{
    /// <summary>
    /// Zarządzanie ustawieniami aplikacji
    /// </summary>
    public class ApplicationSettingClass : IDisposable
    {
        /// <summary>
        /// The single connection shared by every database method in the class. It is created in
        /// Open and closed and set to null in Dispose, so no query can run before Open or after
        /// Dispose.
        /// </summary>
        private SQLiteConnection connection;
        /// <summary>
        /// File name used only when neither customPathToSettingFile nor the static filePath has
        /// been set by the time BuildConnectionString runs.
        /// </summary>
        private const string filename = "settings.sqlite";
        /// <summary>
        /// When this is non-empty at the time BuildConnectionString runs, it replaces the static
        /// filePath. Because that field is static, the replacement stays in effect for every
        /// instance created afterwards.
        /// </summary>
        internal string customPathToSettingFile = null;

        /// <summary>
        /// In-memory copy of the Settings table: key is the enum member, value is the text read
        /// from the file or written by Set. It is null until BufforAll runs inside Open, so any
        /// Get, Set or flag property setter used before Open throws.
        /// </summary>
        private Dictionary<settingKey, object> bufferList;
        /// <summary>
        /// Written into the FileVersion row only when the file is first created. UpdateIfNeed does
        /// not read it; it decides whether to migrate by inspecting the table's columns.
        /// </summary>
        private const int thisFileVersion = 1;
        /// <summary>
        /// Static default date-time pattern shared by all instances. SetDataTimeFormat puts this
        /// value back when it is given null or empty. The DateTime Get and Set overloads below do
        /// not use it; they use the invariant culture.
        /// </summary>
        private static string _dataTimeFormat = "yyyy/MM/dd H:mm:ss";
        internal static string dataTimeFormat
        {
            get
            {
                return _dataTimeFormat;
            }
        }

        private static string _dataFormat = "yyyy/MM/dd";
        internal static string dataFormat
        {
            get
            {
                return _dataFormat;
            }
        }

        /// <summary>
        /// Replaces both static patterns. Each argument is handled on its own: null or empty
        /// restores that pattern's built-in default, and anything else is stored as given. Example:
        /// ("", "dd.MM.yyyy") leaves the date-time pattern at "yyyy/MM/dd H:mm:ss" and sets the
        /// date pattern to "dd.MM.yyyy".
        /// </summary>
        internal static void SetDataTimeFormat(string dataTimeFormat, string dataFormat)
        {
            if (string.IsNullOrEmpty(dataTimeFormat))
            {
                _dataTimeFormat = "yyyy/MM/dd H:mm:ss";
            }
            else
            {
                _dataTimeFormat = dataTimeFormat;
            }

            if (string.IsNullOrEmpty(dataFormat))
            {
                _dataFormat = "yyyy/MM/dd";
            }
            else
            {
                _dataFormat = dataFormat;
            }
        }


        /// <summary>
        /// Full path to the settings file, static and therefore shared by every instance.
        /// BuildConnectionString fills it in when it is still null, and Open reads it to test for
        /// the file and its directory.
        /// </summary>
        private static string filePath = null;
        /// <summary>
        /// Write-only property. It takes a directory, adds a trailing backslash if one is missing,
        /// then appends the file name. Example: "\\Storage" becomes "\\Storage\\settings.sqlite". A
        /// null value throws at EndsWith. It takes effect only if set before Open, and a non-empty
        /// customPathToSettingFile still overrides it.
        /// </summary>
        internal static string FilePath
        {
            set
            {
                filePath = value;
                if (!filePath.EndsWith("\\"))
                {
                    filePath += "\\";
                }
                filePath += "settings.sqlite";
            }
        }

       
        /// <summary>
        /// Table names are spliced into SQL text. Renaming one points every query at a different
        /// table, and an existing file would keep its data under the old name.
        /// </summary>
        internal const string tableSettings = "Settings";
        internal const string tableDeviceTyps = "DeviceTyps";
        internal const string tableDictionary = "Dictionary";

        /// <summary>
        /// Cached copy of main_KeyboardOn. It starts as true and is reloaded from the buffer by
        /// BufforAll. The getter reads only this field, never the buffer.
        /// </summary>
        private bool keyboardScreenOn = true;
        /// <summary>
        /// The setter updates the cached field and the buffer entry together, so
        /// Get(settingKey.main_KeyboardOn, ...) agrees with the property. The value reaches the
        /// file only when SaveBuffer runs.
        /// </summary>
        internal bool KeyboardScreenOn
        {
            get
            {
                return keyboardScreenOn;
            }
            set
            {
                keyboardScreenOn = value;
                Set(settingKey.main_KeyboardOn, value);
            }
        }
        private bool soundMessage = true;
        /// <summary>
        /// Same pattern as KeyboardScreenOn, backed by main_SoundMessage. BufforAll seeds that key
        /// with "True" when the file has no row for it.
        /// </summary>
        internal bool SounMessage
        {
            get
            {
                return soundMessage;
            }
            set
            {
                soundMessage = value;
                Set(settingKey.main_SoundMessage, value);
            }
        }

        private bool autoIncrementON = true;
        /// <summary>
        /// Same pattern, backed by main_AutoincrementationON. It defaults to true when the buffer
        /// has no entry.
        /// </summary>
        internal bool AutoIncrementON
        {
            get
            {
                return autoIncrementON;
            }
            set
            {
                autoIncrementON = value;
                Set(settingKey.main_AutoincrementationON, value);
            }
        }


        private bool suspendMode = true;
        /// <summary>
        /// Same pattern, backed by main_SuspendMode. It defaults to true when the buffer has no
        /// entry.
        /// </summary>
        internal bool SuspendMode
        {
            get
            {
                return suspendMode;
            }
            set
            {
                suspendMode = value;
                Set(settingKey.main_SuspendMode, value);
            }
        }

        /// <summary>
        /// Does no work. Open must be called before any setting, device type or dictionary member
        /// is used.
        /// </summary>
        internal ApplicationSettingClass() {  }

        private string BuildConnectionString(bool password)
        {
            if (!string.IsNullOrEmpty(customPathToSettingFile))
            {
                filePath = customPathToSettingFile;
            }
            else
            {
                if (filePath == null)
                {
                    filePath = Pomocnicze.frameworkWinCE_Extends.GetApplicationPath() + "DATA\\" + filename;
                }
            }

            string toReturn = "Data Source=" + filePath + ";" +
                                "Version=" + "3" + ";" +
                                "PRAGMA count_changes=OFF;PRAGMA temp_store=MEMORY;PRAGMA synchronous = ON;PRAGMA journal_mode = MEMORY;" +
                                "PRAGMA encoding = \"UTF-8\";" +
                                "PRAGMA locking_mode = EXCLUSIVE;";

            if (password)
            {
                toReturn += "Password=SETTINGS_DB_PASSWORD_PLACEHOLDER;";
            }

            return toReturn;
        }

        /// <summary>
        /// Returns true once the connection is open, the tables exist or have been migrated, and
        /// the buffer is loaded. Any exception not caught inside is logged and gives false; the
        /// connection field may still hold the object created before the failure.
        /// </summary>
        internal bool Open()
        {
            try
            {
                bool fileNotExistst = false;
                // The connection string is built first because building it sets filePath, which
                // the existence and directory checks below depend on.
                connection = new SQLiteConnection(BuildConnectionString(false));

                // Whether the file existed is recorded before the connection opens. This flag
                // later decides between creating the tables and running the migration.
                if (!File.Exists(filePath))
                {
                    fileNotExistst = true;
                }

                // Creates the directory so the file can be created in it. GetDirectoryName is
                // taken from the resolved full path.
                if (!Directory.Exists(Path.GetDirectoryName(filePath)))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(filePath));
                }

                bool openCorrect = false;
                // The first attempt uses no password. Its failure is swallowed on purpose and only
                // moves control to the password retry below.
                try
                {
                    connection.Open();
                    openCorrect = true;
                }
                catch (Exception) { }

                // The second attempt opens with the password and then calls ChangePassword with an
                // empty string, removing the password from the file so later opens succeed on the
                // first attempt. If this attempt fails too, the exception goes to the outer catch
                // and Open returns false.
                if (!openCorrect)
                {
                    connection = new SQLiteConnection(BuildConnectionString(true));
                    connection.Open();
                    connection.ChangePassword(string.Empty);
                }

                // Only a file that was missing before opening gets CreateStructure; an existing
                // file gets UpdateIfNeed. The bool results of both are ignored, so a failure there
                // does not stop Open from returning true.
                if (fileNotExistst)
                {
                    CreateStructure();
                }
                else
                {
                    UpdateIfNeed();  
                }

                // The buffer is loaded only after the Settings table is known to exist. A load
                // failure is logged inside BufforAll and does not change Open's result.
                BufforAll();
                return true;
            }
            catch (Exception ex)
            {
                Logger.WriteError(ex.Message);
            }
            return false;
        }

        /// <summary>
        /// Replaces bufferList with a fresh dictionary and fills it from every Settings row, using
        /// column 1 (SET_Key) as the key name and column 2 (SET_Value) as the value. It then
        /// refreshes the four cached flag fields. Reader and command are closed after the catch, so
        /// they are released whether or not the read failed.
        /// </summary>
        private void BufforAll()
        {
            bufferList = new Dictionary<settingKey, object>();
            SQLiteDataReader reader = null;
            SQLiteCommand command = null;
            try
            {
                command = new SQLiteCommand();
                command.Connection = connection;
                command.CommandText = "SELECT * FROM `" + ApplicationSettingClass.tableSettings + "`;";
                reader = command.ExecuteReader();
                while (reader.Read())
                {
                    try
                    {
                        // Enum.Parse is case-sensitive here. Rows whose key is not a settingKey
                        // member, such as FileVersion and ApplicationVersion, throw and are
                        // skipped by the empty catch. A duplicate key makes Add throw and is
                        // skipped the same way. Renaming an enum member therefore hides its stored
                        // row.
                        bufferList.Add((settingKey)Enum.Parse(typeof(settingKey), reader.GetString(1),false), reader.GetValue(2));
                    }
                    catch { }
                }

                
                // Seeds main_SoundMessage as "True" when the file has no row for it. Because the
                // seed sits in the buffer, the next SaveBuffer writes it to the file even if
                // nobody sets it.
                if (!bufferList.ContainsKey(settingKey.main_SoundMessage))
                {
                    bufferList.Add(settingKey.main_SoundMessage, bool.TrueString);
                }

                // Each cached field is read through Get(bool), which returns true only for the
                // exact text "True". A missing key falls back to true.
                keyboardScreenOn = Get(settingKey.main_KeyboardOn, true);
                soundMessage = Get(settingKey.main_SoundMessage, true);
                suspendMode = Get(settingKey.main_SuspendMode, true);
                autoIncrementON = Get(settingKey.main_AutoincrementationON, true);
            }
            catch (Exception ex)
            {
                Logger.WriteError("ApplicationSettingClass.Bufffer:" + ex.Message);
            }

            if (reader != null)
            {
                reader.Close();
                reader.Dispose();
                reader = null;
            }

            if (command != null)
            {
                command.Dispose();
                command = null;
            }
        }

        /// <summary>
        /// Writes every buffer entry to the Settings table inside one transaction. For each key it
        /// deletes the old row, then inserts the new value as text through a parameter. It returns
        /// at once if the buffer was never loaded. Any failure rolls back the whole batch without
        /// logging, so the file keeps its previous values.
        /// </summary>
        public void SaveBuffer()
        {
            if (bufferList == null)
            {
                return;
            }

            // BeginTransaction does nothing if a transaction is already open, so SaveBuffer then
            // runs inside that transaction and commits it at the end.
            BeginTransaction();

            try
            {
                foreach (KeyValuePair<settingKey, object> item in bufferList)
                {
                    SQLiteCommand command = new SQLiteCommand();
                    command.Connection = connection;

                    // Deleting first keeps the insert from breaking the UNIQUE constraint on
                    // SET_Key. The key text is the enum member's name.
                    command.CommandText = "DELETE FROM `" + ApplicationSettingClass.tableSettings + "` WHERE `SET_Key`='" + item.Key.ToString() + "'";
                    command.ExecuteNonQuery();

                    command.CommandText = "INSERT INTO `" + ApplicationSettingClass.tableSettings + "` (`SET_Key`,`SET_Value`) VALUES ('" + item.Key.ToString() + "',@SET_Value)";
                    command.Parameters.Add("@SET_Value", DbType.String);
                    // Every value is stored through ToString, so the Get overloads below must
                    // parse that text back. For floats and dates, the invariant-culture text from
                    // Set is what they expect.
                    command.Parameters[("@SET_Value")].Value = item.Value.ToString();

                    command.ExecuteNonQuery();
                    command.Dispose();
                }
            }
            catch
            {
                // Rollback clears transactionIsOn. The early return skips the commit, and the
                // failure is not reported to the caller.
                RollBackTransaction();
                return;
            }
            CommitTransaction();
        }

        /// <summary>
        /// Creates the Settings, DeviceTyps and Dictionary tables and seeds Settings with
        /// FileVersion and ApplicationVersion rows. It is called only for a newly created file. If
        /// a seed insert breaks the unique key, the catch logs the error and the method returns
        /// false, and the later tables are not created.
        /// </summary>
        private bool CreateStructure()
        {
            try
            {
                // SET_Key is UNIQUE, which is why SaveBuffer deletes before it inserts.
                string sql = "CREATE TABLE IF NOT EXISTS `" + ApplicationSettingClass.tableSettings + "` (SETk_1_ID INTEGER PRIMARY KEY," +
                                                                                    "SET_Key TEXT Unique," +
                                                                                    "SET_Value TEXT);";
                DbCommand command = new SQLiteCommand(connection);
                command.CommandText = sql;
                command.ExecuteNonQuery();

                command.CommandText = "INSERT INTO `" + ApplicationSettingClass.tableSettings + "` (`SET_Key`,`SET_Value`) VALUES ('FileVersion','" + thisFileVersion.ToString() + "')";
                command.ExecuteNonQuery();

                // The stored application version is the executing assembly's version at creation
                // time. Nothing in this class updates it later.
                command.CommandText = "INSERT INTO `" + ApplicationSettingClass.tableSettings + "` (`SET_Key`,`SET_Value`) VALUES ('ApplicationVersion','" + Assembly.GetExecutingAssembly().GetName().Version.ToString() + "')";
                command.ExecuteNonQuery();


                sql = "CREATE TABLE IF NOT EXISTS `" + ApplicationSettingClass.tableDeviceTyps + "` (DTYk_1_ID INTEGER PRIMARY KEY," +
                                                                            "DTY_Key TEXT Unique," +
                                                                                    "DTY_Group TEXT," +
                                                                                    "DTY_Name TEXT);";
                DbCommand command2 = (new SQLiteCommand(connection));
                command2.CommandText = sql;
                command2.ExecuteNonQuery();

                // A new file gets the DIC_Rate column from the start, so UpdateIfNeed finds it and
                // does nothing for such a file.
                sql = "CREATE TABLE IF NOT EXISTS `" + ApplicationSettingClass.tableDictionary + "` (DICk_1_ID INTEGER PRIMARY KEY," +
                                                                                    "DIC_Name TEXT," +
                                                                                    "DIC_Rate INTEGER," +
                                                                                    "DIC_Value TEXT);";
                DbCommand command3 =(new SQLiteCommand(connection));
                command3.CommandText = sql;
                command3.ExecuteNonQuery();
                return true;
            }
            catch (Exception ex)
            {
                Logger.WriteError("ApplicationSettingClass.CreateStructure:" + ex.Message);
            }
            return false;
        }

        /// <summary>
        /// Migration step for existing files. If the Dictionary table's definition lacks DIC_Rate,
        /// it adds the column and an index on it in one transaction, commits, then compacts the
        /// file. It returns true when no change is needed or the change succeeded, and false after
        /// a logged failure and rollback.
        /// </summary>
        private bool UpdateIfNeed()
        {
            // columnExists matches a substring of the table's CREATE statement, not an exact
            // column name.
            if (columnExists(tableDictionary, "DIC_Rate") == false)
            {
                BeginTransaction();
                try
                {
                    SQLiteCommand cm = new SQLiteCommand();
                    cm.Connection = connection;
                    cm.CommandText = "ALTER TABLE `" + tableDictionary + "` ADD COLUMN `DIC_Rate` INTEGER;";
                    cm.ExecuteNonQuery();

                    cm.CommandText = "CREATE INDEX index_rate ON " + tableDictionary + " (DIC_Rate);";
                    cm.ExecuteNonQuery();
                    CommitTransaction();
                    // Compaction runs after the commit; Defragmentacja commits any open
                    // transaction itself before VACUUM.
                    Defragmentacja();
                    return true;
                }
                catch (Exception ex)
                {
                    Logger.WriteError("bazaDanychClass.UpdateIfNeed:" + ex.Message);
                }
                RollBackTransaction();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads the stored CREATE TABLE text for the named table from sqlite_master and reports
        /// whether the column name appears anywhere in it, case-sensitively. A missing table
        /// returns false. Because this is a plain substring test, "Rate" would also match
        /// "DIC_Rate". The command locks the connection object while it runs.
        /// </summary>
        public bool columnExists(string table, string column)
        {
            lock (connection)
            {
                SQLiteCommand cmd = new SQLiteCommand("SELECT sql FROM sqlite_master WHERE type = 'table' AND name = @Table");
                // The table name is bound as a parameter whose size is the name's length.
                cmd.Parameters.Add("@Table", System.Data.DbType.String, table.Length).Value = table;

                cmd.Connection = connection;
                SQLiteDataReader reader = cmd.ExecuteReader();
                if (reader.Read())
                {
                    bool returnValue = reader.GetString(0).IndexOf(column) > -1;

                    reader.Close();
                    return returnValue;
                }

                reader.Close();
                return false;
            }
        }

        /// <summary>
        /// Tracks whether an explicit BEGIN is open on the shared connection. Begin is skipped
        /// while the flag is set, and Commit and Rollback do nothing when it is clear, so nested
        /// callers share one transaction and the one that finishes first ends it.
        /// </summary>
        bool transactionIsOn = false;
        /// <summary>
        /// Starts a transaction only when none is open and then sets the flag. If BEGIN throws, the
        /// flag stays false.
        /// </summary>
        private void BeginTransaction()
        {
            if (transactionIsOn == false)
            {
                SQLiteCommand command = new SQLiteCommand("BEGIN TRANSACTION", connection);
                command.ExecuteNonQuery();
                command.Dispose();

                transactionIsOn = true;
            }
        }

        /// <summary>
        /// Commits and clears the flag. It is safe to call when no transaction is open;
        /// Defragmentacja relies on that.
        /// </summary>
        private void CommitTransaction()
        {
            if (transactionIsOn)
            {
                SQLiteCommand command = new SQLiteCommand("COMMIT TRANSACTION", connection);
                command.ExecuteNonQuery();
                command.Dispose();
                transactionIsOn = false;
            }
        }

        /// <summary>
        /// Undoes everything since BEGIN and clears the flag. It does nothing when no transaction
        /// is open.
        /// </summary>
        private void RollBackTransaction()
        {
            if (transactionIsOn)
            {
                SQLiteCommand command = new SQLiteCommand("ROLLBACK TRANSACTION", connection);
                command.ExecuteNonQuery();
                command.Dispose();
                transactionIsOn = false;
            }
        }

        /// <summary>
        /// Commits any open transaction and then runs VACUUM, which SQLite refuses to run inside a
        /// transaction. Errors are logged and not rethrown. It does nothing when the connection is
        /// null.
        /// </summary>
        public void Defragmentacja()
        {
            try
            {
                if (connection != null)
                {
                    CommitTransaction();
                    SQLiteCommand cmd = new SQLiteCommand();
                    cmd.CommandText = "VACUUM;";
                    cmd.Connection = connection;
                    cmd.ExecuteNonQuery();
                    cmd.Dispose();
                }
            }
            catch (Exception ex)
            {
                Logger.WriteError("bazaDanychClass.Defragmentacja:" + ex.Message);
            }
        }

        /// <summary>
        /// Holds a key, a value and a mustSave flag taken from the isNew constructor argument.
        /// </summary>
        class setingItem
        {
            public settingKey key;
            public Object value;
            public bool mustSave;

            public setingItem(settingKey _key,Object _value, bool isNew)
            {
                key = _key;
                value = _value;
                mustSave = isNew;
            }
        }

        /// <summary>
        /// Returns the stored text, or null when the key has no entry. The typed overloads below
        /// build on this null.
        /// </summary>
        internal string Get(settingKey key)
        {
            return Get(key, null);
        }

        /// <summary>
        /// Returns the buffered value's ToString, or the given default when the key is absent.
        /// </summary>
        internal string Get(settingKey key, string defaultValue)
        {
            if (bufferList.ContainsKey(key))
            {
                return bufferList[key].ToString();
            }
            return defaultValue;
        }

        /// <summary>
        /// Parses with the invariant culture, so a decimal point is expected. A missing key gives a
        /// null string; float.Parse throws on it, and the catch returns the default. Example: "2.5"
        /// gives 2.5f, and "abc" gives defaultValue.
        /// </summary>
        internal float Get(settingKey key, float defaultValue)
        {
            string value = Get(key);
            try
            {
                return float.Parse(value, CultureInfo.InvariantCulture);
            }
            catch { }

            return defaultValue;
        }

        /// <summary>
        /// A missing key returns the default before parsing. Text that int.Parse rejects, or that
        /// overflows Int32, also falls back to the default through the catch. Example: "12" gives
        /// 12, and "12.5" gives defaultValue.
        /// </summary>
        internal int Get(settingKey key, int defaultValue)
        {
            string value = Get(key);
            try
            {
                if (value == null)
                {
                    return defaultValue;
                }
                return int.Parse(value);
            }
            catch { }

            return defaultValue;
        }


        /// <summary>
        /// A missing key gives the default, but any stored text other than exactly "True" gives
        /// false rather than the default. Example: "False" gives false, and so do "true" and "1".
        /// This matches Set(bool), which writes "True" or "False".
        /// </summary>
        internal bool Get(settingKey key, bool defaultValue)
        {
            string value = Get(key);
            try
            {
                if (value == null)
                {
                    return defaultValue;
                }
                return value == bool.TrueString;
            }
            catch { }
            return defaultValue;
        }

        /// <summary>
        /// Parses with the invariant culture, which matches the invariant text written by
        /// Set(DateTime). The static date pattern fields are not used here. Unparseable text falls
        /// back to the default.
        /// </summary>
        internal DateTime Get(settingKey key, DateTime defaultValue)
        {
            string value = Get(key);
            try
            {
                if (value == null)
                {
                    return defaultValue;
                }

                return Convert.ToDateTime(value, CultureInfo.InvariantCulture);
            }
            catch { }
            return defaultValue;
        }

        /// <summary>
        /// Overwrites or adds the entry in the buffer only. A null value throws at ToString. As
        /// with every Set overload, the change persists only after SaveBuffer.
        /// </summary>
        internal void Set(settingKey key,string value)
        {
            if (bufferList.ContainsKey(key))
            {
                bufferList[key] = value.ToString();
            }
            else
            {
                bufferList.Add(key, value.ToString());
            }
        }

        /// <summary>
        /// Stored with the invariant culture so Get(float) reads it back regardless of the device's
        /// regional settings. Example: 1.5f is stored as "1.5".
        /// </summary>
        internal void Set(settingKey key, float value)
        {
            if (bufferList.ContainsKey(key))
            {
                bufferList[key] = value.ToString(CultureInfo.InvariantCulture);
            }
            else
            {
                bufferList.Add(key, value.ToString(CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Uses the current culture on both write and read, which is symmetric with Get(int) for
        /// plain digits.
        /// </summary>
        internal void Set(settingKey key, int value)
        {
            if (bufferList.ContainsKey(key))
            {
                bufferList[key] = value.ToString();
            }
            else
            {
                bufferList.Add(key, value.ToString());
            }
        }

        /// <summary>
        /// bool.ToString gives "True" or "False", the exact text Get(bool) compares against.
        /// </summary>
        internal void Set(settingKey key, bool value)
        {
            if (bufferList.ContainsKey(key))
            {
                bufferList[key] = value.ToString();
            }
            else
            {
                bufferList.Add(key, value.ToString());
            }
        }

        /// <summary>
        /// Invariant-culture text, which Get(DateTime) parses with the same culture.
        /// </summary>
        internal void Set(settingKey key, DateTime value)
        {
            if (bufferList.ContainsKey(key))
            {
                bufferList[key] = value.ToString(CultureInfo.InvariantCulture);
            }
            else
            {
                bufferList.Add(key, value.ToString(CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Members are stored by name in SET_Key, not by number. Reordering or adding members
        /// leaves stored settings intact, but renaming or removing one leaves its row unread,
        /// because BufforAll skips names that do not parse.
        /// </summary>
        public enum settingKey
	    {
            NAN = 0,

            main_InterfaceLanguage,
            main_UnNetwork,
            main_ShowVoltageWorning,
            main_ShowTestedDeviceOffWorning,
            main_KeyboardOn,
		    main_use106Un,
            main_ContinueAutoTest,
		    main_userLogin,
            main_PIN,
            main_InterfaceVersionSetting,
            main_Printer_Use,
            main_Printer_AutoPrint,
            main_Printer_Logo,
            main_Printer_CustomLogo,
            main_Printer_LabelType,
            main_Printer_AutoDeviceLabel,
            main_Printer_AutoBigRCD,
            main_Printer_AutoIEC,
            main_Printer_LeftLine,
            main_Printer_RightLine,
            main_Printer_LeftRightLine,
            main_Printer_CloseWindowAfterPrinting,
            main_WorningNoSaveTestResults,
            main_AcceptLNSwapOnIEC,
            main_LoggerOn,
            main_SoundMessage,
            main_SuspendMode,
            main_WiFi_ON,
            main_AutoincrementationON,
            main_SaveLead,
            
            main_FlashAir_ON,
            main_FlashAir_SSID,
            main_FlashAir_Password,
            main_FlashAir_Directory,

            test_VisualInspection_Detail,
            testDefaultSetting_RPE,
            testDefaultSetting_Idelta,
            testDefaultSetting_IEC,
            testDefaultSetting_IEC_Complete,
            testDefaultSetting_IPE,
            testDefaultSetting_Isub,
            testDefaultSetting_It,
            testDefaultSetting_Power,
            testDefaultSetting_IClamp,
            testDefaultSetting_RCD,
            testDefaultSetting_RCDIEC,
            testDefaultSetting_RISO,
            testDefaultSetting_HV,
            testDefaultSetting_VisualTest,

            deviceEdit_defaultRetest,
            adminSetting_NormTag,

            WebSerwis_Enable,
            WebSerwis_Adres,
            WebSerwis_LastURL
	    }

       

        /// <summary>
        /// Base for the default test parameter records. Each record is written as sections
        /// separated by the 0x01 character, and each section is a name and value separated by 0x02.
        /// ToString here is declared virtual without override, so it hides object.ToString. Code
        /// holding this type calls the serializer, while code holding a plain object gets
        /// object.ToString instead. The base versions produce "" and ignore input.
        /// </summary>
        public class defaultSettinTestParameter
        {
            protected char separatorSekcji = (char)0x01;
            protected char separatorKey = (char)0x02;
            
            internal virtual string ToString() { return ""; } 
            internal virtual void Parse(string text) { }

        }

        public class defaultSettinTestParameterVisualityTest : defaultSettinTestParameter
        {
            public string[] items; 
            internal override string ToString()
            {
                StringBuilder text = new StringBuilder();

                if (items != null)
                {
                    for (int i = 0; i < items.Length; i++)
                    {
                        if (!string.IsNullOrEmpty(items[i]))
                        {
                            text.Append(items[i] + separatorKey);
                        }
                    }
                }
                return text.ToString();
            }

            internal override void Parse(string text)
            {
                if (string.IsNullOrEmpty(text))
                {
                    return;
                }

                if (items != null)
                {
                    Array.Clear(items, 0, items.Length);
                }

                items = text.Split(separatorKey);
            }

            
        }

        /// <summary>
        /// Every section ends with 0x01, including the last. time is written with the "0" format,
        /// which rounds to a whole number, so 5.6 becomes "6". Parse splits on 0x01 and then on
        /// 0x02 and matches names case-sensitively. Unknown names and the trailing empty section
        /// are ignored, and missing names keep their current values. A matched name with no 0x02
        /// throws on para[1]; DeserializeDefaultSetting catches that, and fields parsed earlier
        /// keep their new values.
        /// </summary>
        public class defaultSettinTestParameterRPE : defaultSettinTestParameter
        {
            public int I = 1;
            public float limitR = 1f;
            public float time = 5f;
            public int metodTest = 1;

            internal override string ToString()
            {
                StringBuilder text = new StringBuilder();
                
                text.Append("I" + separatorKey + I.ToString() + separatorSekcji);
                text.Append("limitR" + separatorKey + limitR.ToString(CultureInfo.InvariantCulture) + separatorSekcji);
                text.Append("time" + separatorKey + time.ToString("0") + separatorSekcji);
                text.Append("metodTest" + separatorKey + metodTest.ToString() + separatorSekcji);

                return text.ToString();
            }

            internal override void Parse(string text)
            {
                if (string.IsNullOrEmpty(text))
                {
                    return;
                }

                string[] sekcje = text.Split(separatorSekcji);
                foreach (string sekcja in sekcje)
                {
                    string[] para = sekcja.Split(separatorKey);
                    if (para[0] == "I")
                    {
                        // The second argument given to each tryParse call equals the field's
                        // initial value, so unreadable text yields the same number as a fresh
                        // object.
                        I = Pomocnicze.tryParse.toInt(para[1],1);
                    }
                    if (para[0] == "limitR")
                    {
                        limitR = Pomocnicze.tryParse.toFloat(para[1],1f);
                    }
                    if (para[0] == "time")
                    {
                        time = Pomocnicze.tryParse.toFloat(para[1],5f);
                    }
                    if (para[0] == "metodTest")
                    {
                        metodTest = Pomocnicze.tryParse.toInt(para[1],1);
                    }
                }
            }

        }

        /// <summary>
        /// limitI is a decimal initialised from a float, and it is written with the invariant
        /// culture. The section name "ChangePolarity" is capitalised differently from the field.
        /// ToString and Parse must keep using the same spelling, or the value silently reverts to
        /// true.
        /// </summary>
        public class defaultSettinTestParameterIdelta : defaultSettinTestParameter
        {
            public decimal limitI = new decimal(0.001f);
            public float time = 5f;
            public bool clamp = false;
            public bool changePolarity = true;
            
            internal override string ToString()
            {
                StringBuilder text = new StringBuilder();

                text.Append("limitI" + separatorKey + limitI.ToString(CultureInfo.InvariantCulture) + separatorSekcji);
                text.Append("time" + separatorKey + time.ToString("0") + separatorSekcji);
                text.Append("clamp" + separatorKey + clamp.ToString() + separatorSekcji);
                text.Append("ChangePolarity" + separatorKey + changePolarity.ToString() + separatorSekcji);

                return text.ToString();
            }

            internal override void Parse(string text)
            {
                if (string.IsNullOrEmpty(text))
                {
                    return;
                }

                string[] sekcje = text.Split(separatorSekcji);
                foreach (string sekcja in sekcje)
                {
                    string[] para = sekcja.Split(separatorKey);
                    if (para[0] == "limitI")
                    {
                        limitI = Pomocnicze.tryParse.toDecimal(para[1],new decimal(0.001f));
                    }
                    if (para[0] == "time")
                    {
                        time = Pomocnicze.tryParse.toFloat(para[1],5f);
                    }
                    if (para[0] == "clamp")
                    {
                        clamp = Pomocnicze.tryParse.toBool(para[1],false);
                    }
                    if (para[0] == "ChangePolarity")
                    {
                        changePolarity = Pomocnicze.tryParse.toBool(para[1],true);
                    }
                }
            }
        }

        /// <summary>
        /// Adds no fields, so it inherits the base behaviour: it serializes to "" and ignores any
        /// text given to Parse.
        /// </summary>
        public class defaultSettinTestParameterIEC : defaultSettinTestParameter  
        {

        }

        /// <summary>
        /// Only the five mutable fields are written and read back. Uiso and mode are constants and
        /// never appear in the text.
        /// </summary>
        public class defaultSettinTestParameterIEC_Complete : defaultSettinTestParameter
        {
            public int RPE_In = 1;
            public float RPE_time = 5f;
            public float RPE_Limit = 1f;
            public const int Uiso = 3;
            public const int mode = 1;
            public float RISO_time = 5f;
            public float RISO_Limit = 1E+06f;

            internal override string ToString()
            {
                StringBuilder text = new StringBuilder();

                text.Append("RPE_In" + separatorKey + RPE_In.ToString() + separatorSekcji);
                text.Append("RPE_time" + separatorKey + RPE_time.ToString("0") + separatorSekcji);
                text.Append("RPE_Limit" + separatorKey + RPE_Limit.ToString(CultureInfo.InvariantCulture) + separatorSekcji);
                text.Append("RISO_time" + separatorKey + RISO_time.ToString("0") + separatorSekcji);
                text.Append("RISO_Limit" + separatorKey + RISO_Limit.ToString(CultureInfo.InvariantCulture) + separatorSekcji);

                return text.ToString();
            }

            internal override void Parse(string text)
            {
                if (string.IsNullOrEmpty(text))
                {
                    return;
                }

                string[] sekcje = text.Split(separatorSekcji);
                foreach (string sekcja in sekcje)
                {
                    string[] para = sekcja.Split(separatorKey);
                    if (para[0] == "RPE_In")
                    {
                        RPE_In = Pomocnicze.tryParse.toInt(para[1],1);
                    }
                    if (para[0] == "RPE_time")
                    {
                        RPE_time = Pomocnicze.tryParse.toFloat(para[1],5f);
                    }
                    if (para[0] == "RPE_Limit")
                    {
                        RPE_Limit = Pomocnicze.tryParse.toFloat(para[1],1f);
                    }
                    if (para[0] == "RISO_time")
                    {
                        RISO_time = Pomocnicze.tryParse.toFloat(para[1],5f);
                    }
                    if (para[0] == "RISO_Limit")
                    {
                        RISO_Limit = Pomocnicze.tryParse.toFloat(para[1],1E+6f);
                    }
                }
            }
        }

        /// <summary>
        /// time is an int here, so the "0" format just prints its digits. Limit is a decimal
        /// written with the invariant culture.
        /// </summary>
        public class defaultSettinTestParameterIPE : defaultSettinTestParameter
        {
            public int time = 5;
            public decimal Limit = new decimal(0.001f);
            public bool clamp = false;
            public bool changePolarity = true;
            internal override string ToString()
            {
                StringBuilder text = new StringBuilder();

                text.Append("Limit" + separatorKey + Limit.ToString(CultureInfo.InvariantCulture) + separatorSekcji);
                text.Append("time" + separatorKey + time.ToString("0") + separatorSekcji);
                text.Append("clamp" + separatorKey + clamp.ToString() + separatorSekcji);
                text.Append("ChangePolarity" + separatorKey + changePolarity.ToString() + separatorSekcji);

                return text.ToString();
            }

            internal override void Parse(string text)
            {
                if (string.IsNullOrEmpty(text))
                {
                    return;
                }

                string[] sekcje = text.Split(separatorSekcji);
                foreach (string sekcja in sekcje)
                {
                    string[] para = sekcja.Split(separatorKey);
                    if (para[0] == "Limit")
                    {
                        Limit = Pomocnicze.tryParse.toDecimal(para[1],new decimal(0.001f));
                    }
                    if (para[0] == "time")
                    {
                        time = Pomocnicze.tryParse.toInt(para[1],5);
                    }
                    if (para[0] == "clamp")
                    {
                        clamp = Pomocnicze.tryParse.toBool(para[1],false);
                    }
                    if (para[0] == "ChangePolarity")
                    {
                        changePolarity = Pomocnicze.tryParse.toBool(para[1],true);
                    }
                }
            }


        }

        /// <summary>
        /// Sections are matched by name, so the order Parse sees does not matter: "Limit" before
        /// "time" reads the same as the order written here.
        /// </summary>
        public class defaultSettinTestParameterIsub : defaultSettinTestParameter
        {
            public float time = 5f;
            public float Limit = 0.001f;
            internal override string ToString()
            {
                StringBuilder text = new StringBuilder();

                text.Append("time" + separatorKey + time.ToString("0") + separatorSekcji);
                text.Append("Limit" + separatorKey + Limit.ToString(CultureInfo.InvariantCulture) + separatorSekcji);
                

                return text.ToString();
            }

            internal override void Parse(string text)
            {
                if (string.IsNullOrEmpty(text))
                {
                    return;
                }

                string[] sekcje = text.Split(separatorSekcji);
                foreach (string sekcja in sekcje)
                {
                    string[] para = sekcja.Split(separatorKey);
                    if (para[0] == "Limit")
                    {
                        Limit = Pomocnicze.tryParse.toFloat(para[1], 0.001f);
                    }
                    if (para[0] == "time")
                    {
                        time = Pomocnicze.tryParse.toFloat(para[1],5f);
                    }
                    
                }
            }
        }

        /// <summary>
        /// Same scheme as Isub, plus the "ChangePolarity" section, which defaults to true when it
        /// is absent or unreadable.
        /// </summary>
        public class defaultSettinTestParameterIt : defaultSettinTestParameter
        {
            public float time = 5f;
            public float Limit = 0.001f;
            public bool changePolarity = true;
            internal override string ToString()
            {
                StringBuilder text = new StringBuilder();

                text.Append("time" + separatorKey + time.ToString("0") + separatorSekcji);
                text.Append("Limit" + separatorKey + Limit.ToString(CultureInfo.InvariantCulture) + separatorSekcji);
                text.Append("ChangePolarity" + separatorKey + changePolarity.ToString() + separatorSekcji);

                return text.ToString();
            }

            internal override void Parse(string text)
            {
                if (string.IsNullOrEmpty(text))
                {
                    return;
                }

                string[] sekcje = text.Split(separatorSekcji);
                foreach (string sekcja in sekcje)
                {
                    string[] para = sekcja.Split(separatorKey);
                    if (para[0] == "Limit")
                    {
                        Limit = Pomocnicze.tryParse.toFloat(para[1], 0.001f);
                    }
                    if (para[0] == "time")
                    {
                        time = Pomocnicze.tryParse.toFloat(para[1],5f);
                    }
                    if (para[0] == "ChangePolarity")
                    {
                        changePolarity = Pomocnicze.tryParse.toBool(para[1], true);
                    }
                }
            }
        }

        /// <summary>
        /// Two sections, "time" and "clamp". The bool is written as "True" or "False" for
        /// tryParse.toBool to read back.
        /// </summary>
        public class defaultSettinTestParameterPower : defaultSettinTestParameter
        {
            public float time = 5f;
            public bool clamp = false;
            internal override string ToString()
            {
                StringBuilder text = new StringBuilder();

                text.Append("time" + separatorKey + time.ToString("0") + separatorSekcji);
                text.Append("clamp" + separatorKey + clamp.ToString() + separatorSekcji);


                return text.ToString();
            }

            internal override void Parse(string text)
            {
                if (string.IsNullOrEmpty(text))
                {
                    return;
                }

                string[] sekcje = text.Split(separatorSekcji);
                foreach (string sekcja in sekcje)
                {
                    string[] para = sekcja.Split(separatorKey);
                    if (para[0] == "clamp")
                    {
                        clamp = Pomocnicze.tryParse.toBool(para[1],false);
                    }
                    if (para[0] == "time")
                    {
                        time = Pomocnicze.tryParse.toFloat(para[1],5f);
                    }
                    
                }
            }
        }

        /// <summary>
        /// Idn, phase and fuseTyp are stored as plain integer codes. Each of the four tax flags and
        /// Ia has its own section, defaulting to true when absent.
        /// </summary>
        public class defaultSettinTestParameterRCD : defaultSettinTestParameter
        {
            public int Idn = 0;
            public int phase = 0;
            public int fuseTyp = 0;
            public bool Ia = true;
            public bool tax05 = true;
            public bool tax1 = true;
            public bool tax2 = true;
            public bool tax5 = true;


            internal override string ToString()
            {
                StringBuilder text = new StringBuilder();

                text.Append("Idn" + separatorKey + Idn.ToString() + separatorSekcji);
                text.Append("phase" + separatorKey + phase.ToString() + separatorSekcji);
                text.Append("fuseTyp" + separatorKey + fuseTyp.ToString() + separatorSekcji);
                text.Append("Ia" + separatorKey + Ia.ToString() + separatorSekcji);
                text.Append("tax05" + separatorKey + tax05.ToString() + separatorSekcji);
                text.Append("tax1" + separatorKey + tax1.ToString() + separatorSekcji);
                text.Append("tax2" + separatorKey + tax2.ToString() + separatorSekcji);
                text.Append("tax5" + separatorKey + tax5.ToString() + separatorSekcji);

                return text.ToString();
            }

            internal override void Parse(string text)
            {
                if (string.IsNullOrEmpty(text))
                {
                    return;
                }

                string[] sekcje = text.Split(separatorSekcji);
                foreach (string sekcja in sekcje)
                {
                    string[] para = sekcja.Split(separatorKey);
                    if (para[0] == "Idn")
                    {
                        Idn = Pomocnicze.tryParse.toInt(para[1],0);
                    }
                    if (para[0] == "phase")
                    {
                        phase = Pomocnicze.tryParse.toInt(para[1],0);
                    }
                    if (para[0] == "fuseTyp")
                    {
                        fuseTyp = Pomocnicze.tryParse.toInt(para[1],0);
                    }
                    if (para[0] == "Ia")
                    {
                        Ia = Pomocnicze.tryParse.toBool(para[1],true);
                    }
                    if (para[0] == "tax05")
                    {
                        tax05 = Pomocnicze.tryParse.toBool(para[1],true);
                    }
                    if (para[0] == "tax1")
                    {
                        tax1 = Pomocnicze.tryParse.toBool(para[1],true);
                    }
                    if (para[0] == "tax2")
                    {
                            tax2 = Pomocnicze.tryParse.toBool(para[1] ,true);
                    }
                    if (para[0] == "tax5")
                    {
                        tax5 = Pomocnicze.tryParse.toBool(para[1],true);
                    }
                }
            }
        }

        /// <summary>
        /// Uiso and mode are integer codes, with fallbacks 1 and 4 matching their initial values.
        /// limit is written with the invariant culture, so 1E+06f becomes "1000000".
        /// </summary>
        public class defaultSettinTestParameterRISO : defaultSettinTestParameter
        {
            public int Uiso = 1;
            public int mode = 4;
            public float time = 5f;
            public float limit = 1E+06f;
            internal override string ToString()
            {
                StringBuilder text = new StringBuilder();

                text.Append("Uiso" + separatorKey + Uiso.ToString() + separatorSekcji);
                text.Append("mode" + separatorKey + mode.ToString() + separatorSekcji);
                text.Append("time" + separatorKey + time.ToString("0") + separatorSekcji);
                text.Append("limit" + separatorKey + limit.ToString(CultureInfo.InvariantCulture) + separatorSekcji);

                return text.ToString();
            }

            internal override void Parse(string text)
            {
                if (string.IsNullOrEmpty(text))
                {
                    return;
                }

                string[] sekcje = text.Split(separatorSekcji);
                foreach (string sekcja in sekcje)
                {
                    string[] para = sekcja.Split(separatorKey);
                    if (para[0] == "Uiso")
                    {
                        Uiso = Pomocnicze.tryParse.toInt(para[1],1);
                    }
                    if (para[0] == "mode")
                    {
                        mode = Pomocnicze.tryParse.toInt(para[1],4);
                    }
                    if (para[0] == "time")
                    {
                        time = Pomocnicze.tryParse.toFloat(para[1],5f);
                    }
                    if (para[0] == "limit")
                    {
                        limit = Pomocnicze.tryParse.toFloat(para[1],1E+6f);
                    }
                }
            }
        }

        public class defaultSettinTestParameterHV : defaultSettinTestParameter
        {
            public int U = 1;
            public decimal limitI = new decimal(0.001f);
            public float time = 5f;

            internal override string ToString()
            {
                StringBuilder text = new StringBuilder();

                text.Append("U" + separatorKey + U.ToString() + separatorSekcji);
                text.Append("limitI" + separatorKey + limitI.ToString(CultureInfo.InvariantCulture) + separatorSekcji);
                text.Append("time" + separatorKey + time.ToString("0") + separatorSekcji);

                return text.ToString();
            }

            internal override void Parse(string text)
            {
                if (string.IsNullOrEmpty(text))
                {
                    return;
                }

                string[] sekcje = text.Split(separatorSekcji);
                foreach (string sekcja in sekcje)
                {
                    string[] para = sekcja.Split(separatorKey);
                    if (para[0] == "U")
                    {
                        U = Pomocnicze.tryParse.toInt(para[1],1);
                    }
                    if (para[0] == "limitI")
                    {
                        limitI = Pomocnicze.tryParse.toDecimal(para[1],new decimal(0.1f));
                    }
                    if (para[0] == "time")
                    {
                        time = Pomocnicze.tryParse.toFloat(para[1],5f);
                    }
                }
            }
        }

        /// <summary>
        /// Written by IClamp as its integer value (Low 0, High 1), so reordering members would
        /// change how stored text is read.
        /// </summary>
        public enum IClampRange
        {
            Low = 0,
            High
        }

        /// <summary>
        /// range is stored as an integer and cast back on Parse without a range check, so a stored
        /// "5" produces an IClampRange value with no named member.
        /// </summary>
        public class defaultSettinTestParameterIClamp : defaultSettinTestParameter
        {
            public IClampRange range;
            public float time = 5f;
            public float limit = 0.001f;

            internal override string ToString()
            {
                StringBuilder toReturn = new StringBuilder();

                toReturn.Append("time" + separatorKey + time.ToString("0") + separatorSekcji);
                toReturn.Append("limit" + separatorKey + limit.ToString(CultureInfo.InvariantCulture) + separatorSekcji);
                toReturn.Append("range" + separatorKey + ((int)range).ToString(CultureInfo.InvariantCulture) + separatorSekcji);

                return toReturn.ToString();
            }

            internal override void Parse(string text)
            {
                if (string.IsNullOrEmpty(text))
                {
                    return;
                }

                string[] sekcje = text.Split(separatorSekcji);
                foreach (string sekcja in sekcje)
                {
                    string[] para = sekcja.Split(separatorKey);
                    if (para[0] == "time")
                    {
                        time = Pomocnicze.tryParse.toFloat(para[1],5f);
                    }
                    if (para[0] == "range")
                    {
                        range = (IClampRange)Pomocnicze.tryParse.toInt(para[1],0);
                    }
                    if (para[0] == "limit")
                    {
                        limit = Pomocnicze.tryParse.toFloat(para[1],0.1f);
                    }
                }
            }
        }

        /// <summary>
        /// Maps a measurement type to a new parameter object holding its initial defaults. Types
        /// without a case here return null. Passing that null to DeserializeDefaultSetting makes
        /// Parse throw inside its catch, so the null comes back unchanged.
        /// </summary>
        public static defaultSettinTestParameter CreateSpecyficSetting(PATDataLink.CommunicationHandlers.CommunicationHandler.MeasurementType typ)
        {
            defaultSettinTestParameter toReturn = null;

            switch (typ)
            {
                case PATDataLink.CommunicationHandlers.CommunicationHandler.MeasurementType.Visual:
                    toReturn = new defaultSettinTestParameterVisualityTest();
                    break;
                case PATDataLink.CommunicationHandlers.CommunicationHandler.MeasurementType.Idelta:
                    toReturn = new defaultSettinTestParameterIdelta();
                    break;
                case PATDataLink.CommunicationHandlers.CommunicationHandler.MeasurementType.IEC:
                    toReturn = new defaultSettinTestParameterIEC();
                    break;
                case PATDataLink.CommunicationHandlers.CommunicationHandler.MeasurementType.IPE:
                    toReturn = new defaultSettinTestParameterIPE();
                    break;
                case PATDataLink.CommunicationHandlers.CommunicationHandler.MeasurementType.Isub:
                    toReturn = new defaultSettinTestParameterIsub();
                    break;
                case PATDataLink.CommunicationHandlers.CommunicationHandler.MeasurementType.It:
                    toReturn = new defaultSettinTestParameterIt();
                    break;
                case PATDataLink.CommunicationHandlers.CommunicationHandler.MeasurementType.RCD:
                    toReturn = new defaultSettinTestParameterRCD();
                    break;
                case PATDataLink.CommunicationHandlers.CommunicationHandler.MeasurementType.Riso:
                    toReturn = new defaultSettinTestParameterRISO();
                    break;
                case PATDataLink.CommunicationHandlers.CommunicationHandler.MeasurementType.Rpe:
                    toReturn = new defaultSettinTestParameterRPE();
                    break;
                case PATDataLink.CommunicationHandlers.CommunicationHandler.MeasurementType.Power:
                    toReturn = new defaultSettinTestParameterPower();
                    break;
                case PATDataLink.CommunicationHandlers.CommunicationHandler.MeasurementType.IClamp:
                    toReturn = new defaultSettinTestParameterIClamp();
                    break;
                case PATDataLink.CommunicationHandlers.CommunicationHandler.MeasurementType.HipotV2:
                    toReturn = new defaultSettinTestParameterHV();
                    break;
            }
            return toReturn;
        }

        /// <summary>
        /// Calls the hiding internal ToString through the base reference, so each subclass's
        /// section text is produced. A null setting throws inside the try and gives null.
        /// </summary>
        public static string SerializeDefaulSettng(defaultSettinTestParameter setting)
        {
            try
            {
                return setting.ToString();
            }
            catch { }
            return null;
        }

        /// <summary>
        /// Parses the text into the object passed in and returns that same instance, not a copy.
        /// Parse errors are swallowed, so a partly bad string leaves earlier sections applied and
        /// the rest at their prior values.
        /// </summary>
        public static defaultSettinTestParameter DeserializeDefaultSetting(string settingInXML, defaultSettinTestParameter defaultSetting)
        {
            try
            {
                defaultSetting.Parse(settingInXML);
            }
            catch { }

            return defaultSetting;
        }

        /// <summary>
        /// Uses exact float equality against 0.2, 10 and 25; any other value, including one that
        /// only rounds to these, gives wylaczony. Round trip with ConvertFromRPECurrent: 10 gives
        /// rpe_mode_10A and then 10, but 7 gives wylaczony and then NaN.
        /// </summary>
        public static PATDataLink.CommunicationHandlers.ProcedureSettings.RPESettings.RPECurrent ConvertToRPECurrent(float RPEIn)
        {
            if (RPEIn == 0.2f)
            {
                return PATDataLink.CommunicationHandlers.ProcedureSettings.RPESettings.RPECurrent.rpe_mode_200mA;
            }
            if (RPEIn == 10f)
            {
                return PATDataLink.CommunicationHandlers.ProcedureSettings.RPESettings.RPECurrent.rpe_mode_10A;
            }
            if (RPEIn == 25f)
            {
                return PATDataLink.CommunicationHandlers.ProcedureSettings.RPESettings.RPECurrent.rpe_mode_25A;
            }
            return PATDataLink.CommunicationHandlers.ProcedureSettings.RPESettings.RPECurrent.wylaczony;
        }

        /// <summary>
        /// Exact matches for 100, 250 and 500 volts; any other value maps to wylaczony.
        /// ConvertFromRISOMode turns wylaczony into NaN.
        /// </summary>
        public static PATDataLink.CommunicationHandlers.ProcedureSettings.RISOSettings.RISOVoltage ConvertToRISOVoltage(float Uiso)
        {
            if (Uiso == 100.0F)
                return PATDataLink.CommunicationHandlers.ProcedureSettings.RISOSettings.RISOVoltage.riso_mode_100V;
            if (Uiso == 250.0F)
                return PATDataLink.CommunicationHandlers.ProcedureSettings.RISOSettings.RISOVoltage.riso_mode_250V;
            if (Uiso == 500.0F)
                return PATDataLink.CommunicationHandlers.ProcedureSettings.RISOSettings.RISOVoltage.riso_mode_500V;

            return PATDataLink.CommunicationHandlers.ProcedureSettings.RISOSettings.RISOVoltage.wylaczony;
        }

        /// <summary>
        /// Inverse of ConvertToRPECurrent. wylaczony and any unlisted member return NaN, and NaN
        /// never equals any float, so feeding it back always gives wylaczony.
        /// </summary>
        public static float ConvertFromRPECurrent(PATDataLink.CommunicationHandlers.ProcedureSettings.RPESettings.RPECurrent RPEIn)
        {
            if (RPEIn == PATDataLink.CommunicationHandlers.ProcedureSettings.RPESettings.RPECurrent.rpe_mode_200mA)
                return 0.2f;
            if (RPEIn == PATDataLink.CommunicationHandlers.ProcedureSettings.RPESettings.RPECurrent.rpe_mode_10A)
                return 10f;
            if (RPEIn == PATDataLink.CommunicationHandlers.ProcedureSettings.RPESettings.RPECurrent.rpe_mode_25A)
                return 25f;
            return float.NaN;
        }

        /// <summary>
        /// 100, 250 or 500 for the three voltage modes; NaN otherwise.
        /// </summary>
        public static float ConvertFromRISOMode(PATDataLink.CommunicationHandlers.ProcedureSettings.RISOSettings.RISOVoltage Uiso)
        {
            if (Uiso == PATDataLink.CommunicationHandlers.ProcedureSettings.RISOSettings.RISOVoltage.riso_mode_100V)
                return 100;
            if (Uiso == PATDataLink.CommunicationHandlers.ProcedureSettings.RISOSettings.RISOVoltage.riso_mode_250V)
                return 250;
            if (Uiso == PATDataLink.CommunicationHandlers.ProcedureSettings.RISOSettings.RISOVoltage.riso_mode_500V)
                return 500;
            return float.NaN;
        }

        /// <summary>
        /// Only v1500 and v3000 map to numbers; every other HVMode value returns NaN.
        /// </summary>
        public static float ConvertFromHVMode(PATDataLink.CommunicationHandlers.ProcedureSettings.HVTestSettings.HVMode HVUn)
        {
            if (HVUn == PATDataLink.CommunicationHandlers.ProcedureSettings.HVTestSettings.HVMode.v1500)
                return 1500;
            if (HVUn == PATDataLink.CommunicationHandlers.ProcedureSettings.HVTestSettings.HVMode.v3000)
                return 3000;
            return float.NaN;
        }

        /// <summary>
        /// Exact matches for 1500 and 3000; anything else maps to wylaczony.
        /// </summary>
        public static PATDataLink.CommunicationHandlers.ProcedureSettings.HVTestSettings.HVMode ConvertToHVMode(float HVUn)
        {
            if (HVUn == 1500)
                return PATDataLink.CommunicationHandlers.ProcedureSettings.HVTestSettings.HVMode.v1500;
            if (HVUn == 3000)
                return PATDataLink.CommunicationHandlers.ProcedureSettings.HVTestSettings.HVMode.v3000;
            return PATDataLink.CommunicationHandlers.ProcedureSettings.HVTestSettings.HVMode.wylaczony;
        }



        /// <summary>
        /// Returns the display text for each range; a value outside the enum gives an empty string.
        /// </summary>
        public static string ConvertFromIClampRangeToString(IClampRange range)
        {
            switch (range)
            {
                case IClampRange.Low:
                    return "0mA ÷ 100mA";
                case IClampRange.High:
                    return "0.1A ÷ 24.9A";
                default:
                    return "";
            }
        }

#region - Tabela deviceTyps -

        /// <summary>
        /// Returns every DeviceTyps row, or, when findText is non-empty, rows whose key or name
        /// contains it through LIKE with % on both sides. Characters such as % or _ in findText act
        /// as LIKE wildcards. On error the failure is logged and the table comes back empty or
        /// partly filled; it is never null. Adapter and command are disposed in finally.
        /// </summary>
        internal DataTable DeviceTyps_Get(string findText)
        {
            DataTable toReturn = new DataTable();

            SQLiteDataAdapter adapter = null;
            SQLiteCommand command = null;
            try
            {
                command = new SQLiteCommand();
                command.Connection = connection;
                command.CommandText = "SELECT * FROM `" + ApplicationSettingClass.tableDeviceTyps + "`";
                if (!string.IsNullOrEmpty(findText))
                {
                    command.CommandText += "WHERE ((`DTY_Key` LIKE  @DTY_Key) OR (`DTY_Name` LIKE @DTY_Name))";
                    command.Parameters.Add("@DTY_Key", DbType.String).Value = "%" + findText + "%";
                    command.Parameters.Add("@DTY_Name", DbType.String).Value = "%" + findText + "%";
                }

                adapter = new SQLiteDataAdapter(command);
                adapter.Fill(toReturn);
            }
            catch (Exception ex)
            {
                Logger.WriteError("ApplicationSettingClass.DeviceTyps_Get:" + ex.Message);
            }
            finally
            {
                if (adapter != null)
                {
                    adapter.Dispose();
                    adapter = null;
                }

                if (command != null)
                {
                    command.Dispose();
                    command = null;
                }
            }
            return toReturn;
        }

        /// <summary>
        /// Inserts one device type through parameters. DTY_Key is UNIQUE, so a duplicate key makes
        /// the insert throw, which is logged and returns false.
        /// </summary>
        internal bool DeviceTyps_Add(string key, string group, string name)
        {
            try
            {
                SQLiteCommand cm = new SQLiteCommand();
                cm.Connection = connection;

                cm.CommandText = "INSERT INTO `" + ApplicationSettingClass.tableDeviceTyps + "` (`DTY_Key`,`DTY_Group`,`DTY_Name`) VALUES (@DTY_Key, @DTY_Group, @DTY_Name);";
                cm.Parameters.Add("@DTY_Key", DbType.String).Value = key;
                cm.Parameters.Add("@DTY_Group", DbType.String).Value = group;
                cm.Parameters.Add("@DTY_Name", DbType.String).Value = name;

                cm.ExecuteNonQuery();
                cm.Dispose();

                return true;
            }
            catch (Exception ex)
            {
                Logger.WriteError("ApplicationSettingClass.DeviceTyps_Add:" + ex.Message);
            }
            return false;
        }

        /// <summary>
        /// Updates the row with the given ID. The affected-row count is not checked, so an unknown
        /// ID still returns true. Changing the key to one already used by another row breaks the
        /// unique constraint and returns false.
        /// </summary>
        internal bool DeviceTyps_Update(long ID, string key, string group, string name)
        {
            try
            {
                SQLiteCommand cm = new SQLiteCommand();
                cm.Connection = connection;

                cm.CommandText = "UPDATE `" + ApplicationSettingClass.tableDeviceTyps + "` SET `DTY_Key`=@DTY_Key,`DTY_Group`=@DTY_Group,`DTY_Name`=@DTY_Name WHERE `DTYk_1_ID`=" + ID.ToString();
                cm.Parameters.Add("@DTY_Key", DbType.String).Value = key;
                cm.Parameters.Add("@DTY_Group", DbType.String).Value = group;
                cm.Parameters.Add("@DTY_Name", DbType.String).Value = name;

                cm.ExecuteNonQuery();
                cm.Dispose();

                return true;
            }
            catch (Exception ex)
            {
                Logger.WriteError("ApplicationSettingClass.DeviceTyps_Update:" + ex.Message);
            }
            return false;
        }

        /// <summary>
        /// Deletes by ID and returns true even when no row had that ID; false only after a logged
        /// exception.
        /// </summary>
        internal bool DeviceTyps_Delete(long ID)
        {
            try
            {
                SQLiteCommand cm = new SQLiteCommand();
                cm.Connection = connection;
                cm.CommandText = "DELETE FROM `" + ApplicationSettingClass.tableDeviceTyps + "` WHERE `DTYk_1_ID`='" + ID.ToString() + "'";

                cm.ExecuteNonQuery();
                cm.Dispose();

                return true;
            }
            catch (Exception ex)
            {
                Logger.WriteError("ApplicationSettingClass.DeviceTyps_Delete:" + ex.Message);
            }
            return false;
        }
#endregion

        /// <summary>
        /// Members are stored by name in DIC_Name, so renaming one leaves its stored values
        /// unreachable.
        /// </summary>
        internal enum DictionaryName
        {
            DeviceDescritpion,
            DeciveProducer,
            ObiectName,
            ClientName
        }

        /// <summary>
        /// Orders items by rate in descending order, so after Sort the most used value comes first.
        /// Example: rates 3, 7, 1 sort to 7, 3, 1. A null argument compares as smaller, and a
        /// non-item compares as equal. List.Sort is not stable, so items with equal rates may
        /// change order on each sort.
        /// </summary>
        public class dictionaryItem : IComparable
        {
            public long rate;
            public string value;

            public dictionaryItem(long _rate, string _value)
            {
                rate = _rate;
                value = _value;
            }

            public override string ToString()
            {
                return value;
            }

            public int CompareTo(object obj)
            {
                if (obj == null)
                {
                    return 1;
                }

                if (obj is dictionaryItem)
                {
                    if (rate > ((dictionaryItem)obj).rate)
                    {
                        return -1;
                    }
                    else if (rate == ((dictionaryItem)obj).rate)
                    {
                        return 0;
                    }
                    else
                    {
                        return 1;
                    }
                }

                return 0;
            }
        }
        
        /// <summary>
        /// Lazily filled cache with one ranked list per dictionary name. Only names present here
        /// are saved by DictionarySaveAll, and DictionaryDispose sets it to null.
        /// </summary>
        private Dictionary<DictionaryName, List<dictionaryItem>> _dictionary = new Dictionary<DictionaryName, List<dictionaryItem>>();
        /// <summary>
        /// Upper bound on items per dictionary; DictionaryAdd enforces it.
        /// </summary>
        const int dictionaryMaxCount = 1000;

        /// <summary>
        /// Reloads one dictionary from the file. Its cached list is cleared or created only after
        /// the query has started, so a failure in ExecuteReader leaves no cache entry and
        /// DictionaryGet then returns null. Rows are read as rate and value, then sorted by rate in
        /// descending order.
        /// </summary>
        private void DictionaryLoad(DictionaryName dictionary)
        {
            SQLiteCommand command = null;
            SQLiteDataReader reader = null;
            try
            {
                command = new SQLiteCommand();
                command.Connection = connection;

                command.CommandText = "SELECT `DIC_Rate`,`DIC_Value` FROM `" + ApplicationSettingClass.tableDictionary + "`";
                // Rows are selected by the enum member's name, which is how DictionarySaveAll
                // writes them.
                command.CommandText += "WHERE (`DIC_Name` = '" + dictionary.ToString() + "' )";
                reader = command.ExecuteReader();
                if (_dictionary.ContainsKey(dictionary))
                {
                    _dictionary[dictionary].Clear();
                }
                else
                {
                    _dictionary.Add(dictionary, new List<dictionaryItem>());
                }

                while (reader.Read())
                {
                    _dictionary[dictionary].Add(new dictionaryItem(reader.GetInt64(0), reader.GetString(1)));
                }

                _dictionary[dictionary].Sort();
            }
            catch (Exception ex)
            {
                Logger.WriteError("ApplicationSettingClass.DictionaryLoad:" + ex.Message);
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                    reader = null;
                }

                if (command != null)
                {
                    command.Dispose();
                    command = null;
                }
            }

        }

        /// <summary>
        /// Loads the dictionary on first use. An empty filter returns the cached list itself, so
        /// callers that change it change the cache. Otherwise it returns a new list of items
        /// containing the filter, ignoring case, in rate order. Example: the filter "ab" matches
        /// "Cable" and "ABC". It returns null only when loading created no entry.
        /// </summary>
        internal List<dictionaryItem> DictionaryGet(DictionaryName dictionary, string filtr)
        {
            if (!_dictionary.ContainsKey(dictionary))
            {
                DictionaryLoad(dictionary);
            }

            if (_dictionary.ContainsKey(dictionary))
            {
                if (string.IsNullOrEmpty(filtr))
                {
                    return _dictionary[dictionary];
                }
                List<dictionaryItem> toRetrun = new List<dictionaryItem>();
                List<dictionaryItem> tab = _dictionary[dictionary];
                for (int i = 0; i < tab.Count; i++)
                {
                    if (tab[i].value.IndexOf(filtr, StringComparison.OrdinalIgnoreCase) > -1)
                    {
                        toRetrun.Add(tab[i]);
                    }
                }

                return toRetrun;
            }
            return null;
        }

        /// <summary>
        /// Records one use of a value. It only affects dictionaries already in the cache; if
        /// DictionaryGet has not loaded that name, the call does nothing. An exact, case-sensitive
        /// match gets its rate raised by one and the list is resorted. A new value first trims
        /// items from the end, where the lowest rates are, until there is room under the cap, then
        /// is appended with rate 0. Example: with 1000 items, the last is removed and the list
        /// stays at 1000.
        /// </summary>
        internal void DictionaryAdd(DictionaryName dictionary, string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return;
            }

            if (_dictionary.ContainsKey(dictionary))
            {
                List<dictionaryItem> tab = _dictionary[dictionary];
                bool addedToDic = false;
                for (int i = 0; i < tab.Count; i++)
                {
                    if (tab[i].value == value)
                    {
                        tab[i].rate++;
                        tab.Sort();
                        addedToDic = true;
                        break;
                   }
                }

                if (!addedToDic)
                {
                    while (tab.Count + 1 > dictionaryMaxCount)
                    {
                        tab.RemoveAt(tab.Count - 1);
                    }
                    tab.Add(new dictionaryItem( 0, value));
                }

            }
        }

        /// <summary>
        /// Rewrites each cached dictionary inside one transaction: all stored rows for that name
        /// are deleted, then every cached item is inserted. Names never loaded are absent from the
        /// cache, so their stored rows are left untouched. Any failure is logged and rolled back,
        /// leaving the file as it was.
        /// </summary>
        private void DictionarySaveAll()
        {
            BeginTransaction();

            SQLiteCommand command = null;
            try
            {
                command = new SQLiteCommand();
                command.Connection = connection;

                foreach (var dic in _dictionary)
                {
                    // The same command is reused for every statement, so parameters from the
                    // previous insert are cleared before each statement.
                    command.Parameters.Clear();
                    command.CommandText = "DELETE FROM `" + ApplicationSettingClass.tableDictionary + "` WHERE `DIC_Name`='" + dic.Key.ToString() + "';";
                    command.ExecuteNonQuery();

                    command.CommandText = "INSERT INTO `" + ApplicationSettingClass.tableDictionary + "` (`DIC_Name`,`DIC_Rate`,`DIC_Value`) VALUES (@DIC_Name, @DIC_Rate, @DIC_Value);";
                    for (int i = 0; i < dic.Value.Count; i++)
                    {
                        command.Parameters.Clear();
                        command.Parameters.Add("@DIC_Name", DbType.String).Value = dic.Key;
                        command.Parameters.Add("@DIC_Rate", DbType.String).Value = dic.Value[i].rate;
                        command.Parameters.Add("@DIC_Value", DbType.String).Value = dic.Value[i].value;
                        command.ExecuteNonQuery();
                    }
                }

                CommitTransaction();
            }
            catch (Exception ex)
            {
                Logger.WriteError("ApplicationSettingClass.DictionarySaveAll:" + ex.Message);
                RollBackTransaction();
            }
            finally
            {
                if (command != null)
                {
                    command.Dispose();
                    command = null;
                }
            }
        }

        /// <summary>
        /// Drops the cache. After this, DictionaryGet and DictionaryAdd would fail on the null
        /// field, so it belongs only in Dispose.
        /// </summary>
        private void DictionaryDispose()
        {
            if (_dictionary != null)
            {
                _dictionary.Clear();
                _dictionary = null;
            }
        }

        /// <summary>
        /// The order matters: settings and dictionaries are saved while the connection and cache
        /// still exist, the cache is released, and then VACUUM commits any open transaction and
        /// compacts the file before the connection is closed. GC.Collect then forces a full garbage
        /// collection.
        /// </summary>
        public void Dispose()
        {
            SaveBuffer();
            DictionarySaveAll();
            DictionaryDispose();
            Defragmentacja();
            if (connection != null)
            {
                connection.Close();
                connection.Dispose();
                connection = null;
            }
            GC.Collect();
        }
    }
}
