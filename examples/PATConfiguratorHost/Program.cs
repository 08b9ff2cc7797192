using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using DaslFetcher.Structures;
using PATConfigurator;

namespace PATConfiguratorHost
{
    /// <summary>
    /// The host's part, as the meter program does it: creates pat8xxConfigurator with the files given on the command line
    /// (standalone with none), shows it, and when the window closes takes GetConfiguration() and writes the files it hands back
    /// into the "meter" folder: the folder of the first file given, or the current folder.
    /// Usage: PATConfiguratorHost [-lang:EN|PL|NZ|NL|DE] [-service] [file ...]   (-service: the meter program's service mode)
    /// </summary>
    public class HostForm : Form
    {
        private readonly pat8xxConfigurator configurator;
        private readonly string meterFolder;

        public HostForm(string[] files, string language, bool serviceMode)
        {
            Text = "PAT configurator";
            ClientSize = new System.Drawing.Size(900, 650);
            files = Array.ConvertAll(files, Path.GetFullPath); // the meter program hands full paths
            configurator = files.Length == 0 ? new pat8xxConfigurator(language) : new pat8xxConfigurator(files, language);
            configurator.Dock = DockStyle.Fill;
            if (serviceMode)
                configurator.serviceMode = true;
            Controls.Add(configurator);
            meterFolder = files.Length == 0 ? Directory.GetCurrentDirectory() : Path.GetDirectoryName(files[0]);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            foreach (string line in WriteBack(configurator.GetConfiguration(), meterFolder))
                Console.WriteLine(line);
            base.OnFormClosing(e);
        }

        /// <summary>Writes the handed-back files into the folder: deletes those flagged Delete, copies the others there; returns what it did.</summary>
        public static List<string> WriteBack(FilesStructure[] structures, string folder)
        {
            List<string> done = new List<string>();
            foreach (FilesStructure structure in structures)
            {
                if (structure == null || structure.FileInformation == null)
                    continue;
                string target = Path.Combine(folder, structure.Destinition ?? Path.GetFileName(structure.FileInformation.Path));
                if (structure.Delete)
                {
                    File.Delete(target);
                    done.Add("deleted " + target);
                }
                else if (File.Exists(structure.FileInformation.Path))
                {
                    if (!string.Equals(Path.GetFullPath(structure.FileInformation.Path), Path.GetFullPath(target),
                            Path.DirectorySeparatorChar == '\\' ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal))
                        File.Copy(structure.FileInformation.Path, target, true);
                    done.Add("written " + target);
                }
            }
            return done;
        }
    }

    internal static class Program
    {
        [STAThread]
        private static void Main(string[] args)
        {
            string language = "EN";
            bool serviceMode = false;
            List<string> files = new List<string>();
            foreach (string arg in args)
            {
                if (arg.StartsWith("-lang:"))
                    language = arg.Substring("-lang:".Length);
                else if (arg == "-service")
                    serviceMode = true;
                else
                    files.Add(arg);
            }
            Application.EnableVisualStyles();
            Application.Run(new HostForm(files.ToArray(), language, serviceMode));
        }
    }
}
