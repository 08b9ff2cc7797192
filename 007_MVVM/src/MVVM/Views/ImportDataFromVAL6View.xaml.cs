using System.Windows.Controls;

namespace MVVM.Views
{
    /// <summary>
    /// The view of ImportDataFromVAL6ViewModel.
    /// </summary>
    public partial class ImportDataFromVAL6View : UserControl
    {
        public ImportDataFromVAL6View()
        {
            InitializeComponent();
        }
    }
}
