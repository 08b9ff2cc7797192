/*
 * Image helpers spanning System.Drawing and WPF: ImageResize paints a source image onto a new
 * white canvas of MaxImageWidth by MaxImageHeight, and the other methods turn images into JPEG
 * bytes or bytes back into a WPF BitmapImage. Subclasses choose the canvas size by setting the two
 * Max properties and then calling this ImageResize, which stretches the image over the whole
 * canvas and does not keep the aspect ratio itself.
 */
using System.Linq;
using System.IO;
using System.Windows.Media.Imaging;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using Microsoft.Win32;

namespace MVVM.CustomControls
{
    public class ImageProcessing
    {
        public ImageProcessing(int maxImageWidth, int maxImageHeight)
        {
            this.MaxImageHeight = maxImageHeight;
            this.MaxImageWidth = maxImageWidth;
        }

        public int MaxImageHeight { get; set; }
        public int MaxImageWidth { get; set; }

        /// <summary>
        /// Both Max properties must be at least 1, since System.Drawing.Bitmap rejects a zero or
        /// negative size.
        /// </summary>
        public virtual System.Drawing.Image ImageResize(System.Drawing.Image img)
        {
            System.Drawing.Bitmap destImage = new System.Drawing.Bitmap(this.MaxImageWidth, this.MaxImageHeight);
            System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage((System.Drawing.Image)destImage);
            // The white fill shows through any transparent pixels, which the JPEG encoding below
            // cannot keep.
            graphics.FillRectangle(System.Drawing.Brushes.White, new System.Drawing.RectangleF(0f, 0f, this.MaxImageWidth, this.MaxImageHeight));
            graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            graphics.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
            graphics.DrawImage(img, new System.Drawing.Rectangle(0, 0, MaxImageWidth, MaxImageHeight));
            return (System.Drawing.Image)destImage;
        }

        public byte[] ImageToByteArray(System.Drawing.Image imageIn)
        {
            using (var ms = new MemoryStream())
            {
                // Re-encodes as JPEG whatever format the source image had.
                imageIn.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                return ms.ToArray();
            }
        }

        public byte[] BitMapImageToByteArray(BitmapImage imageIn)
        {
            byte[] data;
            JpegBitmapEncoder encoder = new JpegBitmapEncoder();
            // One frame is enough, since JPEG holds a single image.
            encoder.Frames.Add(BitmapFrame.Create(imageIn));

            using (MemoryStream ms = new System.IO.MemoryStream())
            {
                encoder.Save(ms);
                data = ms.ToArray();
            }

            return data;
        }

        public System.Windows.Media.Imaging.BitmapImage ConvertImageToBitMapImage(byte[] imageArray)
        {
            System.IO.MemoryStream imageStream = new System.IO.MemoryStream(imageArray);
            imageStream.Seek(0, System.IO.SeekOrigin.Begin);

            System.Windows.Media.Imaging.BitmapImage bitMap = new System.Windows.Media.Imaging.BitmapImage();
            // StreamSource has to be set between BeginInit and EndInit, because BitmapImage only
            // accepts source changes during initialization.
            bitMap.BeginInit();
            bitMap.StreamSource = imageStream;
            bitMap.EndInit();

            return bitMap;
        }
    }
}
