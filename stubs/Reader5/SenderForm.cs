// Stand-in for Reader5.SendStructure.SenderForm (the maker's "send structure to meter" window). There is no meter here:
// "Send" hands the files to OnBeforeSendstartedDelegate, then saves them in a folder the user picks (the "meter");
// RetrieveFilesFromMeter lets the user pick the file the meter holds.
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using DaslFetcher.Structures;

namespace Reader5.SendStructure
{
    public class SenderForm : Form
    {
        private readonly Dictionary<string, string> _files;

        public SenderForm(object kryptonManager, string language, Dictionary<string, string> files, ReaderSettings settings)
        {
            _files = files ?? new Dictionary<string, string>();
            Settings = settings;
            Text = "Meter (" + language + ")";
            Width = 360;
            Height = 140;
            var send = new Button { Text = "Send...", Dock = DockStyle.Top, Height = 40 };
            send.Click += (s, e) => { if (PickFolder(out var folder)) Send(folder); Close(); };
            var close = new Button { Text = "Close", Dock = DockStyle.Bottom, Height = 40 };
            close.Click += (s, e) => Close();
            Controls.Add(send);
            Controls.Add(close);
        }

        public ReaderSettings Settings { get; }
        public Action<Dictionary<string, string>> OnBeforeSendstartedDelegate { get; set; }
        public Func<string, string> GetPinDelegate { get; set; }
        public Action<string, string> SetPinDelegate { get; set; }

        /// <summary>The files the meter holds: picked by the user.</summary>
        public List<object> RetrieveFilesFromMeter()
        {
            var list = new List<object>();
            Func<List<object>> pick = () =>
            {
                using (var dialog = new OpenFileDialog())
                    if (dialog.ShowDialog() == DialogResult.OK)
                        list.Add(new FilesStructure { FileInformation = new FileParameters { Path = dialog.FileName, Type = FileParameters.FileType.file } });
                return list;
            };
            return InvokeRequired ? (List<object>)Invoke(pick) : pick();
        }

        /// <summary>Saves each file (path → name) in the folder standing for the meter; returns the written paths.</summary>
        public List<string> Send(string folder)
        {
            OnBeforeSendstartedDelegate?.Invoke(_files);
            var written = new List<string>();
            if (IsDisposed)
                return written;
            Directory.CreateDirectory(folder);
            foreach (var file in _files)
            {
                var target = Path.Combine(folder, file.Value + Path.GetExtension(file.Key));
                File.Copy(file.Key, target, true);
                written.Add(target);
            }
            return written;
        }

        private bool PickFolder(out string folder)
        {
            using (var dialog = new FolderBrowserDialog())
            {
                var ok = dialog.ShowDialog(this) == DialogResult.OK;
                folder = dialog.SelectedPath;
                return ok;
            }
        }
    }
}
