/*
 * Backs the window that imports VAL6 data: each data property reads and writes straight through to
 * the ImportDataFromVAL6Model passed in, so selections and lists live in the model, not here. The
 * constructor builds four button panels whose commands call the model or open modal editors. It
 * then points the model at the selected tree node and hooks two proxies that turn the model's
 * progress and enabled changes into this object's notifications. The add-inspector and add-client
 * paths open a modal editor, then reload the matching list in the model and raise a change for it.
 */
using DataTypes;
using Helpers;
using MVVM.CustomControl;
using MVVM.CustomControls;
using MVVM;
using MVVM.WindowService;
using MVVM.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using Domain.Settings;

namespace MVVM.ViewModels
{
    public class ImportDataFromVAL6ViewModel : ObservableObject
    {
        /// <summary>
        /// Model supplied by the caller; the properties below have no storage of their own and
        /// return whatever this model holds at the moment they are read.
        /// </summary>
        public ImportDataFromVAL6Model _model;

        /// <summary>
        /// Handed on to the person and client editors opened from this view model, and not read
        /// otherwise here.
        /// </summary>
        private MainWindowModel _mainWindowModel;

        /// <summary>
        /// Held in fields so each proxy stays referenced for the life of this view model; each one
        /// carries the callback that raises ProgressBarValue or IsEnabledValue.
        /// </summary>
        private PropertyChangedProxy<ImportDataFromVAL6Model, double> _progressBarValuePropertyChangedProxy;
        private PropertyChangedProxy<ImportDataFromVAL6Model, bool> _isEnablePropertyChangedProxy;

        public CustomMenuPanel SelectButton { get; set; }
        public CustomMenuPanel InspectorButton { get; set; }
        public CustomMenuPanel WindowButtons { get; set; }
        public CustomMenuPanel ClientButton { get; set; }
        /// <summary>
        /// These pass-through setters write to the model and raise nothing here, so a view showing
        /// one of them refreshes only through an explicit OnPropertyChanged such as the ones in
        /// InspectorWindow and ClientWindow.
        /// </summary>
        public VAL6DataExtended SelectedItem
        {
            get { return _model.SelectedItem; }
            set
            {
                _model.SelectedItem = value;
            }
        }
        public Person SelectedInspector
        {
            get { return _model.SelectedInspector; }
            set
            {
                _model.SelectedInspector = value;
            }
        }
        public TreeHeader SelectedClient
        {
            get { return _model.SelectedClient; }
            set
            {
                _model.SelectedClient = value;
            }
        }
        public ObservableCollection<Person> InspectorsList
        {
            get { return _model.InspectorsList; }
            set
            {
                _model.InspectorsList = value;
            }
        }
        public ObservableCollection<TreeHeader> ClientsList
        {
            get { return _model.ClientsList; }
            set
            {
                _model.ClientsList = value;
            }
        }
        public ObservableCollection<VAL6DataExtended> VAL6DataExtendeds
        {
            get { return _model.VAL6DataExtendeds; }
            set
            {
                _model.VAL6DataExtendeds = value;
            }
        }
        public List<int> BankNumbers
        {
            get { return _model.BankNumbers; }
            set 
            {
                _model.BankNumbers = value;
            }
        }

        /// <summary>
        /// Read-only here: the model changes the value, and the proxy set up in the constructor
        /// raises the notification that makes the progress bar read it again.
        /// </summary>
        public double ProgressBarValue
        {
            get { return _model.ProgressBarValue; }
        }

        public bool IsEnabledValue
        {
            get { return _model.IsEnabledValue; }
        }
        
        /// <summary>
        /// _model is already set when the button panels are built, and their command lambdas read
        /// the field only when clicked, so every button acts on the model passed in.
        /// </summary>
        public ImportDataFromVAL6ViewModel(string fileName, MainWindowModel mainWindowModel, ImportDataFromVAL6Model importDataFromVal6Model, TreeViewModel selectedTreeViewModel)
        {
            _mainWindowModel = mainWindowModel;
            _model = importDataFromVal6Model;
            GenerateDataButtons();
            GenerateWindowButtons();
            _model = importDataFromVal6Model;
            // Gives the model the tree node chosen in the main window before the view can run any
            // of the commands against it.
            _model.setSelectedTreeModel(selectedTreeViewModel);

            // Each proxy gets the model, a selector for one model property and a callback that
            // raises the same-named change here; the names must match the property names above or
            // bindings will not refresh.
            _progressBarValuePropertyChangedProxy = new PropertyChangedProxy<ImportDataFromVAL6Model, double>(_model, x => x.ProgressBarValue, s => OnPropertyChanged("ProgressBarValue"));
            _isEnablePropertyChangedProxy = new PropertyChangedProxy<ImportDataFromVAL6Model, bool>(_model, y => y.IsEnabledValue, m => OnPropertyChanged("IsEnabledValue"));
        }
        /// <summary>
        /// Ok awaits the model's Ok method and Close calls the model's Close; the buttons enter
        /// ButtonList in that order, Ok first.
        /// </summary>
        public void GenerateWindowButtons()
        {
            WindowButtons = new CustomMenuPanel();
            CustomMenuButton Ok = new CustomMenuButton
            {
                Content = LangDictionary.Properties.Resource.Ok,
                GeometryIcon = StyleResourceDictionary._styles["Submit"] as System.Windows.Media.Geometry,

                CommandAction = new RelayCommand<object>(async (_) =>
                {                  
                    await _model.Ok();
                    
                }),
            };

            CustomMenuButton Close = new CustomMenuButton
            {
                Content = LangDictionary.Properties.Resource.Close,
                GeometryIcon = StyleResourceDictionary._styles["CloseCancell"] as System.Windows.Media.Geometry,
                CommandAction = new RelayCommand<object>((_) =>
                {
                    _model.Close();
                })
            };

            WindowButtons.ButtonList.Add(Ok);
            WindowButtons.ButtonList.Add(Close);
        }
        /// <summary>
        /// Creates three separate panels holding one button each: select more checkboxes through
        /// the model, add an inspector and add a client. The two add buttons open the same editors
        /// as AddInspectorCommand and AddClientCommand.
        /// </summary>
        public void GenerateDataButtons()
        {
            SelectButton = new CustomMenuPanel();
            InspectorButton = new CustomMenuPanel();
            ClientButton = new CustomMenuPanel();
            CustomMenuButton SelectMore = new CustomMenuButton
            {
                Content = LangDictionary.Properties.Resource.SelectMore,
                GeometryIcon = StyleResourceDictionary._styles["SelectMore"] as System.Windows.Media.Geometry,

                CommandAction = new RelayCommand<object>((x) =>
                {
                    _model.SelectCheckBoxes();
                })
            };
            SelectButton.ButtonList.Add(SelectMore);

            CustomMenuButton AddInspector = new CustomMenuButton
            {
                Content = LangDictionary.Properties.Resource.Add,
                CommandAction = new RelayCommand<object>((x) =>
                {
                    InspectorWindow();
                }),
                ToolTip = LangDictionary.Properties.Resource.AddPerson,
                GeometryIcon = StyleResourceDictionary._styles["Inspector"] as System.Windows.Media.Geometry,

            };
            InspectorButton.ButtonList.Add(AddInspector);

            CustomMenuButton AddClient = new CustomMenuButton
            {
                Content = LangDictionary.Properties.Resource.Add,
                CommandAction = new RelayCommand<object>((x) =>
                {
                    ClientWindow();
                }),
                ToolTip = LangDictionary.Properties.Resource.AddInspector,
                GeometryIcon = StyleResourceDictionary._styles["Person"] as System.Windows.Media.Geometry

            };
            ClientButton.ButtonList.Add(AddClient);
        }

        /// <summary>
        /// Opens the persons editor in a modal window and connects the editor model's ClosedWindow
        /// event to the window's OnWindowClosed handler before showing it.
        /// </summary>
        private void InspectorWindow()
        {
            ModalWindow window = new ModalWindow();
            PersonsViewModel personsViewModel = new PersonsViewModel(_mainWindowModel);
            personsViewModel._personsModel.ClosedWindow += window.OnWindowClosed;
            window.ShowWindow(personsViewModel, LangDictionary.Properties.Resource.Persons, true, false, true);
            // The reload comes after ShowWindow returns, and the notification follows the reload
            // so the binding re-reads InspectorsList from the refreshed model.
            _model.GetInspectors();

            OnPropertyChanged("InspectorsList");
        }
        /// <summary>
        /// Same pattern as InspectorWindow for clients, except that GenerateButtonsForWindow is
        /// called on the editor before it is shown and its model is cast to AddClientModel to reach
        /// ClosedWindow.
        /// </summary>
        private void ClientWindow()
        {
            ModalWindow window = new ModalWindow();
            AddEditTreeElementViewModel viewModel = new AddEditTreeElementViewModel(new AddClientModel(), _mainWindowModel);
            viewModel.GenerateButtonsForWindow();
            (viewModel.model as AddClientModel).ClosedWindow += window.OnWindowClosed;
            window.ShowWindow(viewModel, LangDictionary.Properties.Resource.Client, true, false, true);


            // After the client list is reloaded, event subscriptions on the clients in the
            // imported data are detached and then set up again, with the detach call always
            // running first.
            _model.GetClients();
            _model.DetachSubscribedEventsFromClientsInImportedData();
            _model.GetClientsInImportedDataAndSubscribeEvent();
         
            // Raised last so the bound client list is read after both the reload and the
            // resubscription.
            OnPropertyChanged("ClientsList");
        }
        #region Commands

        /// <summary>
        /// Each read of AddClientCommand builds a new RelayCommand and stores it here, so the field
        /// holds only the most recently returned command.
        /// </summary>
        private System.Windows.Input.ICommand _addClientCommand;
        public System.Windows.Input.ICommand AddClientCommand
        {
            get
            {
                _addClientCommand = new RelayCommand<object>((x) =>
                {
                    ClientWindow();
                });
                return _addClientCommand;
            }
        }

        /// <summary>
        /// Same as AddClientCommand: every read builds a fresh command that opens the inspector
        /// editor.
        /// </summary>
        private System.Windows.Input.ICommand _addInspectorCommand;
        public System.Windows.Input.ICommand AddInspectorCommand
        {
            get
            {
                _addInspectorCommand = new RelayCommand<object>((x) =>
                {
                    InspectorWindow();
                });
                return _addInspectorCommand;
            }
        }
        #endregion
    }
}
