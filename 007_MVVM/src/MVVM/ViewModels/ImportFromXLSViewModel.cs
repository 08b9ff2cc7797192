/*
 * Drives the XLS import window by forwarding two panel properties to the ImportFromXLSModel it is
 * given and exposing four model values read-only. Four proxies raise this object's change
 * notifications when the model reports progress, maximum, enabled or visibility changes, so the
 * progress bar and controls follow a running import. The Ok button awaits the model's import and
 * Cancel asks the model to close.
 */
using DataTypes;
using Domain.Settings;
using Helpers;
using MVVM.CustomControl;
using MVVM.CustomControls;
using MVVM;
using MVVM.WindowService;
using Newtonsoft.Json;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;
using MVVM.Models;

namespace MVVM.ViewModels
{
    public class ImportFromXLSViewModel : ObservableObject
    {
        /// <summary>
        /// Model supplied by the caller; panels and progress values are stored there, not in this
        /// view model.
        /// </summary>
        public ImportFromXLSModel _model;
        /// <summary>
        /// Kept as fields so each proxy lives as long as this view model; they are the only place
        /// in this class that raises notifications.
        /// </summary>
        private PropertyChangedProxy<ImportFromXLSModel, double> _progressBarValuePropertyChangedProxy;
        private PropertyChangedProxy<ImportFromXLSModel, bool> _isEnablePropertyChangedProxy;
        private PropertyChangedProxy<ImportFromXLSModel, int> _maxValueOfProgressBar;
        private PropertyChangedProxy<ImportFromXLSModel, Visibility> _isVisibilityPropertyChangedProxy;
        /// <summary>
        /// Setting a panel replaces it on the model with no notification raised here.
        /// </summary>
        public XLSPanel ClientXLSPanel { get { return _model.ClientXLSPanel; }
            set { _model.ClientXLSPanel = value; }
        }
        public XLSPanel DeviceXLSPanel { get { return _model.DeviceXLSPanel; }
            set { _model.DeviceXLSPanel = value; }
        }
        public double ProgressBarValue
        {
            get { return _model.ProgressBarValue; }
        }

        public bool IsEnabledValue
        {
            get { return _model.IsEnabledValue; }
        }
        /// <summary>
        /// Typed as Visibility rather than bool, so it can bind directly to a control's Visibility.
        /// </summary>
        public Visibility IsVisibilityValue
        {
            get { return _model.IsVisibilityValue; }
        }
        public int MaxValueOfProgressBar
        {
            get { return _model.MaxValueOfProgressBar; }
        }
        public ImportFromXLSViewModel(string path, ImportFromXLSModel importFromXLSModel)
        {
            _model = importFromXLSModel;
            
            InitButtonPanel();
            _model = importFromXLSModel;

            // Each proxy watches one model property through its selector and raises the matching
            // name here; the string must equal the property name above or the bound control will
            // not refresh.
            _progressBarValuePropertyChangedProxy = new PropertyChangedProxy<ImportFromXLSModel, double>(_model, x => x.ProgressBarValue, y => OnPropertyChanged("ProgressBarValue"));
            _isEnablePropertyChangedProxy = new PropertyChangedProxy<ImportFromXLSModel, bool>(_model, x => x.IsEnabledValue, y => OnPropertyChanged("IsEnabledValue"));
            _maxValueOfProgressBar = new PropertyChangedProxy<ImportFromXLSModel, int>(_model, x => x.MaxValueOfProgressBar, y => OnPropertyChanged("MaxValueOfProgressBar"));
            _isVisibilityPropertyChangedProxy = new PropertyChangedProxy<ImportFromXLSModel, Visibility>(_model, x => x.IsVisibilityValue, y => OnPropertyChanged("IsVisibilityValue"));
            
        }
        
        public CustomMenuPanel ButtonPanel { get; set; }

        /// <summary>
        /// Ok starts ImportDataFromXLS and awaits it inside the command's lambda, Cancel calls
        /// Close; the buttons are added Ok first, then Cancel.
        /// </summary>
        private void InitButtonPanel()
        {
            ButtonPanel = new CustomMenuPanel();
            CustomMenuButton okButton = new CustomMenuButton()
            {
                Content = LangDictionary.Properties.Resource.Ok,
                ToolTip = LangDictionary.Properties.Resource.OkInfo,
                CommandAction = new RelayCommand<object>(async (x) =>
                {
                    await _model.ImportDataFromXLS();
                }),
                GeometryIcon = StyleResourceDictionary._styles["Submit"] as System.Windows.Media.Geometry
               
            };
           
            CustomMenuButton cancelButton = new CustomMenuButton()
            {
                Content = LangDictionary.Properties.Resource.Cancel,
                ToolTip = LangDictionary.Properties.Resource.CancelInfo,
                CommandAction = new RelayCommand<object>((x) =>
                {
                    _model.Close();
                }),
                GeometryIcon = StyleResourceDictionary._styles["CloseCancell"] as System.Windows.Media.Geometry
            };

            ButtonPanel.ButtonList.Add(okButton);
            ButtonPanel.ButtonList.Add(cancelButton);
        }
    }
}
