/*
 * Opens a candidate VAL6 file as SQLite and requires a Meters table with the MIE_TableName column,
 * then walks each distinct table name listed there. Blank names and names of missing tables are
 * skipped. Any listed table that exists but lacks the METk_1_ID or MIE_DATETIME column rejects the
 * whole file. The file is accepted only when at least one listed table passed, errors are logged
 * and count as a rejection, and the connection is released on every path.
 */
namespace MVVM.DataProviders.TelbetorReader
{
    using System;
    using System.Data.SQLite;
    using System.IO;
    using DataTypes.LittlePatDatabaseSchemaTypes;

    /// <summary>
    ///     Checks that a file is a VAL6 meter memory: a SQLite file whose Meters table names memory tables that exist and
    ///     hold the test columns <see cref="ImportDataFromVAL6ToDatabase"/> reads.
    /// </summary>
    public class CorrectVAL6FormatImport : DatabaseController
    {
        private readonly string _path;

        public CorrectVAL6FormatImport(string path)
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
                if (!TableExist("Meters", connection) ||
                    !CorrectClientFormatImport.ColumnExist("Meters", LITTLE_PAT_METERS.MIE_TableName.ToString(), connection))
                    return false;
                var found = false;
                using (var command = new SQLiteCommand("SELECT DISTINCT " + LITTLE_PAT_METERS.MIE_TableName + " FROM Meters", connection))
                using (var reader = command.ExecuteReader())
                    while (reader.Read())
                    {
                        var table = Convert.ToString(reader[0]);
                        // Skipping blank and dangling names matches ReadTests in the importer,
                        // which ignores the same Meters rows.
                        if (string.IsNullOrEmpty(table) || !TableExist(table, connection))
                            continue;
                        if (!CorrectClientFormatImport.ColumnExist(table, LITTLE_PAT_VALUES.METk_1_ID.ToString(), connection) ||
                            !CorrectClientFormatImport.ColumnExist(table, LITTLE_PAT_VALUES.MIE_DATETIME.ToString(), connection))
                            return false;
                        found = true;
                    }
                // Example: a Meters table listing only a blank name and a missing table leaves
                // found false, so the file is rejected.
                return found;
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
