namespace MVVM.DataProviders.TelbetorReader
{
    using System.Data.SQLite;
    using DataTypes;

    /// <summary>
    ///     Raw SQLite access to client files: the meter's files (.client, .esonel, .val6, PAT Plus files) and the
    ///     program's own client file (<see cref="Constants.ClientIdName"/> in <see cref="Constants.PathToPatAnalyzeClients"/>).
    /// </summary>
    public class DatabaseController
    {
        /// <summary>Opens (creating it if missing) the SQLite file at the given path.</summary>
        public SQLiteConnection EstablishConnectionWithClientFile(string path)
        {
            var connection = new SQLiteConnection("Data Source=" + path + ";Version=3;", true);
            connection.Open();
            return connection;
        }

        /// <summary>Opens the client file the program works on.</summary>
        public SQLiteConnection EstablishConnectionWithPATDBFile()
        {
            return EstablishConnectionWithClientFile(Constants.PathToPatAnalyzeClients + "\\" + Constants.ClientIdName);
        }

        public void DisposeConnection(SQLiteConnection connection)
        {
            if (connection == null)
                return;
            connection.Close();
            connection.Dispose();
            SQLiteConnection.ClearAllPools();
        }

        public int ExecuteNonQuery(SQLiteCommand command, string sql)
        {
            command.CommandText = sql;
            return command.ExecuteNonQuery();
        }

        public static bool TableExist(string tableName, SQLiteConnection connection)
        {
            using (var command = new SQLiteCommand("SELECT count(*) FROM sqlite_master WHERE type='table' AND name=@name;", connection))
            {
                command.Parameters.AddWithValue("@name", tableName);
                return System.Convert.ToInt32(command.ExecuteScalar()) > 0;
            }
        }
    }
}
