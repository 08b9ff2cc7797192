/*
 * Pairs a WPF BitmapImage with an integer Id for one gallery image.
 */
using System.Windows.Media.Imaging;

namespace MVVM.CustomControls
{
    public class ImageGallery
    {
        #region Properties

        public BitmapImage ImageData { get; set; }
        public int          Id { get; set; }     
                
        #endregion Properties
    }
}
