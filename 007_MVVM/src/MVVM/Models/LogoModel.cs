/*
 * Manages the logo image kept in the settings store, with Image as the state every method reads or
 * replaces. Construction reads the print flag and the stored image, falling back to the default
 * image. LoadImage lets the user pick a file and flattens it into a BitmapImage. SaveImage writes
 * the image as Base64 text together with the print flag, and DeleteImage removes the stored image,
 * reloads the default and confirms with a popup.
 */
using MVVM.CustomControls;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Media.Imaging;
using LangDictionary.Properties;
using MVVM.WindowService;
using Database;
using Domain.Settings;
using System.Collections.Generic;
using DataTypes.Enums;
using DataTypes.Enums;
using Helpers;

namespace MVVM.Models
{
    public class LogoModel : ObservableObject
    {
        public LogoModel()
        {
            // The imageProcessing field must be assigned before InitValue runs, because
            // LoadImageFromDB decodes images through it.
            imageProcessing = new ImageProcessing(256, 256);
            InitValue();
        }

        private BitmapImage _image;
        public BitmapImage Image
        {
            get { return _image; }
            set { SetProperty(ref _image, value); }
        }

        private bool _printLogoOnReports = false;
        public bool PrintLogoOnReports
        {
            get { return _printLogoOnReports; }
            set { SetProperty(ref _printLogoOnReports, value); }
        }

        private ImageProcessing imageProcessing;

        public void SaveImage()
        {
            // While no image is loaded nothing is saved, not even the print flag.
            if (Image == null)
                return;
            var settings = Database.DatabaseConnection.DbSettings.SettingsControllerManager.SettingControllers.GetAllSettings();
            var arr = imageProcessing.BitMapImageToByteArray(Image);
            // The bytes are stored as Base64 because setting values are strings; LoadImageFromDB
            // reverses this with FromBase64String.
            var str = System.Convert.ToBase64String(arr);
            
            MVVM.CustomControls.SettingController settingController = new MVVM.CustomControls.SettingController();
            settingController.SaveUpdateSetting(new Setting() { Key = "Image", Value = str });
            
            // bool.ToString writes "True" or "False", which Convert.ToBoolean in InitValue reads
            // back.
            settingController.SaveUpdateSetting(new Setting() { Key = "PrintLogoOnRaport", Value =  PrintLogoOnReports.ToString() });
        }

        public BitmapImage DeleteImage()
        {
            var settings = Database.DatabaseConnection.DbSettings.SettingsControllerManager.SettingControllers.GetAllSettings();
            Database.DatabaseConnection.DbSettings.SettingsControllerManager.SettingControllers.RemoveSetting(settings.FirstOrDefault(x => x.Key == "Image"));
            // Settings are read again after the removal so that LoadImageFromDB no longer finds
            // "Image" and falls back to "DefaultImage".
            settings = Database.DatabaseConnection.DbSettings.SettingsControllerManager.SettingControllers.GetAllSettings();
            LoadImageFromDB(settings);
            MessagePopupWindow messagePopupWindow = new MessagePopupWindow(Resource.Update, Resource.CorrectUpdate, MESSAGE_POPUP_TYPES.Ok);
            messagePopupWindow.ShowDialog();
            return Image;
        }

        public BitmapImage LoadImage()
        {
            OpenFileDialog opf = new OpenFileDialog();
            opf.Filter = "Image files (*.jpg, *.jpeg, *.jpe, *.bmp, *.png) | *.jpg; *.jpeg; *.jpe; *.bmp; *.png"; 
            // If the dialog is cancelled, Image stays unchanged and is returned as it was.
            if (opf.ShowDialog() == DialogResult.OK)
            {
                using (System.Drawing.Image imageOfCanvas = System.Drawing.Image.FromFile(opf.FileName))
                using (Bitmap bitmap = new Bitmap(imageOfCanvas.Width, imageOfCanvas.Height))
                {
                    // Copying the source resolution makes DrawImageUnscaled draw the picture pixel
                    // for pixel, filling the new bitmap of the same width and height.
                    bitmap.SetResolution(imageOfCanvas.HorizontalResolution, imageOfCanvas.VerticalResolution);

                    using (Graphics g = Graphics.FromImage(bitmap))
                    {
                        // Clearing to white first means transparent areas of the source appear
                        // white in the flattened bitmap.
                        g.Clear(System.Drawing.Color.White);
                        g.DrawImageUnscaled(imageOfCanvas, 0, 0);

                        byte[] imgArr = imageProcessing.ImageToByteArray(bitmap);
                        Image = imageProcessing.ConvertImageToBitMapImage(imgArr);
                    }
                }
            }
            return Image;
        }

        private void InitValue()
        {
            var settings = Database.DatabaseConnection.DbSettings.SettingsControllerManager.SettingControllers.GetAllSettings();
            var printImageSetting = settings.FirstOrDefault(x => x.Key == "PrintLogoOnRaport");
            if (printImageSetting != null)
            {
                // Only a stored flag overrides the false default of PrintLogoOnReports.
                PrintLogoOnReports = System.Convert.ToBoolean(printImageSetting.Value);
            }
            LoadImageFromDB(settings);
        }

        private void LoadImageFromDB(List<Setting> settings)
        {
            // A user image stored under "Image" takes priority; otherwise the "DefaultImage"
            // setting is decoded instead.
            var setting = settings.FirstOrDefault(x => x.Key == "Image");
            if (setting != null)
            {
                Image = imageProcessing.ConvertImageToBitMapImage(System.Convert.FromBase64String(setting.Value));
            }
            else
            {
                setting = settings.FirstOrDefault(x => x.Key == "DefaultImage");
                Image = imageProcessing.ConvertImageToBitMapImage(System.Convert.FromBase64String(setting.Value));
            }
        }
    }
}
