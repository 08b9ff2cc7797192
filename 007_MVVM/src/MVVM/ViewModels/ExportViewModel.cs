/*
 * Drives an export window around an ExportModel passed in by the caller. It exposes four checkbox
 * flags, four checkbox lists, a progress value and an enabled flag. Toggling a flag writes it to
 * the model and then replaces the matching list with the model's ValidElement result, so the list
 * follows the flag. Progress and enabled state are read-only here; two PropertyChangedProxy
 * instances watch those model properties and re-raise their names on this view model. The Export
 * button awaits the model's asynchronous export and Close calls the model's Close.
 */
using MVVM.CustomControl;
using MVVM.Models;
using MVVM.Views;
using MVVM.CustomControl;
using System.Collections.ObjectModel;
using MVVM.CustomControls;
using System.Windows;
using LangDictionary.Properties;
using System;

namespace MVVM.ViewModels
{
    public class ExportViewModel : Helpers.ObservableObject
    {
        public ExportModel _exportModel;

        private CustomMenuButton CloseButton;
        private CustomMenuButton ExportButton;

        private MainWindowModel _mainWindowModel;
        /// <summary>
        /// Held in fields so the proxies stay referenced for as long as this view model is.
        /// </summary>
        private Helpers.PropertyChangedProxy<ExportModel, double> _progressBarValuePropertyChangedProxy;
        private Helpers.PropertyChangedProxy<ExportModel, bool> _isEnablePropertyChangedProxy;

        public ExportViewModel(MainWindowModel mainWindowModel, ExportModel exportModel)
        {
            _mainWindowModel = mainWindowModel;
            _exportModel = exportModel;
            // The button lambdas read _exportModel only when clicked, and the field is already set
            // at this point.
            InitButtons();

            _exportModel = exportModel;

            // The first lambda selects ProgressBarValue on the model and the second raises
            // ProgressBarValue on this object. The getter below has no setter that could raise it.
            _progressBarValuePropertyChangedProxy = new Helpers.PropertyChangedProxy<ExportModel, double>(_exportModel, x => x.ProgressBarValue, s => { OnPropertyChanged("ProgressBarValue"); });

            _isEnablePropertyChangedProxy = new Helpers.PropertyChangedProxy<ExportModel, bool>(_exportModel, y => y.IsEnabledValue, m => { OnPropertyChanged("IsEnabledValue"); });
        }

        #region IsChecked
        /// <summary>
        /// The flag is written to the model first. ValidElement then receives the current list and
        /// the new value, and its result is stored back through the list setter, which raises
        /// ElementDescriptionItemSource.
        /// </summary>
        public bool ElementDescriptionChecked
        {
            get { return _exportModel.ElementDescriptionChecked; }
            set
            {
                _exportModel.ElementDescriptionChecked = value;
                ElementDescriptionItemSource = _exportModel.ValidElement(ElementDescriptionItemSource, value);
            }
        }
        public bool ElementChecked
        {
            get { return _exportModel.ElementChecked; }
            set
            {
                _exportModel.ElementChecked = value;
                ElementItemSource = _exportModel.ValidElement(ElementItemSource, value);
            }
        }
        public bool TestChecked
        {
            get { return _exportModel.TestChecked; }
            set
            {
                _exportModel.TestChecked = value;
                TestItemSource = _exportModel.ValidElement(TestItemSource, value);
            }
        }
        public bool TestTypChecked
        {
            get { return _exportModel.TestTypChecked; }
            set
            {
                _exportModel.TestTypChecked = value;
                TestTypItemSource = _exportModel.ValidElement(TestTypItemSource, value);
            }
        }
        #endregion

        public CustomMenuPanel ConfirmationExportButtonPanel { get; set; }



        /// <summary>
        /// Each list setter writes to the model and raises its own property name. The checkbox
        /// setters above rely on this to refresh the lists.
        /// </summary>
        public ObservableCollection<CheckBoxExtended> ElementItemSource { get { return _exportModel.ElementItemSource; } set { _exportModel.ElementItemSource = value; OnPropertyChanged("ElementItemSource"); } }
        public ObservableCollection<CheckBoxExtended> ElementDescriptionItemSource { get { return _exportModel.ElementDescriptionItemSource; } set { _exportModel.ElementDescriptionItemSource = value; OnPropertyChanged("ElementDescriptionItemSource"); } }
        public ObservableCollection<CheckBoxExtended> TestItemSource { get { return _exportModel.TestItemSource; } set { _exportModel.TestItemSource = value; OnPropertyChanged("TestItemSource"); } }
        public ObservableCollection<CheckBoxExtended> TestTypItemSource { get { return _exportModel.TestTypItemSource; } set { _exportModel.TestTypItemSource = value; OnPropertyChanged("TestTypItemSource"); } }

        /// <summary>
        /// Read-only. Updates reach bindings only through the proxy created in the constructor.
        /// </summary>
        public double ProgressBarValue
        {
            get { return _exportModel.ProgressBarValue; }
        }

        public bool IsEnabledValue
        {
            get { return _exportModel.IsEnabledValue; }
        }

        private void InitButtons()
        {
            ConfirmationExportButtonPanel = new CustomMenuPanel();

            ExportButton = new CustomMenuButton
            {
                Content = LangDictionary.Properties.Resource.Export,
                ToolTip = LangDictionary.Properties.Resource.Export,
                CommandAction = new Helpers.RelayCommand<object>(async x =>
                {
                    await _exportModel.ExportToXls_New();
                }),
                GeometryIcon = Helpers.StyleResourceDictionary._styles["Export"] as System.Windows.Media.Geometry
            };
            CloseButton = new CustomMenuButton
            {
                Content = LangDictionary.Properties.Resource.Close,
                ToolTip = LangDictionary.Properties.Resource.Close,
                CommandAction = new Helpers.RelayCommand<object>(x =>
                {
                    _exportModel.Close();
                }),
                GeometryIcon = Helpers.StyleResourceDictionary._styles["CloseCancell"] as System.Windows.Media.Geometry
            };

            ConfirmationExportButtonPanel.ButtonList.Add(ExportButton);
            ConfirmationExportButtonPanel.ButtonList.Add(CloseButton);
        }
    }
}
