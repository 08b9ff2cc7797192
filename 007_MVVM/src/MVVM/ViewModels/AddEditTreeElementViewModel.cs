/*
 * Serves add and edit windows for tree elements through an IAddEditTreeModel. It forwards the
 * detail grid's list, headers, width, selection and read-only flag to that model. Callers pick one
 * of four Generate methods to build the button panel for the window kind: add dialog, plain
 * window, tab or person view. Three of them fill Buttons and the tab one fills EditButtons. The
 * view model also registers as an observer of the main window's current tree selection. On each
 * selection change it toggles the tab buttons according to the selected element's type.
 */
using DataTypes.Enums;
using Domain.Client;
using MVVM.CustomControl;
using MVVM.CustomControls;
using MVVM.Interfaces;
using MVVM.Models;
using MVVM.Observer;
using System;
using System.Collections.ObjectModel;
using System.Windows.Data;

namespace MVVM.ViewModels
{
    public class AddEditTreeElementViewModel : Helpers.ObservableObject, Observer.IObserver<OBSERVER>
    {
        /// <summary>
        /// Public and replaceable. Every forwarded property and button command reads this field
        /// when it is used, not at construction.
        /// </summary>
        public IAddEditTreeModel model;
        private ObservableCollection<Detail> _detailsList;
        /// <summary>
        /// Assigned by both GenerateButtonsForTab and GenerateButtonsForPersonView, so whichever
        /// runs last wins. ButtonVisible reads this field.
        /// </summary>
        private CustomMenuButton ContactPersonButton;
        /// <summary>
        /// Created only by GenerateButtonsForTab. ButtonVisible switches its visibility.
        /// </summary>
        private CustomMenuButton m_startAuto;
        private MVVM.Observer.CurrentTreeSelected _currentTreeSelected;
        private Tree _treeSelected;

        public AddEditTreeElementViewModel(IAddEditTreeModel iAddEditTreeModel, MainWindowModel mainWindowModel)
        {
            model = iAddEditTreeModel;
            InitObserver(mainWindowModel);
        }

        /// <summary>
        /// Each read comes from the model, so the grid always gets the model's current collection.
        /// </summary>
        public ObservableCollection<Detail> DetailsList
        {
            get
            {
                return model.DetailsList;
            }
            set
            {
                _detailsList = model.DetailsList;
            }
        }

        public int MaxWidth
        {
            get
            {
                return model.MaxWidth;
            }
            set
            {
                model.MaxWidth = value;
            }
        }

        public string HeaderKeyName
        {
            get
            {
                return model.HeaderKeyName;
            }
            set
            {
                model.HeaderKeyName = value;
            }
        }

        public string HeaderValueName
        {
            get
            {
                return model.HeaderValueName;
            }
            set
            {
                model.HeaderValueName = value;
            }
        }

        public Detail SelectedItem
        {
            get
            {
                return model.SelectedItem;
            }
            set
            {
                model.SelectedItem = value;
            }
        }

        public bool IsValueIsReadOnly
        {
            get
            {
                return model.IsValueIsReadOnly;
            }
            set
            {
                model.IsValueIsReadOnly = value;
            }
        }

        public CustomMenuPanel Buttons { get; set; }
        public CustomMenuPanel EditButtons { get; set; }

        #region Generate Buttons For Windows Type

        /// <summary>
        /// Dialog variant with OK then Cancel, calling model.Ok and model.Close. Each call replaces
        /// Buttons with a fresh panel, so calling it twice does not duplicate buttons.
        /// </summary>
        public void GenerateButtonsForAddClient()
        {
            Buttons = new CustomMenuPanel();
            CustomMenuButton OK_Button = new CustomMenuButton
            {
                Content = LangDictionary.Properties.Resource.Ok,
                ToolTip = LangDictionary.Properties.Resource.OkInfo,
                CommandAction = new Helpers.RelayCommand<object>(x =>
                {
                    model.Ok();
                }),
                GeometryIcon = Helpers.StyleResourceDictionary._styles["Submit"] as System.Windows.Media.Geometry
            };
            CustomMenuButton CANCEL_Button = new CustomMenuButton
            {
                Content = LangDictionary.Properties.Resource.Cancel,
                ToolTip = LangDictionary.Properties.Resource.CancelInfo,
                CommandAction = new Helpers.RelayCommand<object>(x =>
                {
                    model.Close();
                }),
                GeometryIcon = Helpers.StyleResourceDictionary._styles["CloseCancell"] as System.Windows.Media.Geometry
            };
            Buttons.ButtonList.Add(OK_Button);
            Buttons.ButtonList.Add(CANCEL_Button);
        }
        /// <summary>
        /// Same wiring as the add dialog (model.Ok and model.Close), but labelled Save and Close
        /// and shown with the save icon.
        /// </summary>
        public void GenerateButtonsForWindow()
        {
            Buttons = new CustomMenuPanel();
            CustomMenuButton OK_Button = new CustomMenuButton
            {
                Content = LangDictionary.Properties.Resource.Save,
                ToolTip = LangDictionary.Properties.Resource.Save,
                CommandAction = new Helpers.RelayCommand<object>(x =>
                {
                    model.Ok();
                }),
                GeometryIcon = Helpers.StyleResourceDictionary._styles["Save"] as System.Windows.Media.Geometry
            };
            CustomMenuButton CANCEL_Button = new CustomMenuButton
            {
                Content = LangDictionary.Properties.Resource.Close,
                ToolTip = LangDictionary.Properties.Resource.Close,
                CommandAction = new Helpers.RelayCommand<object>(x =>
                {
                    model.Close();
                }),
                GeometryIcon = Helpers.StyleResourceDictionary._styles["CloseCancell"] as System.Windows.Media.Geometry
            };
            Buttons.ButtonList.Add(OK_Button);
            Buttons.ButtonList.Add(CANCEL_Button);
        }
        #endregion

        #region Generate Buttons For TabControl
        /// <summary>
        /// Fills EditButtons, not Buttons, with Save, Add and remote test, in that order. Save
        /// calls model.Ok, the Add button calls model.Close, and remote test passes
        /// ButtonType.StartAutoProcedures to model.onButtonClick. It must run before a selection
        /// update reaches ButtonVisible for an EditTreeElementModel, because that method reads
        /// ContactPersonButton, m_startAuto and EditButtons.
        /// </summary>
        public void GenerateButtonsForTab()
        {
            EditButtons = new CustomMenuPanel();
            CustomMenuButton OK_Button = new CustomMenuButton
            {
                Content = LangDictionary.Properties.Resource.Save,
                ToolTip = LangDictionary.Properties.Resource.Save,
                CommandAction = new Helpers.RelayCommand<object>(x =>
                {
                    model.Ok();
                }),
                GeometryIcon = Helpers.StyleResourceDictionary._styles["Save"] as System.Windows.Media.Geometry
            };

            ContactPersonButton = new CustomMenuButton
            {
                Content = LangDictionary.Properties.Resource.Add,
                CommandAction = new Helpers.RelayCommand<object>(x =>
                {
                    model.Close();
                }),
                ToolTip = LangDictionary.Properties.Resource.Add,
                GeometryIcon = Helpers.StyleResourceDictionary._styles["Person"] as System.Windows.Media.Geometry
            };
            m_startAuto = new CustomMenuButton
            {
                Content = LangDictionary.Properties.Resource.RemoteTest,
                CommandAction = new Helpers.RelayCommand<object>(x =>
                {
                    model.onButtonClick(ButtonType.StartAutoProcedures);
                }),
                ToolTip = LangDictionary.Properties.Resource.RemoteTest,
                GeometryIcon = Helpers.StyleResourceDictionary._styles["startAutoProcedure"] as System.Windows.Media.Geometry
            };
            EditButtons.ButtonList.Add(OK_Button);
            EditButtons.ButtonList.Add(ContactPersonButton);
            EditButtons.ButtonList.Add(m_startAuto);
        }
        #endregion

        #region Generate Buttons For PersonView
        /// <summary>
        /// Adds three buttons in the order Save, Add, Close. Here the Add button calls
        /// model.HelpButton. It also assigns ContactPersonButton, the field the tab panel uses.
        /// </summary>
        public void GenerateButtonsForPersonView()
        {
            Buttons = new CustomMenuPanel();
            CustomMenuButton OK_Button = new CustomMenuButton
            {
                Content = LangDictionary.Properties.Resource.Save,
                ToolTip = LangDictionary.Properties.Resource.Save,
                CommandAction = new Helpers.RelayCommand<object>(x =>
                {
                    model.Ok();
                }),
                GeometryIcon = Helpers.StyleResourceDictionary._styles["Save"] as System.Windows.Media.Geometry
            };
            CustomMenuButton CANCEL_Button = new CustomMenuButton
            {
                Content = LangDictionary.Properties.Resource.Close,
                ToolTip = LangDictionary.Properties.Resource.Close,
                CommandAction = new Helpers.RelayCommand<object>(x =>
                {
                    model.Close();
                }),
                GeometryIcon = Helpers.StyleResourceDictionary._styles["CloseCancell"] as System.Windows.Media.Geometry
            };

            ContactPersonButton = new CustomMenuButton
            {
                Content = LangDictionary.Properties.Resource.Add,
                CommandAction = new Helpers.RelayCommand<object>(x =>
                {
                    model.HelpButton();
                }),
                ToolTip = LangDictionary.Properties.Resource.Add,
                GeometryIcon = Helpers.StyleResourceDictionary._styles["Person"] as System.Windows.Media.Geometry
            };

            Buttons.ButtonList.Add(OK_Button);
            Buttons.ButtonList.Add(ContactPersonButton);
            Buttons.ButtonList.Add(CANCEL_Button);
        }
        #endregion


        #region Update
        /// <summary>
        /// Acts only when the model is an EditTreeElementModel. Element type 2 disables the contact
        /// button and shows the remote-test button. Any other type, for example 1, enables the
        /// contact button and hides remote test. The default collection view of
        /// EditButtons.ButtonList is then refreshed so the panel re-reads the changed flags.
        /// </summary>
        private void ButtonVisible(Tree treeSelected)
        {
            if (model is EditTreeElementModel)
            {
                ContactPersonButton.CanActive = treeSelected.Type == 2 ? false : true;
                m_startAuto.IsVisable = treeSelected.Type == 2 ? true : false;
                CollectionViewSource.GetDefaultView(EditButtons.ButtonList).Refresh();
            }
        }
        #endregion

        #region Observer
        /// <summary>
        /// Registers this instance with the main window's CurrentTreeSelected and keeps that
        /// subject so Update can query it later. The current selection is read once here, so
        /// _treeSelected is set before any notification arrives.
        /// </summary>
        public void InitObserver(MainWindowModel mainWindowModel)
        {
            _currentTreeSelected = mainWindowModel.GetObserverTreeSelected;
            _currentTreeSelected.Add(this);
            _treeSelected = _currentTreeSelected.GetTreeSelected;
        }

        /// <summary>
        /// Called by the subject, and any flag other than TreeSelected is ignored. On TreeSelected
        /// the selection is fetched from the stored subject rather than passed in, then the buttons
        /// are adjusted.
        /// </summary>
        public void Update(OBSERVER flag)
        {
            if (flag == OBSERVER.TreeSelected)
            {
                _treeSelected = _currentTreeSelected.GetTreeSelected;
                ButtonVisible(_treeSelected);
            }
        }
        #endregion
    }
}
