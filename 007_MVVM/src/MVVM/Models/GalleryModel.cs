/*
 * Manages the picture gallery of one tree. It loads that tree's stored images, lets the user add
 * image files, deletes the selected picture, and keeps ImageList in step with the database. Each
 * image is stored in the tree details store as a row whose Key is "Image" and whose Value is the
 * picture encoded in Base64. Each ImageGallery entry carries that row's Id, which is how Delete
 * finds the row again. Every public operation opens its own database connection, logs any
 * exception instead of rethrowing, and returns ImageList whether or not it succeeded.
 */
#region

using System;
using System.Collections.ObjectModel;
using System.Linq;
using MVVM.CustomControls;
using Microsoft.Win32;
using static System.IO.File;
using Helpers;

#endregion

namespace MVVM.Models
{
    public class GalleryModel : ObservableObject
    {
        #region _fields

        private ImageProcessing _imageProcessing;

        private ObservableCollection<ImageGallery> _imageList;

        private ImageGallery _selectedImage;

        /// <summary>
        /// Kept from Init so that Add attaches new pictures to the same tree.
        /// </summary>
        private Domain.Client.Tree _treeSelected;
        #endregion

        public GalleryModel(Domain.Client.Tree treeSelected)
        {
            Init(treeSelected);
        }    
        public ObservableCollection<ImageGallery> ImageList 
        {
            get => _imageList;
            set => SetProperty(ref _imageList, value);
        }
        
        public ImageGallery SelectedImage 
        {
            get => _selectedImage;
            set => SetProperty(ref _selectedImage, value);
        }

        public ObservableCollection<ImageGallery> Init(Domain.Client.Tree treeSelected)
        {
            _treeSelected = treeSelected;
            // One processor serves both loading and adding. ImageList is replaced before
            // InitGallery runs, so stored pictures go into an empty collection rather than onto a
            // previous tree's list.
            _imageProcessing = new ImageProcessing(512, 512); 
            ImageList = new ObservableCollection<ImageGallery>();
            InitGallery(treeSelected);
            return ImageList;
        }
        
        public ObservableCollection<ImageGallery> Add()
        {
            try
            {
                var openFileDialog = new OpenFileDialog();
                openFileDialog.Filter = "Image files (*.jpg, *.jpeg, *.jpe, *.bmp, *.png) | *.jpg; *.jpeg; *.jpe; *.bmp; *.png";
                openFileDialog.Multiselect = true;
                var result = openFileDialog.ShowDialog();
                if(result == true)
                    using (var dbClient = new Database.DatabaseConnection())
                    {
                        // The tree is read back by Id from the database. If no match is found, or
                        // Init received null, the next access to Id throws, and the exception is
                        // logged with no picture added.
                        var treeSelected = dbClient.DbClient.ClientControllerManager.TreeControllers.GetTrees().Where(x => x.Id == _treeSelected.Id).FirstOrDefault();
                        foreach (var filename in openFileDialog.FileNames)
                        {
                            // Each file is resized, turned into bytes and then into a BitmapImage
                            // for display. The BitmapImage's bytes are what get Base64-encoded and
                            // stored. If one file fails, earlier files stay stored and listed, and
                            // the remaining files are skipped.
                            var image = System.Drawing.Image.FromFile(filename);
                            image = _imageProcessing.ImageResize(image);
                            var imageByte = _imageProcessing.ImageToByteArray(image);
                            var imageBit = _imageProcessing.ConvertImageToBitMapImage(imageByte);
                            var treeDetails = new Domain.Client.TreeDetails {Key = "Image", 
                                Value = Convert.ToBase64String(_imageProcessing.BitMapImageToByteArray(imageBit)), TreeId = treeSelected.Id};
                            // The new row's Id is copied to the gallery entry so Delete can later
                            // remove this exact row.
                            treeDetails.Id = dbClient.DbClient.ClientControllerManager.TreeDetailsControllers.AddTreeDetails(treeDetails);
                            ImageList.Add(new ImageGallery(){ImageData = imageBit, Id = treeDetails.Id});
                        }
                    }
            }
            catch (Exception e)
            {
                Logger.LogError(e);
            }
            return ImageList;
        }
        private void InitGallery(Domain.Client.Tree treeSelected)
        {
            try
            {
                // With no tree the gallery stays empty and no connection is opened.
                if (treeSelected != null)
                    using (var dbClient = new Database.DatabaseConnection())
                    {
                        var treeDetail = dbClient.DbClient.ClientControllerManager.TreeDetailsControllers.GetTreeDetails()
                            .Where(x => x.TreeId == treeSelected.Id && x.Key == "Image").ToArray();
                        for (int i = 0; i < treeDetail.Length; i++)
                        {
                            ImageList.Add(new ImageGallery() {Id = treeDetail[i].Id, ImageData = 
                                _imageProcessing.ConvertImageToBitMapImage(Convert.FromBase64String(treeDetail[i].Value))});
                        }
                    }
            }
            catch (Exception e)
            {
                Logger.LogError(e);
            }
        }

        
        public ObservableCollection<ImageGallery> Delete()
        {
            try
            {
                if (_selectedImage != null)
                {
                    using (var dbClient = new Database.DatabaseConnection())
                    {
                        var treeDetail = dbClient.DbClient.ClientControllerManager.TreeDetailsControllers.GetTreeDetailsById(SelectedImage.Id);
                        dbClient.DbClient.ClientControllerManager.TreeDetailsControllers.RemoveTreeDetails(treeDetail);
                        // The list entry is matched by reference to the selected item, after the
                        // database row is removed. If a database call throws, the list is left
                        // unchanged.
                        ImageList.Remove(ImageList.FirstOrDefault(x => x == SelectedImage));
                    }
                }
                else
                {
                    // With nothing selected no database work happens, and the user gets a warning
                    // popup with a single Ok button.
                    var messagePopupWindow = new WindowService.MessagePopupWindow(LangDictionary.Properties.Resource.Warning, 
                        LangDictionary.Properties.Resource.ImageNotSelected, DataTypes.Enums.MESSAGE_POPUP_TYPES.Ok);
                    messagePopupWindow.ShowDialog();
                }
            }
            catch (Exception e)
            {
                Logger.LogError(e);
            }
            return ImageList;
        }
    }
}
