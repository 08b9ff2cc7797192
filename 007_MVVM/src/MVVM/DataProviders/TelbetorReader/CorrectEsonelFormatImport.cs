/*
 * Opens a candidate Esonel file as SQLite and requires every table in Tables to exist. It then
 * counts folders whose tree object has type 0 and accepts the file only when that count is above
 * zero. Any exception is logged and counts as a rejection, and the connection is released on every
 * path.
 */
namespace MVVM.DataProviders.TelbetorReader
{
    using System;
    using System.Data.SQLite;
    using System.IO;

    /// <summary>
    ///     Checks that a file is an Esonel meter file (esonel.esonel): a SQLite file with the tables
    ///     <see cref="ImportDataFromEsonelToDatabase"/> reads; <see cref="IsEmpty"/> when it holds no client.
    /// </summary>
    public class CorrectEsonelFormatImport : DatabaseController
    {
        private static readonly string[] Tables = { "tree_objects", "folders", "folder_details", "folder_attributes", "tests", "results" };
        private readonly string _path;

        public CorrectEsonelFormatImport(string path)
        {
            _path = path;
        }

        public bool IsEmpty { get; private set; }

        public bool CheckIsDbFormatCorrect()
        {
            // IsEmpty is reset first so that a missing file or a failed check never keeps the
            // result of an earlier call.
            IsEmpty = false;
            if (!File.Exists(_path))
                return false;
            SQLiteConnection connection = null;
            try
            {
                connection = EstablishConnectionWithClientFile(_path);
                foreach (var table in Tables)
                    if (!TableExist(table, connection))
                        return false;
                // A file with every table but no type 0 folder returns false with IsEmpty true, so
                // callers can tell an empty memory from a wrong format.
                using (var command = new SQLiteCommand("SELECT count(*) FROM folders INNER JOIN tree_objects USING(tree_object_id) WHERE tree_objects.type = 0", connection))
                    IsEmpty = Convert.ToInt32(command.ExecuteScalar()) == 0;
                return !IsEmpty;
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
    }
}
