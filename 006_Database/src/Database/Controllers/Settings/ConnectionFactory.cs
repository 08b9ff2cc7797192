/*
 * Hands out open connections to a SQLite file named Configuration.db in the folder given by
 * Constants.PathToPatAnalyze. The static constructor builds the connection string once.
 * GetConnection replaces the stored connection on every call and opens a new one with that string.
 * Any exception from opening is rethrown unchanged.
 */
using DataTypes;
using System;
using System.Data;
using System.Data.SQLite;

namespace Database.Controllers.Settings
{
    public static class ConnectionFactory
    {
        private static string connectionString;
        private static SQLiteConnection connection;


        static ConnectionFactory()
        {
            // In C# source, "\\\\" is two backslash characters, so they are placed between the
            // folder path and the file name.
            connectionString = "Data Source="+Constants.PathToPatAnalyze+"\\\\Configuration.db;Version=3;";
            connection = new SQLiteConnection();
            connection.ParseViaFramework = true;
        }


        public static IDbConnection GetConnection()
        {
            try
            {
                // The stored connection is non-null from the static constructor onward, so this
                // branch runs on every call. The state check below therefore always sees a closed
                // connection.
                if(connection != null)
                {
                    connection = new SQLiteConnection();
                }
                if(connection.State != ConnectionState.Open)
                {
                    connection = new SQLiteConnection(connectionString, true);
                    connection.Open();
                }
                return connection;
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
