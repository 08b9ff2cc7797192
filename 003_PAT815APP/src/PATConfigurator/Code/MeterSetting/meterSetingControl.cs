using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using DaslFetcher.Structures;

namespace PATConfigurator.MeterSetting
{
    /// <summary>Strona ustawien miernika: pliki ustawien (Settings.db), slownika (Dictionary.db) i logo (*.bmp) otrzymane od hosta.</summary>
    internal class meterSetingControl : mainFormChildrenControl
    {
        private FilesStructure _settings;
        private FilesStructure _dictionary;
        private List<FilesStructure> _logos;
        private KryptonDataGridView gridFiles;

        public meterSetingControl()
        {
            gridFiles = new KryptonDataGridView();
            gridFiles.Name = "gridFiles";
            gridFiles.Dock = DockStyle.Fill;
            gridFiles.ReadOnly = true;
            gridFiles.AllowUserToAddRows = false;
            gridFiles.RowHeadersVisible = false;
            gridFiles.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            gridFiles.Columns.Add("fileName", "fileName");
            gridFiles.Columns.Add("filePath", "filePath");
            Controls.Add(gridFiles);
        }

        internal bool ServiceMode { get; set; }

        internal void OpenFile(FilesStructure structure)
        {
            string fileName = Path.GetFileName(structure.FileInformation.Path).ToLower();
            if (fileName == "dictionary.db")
                _dictionary = structure;
            else if (Path.GetExtension(fileName) == ".bmp")
            {
                if (_logos == null)
                    _logos = new List<FilesStructure>();
                _logos.Add(structure);
            }
            else
                _settings = structure;
            gridFiles.Rows.Add(Path.GetFileName(structure.FileInformation.Path), structure.FileInformation.Path);
        }

        internal FilesStructure CurrentElementSettings
        {
            get { return _settings; }
        }

        internal FilesStructure CurrentElementDictionary
        {
            get { return _dictionary; }
        }

        internal List<FilesStructure> LogoList
        {
            get { return _logos; }
        }
    }
}
