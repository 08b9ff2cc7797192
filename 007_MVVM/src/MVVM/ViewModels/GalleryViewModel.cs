/*
 * Shows images for the tree element selected in the main window. A GalleryModel built from the
 * current selection supplies ImageList and SelectedImage. The Add and Delete buttons call the
 * model and store the returned list back through ImageList, so the view is notified. The view
 * model observes the main window's selection and reloads the list with the model's Init on each
 * change.
 */
using System;
using MVVM.CustomControl;
using DataTypes.Enums;
using Domain.Client;
using LangDictionary.Properties;
using MVVM.Models;
using MVVM.Observer;
using System.Collections.ObjectModel;
using MVVM.CustomControls;
using Microsoft.Win32;

namespace MVVM.ViewModels
{
    public class GalleryViewModel : Helpers.ObservableObject, Observer.IObserver<OBSERVER>
    {
        private GalleryModel _galleryModel;

        private CustomMenuButton AddButton;
        private CustomMenuButton DeleteButton;
        private MainWindowModel _mainWindowModel;

        private CurrentTreeSelected _currentTreeSelected;


        public GalleryViewModel(MainWindowModel mainWindowModel)
        {
            _mainWindowModel = mainWindowModel;
            // Read before the model is created, because GalleryModel takes the selected tree in
            // its constructor. InitObserver reads it again after registering.
            _treeSelected = _mainWindowModel.GetObserverTreeSelected.GetTreeSelected;
            _galleryModel = new GalleryModel(_treeSelected);
            InitButtons();
            InitObserver(_mainWindowModel);
        }

        private Tree _treeSelected;

        public CustomMenuPanel GalleryPanel { get; set; }

        public ObservableCollection<ImageGallery> ImageList
        {
            get
            {
                return _galleryModel.ImageList;
            }
            // Stores into the model and raises ImageList. Add, Delete and update_tree all go
            // through this setter.
            set
            {
                _galleryModel.ImageList = value;
                OnPropertyChanged("ImageList");
            }
        }
        public ImageGallery SelectedImage
        {
            get
            {
                return _galleryModel.SelectedImage;
            }
            set
            {
                _galleryModel.SelectedImage = value;
            }
        }

        /// <summary>
        /// Panel order is Add then Delete. Each command replaces the whole list with the collection
        /// the model returns.
        /// </summary>
        private void InitButtons()
        {
            GalleryPanel = new CustomMenuPanel();
            AddButton = new CustomMenuButton
            {
                Content = LangDictionary.Properties.Resource.Add,
                ToolTip = LangDictionary.Properties.Resource.Add,
                CommandAction = new Helpers.RelayCommand<object>(x =>
                {
                    ImageList = _galleryModel.Add();
                }),
                GeometryIcon = Helpers.StyleResourceDictionary._styles["Add"] as System.Windows.Media.Geometry
            };
            DeleteButton = new CustomMenuButton
            {
                Content = LangDictionary.Properties.Resource.Delete,
                ToolTip = LangDictionary.Properties.Resource.Delete,
                CommandAction = new Helpers.RelayCommand<object>(x =>
                {
                    ImageList = _galleryModel.Delete();
                }),
                GeometryIcon = Helpers.StyleResourceDictionary._styles["Delete"] as System.Windows.Media.Geometry
            };
            GalleryPanel.ButtonList.Add(AddButton);
            GalleryPanel.ButtonList.Add(DeleteButton);
        }


        #region Update
        /// <summary>
        /// Uses the field that Update has just set, so the list matches the newly selected element.
        /// </summary>
        private void update_tree()
        {
            ImageList = _galleryModel.Init(_treeSelected);
        }
        #endregion

        #region Observer

        public void InitObserver(MainWindowModel mainWindowModel)
        {
            _currentTreeSelected = mainWindowModel.GetObserverTreeSelected;
            _currentTreeSelected.Add(this);
            _treeSelected = _currentTreeSelected.GetTreeSelected;
        }

        /// <summary>
        /// Handles only TreeSelected. The selection is fetched from the stored subject, then the
        /// gallery reloads.
        /// </summary>
        public void Update(OBSERVER flag)
        {
            if (flag == OBSERVER.TreeSelected)
            {
                _treeSelected = _currentTreeSelected.GetTreeSelected;
                update_tree();
            }
        }
        #endregion
    }
}
