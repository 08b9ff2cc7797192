/*
 * Scales an image to fit within 128 by 128 pixels while keeping its aspect ratio, then lets
 * ImageProcessing draw it at that size; images within both limits keep their own size.
 */
namespace MVVM.CustomControls
{
    public class Image128x128 : ImageProcessing
    {
        public Image128x128(int maxImageWidth, int maxImageHeight) : base(maxImageWidth, maxImageHeight)
        {

        }

        public override System.Drawing.Image ImageResize(System.Drawing.Image img)
        {
            if (img.Height / 128.0 > 1 || img.Width / 128.0 > 1)
            {
                // The larger ratio sets the scale: a 512 wide by 256 high image has ratios 4 and
                // 2, so both sides are divided by 4, giving 128x64.
                if (img.Height / 128.0 >= img.Width / 128.0)
                {
                    this.MaxImageHeight = (int)(img.Height / (img.Height / 128.0));
                    this.MaxImageWidth = (int)(img.Width / (img.Height / 128.0));
                }
                else
                {
                    this.MaxImageHeight = (int)(img.Height / (img.Width / 128.0));
                    this.MaxImageWidth = (int)(img.Width / (img.Width / 128.0));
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
