/*
 * Lets an administrator edit person accounts stored in the settings database. The database keeps
 * the listed types as 1 and 2, while the list works with 0 for admin and 1 for user. Loading
 * shifts each type down, and Save shifts the types up before writing and back down afterwards.
 * ItemSourceType holds the Admin and User names in that same 0, 1 order. Loading skips persons
 * marked deleted with Status 1 and those of type 3 or 4. Adding and deleting are written at once,
 * while Save checks login uniqueness, hashes changed passwords and raises SaveContactPerson on
 * success.
 */
using DataTypes.EventsArgs;
using DataTypes.Enums;
using Database;
using Database.Controllers;
using Domain.Client;
using Domain.Client;
using Domain.Settings;
using Helpers;
using MVVM.CustomControls;
using MVVM.Dictionary;
using MVVM.Interfaces;
using MVVM.ViewModels;
using MVVM.WindowService;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Security.Cryptography;
using LangDictionary.Properties;
using DataTypes;
using MVVM.CustomControls;

namespace MVVM.Models
{
    public class PersonForAdminModel : ObservableObject
    {

        /// <summary>
        /// Raised by Save only after every entry has been written and the types shifted back.
        /// </summary>
        public event EventHandler SaveContactPerson;

        #region Fields
        private PersonExtension _selectedItem;
        private ObservableCollection<PersonExtension> _personsList;
        private List<string> _itemSourceType;
        private PersonForNormalUsersViewModel _personForUsersContent;
        #endregion
        public PersonForAdminModel()
        {
            PersonsList = new ObservableCollection<PersonExtension>();
            GetPersonsFromDatabase();
            ItemSourceType = new List<string>();
            // Types are found by enum member name and turned into display names.
            ItemSourceType.Add(PersonTypesDictionary.GetPersonTypeName(EnumTools.TryParseEnum<PERSON_TYPES>("Admin")));
            ItemSourceType.Add(PersonTypesDictionary.GetPersonTypeName(EnumTools.TryParseEnum<PERSON_TYPES>("User")));
        }

        #region  Properties
        public List<string> ItemSourceType
        {
            get => _itemSourceType;
            set
            {
                SetProperty(ref _itemSourceType, value);
            }
        }
        
        public PersonExtension SelectedItem
        {
            get => _selectedItem;
            set
            {
                SetProperty(ref _selectedItem, value);
            }
        }

        public ObservableCollection<PersonExtension> PersonsList
        {
            get => _personsList;
            set
            {
                SetProperty(ref _personsList, value);
            }
        }
        public PersonForNormalUsersViewModel PersonForUsersContent
        {
            get => _personForUsersContent;
            set
            {
                SetProperty(ref _personForUsersContent, value);
            }
        }
        #endregion

        private void GetPersonsFromDatabase()
        {
            try
            {
                // Status 1 marks persons deleted through DeletePersons.
                var persons = DatabaseConnection.DbSettings.SettingsControllerManager.PersonControllers.GetAllPersons().Where(x => x.Status != 1 && x.Type != 3 && x.Type != 4).ToList();
                for (int i = 0; i < persons.Count; i++)
                {
                    if (persons.Count > 0)
                    {
                        // A stored 1 becomes 0 and a stored 2 becomes 1; any other type keeps its
                        // value.
                        switch(persons[i].Type)
                        {
                            case 1:
                                persons[i].Type = 0;
                                break;
                            case 2:
                                persons[i].Type = 1;
                                break;
                        }
                        // Copied to a local so that each delete command captures its own person
                        // rather than the loop index.
                        var person = persons[i];
                        PersonsList.Add(new PersonExtension
                        {
                            Person = person,
                            DeleteCommand = new RelayCommand<object>(_ => DeletePersons(person.Id)),
                        });
                    }
                }

            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
            }
        }

        public void DeletePersons(int id)
        {
            try
            {
                // The person is marked only after the user confirms. This is a soft delete through
                // Status 1, written at once. If the id is not in the list, the null entry throws
                // and the error is only logged.
                var messagePopup = new MessagePopupWindow(Resource.Warning, Resource.DeletePersonInfo, DataTypes.Enums.MESSAGE_POPUP_TYPES.OK_Cancel);
                if (messagePopup.ShowDialog())
                {
                    var  data = PersonsList.FirstOrDefault(x => x.Person.Id == id);
                    data.Person.Status = 1;
                    DatabaseConnection.DbSettings.SettingsControllerManager.PersonControllers.UpdatePerson(data.Person);
                    PersonsList.Remove(data);
                }

            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
            }
        }

        public void AddPerson()
        {
            try
            {
                // Inserted at once with an empty login. The returned Id is stored so that later
                // saves and the delete command target this row.
                var person = new Person() { Name = Resource.New, Login = string.Empty };
                person.Id = DatabaseConnection.DbSettings.SettingsControllerManager.PersonControllers
                    .AddPerson(person);
                PersonsList.Add(new PersonExtension
                {
                    Person = person,
                    DeleteCommand = new RelayCommand<object>(_ => DeletePersons(person.Id))
                });
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
            }
        }
        public bool Save()
        {
            try
            {
                var settingsControllerManager = new SettingsControllerManager();
                // A snapshot taken before any write in this Save. Its passwords are the stored
                // ones, used below to detect a changed password.
                var personsList = settingsControllerManager.PersonControllers.GetAllPersons();
                    bool updateFail = false;
                    for (int i = 0; i < _personsList.Count; i++)
                    {
                    // Shifts the list type up to the stored form in place; for example, 0 (admin)
                    // becomes 1.
                    switch (_personsList[i].Person.Type)
                    {
                        case 0:
                            _personsList[i].Person.Type = 1;
                            break;
                        case 1:
                            _personsList[i].Person.Type = 2;
                            break;
                    }

                    // Looks for another non-deleted person with the same login and stored type 1
                    // or 2. The query runs again for each entry, so it sees entries already
                    // written in this loop.
                    var tmpPerson = settingsControllerManager.PersonControllers.GetAllPersons().FirstOrDefault(x => x.Id !=  _personsList[i].Person.Id && x.Status != 1 && x.Login == _personsList[i].Person.Login && (x.Type == 1 || x.Type == 2));
                    if (tmpPerson is not null)
                    {
                        // A login that is empty, null or the literal "Login" does not count as a
                        // clash. The entry is written and the loop continues, skipping the
                        // password step below for it.
                        if(_personsList[i].Person.Login?.Length == 0 || _personsList[i].Person.Login == null || _personsList[i].Person.Login == "Login")
                        {
                            settingsControllerManager.PersonControllers.UpdatePerson(_personsList[i].Person);
                            continue;
                        }
                        // On a real clash, the entries before i are already written. The entries
                        // shifted so far are restored, and Save returns false without raising the
                        // event.
                        updateFail = true;
                        var messagePopup = new MessagePopupWindow(Resource.Update, Resource.FailUpdate + "\n" + Resource.Login + ": " + tmpPerson.Login, DataTypes.Enums.MESSAGE_POPUP_TYPES.Ok);
                        messagePopup.ShowDialog();
                        for (int j = 0; j <= i; j++) _personsList[j].Person.Type--; // back to the list's 0 = admin, 1 = user
                        return false;
                    }
                    // A password that differs from the snapshot is taken as new plain text and
                    // replaced by its MD5 hash before the write.
                    var tmpPersonWithPassword = personsList.FirstOrDefault(x => x.Id == _personsList[i].Person.Id);
                    if (_personsList[i].Person.Password != tmpPersonWithPassword.Password)
                    {
                        using (MD5 md5Hash = MD5.Create())
                        {
                            string hash = HashUtil.GetMd5Hash(md5Hash, _personsList[i].Person.Password);
                            // The hash is kept in the list, so a second Save compares it with the
                            // stored hash, finds them equal and does not hash it again.
                            _personsList[i].Person.Password = hash;
                        }
                        settingsControllerManager.PersonControllers.UpdatePerson(_personsList[i].Person);
                    }
                    else settingsControllerManager.PersonControllers.UpdatePerson(_personsList[i].Person);
                }
                // Returns every entry to the list's 0/1 form once all writes are done.
                foreach (var item in _personsList) item.Person.Type--;
                OnAddContactPerson();
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                // Any exception is logged and reported as false, and SaveContactPerson is not
                // raised.
                return false;
            }
            return true;
        }

        protected virtual void OnAddContactPerson()
        {
            SaveContactPerson?.Invoke(this, new EventArgs());
        }
    }
}
