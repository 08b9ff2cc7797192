using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using DaslFetcher.Structures;

namespace PATConfigurator.MeterSetting
{
    /// <summary>Strona serwisowa: plik konfiguracji miernika (meterConfiguration.sqlite) otrzymany od hosta.</summary>
    internal class developerMeterSettingControl : mainFormChildrenControl
    {
        private FilesStructure _currentElement;
        private KryptonLabel labelFile;

        public developerMeterSettingControl()
        {
            labelFile = new KryptonLabel();
            labelFile.Name = "labelFile";
            labelFile.Dock = DockStyle.Top;
            labelFile.Values.Text = "";
            Controls.Add(labelFile);
        }

        internal void OpenFile(FilesStructure structure)
        {
            _currentElement = structure;
            labelFile.Values.Text = structure.FileInformation.Path;
        }

        internal FilesStructure CurrentElement
        {
            get { return _currentElement; }
        }
    }
}
