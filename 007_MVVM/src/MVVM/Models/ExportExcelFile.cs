using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.IO;
using System.Linq;

namespace MVVM.Models
{
    /// <summary>
    ///     Writes an .xls export through the Jet provider: a new workbook file whose sheet "PAT Export" has the given columns;
    ///     each row's INSERT is completed with empty values for the columns it does not fill.
    /// </summary>
    public class ExportExcelFile
    {
        public const string SheetName = "PAT Export";

        private int _columnCount;

        public string FilePath { get; private set; }

        /// <summary>Takes the file to write; a file already there is replaced (the user agreed to overwrite it).</summary>
        public void ReadTemplateFile(string path)
        {
            FilePath = path;
            if (File.Exists(path))
                File.Delete(path);
        }

        /// <summary>Creates the sheet with the columns given as <c>'name1','name2',…,</c>.</summary>
        public bool PrepareFile(OleDbConnection connection, string columns, int columnCount)
        {
            try
            {
                var names = SplitColumns(columns);
                _columnCount = Math.Max(columnCount, names.Count);
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = CreateTableCommand(names);
                    command.ExecuteNonQuery();
                }
                return true;
            }
            catch (Exception e)
            {
                Logger.LogError(e);
                return false;
            }
        }

        public static List<string> SplitColumns(string columns) =>
            columns.Split(',').Select(c => c.Trim().Trim('\'')).Where(c => c.Length > 0).ToList();

        public static string CreateTableCommand(List<string> names) =>
            "CREATE TABLE [" + SheetName + "] (" + string.Join(", ", names.Select(n => "[" + n.Replace("]", ")") + "] TEXT")) + ")";

        /// <summary>Ends an INSERT whose values so far (count of them, each followed by a comma) leave columns empty.</summary>
        public string ApplyRestOfEmptyData(int valuesCount, string commandText)
        {
            for (var i = valuesCount; i < _columnCount; i++)
                commandText += "'',";
            return commandText.TrimEnd(',') + ")";
        }

        public void CleanGarbageCollection()
        {
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }
    }
}
