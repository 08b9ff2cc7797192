/*
 * Backs an edit view for the selected tree node (client, localization or device) as a list of
 * key/value Detail rows, loads them from the database and writes them back. The model registers
 * with the main window's shared tree-selection object; Update refills DetailsList whenever a new
 * tree is selected. GetDetailsFromDataBase builds the rows in a fixed order, with ShortName first,
 * then Name, then stored details via AddTreeDetails. Ok validates and saves the rows, then pushes
 * the saved tree back to the shared selection object and raises TreeNameChanged. Helper methods
 * translate between contact-person names and ids and format dates.
 */
using DataTypes.Enums;
using DataTypes;
using Database;
using Domain.Client;
using MVVM.ViewModels;
using MVVM.CustomControls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using LangDictionary;
using LangDictionary.Properties;
using Newtonsoft.Json;
using System.Collections.ObjectModel;

namespace MVVM.Models
{
    /// <summary>
    /// Model behind the tree-element edit view; it also acts as an observer of tree selection, so a
    /// single instance follows whichever node is currently selected.
    /// </summary>
    public class EditTreeElementModel : Helpers.ObservableObject, Observer.IObserver<OBSERVER>, Interfaces.IAddEditTreeModel
    {
        /// <summary>
        /// Set back to false at the end of every Ok call, including early returns, because the
        /// reset sits in a finally block.
        /// </summary>
        public bool NotSavedInputData = false;
        /// <summary>
        /// Timer with a 2000 ms interval whose Elapsed handler stops it and runs Ok on the UI
        /// thread.
        /// </summary>
        private System.Timers.Timer _timer;

        private int _maxWidth;
        
        /// <summary>
        /// Rows shown in the grid; Ok depends on their order, reading index 0 as ShortName and
        /// index 1 as Name for non-localization trees.
        /// </summary>
        private ObservableCollection<Detail> _detailsList;
        private Detail _selectedItem;

        private bool _isValueIsReadOnly;
        private string _headerKeyName;
        private string _headerValueName;
        private MainWindowModel _mainWindowModel;
        /// <summary>
        /// Shared selection object from MainWindowModel; this model registers itself there and
        /// reads the current tree from it.
        /// </summary>
        private Observer.CurrentTreeSelected _currentTreeSelected;
        /// <summary>
        /// Tree whose details are shown and saved; null means nothing is selected.
        /// </summary>
        private Domain.Client.Tree _treeSelected;

        /// <summary>
        /// Raised after Ok saves successfully, so listeners can refresh the displayed tree name.
        /// </summary>
        public event EventHandler<EventArgs> TreeNameChanged;

        public int MaxWidth
        {
            get
            {
                return this._maxWidth;
            }
            set
            {
                base.SetProperty<int>(ref this._maxWidth, value, "MaxWidth");
            }
        }

        public Detail SelectedItem
        {
            get
            {
                return this._selectedItem;
            }
            set
            {
                base.SetProperty<Detail>(ref this._selectedItem, value, "SelectedItem");
            }
        }

        public bool IsValueIsReadOnly
        {
            get
            {
                return this._isValueIsReadOnly;
            }
            set
            {
                base.SetProperty<bool>(ref this._isValueIsReadOnly, value, "IsValueIsReadOnly");
            }
        }

        public string HeaderKeyName
        {
            get
            {
                return this._headerKeyName;
            }
            set
            {
                base.SetProperty<string>(ref this._headerKeyName, value, "HeaderKeyName");
            }
        }
        public string HeaderValueName
        {
            get
            {
                return this._headerValueName;
            }
            set
            {
                base.SetProperty<string>(ref this._headerValueName, value, "HeaderValueName");
            }
        }

        public ObservableCollection<Detail> DetailsList
        {
            get
            {
               return this._detailsList;
            }
            set
            {
                base.SetProperty<ObservableCollection<Detail>>(ref this._detailsList, value, "DetailsList");
            }
        }

        protected virtual void OnTreeNameChanged()
        {
            TreeNameChanged?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// DetailsList is created before InitObserver and GetDetailsFromDataBase run, because
        /// loading calls Add and Clear on it and reads the tree taken from the observer.
        /// </summary>
        public EditTreeElementModel(MainWindowModel mainWindowModel)
        {
            NotSavedInputData = false;
            this._timer = new System.Timers.Timer(2000);
            this._timer.Elapsed += new System.Timers.ElapsedEventHandler(this.timer_Elapsed);
            DetailsList = new ObservableCollection<Detail>();
            InitObserver(mainWindowModel);
            InitProperty();
            this._mainWindowModel = mainWindowModel;
            GetDetailsFromDataBase();
        }
        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread, so Ok is marshalled to the
        /// UI thread because it touches bound collections and may open dialogs; stopping first
        /// keeps a single elapse from repeating.
        /// </summary>
        private void timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            this._timer.Stop();
            Helpers.DispatcherUtill.UiInvoke(delegate ()
            {
                Ok();
            });
        }
        private void InitProperty()
        {
            // The initial width of 10000 acts as an effectively unbounded limit for the view.
            MaxWidth = 10000;
            IsValueIsReadOnly = false;
            HeaderKeyName = Resource.Attributes;
            HeaderValueName = Resource.Values;
        }

        /// <summary>
        /// Opens the contact-person window for the current tree. The window's close handler is
        /// hooked to the model's ClosedWindow, and a newly added person is written back into this
        /// model's rows through AddContactPersonEvent.
        /// </summary>
        public void ShowContactPerson()
        {
            WindowService.ModalWindow window = new WindowService.ModalWindow();
            AddEditTreeElementViewModel viewModel10 = new AddEditTreeElementViewModel(new ContactPersonModel(_treeSelected, _mainWindowModel), _mainWindowModel);
            viewModel10.GenerateButtonsForPersonView();
            
            ContactPersonModel contactPersonModel= viewModel10.model as ContactPersonModel;
            contactPersonModel.ClosedWindow += window.OnWindowClosed;
            contactPersonModel.AddContactPersonEvent += ContactPersonModel_AddContactPersonEvent;
            window.ShowWindow(viewModel10, Resource.Persons, true, false, true);

        }

        /// <summary>
        /// nastavi kontakt osobu po pridani novej kontakt osoby
        /// </summary>
        private void ContactPersonModel_AddContactPersonEvent(object sender, DataTypes.EventsArgs.TreeElementArgs e)
        {
            // Removes any existing contact-person row before adding the new one, so at most one
            // such row is kept; when none exists, FirstOrDefault yields null and Remove just
            // returns false.
            DetailsList.Remove(DetailsList.FirstOrDefault(x => x.Key == Resource.ContactPerson));
            // The replacement row goes to the end of the list and carries the new person's id and
            // display value from the event.
            DetailsList.Add(new Detail { Id = e.ElementDetails.Id, Key = Resource.ContactPerson, Value = e.ElementDetails.Value });
        }

        /// <summary>
        /// ziska meno kontakt osoby
        /// </summary>
        private string GetNameOfContractPerson(int personId)
        {
            // Looks up a single Person-type entry by id; a missing person yields an empty name
            // instead of an exception.
            var person = DatabaseConnection.DbSettings.SettingsControllerManager.PersonControllers.GetPersonById(personId, PERSON_TYPES.Person);

            if (person == null)
                return string.Empty;
            else
                return person.Name;
        }

        /// <summary>
        /// ziska Id kontakt osobu podla mena
        /// </summary>
        private int GetIdOfContactPerson(string name)
        {
            // Takes the first visible Person-type entry whose name matches, so persons with the
            // same name resolve to the earliest one returned.
            var person = DatabaseConnection.DbSettings.SettingsControllerManager.PersonControllers
                .GetAllPersons(PERSON_TYPES.ALL).ToList().FirstOrDefault(x => x.Status == (int)STATUS_TYPES.Visible && x.Type == (int)PERSON_TYPES.Person && x.Name == name);

            return person.Id;
            
        }

        /// <summary>
        /// ziska z databaze detaily
        /// </summary>
        private void GetDetailsFromDataBase()
        {
            // The connection is disposed when loading ends; it is opened even when no tree is
            // selected, in which case the rows are just cleared.
            using (DatabaseConnection conn = new DatabaseConnection())
            {
                if (_treeSelected != null)
                {
                    if (DetailsList != null)
                        DetailsList.Clear();
                    // Stored details of this tree, excluding the Image key, ordered by Id;
                    // AddTreeDetails searches this list by key name.
                    var detailList = conn.DbClient.ClientControllerManager.TreeDetailsControllers.GetTreeDetails().Where(x => x.TreeId == _treeSelected.Id && x.Key != "Image").OrderBy(x => x.Id).ToList();
                    // The first rows are type-specific and put ShortName at index 0, which Ok
                    // later reads back as the tree's short name.
                    if (_treeSelected.Type == (int)TREE_TYPES.Client)
                    {
                        DetailsList.Add(new Detail { Key = Resource.ID, Value = _treeSelected.ShortName, KeyUpCommand = new Helpers.RelayCommand<System.Windows.RoutedEventArgs>(LostFocusOnCell) });
                        DetailsList.Add(new Detail { Key = Resource.Name, Value = _treeSelected.Name, KeyUpCommand = new Helpers.RelayCommand<System.Windows.RoutedEventArgs>(LostFocusOnCell) });
                        AddTreeDetails(TREE_DETAILS_CLIENT_TYPES.LegalForm, detailList);
                    }
                    else if (_treeSelected.Type == (int)TREE_TYPES.Localization)
                    {
                        // A localization has only a single leading row, Name bound to ShortName,
                        // which is why Ok starts saving details at index 1 for this type.
                        DetailsList.Add(new Detail { Key = Resource.Name, Value = _treeSelected.ShortName, KeyUpCommand = new Helpers.RelayCommand<System.Windows.RoutedEventArgs>(LostFocusOnCell) });

                    }
                    else if (_treeSelected.Type == (int)TREE_TYPES.Device)
                    {
                        DetailsList.Add(new Detail { Key = Resource.ID, Value = _treeSelected.ShortName, KeyUpCommand = new Helpers.RelayCommand<System.Windows.RoutedEventArgs>(LostFocusOnCell) });
                        DetailsList.Add(new Detail { Key = Resource.Name, Value = _treeSelected.Name, KeyUpCommand = new Helpers.RelayCommand<System.Windows.RoutedEventArgs>(LostFocusOnCell) });
                    }
                    // The localization and device detail sets are appended for every tree type,
                    // whatever branch ran above; AddTreeDetails decides per key whether to add a
                    // filled or an empty row.
                    AddTreeDetails(TREE_DETAILS_LOCALIZATION_TYPES.Responsibility, detailList);
                    AddTreeDetails(TREE_DETAILS_LOCALIZATION_TYPES.Function, detailList);
                    AddTreeDetails(TREE_DETAILS_LOCALIZATION_TYPES.Order, detailList);
                    AddTreeDetails(TREE_DETAILS_LOCALIZATION_TYPES.OperationOwner, detailList);
                    AddTreeDetails(TREE_DETAILS_LOCALIZATION_TYPES.Description, detailList);
                    AddTreeDetails(TREE_DETAILS_LOCALIZATION_TYPES.Address, detailList);
                    AddTreeDetails(TREE_DETAILS_LOCALIZATION_TYPES.ZipCode, detailList);
                    AddTreeDetails(TREE_DETAILS_LOCALIZATION_TYPES.City, detailList);
                    AddTreeDetails(TREE_DETAILS_LOCALIZATION_TYPES.ContactPerson, detailList);

                    AddTreeDetails(TREE_DETAILS_DEVICE_TYPES.Manufacturer, detailList);
                    AddTreeDetails(TREE_DETAILS_DEVICE_TYPES.ServiceNumberInDevice, detailList);
                    AddTreeDetails(TREE_DETAILS_DEVICE_TYPES.Structure, detailList);
                    AddTreeDetails(TREE_DETAILS_DEVICE_TYPES.Session, detailList);
                    AddTreeDetails(TREE_DETAILS_DEVICE_TYPES.WithoutSuperordinatePart, detailList);
                    AddTreeDetails(TREE_DETAILS_DEVICE_TYPES.WithoutMaintanance, detailList);
                    AddTreeDetails(TREE_DETAILS_DEVICE_TYPES.NoTest_ideal_device, detailList);
                    AddTreeDetails(TREE_DETAILS_DEVICE_TYPES.Title, detailList);
                    AddTreeDetails(TREE_DETAILS_DEVICE_TYPES.Address, detailList);
                    AddTreeDetails(TREE_DETAILS_DEVICE_TYPES.City, detailList);
                    AddTreeDetails(TREE_DETAILS_DEVICE_TYPES.Country, detailList);
                    AddTreeDetails(TREE_DETAILS_DEVICE_TYPES.PhoneNumber, detailList);
                    AddTreeDetails(TREE_DETAILS_DEVICE_TYPES.ECC, detailList);
                    AddTreeDetails(TREE_DETAILS_DEVICE_TYPES.Email, detailList);
                    AddTreeDetails(TREE_DETAILS_DEVICE_TYPES.Internet, detailList);
                    AddTreeDetails(TREE_DETAILS_DEVICE_TYPES.AutoTestMethod, detailList);

                }
                else
                    DetailsList.Clear();
            }
        }

        /// <summary>
        /// Handler for the KeyUpCommand attached to each row; its body does nothing.
        /// </summary>
        private void LostFocusOnCell(System.Windows.RoutedEventArgs obj)
        {
        }

        /// <summary>
        /// Zmena ComboBox-y 
        /// </summary>
        private void ComboBoxSelectionChange(SelectionChangedEventArgs obj)
        {
            Ok();
        }
        /// <summary>
        /// prida detail stromu
        /// </summary>
        private void AddTreeDetails<T>(T Type, List<TreeDetails> detailList)
        {

            if (detailList.FirstOrDefault(x => x.Key == Type.ToString()) != null && !DetailsList.Any(x => x.Key == Dictionary.TreeDetailsDictionary.GetTreeDetailName(_treeSelected.Type, Type.ToString())))
            {
                // Contact-person rows store the person id as Value and show the name in a combo
                // box that lists every visible person; the method returns right after adding this
                // row.
                if (Type.ToString() == "ContactPerson")
                {
                    string personId = detailList.FirstOrDefault(x => x.Key == Type.ToString()).Value;
                    ObservableCollection<string> persons = GetAllContactPersons();
                    // An empty stored id gives an empty name; otherwise the id must parse as a
                    // 16-bit integer for Convert.ToInt16 to succeed.
                    var personName = personId.Equals("") ? string.Empty : GetNameOfContractPerson(Convert.ToInt16(personId));

                    DetailsList.Add(new Detail { Key = Dictionary.TreeDetailsDictionary.GetTreeDetailName(_treeSelected.Type, Type.ToString()), Value = personId, ComboBoxVisibility = VISIBILITY_TYPES.COMBOBOX, ContactPersons = persons, ContactPerson = personName, KeyUpCommand = new Helpers.RelayCommand<System.Windows.RoutedEventArgs>(LostFocusOnCell),  PersonCommand = new Helpers.RelayCommand<SelectionChangedEventArgs>(ComboBoxSelectionChange), ContactPersonToDisplay = personName});
                    return;
                }
                switch (Type.ToString())
                {
                    // For the Date key, a non-empty or null stored Date jumps to the
                    // DateOfNextTest case. There the lookup still uses Type's name, Date, so the
                    // stored Date is reformatted by DateConvert. An empty Date takes the formatted
                    // DateOfNextTest value if that detail exists, or else stays empty.
                    case "Date":
                        if (detailList.FirstOrDefault(x => x.Key == "Date").Value?.Length != 0)
                            goto case "DateOfNextTest";
                        if (detailList.FirstOrDefault(x => x.Key == "DateOfNextTest") != null)
                            DetailsList.Add(new Detail { Key = Dictionary.TreeDetailsDictionary.GetTreeDetailName(_treeSelected.Type, Type.ToString()), Value = DateConvert(detailList.FirstOrDefault(x => x.Key == "DateOfNextTest").Value), KeyUpCommand = new Helpers.RelayCommand<System.Windows.RoutedEventArgs>(LostFocusOnCell)});
                        else
                            DetailsList.Add(new Detail { Key = Dictionary.TreeDetailsDictionary.GetTreeDetailName(_treeSelected.Type, Type.ToString()), Value = detailList.FirstOrDefault(x => x.Key == Type.ToString()).Value ?? string.Empty, KeyUpCommand = new Helpers.RelayCommand<System.Windows.RoutedEventArgs>(LostFocusOnCell) });
                        break;
                    case "DateOfNextTest":
                        DetailsList.Add(new Detail { Key = Dictionary.TreeDetailsDictionary.GetTreeDetailName(_treeSelected.Type, Type.ToString()), Value = DateConvert(detailList.FirstOrDefault(x => x.Key == Type.ToString()).Value), KeyUpCommand = new Helpers.RelayCommand<System.Windows.RoutedEventArgs>(LostFocusOnCell)});
                        break;
                    case "ContactPerson":
                        DetailsList.Add(new Detail { Key = Dictionary.TreeDetailsDictionary.GetTreeDetailName(_treeSelected.Type, Type.ToString()), Value = detailList.FirstOrDefault(x => x.Key == Type.ToString()).Value, ComboBoxVisibility = VISIBILITY_TYPES.COMBOBOX, KeyUpCommand = new Helpers.RelayCommand<System.Windows.RoutedEventArgs>(LostFocusOnCell), PersonCommand = new Helpers.RelayCommand<SelectionChangedEventArgs>(ComboBoxSelectionChange)});
                        break;
                    // The auto-test method can be stored as a JSON array; it is then shown
                    // read-only as the comma-separated code fields, and OrginalValue keeps the raw
                    // JSON so Ok can restore it before saving.
                    case "AutoTestMethod":
                        var detailValue = detailList.FirstOrDefault(x => x.Key == Type.ToString()).Value;
                        var isReadOnly = false;
                        string testMethod = null;
                        if (detailValue.StartsWith("[{") && detailValue.EndsWith("}]"))
                        {
                            isReadOnly = true;
                            var v = JsonConvert.DeserializeObject<dynamic>(detailValue);
                            foreach (var elem in v)
                            {
                                // For example, [{"code":"A"},{"code":"B"}] builds "A, B, " and
                                // TrimEnd turns it into "A, B".
                                testMethod = testMethod + elem.code.Value + ", ";
                            }
                            testMethod = testMethod.TrimEnd(',', ' ');
                        }
                        else
                            testMethod = detailValue;

                        DetailsList.Add(new Detail { IsReadOnly = isReadOnly, Key = Dictionary.TreeDetailsDictionary.GetTreeDetailName(_treeSelected.Type, Type.ToString()), Value = testMethod, OrginalValue = detailValue, ComboBoxVisibility = VISIBILITY_TYPES.AUTOSTART, KeyUpCommand = new Helpers.RelayCommand<System.Windows.RoutedEventArgs>(LostFocusOnCell), PersonCommand = new Helpers.RelayCommand<SelectionChangedEventArgs>(ComboBoxSelectionChange) });
                        break;
                    // The stored legal form is a code: "0", "1" and "2" map to localized labels,
                    // and any other value is shown as stored.
                    case "LegalForm":
                        var legalType = detailList.FirstOrDefault(x => x.Key == Type.ToString()).Value;
                        switch (legalType)
                        {
                            case "0":
                                legalType = Resource.LegaLForm_CompanyOrOrganization;
                                break;
                            case "1":
                                legalType = Resource.LegaLForm_PrivatePerson;
                                break;
                            case "2":
                                legalType = Resource.LegaLForm_Other;
                                break;
                        }
                        DetailsList.Add(new Detail { Key = Dictionary.TreeDetailsDictionary.GetTreeDetailName(_treeSelected.Type, Type.ToString()), Value = legalType, KeyUpCommand = new Helpers.RelayCommand<System.Windows.RoutedEventArgs>(LostFocusOnCell) });
                        break;
                    default:
                        DetailsList.Add(new Detail { Key = Dictionary.TreeDetailsDictionary.GetTreeDetailName(_treeSelected.Type, Type.ToString()), Value = detailList.FirstOrDefault(x => x.Key == Type.ToString()).Value ?? string.Empty, KeyUpCommand = new Helpers.RelayCommand<System.Windows.RoutedEventArgs>(LostFocusOnCell) });
                        break;
                }
            }
            else
                if (Type.ToString() != "ContactPerson")
                DetailsList.Add(new Detail { Key = Dictionary.TreeDetailsDictionary.GetTreeDetailName(_treeSelected.Type, Type.ToString()), Value = "", KeyUpCommand = new Helpers.RelayCommand<System.Windows.RoutedEventArgs>(LostFocusOnCell) });
            else
            {
                ObservableCollection<string> persons = GetAllContactPersons();
                DetailsList.Add(new Detail { Key = Dictionary.TreeDetailsDictionary.GetTreeDetailName(_treeSelected.Type, Type.ToString()), Value = string.Empty, ComboBoxVisibility = VISIBILITY_TYPES.COMBOBOX, ContactPersons = persons, KeyUpCommand = new Helpers.RelayCommand<System.Windows.RoutedEventArgs>(LostFocusOnCell), PersonCommand = new Helpers.RelayCommand<SelectionChangedEventArgs>(ComboBoxSelectionChange) });
            }
                
        }

        /// <summary>
        /// ziska z databaze vsetky aktivne kontakt osoby
        /// </summary>
        /// <returns>kolekcia mien kontakt osob</returns>
        private ObservableCollection<string> GetAllContactPersons()
        {
            // Names of all visible Person-type entries, in the order GetAllPersons returns them;
            // duplicate names are kept.
            var persons = DatabaseConnection.DbSettings.SettingsControllerManager.PersonControllers
                                        .GetAllPersons(PERSON_TYPES.ALL).ToList().Where(x => x.Type == (int)PERSON_TYPES.Person && x.Status == (int)STATUS_TYPES.Visible).Select(x => x.Name);

            return new ObservableCollection<string>(persons);
        }

        /// <summary>
        /// konvertuje datum do formatu aplikacie
        /// </summary>
        private string DateConvert(string date)
        {
            // Parses with the current culture and reformats to the application's date format; null
            // or unparseable input becomes an empty string.
            if (DateTime.TryParse(date, out DateTime dateTime))
            {
                return dateTime.ToString(Constants.DateFormat);
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// ulozi data z EditTreeElementUserControl do databaze
        /// </summary>
        public void Ok()
        {
            try
            {
                // Each tree type has its own field validator; a failed validation returns before
                // any database write, and trees of other types skip validation.
                switch ((TREE_TYPES)_treeSelected.Type)
                {
                    case TREE_TYPES.Client:

                        Validations.ClientFieldValidation validationClient = new Validations.ClientFieldValidation();

                        if (!validationClient.IsFieldsValidated(DetailsList))
                        {
                            return;
                        }
                        break;
                    case TREE_TYPES.Localization:
                        Validations.LocalizationFieldValidation validationLocalization = new Validations.LocalizationFieldValidation();
                        if (!validationLocalization.IsFieldsValidated(DetailsList))
                        {
                            return;
                        }

                        break;
                    case TREE_TYPES.Device:
                        Validations.DeviceFieldValidation validationDevice = new Validations.DeviceFieldValidation();
                        if (!validationDevice.IsFieldsValidated(DetailsList))
                        {
                            return;
                        }
                        break;
                }

                using (DatabaseConnection conn = new DatabaseConnection())
                {

                    // Reloads the tree from the database by id, so edits are applied to a fresh
                    // entity instead of the cached _treeSelected.
                    Domain.Client.Tree currentTree = conn.DbClient.ClientControllerManager.TreeControllers.GetTrees().Where(x => x.Id == _treeSelected.Id).First();

                    string shortName = DetailsList[0].Value;
                    // Looks for a sibling under the same parent with the requested short name; the
                    // save is rejected only if the short name was actually changed and such a
                    // sibling exists.
                    var tree = conn.DbClient.ClientControllerManager.TreeControllers.GetTrees().Where(x => x.ShortName == shortName && x.ParentId == currentTree.ParentId).FirstOrDefault();

                    if (DetailsList[0].Value != currentTree.ShortName && tree != null)
                    {

                        // Only the warning text differs by type: localizations report a duplicate
                        // name on the node, other types a duplicate device id.
                        if (currentTree.Type == (int)TREE_TYPES.Localization)
                        {
                            WindowService.MessagePopupWindow messagePopup = new WindowService.MessagePopupWindow(LangDictionary.Properties.Resource.Warning, LangDictionary.Properties.Resource.NameOfObjectExistsOnThisNode, MESSAGE_POPUP_TYPES.Ok);
                            messagePopup.ShowDialog();
                            return;
                        }
                        else
                        {
                            WindowService.MessagePopupWindow messagePopup = new WindowService.MessagePopupWindow(LangDictionary.Properties.Resource.Warning, LangDictionary.Properties.Resource.IdOfDeviceExistsInDatabase, MESSAGE_POPUP_TYPES.Ok);
                            messagePopup.ShowDialog();
                            return;
                        }

                    }

                    currentTree.ShortName = DetailsList[0].Value;
                    // Index where detail rows begin: 1 for localizations (ShortName only), 2 for
                    // the others, whose row 1 is Name.
                    int start = 1;
                    if (currentTree.Type != (int)TREE_TYPES.Localization)
                    {
                        currentTree.Name = DetailsList[1].Value;
                        start = 2;
                    }


                    string detailType = "";
                    // The tree itself is updated before its details, so a later failure inside the
                    // loop still leaves the new ShortName and Name stored.
                    conn.DbClient.ClientControllerManager.TreeControllers.UpdateTree(currentTree);
                    for (int i = start; i < DetailsList.Count; i++)
                    {
                        // Maps a row's display name back to an enum name, trying the device detail
                        // enum first; a result of Default counts as unknown and falls through to
                        // the localization enum below.
                        detailType = Helpers.EnumTools.TryParseEnum<TREE_DETAILS_DEVICE_TYPES>(MVVM.Dictionary.TreeDetailsDictionary.TreeDetailsStrToEnumDictionary(DetailsList[i].Key)).ToString();
                        if (detailType == "Default")
                            detailType = "";
                        if (!string.IsNullOrEmpty(detailType))
                        {
                            // A non-empty test interval, counted in months, recomputes the next
                            // test date from the most recent test; with no tests nothing is
                            // recomputed. For example, an interval of 12 gives the latest TestDate
                            // plus one year.
                            if (detailType == "TestInterval")
                            {
                                if (DetailsList[i].Value?.Length != 0)
                                {
                                    Domain.Client.Test test = conn.DbClient.ClientControllerManager.TestControllers.GetTests().Where(x => x.TreeId == _treeSelected.Id).OrderByDescending(x => x.TestDate).FirstOrDefault();
                                    if (test != null)
                                    {
                                        var treeDetail = conn.DbClient.ClientControllerManager.TreeDetailsControllers.GetTreeDetails().Where(x => x.Key == "DateOfNextTest" && x.TreeId == _treeSelected.Id).FirstOrDefault();
                                        TreeDetails item;
                                        if (treeDetail == null)
                                        {
                                            // Stored in the current culture's short date pattern,
                                            // while the row at index 9 receives the value
                                            // reformatted through DateConvert.
                                            item = new TreeDetails { Key = "DateOfNextTest", TreeId = _treeSelected.Id, Value = test.TestDate.AddMonths(Int32.Parse(DetailsList[i].Value)).ToString(System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern) };
                                            conn.DbClient.ClientControllerManager.TreeDetailsControllers.AddTreeDetails(item);
                                            DetailsList[9].Value = DateConvert(item.Value);

                                        }
                                        else
                                        {
                                            treeDetail.Value = test.TestDate.AddMonths(Int32.Parse(DetailsList[i].Value)).ToString(System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern);
                                            conn.DbClient.ClientControllerManager.TreeDetailsControllers.UpdateTreeDetails(treeDetail);
                                            DetailsList[9].Value = DateConvert(treeDetail.Value);
                                        }
                                        // The Date detail is given the same value as row 9, so it
                                        // follows the recomputed next test date.
                                        var trDetail = conn.DbClient.ClientControllerManager.TreeDetailsControllers.GetTreeDetails().Where(x => x.TreeId == _treeSelected.Id && x.Key == "Date").FirstOrDefault();
                                        if (trDetail == null)
                                        {
                                            TreeDetails it = new TreeDetails { TreeId = _treeSelected.Id, Key = "Date", Value = DetailsList[9].Value };
                                            conn.DbClient.ClientControllerManager.TreeDetailsControllers.AddTreeDetails(it);
                                        }
                                        else
                                        {
                                            trDetail.Value = DetailsList[9].Value;
                                            conn.DbClient.ClientControllerManager.TreeDetailsControllers.UpdateTreeDetails(trDetail);
                                        }
                                    }
                                }
                            }
                            // A JSON auto-test method was shown as joined codes, so the raw JSON
                            // is put back into Value before saving; a plain-text method is saved
                            // as typed.
                            if (detailType == "AutoTestMethod")
                            {
                                if (DetailsList[i].OrginalValue != null
                                    && DetailsList[i].OrginalValue.StartsWith("[{")
                                    && DetailsList[i].OrginalValue.EndsWith("}]"))
                                {
                                    DetailsList[i].Value = DetailsList[i].OrginalValue;
                                }
                            }
                        }
                        else
                            detailType = Helpers.EnumTools.TryParseEnum<TREE_DETAILS_LOCALIZATION_TYPES>(MVVM.Dictionary.TreeDetailsDictionary.TreeDetailsStrToEnumDictionary(DetailsList[i].Key)).ToString();
                        if (detailType == "Default")
                            detailType = "";
                        // Existing detail for this tree and key, read directly from the
                        // TreeDetails set; a null result means the detail is inserted instead of
                        // updated.
                        var treeDetails = conn.DbClient.TreeDetails.Where(x => x.TreeId == _treeSelected.Id && x.Key == detailType).FirstOrDefault();
                        if (treeDetails == null)
                        {
                            TreeDetails DbTreeDetail = new TreeDetails { TreeId = _treeSelected.Id, Key = detailType, Value = DetailsList[i].Value };
                            // A contact person is stored as the person's id and inserted only when
                            // the chosen name is among the visible persons; otherwise nothing is
                            // inserted for that key.
                            if (detailType == "ContactPerson")
                            {
                                if (DetailsList[i].ContactPerson != null && GetAllContactPersons().Contains(DetailsList[i].ContactPerson))
                                {
                                    DbTreeDetail.Value = GetIdOfContactPerson(DetailsList[i].ContactPerson).ToString();
                                    conn.DbClient.ClientControllerManager.TreeDetailsControllers.AddTreeDetails(DbTreeDetail);
                                }
                            }
                            if (detailType != "ContactPerson")
                                conn.DbClient.ClientControllerManager.TreeDetailsControllers.AddTreeDetails(DbTreeDetail);

                        }
                        else if (treeDetails.Key != "Date")
                        {
                            treeDetails.Value = DetailsList[i].Value;
                            if (treeDetails.Key == "ContactPerson")
                            {
                                // A recognized contact-person name replaces the row value with the
                                // person's id before updating.
                                if (DetailsList[i].ContactPerson != null && GetAllContactPersons().Contains(DetailsList[i].ContactPerson))
                                {
                                    treeDetails.Value = GetIdOfContactPerson(DetailsList[i].ContactPerson).ToString();
                                    conn.DbClient.ClientControllerManager.TreeDetailsControllers.UpdateTreeDetails(treeDetails);
                                }
                            }

                            // Other keys are always updated with the row value, and a
                            // contact-person detail is also updated when that value is empty,
                            // which clears it.
                            if (treeDetails.Key != "ContactPerson" || treeDetails.Value?.Length == 0)
                                conn.DbClient.ClientControllerManager.TreeDetailsControllers.UpdateTreeDetails(treeDetails);
                        }
                    }

                    // The saved entity becomes the current tree and is handed to the shared
                    // selection object before Send is called and TreeNameChanged is raised.
                    _treeSelected = currentTree;
                    _currentTreeSelected.GetTreeSelected = currentTree;
                    _currentTreeSelected.Send();
                    OnTreeNameChanged();
                }

            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
            }
            finally
            {
                NotSavedInputData = false;
            }
        }

        /// <summary>
        /// spravenie na click tlacidiel
        /// </summary>
        /// <param name="type"></param>
        public void onButtonClick(Interfaces.ButtonType type)
        {
            if (string.IsNullOrEmpty(DetailsList.FirstOrDefault(x => x.Key == LangDictionary.Properties.Resource.Autoprocedure)?.Value))
            {
                WindowService.MessagePopupWindow messagePopup = new WindowService.MessagePopupWindow(LangDictionary.Properties.Resource.Warning, LangDictionary.Properties.Resource.NoProcedureInApplianceWarning, MESSAGE_POPUP_TYPES.Ok);
                messagePopup.ShowDialog();
                return;
            }
            WindowService.ModalWindow window = new WindowService.ModalWindow();
            // The procedure view model receives the tree and the live row list, not a copy of the
            // rows.
            StartAutoprocedureViewModel viewModel = new StartAutoprocedureViewModel(_treeSelected, DetailsList);
            viewModel.ClosedWindow += window.OnWindowClosed;
            window.ShowWindow(viewModel, Resource.Search, true, false, true);
            _currentTreeSelected.Send(); // the saved test shows in the device's tests
            
        }

        /// <summary>
        /// zobrazi okno kontakt osob
        /// </summary>
        public void Close()
        {
            ShowContactPerson();
        }

        public void HelpButton()
        {
        }

        /// <summary>
        /// Must run before the tree is read: it subscribes this model to selection changes and
        /// takes the currently selected tree, which may be null.
        /// </summary>
        public void InitObserver(MainWindowModel mainWindowModel)
        {
            _currentTreeSelected = mainWindowModel.GetObserverTreeSelected;
            _currentTreeSelected.Add(this);
            _treeSelected = _currentTreeSelected.GetTreeSelected;
        }

        /// <summary>
        /// Only the TreeSelected flag is handled; when the new selection is null the rows are not
        /// reloaded, so the previous tree's rows stay in DetailsList.
        /// </summary>
        public void Update(OBSERVER flag)
        {
            if (flag == OBSERVER.TreeSelected)
            {
                _treeSelected = _currentTreeSelected.GetTreeSelected;
                if (_treeSelected != null)
                {
                    GetDetailsFromDataBase();
                }
            }
        }
    }
}
