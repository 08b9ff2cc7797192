/*
 * Keeps lookup lists in a local SQLite file, with one table per list type and language, named like
 * DIC_ClientName_PL. BuildConnectionString picks the file path and Open connects to it, creating
 * the folder if needed. Every later command runs on that one shared connection. LoadDictionary
 * creates a missing table and then reads all of its rows, while the add, update and delete methods
 * write single rows keyed by DICk_1_ID. Errors are logged and reported as false or as an empty
 * table, and Dispose vacuums the file before closing.
 */
using System;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Windows.Forms;
using Pomocnicze;

namespace PAT815.ApplicationData
{
  public class DictionaryClass : IDisposable
  {
    /// <summary>
    /// Defaults that SetDataTimeFormat restores whenever it is given a null or empty format.
    /// </summary>
    private static string _dataTimeFormat = "yyyy/MM/dd H:mm:ss";
    private static string _dataFormat = "yyyy/MM/dd";
    private SQLiteConnection connection;
    private const string filename = "dictionary.db";
    /// <summary>
    /// When non-empty, this is used as the full file path, not as a folder, and it overwrites the
    /// static path shared by all instances.
    /// </summary>
    internal string customPathToSettingFile;
    private bool transactionIsOn;

    internal static string dataTimeFormat => DictionaryClass._dataTimeFormat;

    internal static string dataFormat => DictionaryClass._dataFormat;

    /// <summary>
    /// Each argument is checked on its own, so ("", "dd.MM.yyyy") gives the date-time format
    /// "yyyy/MM/dd H:mm:ss" and the date format "dd.MM.yyyy".
    /// </summary>
    internal static void SetDataTimeFormat(string dataTimeFormat, string dataFormat)
    {
      if (string.IsNullOrEmpty(dataTimeFormat))
        DictionaryClass._dataTimeFormat = "yyyy/MM/dd H:mm:ss";
      else
        DictionaryClass._dataTimeFormat = dataTimeFormat;
      if (string.IsNullOrEmpty(dataFormat))
        DictionaryClass._dataFormat = "yyyy/MM/dd";
      else
        DictionaryClass._dataFormat = dataFormat;
    }

    /// <summary>
    /// Static, so once BuildConnectionString or FilePath sets it, later instances reuse the same
    /// file.
    /// </summary>
    private static string filePath { get; set; } = (string) null;

    /// <summary>
    /// Takes a folder and appends the file name, adding a separator only if one is missing:
    /// "C:\Data" becomes "C:\Data\dictionary.db". The value must not be null, because EndsWith is
    /// called on it.
    /// </summary>
    internal static string FilePath
    {
      set
      {
        DictionaryClass.filePath = value;
        if (!DictionaryClass.filePath.EndsWith("\\"))
          DictionaryClass.filePath += "\\";
        DictionaryClass.filePath += "dictionary.db";
      }
    }

    internal DictionaryClass()
    {
    }

    /// <summary>
    /// Doubles each backtick so the name can sit inside backtick quotes; a`b becomes `a``b`.
    /// </summary>
    private static string EscapeIdentifier(string name) => name == null ? null : name.Replace("`", "``");

    /// <summary>
    /// Priority order: the instance's custom path, then a path already stored, then the
    /// application's DATA folder.
    /// </summary>
    private string BuildConnectionString()
    {
            if (!string.IsNullOrEmpty(customPathToSettingFile))
            {
                filePath = customPathToSettingFile;
            }
            else if (filePath == null)
            {
                filePath = frameworkWinCE_Extends.GetApplicationPath() + "DATA\\" + "dictionary.db";
            }

            return "Data Source=" + filePath + ";Version=3;PRAGMA count_changes=OFF;PRAGMA temp_store=MEMORY;PRAGMA synchronous = ON;PRAGMA journal_mode = MEMORY;PRAGMA encoding = \"UTF-8\";PRAGMA locking_mode = EXCLUSIVE;";
        }

    /// <summary>
    /// If the first open throws, a fresh connection is built and opened once more. If that retry
    /// also throws, the outer catch logs the error and Open returns false.
    /// </summary>
    internal bool Open()
    {
      try
      {
        this.connection = new SQLiteConnection(this.BuildConnectionString());
        File.Exists(filePath);
        if (!Directory.Exists(Path.GetDirectoryName(filePath)))
          Directory.CreateDirectory(Path.GetDirectoryName(filePath));
        try
        {
          this.connection.Open();
          // If the check reports no sqlite_master, the file is closed, deleted and reopened, which
          // starts an empty database.
          if (!this.CheckTableExists("sqlite_master"))
          {
            this.connection.Close();
            File.Delete(filePath);
            this.connection.Open();
          }
        }
        catch (Exception ex)
        {
          this.connection = new SQLiteConnection(this.BuildConnectionString());
          this.connection.Open();
        }
                this.UpdateIfNeed();
        return true;
      }
      catch (Exception ex)
      {
                Logger.WriteError(ex.Message);
      }
      return false;
    }

    private bool UpdateIfNeed() => true;

    /// <summary>
    /// The flag makes a second begin do nothing, and commit or rollback act only while a
    /// transaction is open.
    /// </summary>
    private void BeginTransaction()
    {
      if (this.transactionIsOn)
        return;
      SQLiteCommand sqLiteCommand = new SQLiteCommand("BEGIN TRANSACTION", this.connection);
      sqLiteCommand.ExecuteNonQuery();
      sqLiteCommand.Dispose();
      this.transactionIsOn = true;
    }

    private void CommitTransaction()
    {
      if (!this.transactionIsOn)
        return;
      SQLiteCommand sqLiteCommand = new SQLiteCommand("COMMIT TRANSACTION", this.connection);
      sqLiteCommand.ExecuteNonQuery();
      sqLiteCommand.Dispose();
      this.transactionIsOn = false;
    }

    private void RollBackTransaction()
    {
      if (!this.transactionIsOn)
        return;
      SQLiteCommand sqLiteCommand = new SQLiteCommand("ROLLBACK TRANSACTION", this.connection);
      sqLiteCommand.ExecuteNonQuery();
      sqLiteCommand.Dispose();
      this.transactionIsOn = false;
    }

    public void Defragmentacja()
    {
      try
      {
        if (this.connection == null)
          return;
        // SQLite cannot run VACUUM inside an open transaction, so any pending one is committed
        // first.
        this.CommitTransaction();
        SQLiteCommand sqLiteCommand = new SQLiteCommand();
        sqLiteCommand.CommandText = "VACUUM;";
        sqLiteCommand.Connection = this.connection;
        int num = (int) sqLiteCommand.ExecuteNonQuery();
        sqLiteCommand.Dispose();
      }
      catch (Exception ex)
      {
                Logger.WriteError("bazaDanychClass.Defragmentacja:" + ex.Message);
      }
    }

    public bool CheckTableExists(string tableName)
    {
      try
      {
        SQLiteCommand sqLiteCommand = new SQLiteCommand()
        {
          CommandText = "SELECT name FROM sqlite_master WHERE type = 'table' AND name = @name;",
          Connection = this.connection
        };
        // A null name is sent as an empty string, which matches no table.
        sqLiteCommand.Parameters.AddWithValue("@name", (object) tableName ?? string.Empty);
        //zapytanie zwraca nazwe tabeli; sqlite_master nie jest w sobie wpisana - skoro zapytanie o nia przeszlo, plik jest baza
        return sqLiteCommand.ExecuteScalar() != null || tableName == "sqlite_master";
      }
      catch (Exception ex)
      {
                Logger.WriteError("DictionaryClass.CheckTableExists: " + ex.Message);
      }
      return false;
    }

    public bool CreateDictionary(string tableName)
    {
      try
      {
       new SQLiteCommand()
        {
          // IF NOT EXISTS makes repeated calls harmless. The INTEGER PRIMARY KEY column receives
          // its value from SQLite when an insert leaves it out.
          CommandText = "CREATE TABLE IF NOT EXISTS `" + DictionaryClass.EscapeIdentifier(tableName) + "` (`DICk_1_ID` INTEGER UNIQUE PRIMARY KEY,`DIC_Range` INTEGER,`DIC_Value` VARCHAR(255))",
          Connection = this.connection
        }.ExecuteNonQuery();
        return this.CheckTableExists(tableName);
      }
      catch (Exception ex)
      {
                Logger.WriteError("DictionaryClass.CheckTableExists: " + ex.Message);
      }
      return false;
    }

    public DataTable LoadDictionary(DictionaryClass.DictionaryType typ, string lang)
    {
      DataTable dataTable = new DataTable();
      try
      {
        // For example, ClientName and "PL" give DIC_ClientName_PL.
        string tableName = "DIC_" + typ.ToString() + "_" + lang;
        if (!this.CheckTableExists(tableName))
          this.CreateDictionary(tableName);
        new SQLiteDataAdapter(new SQLiteCommand()
        {
          CommandText = ("SELECT * FROM `" + DictionaryClass.EscapeIdentifier(tableName) + "`"),
          Connection = this.connection
        }).Fill(dataTable);
      }
      catch (Exception ex)
      {
                Logger.WriteError("DictionaryClass.LoadDictionary: " + ex.Message);
      }
      // On error, this returns whatever was filled before the failure, which may be nothing.
      return dataTable;
    }

    public bool AddToDictionary(DictionaryClass.DictionaryType typ, string lang, string value)
    {
      try
      {
        SQLiteCommand sqLiteCommand = new SQLiteCommand();
        sqLiteCommand.Connection = this.connection;
        // The ID column is left out so SQLite assigns it, and DIC_Range is always stored as 0. A
        // null value throws at value.Length, which the catch turns into false.
        sqLiteCommand.CommandText = ("INSERT INTO `DIC_" + typ.ToString() + "_" + DictionaryClass.EscapeIdentifier(lang) + "` (`DIC_Range`,`DIC_Value`) VALUES (@DIC_Range,@DIC_Value)");
        sqLiteCommand.Parameters.Add("@DIC_Range", DbType.Int32).Value = (object) 0;
        sqLiteCommand.Parameters.Add("@DIC_Value", DbType.String, value.Length).Value = (object) value;
        int num = (int) sqLiteCommand.ExecuteNonQuery();
        return true;
      }
      catch (Exception ex)
      {
                Logger.LogError("DictionaryClass.AddToDictionary: " + ex.Message);
      }
      return false;
    }

    public bool UpdateDictionary(
      DictionaryClass.DictionaryType typ,
      string lang,
      long ID,
      string value)
    {
      try
      {
        SQLiteCommand sqLiteCommand = new SQLiteCommand();
        sqLiteCommand.Connection = this.connection;
        // The numeric ID goes straight into the SQL text. The method returns true even when no row
        // matched, because the affected count is not checked.
        sqLiteCommand.CommandText = ("UPDATE `DIC_" + typ.ToString() + "_" + DictionaryClass.EscapeIdentifier(lang) + "`  SET `DIC_Value` = @DIC_Value WHERE `DICk_1_ID`=" + ID.ToString());
        sqLiteCommand.Parameters.Add("@DIC_Value", DbType.String, value.Length).Value = (object) value;
        int num = (int) sqLiteCommand.ExecuteNonQuery();
        return true;
      }
      catch (Exception ex)
      {
                Logger.LogError("DictionaryClass.AddToDictionary: " + ex.Message);
      }
      return false;
    }

    public bool DeleteDictionary(DictionaryClass.DictionaryType typ, string lang, long ID)
    {
      try
      {
        SQLiteCommand sqLiteCommand = new SQLiteCommand();
        sqLiteCommand.Connection = this.connection;
        // As with the update, true is returned whether or not a row with that ID existed.
        sqLiteCommand.CommandText = ("DELETE FROM `DIC_" + typ.ToString() + "_" + DictionaryClass.EscapeIdentifier(lang) + "` WHERE `DICk_1_ID`=" + ID.ToString());
        int num = (int) sqLiteCommand.ExecuteNonQuery();
        return true;
      }
      catch (Exception ex)
      {
                Logger.LogError("DictionaryClass.AddToDictionary: " + ex.Message);
      }
      return false;
    }

    public void Dispose()
    {
      // Vacuuming must happen while the connection is still open. Setting the connection to null
      // afterwards makes any later Defragmentacja call return at once.
      this.Defragmentacja();
      if (this.connection != null)
      {
        this.connection.Close();
        this.connection.Dispose();
        this.connection = (SQLiteConnection) null;
      }
      GC.Collect();
    }

    /// <summary>
    /// The member names go into table names through ToString, so renaming a member changes which
    /// table is read and written.
    /// </summary>
    public enum DictionaryType
    {
      DeviceDescritpion,
      DeciveProducer,
      ObiectName,
      ClientName,
    }
  }
}
