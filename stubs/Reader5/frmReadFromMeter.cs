// Stand-in for Reader5.OdczytZMiernika.frmReadFromMeter (the maker's "read from meter" window). There is no meter here:
// the user picks the files "read from the meter"; they are copied into ReaderSettings.DefaultOutputDirectory and
// listed in RetrievedFiles when the window closes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace Reader5.OdczytZMiernika
{
    public class frmReadFromMeter : Form
    {
        private readonly ReaderSettings _settings;

        public frmReadFromMeter(object kryptonManager, string language, Func<string, string> getPin, object meter, ReaderSettings settings)
        {
            _settings = settings;
            GetPinDelegate = getPin;
            Text = "Meter (" + language + ")";
            Width = 360;
            Height = 140;
            var pick = new Button { Text = "Read files...", Dock = DockStyle.Top, Height = 40 };
            pick.Click += (s, e) => PickFiles();
            var close = new Button { Text = "Close", Dock = DockStyle.Bottom, Height = 40 };
            close.Click += (s, e) => Close();
            Controls.Add(pick);
            Controls.Add(close);
        }

        public Func<string, string> GetPinDelegate { get; set; }
        public Action<string, string> SetPinDelegate { get; set; }
        public List<string> RetrievedFiles { get; } = new List<string>();

        private void PickFiles()
        {
            using (var dialog = new OpenFileDialog { Multiselect = true })
            {
                if (dialog.ShowDialog(this) != DialogResult.OK)
                    return;
                ReadFiles(dialog.FileNames);
            }
            Close();
        }

        /// <summary>Copies the given files into the output directory and lists them as read from the meter.</summary>
        public void ReadFiles(IEnumerable<string> files)
        {
            var dir = string.IsNullOrEmpty(_settings?.DefaultOutputDirectory) ? Path.GetTempPath() : _settings.DefaultOutputDirectory;
            Directory.CreateDirectory(dir);
            foreach (var file in files)
            {
                var target = Path.Combine(dir, Path.GetFileName(file));
                if (!string.Equals(Path.GetFullPath(file), Path.GetFullPath(target), StringComparison.OrdinalIgnoreCase))
                    File.Copy(file, target, true);
                RetrievedFiles.Add(target);
            }
        }
    }
}
