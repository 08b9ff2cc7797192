/*
 * Backs the logo settings view with a LogoModel it creates itself. The image carries change
 * notification, and the load and delete commands write their result back through the Image
 * property so the view refreshes. The save command leaves storage to the model, and the
 * print-on-reports flag passes through without notification.
 */
using Helpers;
using MVVM.Models;
using System.Windows.Media.Imaging;

namespace MVVM.ViewModels
{
    public class LogoViewModel : ObservableObject
    {
        public LogoModel _logoModel;
        public LogoViewModel()
        {
            _logoModel = new LogoModel();
        }

        /// <summary>
        /// The setter stores the bitmap on the model first, then raises Image so the view reads the
        /// new value.
        /// </summary>
        public BitmapImage Image
        {
            get { return _logoModel.Image; }
            set
            {
                _logoModel.Image = value;
                OnPropertyChanged("Image");
            }
        }

        public bool PrintLogoOnReportsCheckbox
        {
            get { return _logoModel.PrintLogoOnReports; }
            set
            {
                _logoModel.PrintLogoOnReports = value;
            }
        }

        #region Commands
        /// <summary>
        /// Every read creates a new command; the command parameter is ignored and saving is left to
        /// the model.
        /// </summary>
        private System.Windows.Input.ICommand _saveCommand;
        public System.Windows.Input.ICommand SaveCommand
        {
            get
            {
                _saveCommand = new RelayCommand<object>((x) =>
                {
                    _logoModel.SaveImage();
                });
                return _saveCommand;
            }
        }
        private System.Windows.Input.ICommand _loadImageCommand;
        public System.Windows.Input.ICommand LoadImageCommand
        {
            get
            {
                _loadImageCommand = new RelayCommand<object>((x) =>
                {
                    // Assigned through the property rather than the model so the notification
                    // fires; the bitmap the model returns replaces the current one.
                    Image = _logoModel.LoadImage();
                });
                return _loadImageCommand;
            }
        }

        private System.Windows.Input.ICommand _deleteImageCommand;
        public System.Windows.Input.ICommand DeleteImageCommand
        {
            get
            {
                _deleteImageCommand = new RelayCommand<object>((x) =>
                {
                    // DeleteImage's result becomes the new image, so the view shows whatever the
                    // model returns after deleting.
                    Image = _logoModel.DeleteImage();
                });
                return _deleteImageCommand;
            }
        }
        #endregion
    }
}
