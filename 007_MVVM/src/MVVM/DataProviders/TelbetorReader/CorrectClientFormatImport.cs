namespace MVVM.DataProviders.TelbetorReader
{
    using System;
    using System.Data.SQLite;
    using System.IO;

    /// <summary>
    ///     Checks that a file is a meter's client file (.client): a SQLite file with a Tree table of either meter schema
    ///     (TRE_* columns or shortName/name/typeNode) and a Config table, as <see cref="ImportDataFromClientToDatabase"/> reads it.
    /// </summary>
    public class CorrectClientFormatImport : DatabaseController
    {
        private readonly string _path;

        public CorrectClientFormatImport(string path)
        {
            _path = path;
        }

        public bool CheckIsDbFormatCorrect()
        {
            if (!File.Exists(_path))
                return false;
            SQLiteConnection connection = null;
            try
            {
                connection = EstablishConnectionWithClientFile(_path);
                return TableExist("Tree", connection) && TableExist("Config", connection) &&
                       (ColumnExist("Tree", "TRE_ShortName", connection) || ColumnExist("Tree", "shortName", connection));
            }
            catch (Exception e)
            {
                Logger.LogError(e);
                return false;
            }
            finally
            {
                DisposeConnection(connection);
            }
        }

        public static bool ColumnExist(string table, string column, SQLiteConnection connection)
        {
            using (var command = new SQLiteCommand("SELECT count(*) FROM pragma_table_info(@table) WHERE name = @column COLLATE NOCASE", connection))
            {
                command.Parameters.AddWithValue("@table", table);
                command.Parameters.AddWithValue("@column", column);
                return Convert.ToInt32(command.ExecuteScalar()) > 0;
            }
        }
    }
}
