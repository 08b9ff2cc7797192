/*
 * View model for the values list. It wraps a ValueModel built from the main window model and
 * passes the list and the current selection straight through to it. It offers a show-details
 * command and a panel of details and delete buttons, and every action is handed on to the model.
 */
using Helpers;
using MVVM.CustomControl;
using MVVM.CustomControls;
using MVVM.Models;
using MVVM.WindowService;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Database;
using DataTypes.Enums;
using DataTypes.EventsArgs;
using Domain.Client;
using LangDictionary.Properties;
using MVVM.Observer;
using LangEngInt = LangDictionary.Properties;
using Database.Measurement;

namespace MVVM.ViewModels
{
    public class ValueViewModel
    {
        private MainWindowModel _mainWindowModel;
        public ValueModel _valueModel;
        /// <summary>
        /// Both buttons are public fields as well as entries in the panel.
        /// </summary>
        public CustomMenuButton DeleteValueButton;
        public CustomMenuButton ShowDetailsButton;
        public ValueViewModel(MainWindowModel mainWindowModel)
        {
            _valueModel = new ValueModel(mainWindowModel);
            _mainWindowModel = mainWindowModel;
            InitButtons();
        }

        /// <summary>
        /// Both pass-through properties read and write the model, so the list and the selection are
        /// held only in ValueModel.
        /// </summary>
        public ObservableCollection<ValueExtended> ValueExtendeds { get => _valueModel.ValueExtendeds; set => _valueModel.ValueExtendeds = value; }
        public CustomMenuPanel ValueButtonPanel { get; set; }
        public ValueExtended SelectedValue { get => _valueModel.SelectedValue; set => _valueModel.SelectedValue = value; }

        private ICommand _showDetailCommand;

        public ICommand ShowDetailsCommand
        {
            get
            {
                // Each read of this getter creates a new command that calls the model's
                // ShowDetails, the same call the details button makes.
                _showDetailCommand = new RelayCommand<object>(x =>
                {
                    _valueModel.ShowDetails();
                });
                return _showDetailCommand;
            }
        }

        #region Initialize CustomMenuButtons

        /// <summary>
        /// Puts the details button first and the delete button second; delete acts only through the
        /// model's DeleteValue.
        /// </summary>
        private void InitButtons()
        {
            ValueButtonPanel = new CustomMenuPanel();
            DeleteValueButton = new CustomMenuButton()
            {
                Content = Resource.Delete,
                CommandAction = new RelayCommand<object>
                 (x =>
                 {
                     _valueModel.DeleteValue();
                 }),
                ToolTip = Resource.Delete,
                GeometryIcon = StyleResourceDictionary._styles["Delete"] as Geometry
            };

            ShowDetailsButton = new CustomMenuButton()
            {
                Content = Resource.Details,
                CommandAction = new RelayCommand<object>
                 (x =>
                 {
                     _valueModel.ShowDetails();
                 }),
                ToolTip = Resource.ValueDetails,
                GeometryIcon = StyleResourceDictionary._styles["View"] as Geometry
            };

            ValueButtonPanel.ButtonList.Add(ShowDetailsButton);
            ValueButtonPanel.ButtonList.Add(DeleteValueButton);
        }
        #endregion
    }
}
