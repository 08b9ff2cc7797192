/*
 * Lets a user pick a contact person for a tree node and saves that choice in the database. The
 * constructor loads persons whose Type is 4 into DetailsList as name and email rows carrying the
 * person Id, and the view binds SelectedItem to one of those rows. Ok stores the selected Id under
 * the "ContactPerson" key for the current tree, updating an existing row or adding a new one, then
 * raises AddContactPersonEvent. HelpButton opens a persons editor in a modal window and reloads
 * the list whenever one of its editors saves a contact person.
 */
using DataTypes.Enums;
using DataTypes.EventsArgs;
using Database;
using Domain.Client;
using Helpers;
using LangDictionary.Properties;
using MVVM.CustomControls;
using MVVM.Interfaces;
using MVVM.ViewModels;
using MVVM.WindowService;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace MVVM.Models
{
    public class ContactPersonModel : ObservableObject, IAddEditTreeModel
    {
        #region Events
        /// <summary>
        /// Raised by Ok after the database write, carrying the Key, Value and TreeId of the saved
        /// choice.
        /// </summary>
        public event EventHandler<TreeElementArgs> AddContactPersonEvent;

        #endregion

        #region Fields

        private int _maxWidth;
        private ObservableCollection<Detail> _detailsList;
        private Tree _currentTree;
        private Detail _selectedItem;

        private bool _isValueIsReadOnly;
        private string _headerKeyName;
        private string _headerValueName;

        private MainWindowModel _mainWindowModel;
        #endregion

        #region ctor
        public ContactPersonModel(Tree treeSelected, MainWindowModel mainWindowModel)
        {
            _currentTree = treeSelected;
            _mainWindowModel = mainWindowModel;

            // The list must exist before InitValue runs, because InitValue adds to it; without it
            // the Add call would throw and the error would only be logged.
            DetailsList = new ObservableCollection<Detail>();
            InitProperty();
            InitValue();
        }

        #endregion

        #region Properties

        public ObservableCollection<Detail> DetailsList
        {
            get => _detailsList;
            set => SetProperty(ref _detailsList, value);
        }

        public int MaxWidth
        {
            get => _maxWidth;
            set => SetProperty(ref _maxWidth, value);
        }

        public Detail SelectedItem
        {
            get => _selectedItem;
            set => SetProperty(ref _selectedItem, value);
        }

        public bool IsValueIsReadOnly
        {
            get => _isValueIsReadOnly;
            set => SetProperty(ref _isValueIsReadOnly, value);
        }

        public string HeaderKeyName
        {
            get => _headerKeyName;
            set => SetProperty(ref _headerKeyName, value);
        }

        public string HeaderValueName
        {
            get => _headerValueName;
            set => SetProperty(ref _headerValueName, value);
        }

        #endregion

        #region Methods

        private void InitProperty()
        {
            // Fixed view settings: the value column starts read-only and the headers come from the
            // localized Name and Email resources.
            MaxWidth = 630;
            IsValueIsReadOnly = true;

            HeaderKeyName = LangDictionary.Properties.Resource.Name;
            HeaderValueName = LangDictionary.Properties.Resource.Email;
        }

        /// <summary>
        /// Returns true when every person was added and false after logging any exception; rows
        /// added before a failure stay in DetailsList.
        /// </summary>
        private bool InitValue()
        {
            try
            {
                var personList = Database.DatabaseConnection.DbSettings.SettingsControllerManager.PersonControllers
                    .GetAllPersons(PERSON_TYPES.ALL).Where(x => x.Type == 4).ToArray();

                for (int i = 0; i < personList.Length; i++)
                {
                    string name;
                    string email;

                    // Null names or emails become empty strings so each row still shows blank text
                    // rather than null.
                    if (personList[i].Email != null) email = personList[i].Email; else email = string.Empty;

                    if (personList[i].Name != null) name = personList[i].Name; else name = string.Empty;

                    DetailsList.Add(new Detail { Key = name, Value = email, Id = personList[i].Id });
                }

                return true;
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                return false;
            }
        }

        #endregion

        public void onButtonClick(ButtonType type)
        {
        }

        public void Close()
        {
            OnClosedWindow();
        }

        public void Ok()
        {
            try
            {
                // With no row selected, nothing is written and no event is raised.
                if (SelectedItem is null) return;

                using (DatabaseConnection connection = new DatabaseConnection())
                {
                    // This object is what the event carries, even when an existing row is updated
                    // instead, so handlers get the key, value and tree id but not the stored row.
                    TreeDetails newTreeDetails = new TreeDetails { Key = "ContactPerson", Value = SelectedItem.Id.ToString(), TreeId = _currentTree.Id };

                    // Loads all tree details and filters in memory, taking the first row for this
                    // tree with the "ContactPerson" key.
                    TreeDetails treeDetail = connection.DbClient.ClientControllerManager.TreeDetailsControllers.GetTreeDetails().Where(x => x.TreeId == _currentTree.Id && x.Key == "ContactPerson").FirstOrDefault();
                    if (treeDetail != null)
                    {
                        treeDetail.Value = SelectedItem.Id.ToString();
                        connection.DbClient.ClientControllerManager.TreeDetailsControllers.UpdateTreeDetails(treeDetail);
                    }
                    else connection.DbClient.ClientControllerManager.TreeDetailsControllers.AddTreeDetails(newTreeDetails);
                    // Raised only after the update or add succeeds; if either throws, the catch
                    // logs it and no event fires.
                    OnAddContactPerson(newTreeDetails);
                }
            }
            catch (Exception ex)
            {

                Logger.LogError(ex);
            }
        }

        protected virtual void OnAddContactPerson(TreeDetails treeDetails)
        {
            AddContactPersonEvent?.Invoke(this, new TreeElementArgs { ElementDetails = treeDetails });
        }

        /// <summary>
        /// Clears before reloading, since InitValue only appends and would otherwise duplicate
        /// every row.
        /// </summary>
        private void _personForAdminModel_SaveContactPerson(object sender, EventArgs e)
        {
            DetailsList.Clear();
            InitValue();
        }

        public void HelpButton()
        {
            ModalWindow window = new ModalWindow();

            PersonsViewModel persons = new PersonsViewModel(_mainWindowModel);

            // Closing the persons model closes the modal window.
            persons._personsModel.ClosedWindow += window.OnWindowClosed;

            // The same reload handler is attached to all three editors, so a save in any of them
            // refreshes this list.
            persons.PersonForAdminContent._personForAdminModel.SaveContactPerson += _personForAdminModel_SaveContactPerson;
            persons.InspectorsContent._personForNormalUsersModel.SaveContactPerson += _personForAdminModel_SaveContactPerson;
            persons.ContactPersonsContent._personForNormalUsersModel.SaveContactPerson += _personForAdminModel_SaveContactPerson;

            window.ShowWindow(persons, Resource.Persons, true, false, true);
        }
    }
}
