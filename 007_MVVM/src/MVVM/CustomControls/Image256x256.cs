/*
 * Fits an image inside 256 by 256 pixels without distorting it, storing the target size in
 * MaxImageWidth and MaxImageHeight and letting the base ImageResize render it; smaller images keep
 * their size.
 */
namespace MVVM.CustomControls
{
    public class Image256x256 : ImageProcessing
    {
        public Image256x256(int maxImageWidth, int maxImageHeight) : base(maxImageWidth, maxImageHeight)
        {

        }

        public override System.Drawing.Image ImageResize(System.Drawing.Image img)
        {
            if (img.Height / 256.0 > 1 || img.Width / 256.0 > 1)
            {
                if (img.Height / 256.0 >= img.Width / 256.0)
                {
                    this.MaxImageHeight = (int)(img.Height / (img.Height / 256.0));
                    this.MaxImageWidth = (int)(img.Width / (img.Height / 256.0));
                }                
                else
                {
                    // Width dominates here; the int cast truncates, so 1000 wide by 300 high is
                    // divided by 3.90625 and becomes 256x76 rather than 76.8.
                    this.MaxImageHeight = (int)(img.Height / (img.Width / 256.0));
                    this.MaxImageWidth = (int)(img.Width / (img.Width / 256.0));
                }
            }
            else
            {
                this.MaxImageWidth = img.Width;
                this.MaxImageHeight = img.Height;
            }
            
            return base.ImageResize(img);
        }
    }    
}
