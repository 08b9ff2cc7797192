using System.Windows.Controls;

namespace MVVM.Views
{
    /// <summary>
    /// The view of GalleryViewModel.
    /// </summary>
    public partial class GalleryView : UserControl
    {
        public GalleryView()
        {
            InitializeComponent();
        }
    }
}
