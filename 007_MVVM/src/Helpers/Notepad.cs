using DataTypes.Enums;
using LangDictionary.Properties;
using System;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace Helpers
{
    /// <summary>
    /// Report of an import: what was renamed, left out or failed, saved as a text file and shown in Notepad.
    /// </summary>
    public class Notepad
    {
        private readonly StringBuilder _lines = new StringBuilder();

        public bool IsMessageInNotepad => _lines.Length > 0;

        public override string ToString() => _lines.ToString();

        /// <summary>A cell of the XLS file that was not imported.</summary>
        public void AddLineNotImportedXLS(string column, string row)
        {
            _lines.AppendLine($"{Resource.NotImportedCell.Split('<')[0].Trim()} {Resource.Column}: {column}, {Resource.Row}: {row}");
        }

        /// <summary>An element whose short name was taken and was imported under a new one.</summary>
        public void AddLine(string formerShortName, string newShortName, TREE_TYPES type)
        {
            string element = (int)type == 2 ? Resource.Device : (int)type == 1 ? Resource.Localization : Resource.Client;
            _lines.AppendLine($"{element}: {formerShortName} -> {newShortName}");
        }

        public void AddNoChangesLine()
        {
            _lines.AppendLine(Resource.NoChanges);
        }

        public void AddClientLine(string shortName)
        {
            _lines.AppendLine($"{Resource.Client}: {shortName}");
        }

        public void ImportFailed(string name)
        {
            _lines.AppendLine($"{Resource.ClientsNotImported}: {name}");
        }

        /// <summary>Writes the report to a text file in the temp folder and returns its path.</summary>
        public string Save()
        {
            string path = Path.Combine(Path.GetTempPath(), $"PatAnalyzeImport_{DateTime.Now:yyyyMMdd_HHmmss}.txt");
            File.WriteAllText(path, _lines.ToString(), Encoding.UTF8);
            return path;
        }

        public void SaveAndDisplay()
        {
            Process.Start("notepad.exe", "\"" + Save() + "\"");
        }
    }
}
