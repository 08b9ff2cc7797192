using Reader5;
using System.Collections.Generic;
using System.Windows;

namespace MVVM.WindowService
{
    /// <summary>
    /// Asks which family of meters the client's structure is sent to (TelbetorReaderLoader.SendData):
    /// PAT 8x and PAT 8xx take a .client file, Esonel meters their own file merged with the client.
    /// </summary>
    public partial class MeterFamilyWindowView : Window
    {
        public List<ReaderSettings.MeterModel> chosenFamily = new List<ReaderSettings.MeterModel>();

        public MeterFamilyWindowView()
        {
            InitializeComponent();
        }

        public bool IsPAT8x { get; private set; }

        public bool IsPAT8xx { get; private set; }

        public bool IsEsonel { get; private set; }

        private void OnOk(object sender, RoutedEventArgs e)
        {
            IsPAT8x = PAT8xButton.IsChecked == true;
            IsPAT8xx = PAT8xxButton.IsChecked == true;
            IsEsonel = EsonelButton.IsChecked == true;
            if (IsPAT8x)
            {
                chosenFamily.AddRange(new[] { ReaderSettings.MeterModel.PAT80, ReaderSettings.MeterModel.PAT81, ReaderSettings.MeterModel.PAT82, ReaderSettings.MeterModel.PAT86 });
            }
            if (IsPAT8xx)
            {
                chosenFamily.AddRange(new[] { ReaderSettings.MeterModel.PAT800, ReaderSettings.MeterModel.PAT805, ReaderSettings.MeterModel.PAT806, ReaderSettings.MeterModel.PAT810, ReaderSettings.MeterModel.PAT815 });
            }
            if (IsEsonel)
            {
                chosenFamily.Add(ReaderSettings.MeterModel.ELS);
            }
            DialogResult = true;
        }
    }
}
