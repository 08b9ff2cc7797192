namespace MVVM.DataProviders.TelbetorReader.ExportFromPatPlus
{
    using System.Data.SQLite;
    using Database;
    using MVVM;

    /// <summary>
    /// Validate structures of client and configuration files.
    /// </summary>
    public class PatPlusFilesStructureValidate : DatabaseController
    {
        /// <summary>
        /// The validate result.
        /// </summary>
        protected bool _result;

        /// <summary>
        /// The SQLite connection.
        /// </summary>
        protected SQLiteConnection _sqliteConnection;

        /// <summary>
        /// The client file.
        /// </summary>
        protected string _clientFile;

        /// <summary>
        /// Initializes a new instance of the <see cref="PatPlusFilesStructureValidate"/> class.
        /// </summary>
        /// <param name="clientFile">The client file.</param>
        public PatPlusFilesStructureValidate(string clientFile)
        {
            _clientFile = clientFile;
        }

        /// <summary>
        /// Determines whether the specified client or configuration file structure is incorrect.
        /// </summary>
        /// <returns>Returns true if structure is correct.</returns>
        public virtual bool IsStructureValid()
        {
            return _result;
        }

        /// <summary>
        /// Determines whether the specified client or configuration file structure is incorrect.
        /// </summary>
        /// <param name="tableName">Name of table to check.</param>
        /// <returns>Returns true if structure is correct.</returns>
        protected bool CheckIfTableExists(string tableName)
        {
            SQLiteCommand createCommand = new SQLiteCommand("SELECT name FROM sqlite_master WHERE type='table' AND name=@tableName;", _sqliteConnection);
            createCommand.Parameters.AddWithValue("@tableName", tableName);
            SQLiteDataReader reader = createCommand.ExecuteReader();

            while (reader.Read())
            {
                createCommand.Dispose();
                return true;
            }
            createCommand.Dispose();
            _result = false;
            return _result;
        }
    }
}
