/*
 * Backs an editable list of persons of one kind, inspectors or ordinary persons, loaded from the
 * database's person controller and wrapped in PersonExtension items whose commands act on the
 * person's Id. The constructor fills the list once, and deletion, attachment changes and additions
 * are written to the database at once. Deletion only sets Status to 1, which the loaders filter
 * out. Save writes every listed person back, stops at the first login conflict, and raises
 * SaveContactPerson only when the whole pass succeeds.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Media.Imaging;
using DataTypes.Enums;
using Domain.Settings;
using Database.Controllers;
using MVVM.CustomControls;
using MVVM.Interfaces;
using MVVM.WindowService;
using Helpers;
using System.Windows.Controls;
using System.Drawing;
using Microsoft.Win32;
using Database;
using System.Windows.Media;
using LangDictionary.Properties;

namespace MVVM.Models
{
    public class PersonForNormalUsersModel : ObservableObject
    {
        private ObservableCollection<PersonExtension> _personsList;
        private PersonExtension _selectedItem;
        private List<string> _itemSourceType;
        /// <summary>
        /// Chosen in the constructor and never changed; AddPerson uses it to pick the Type of new
        /// records.
        /// </summary>
        private PERSON_TYPES _type;
        private PERSON_TYPES _dataGridTypeVisibility;

        /// <summary>
        /// Used only by OpenFile to turn a picked picture into the bytes that are stored as base64.
        /// </summary>
        private ImageProcessing imageProcessing;
        public PersonForNormalUsersModel(PERSON_TYPES type)
        {
            imageProcessing = new ImageProcessing(256,256);
            // Only Inspector and Person load anything; any other type leaves the list empty,
            // though AddPerson still works on it.
            DataGridTypeVisibility = _type = type;
            PersonsList = new ObservableCollection<PersonExtension>();
            switch (type)
            {
                
                case PERSON_TYPES.Inspector:
                    GetInspectorsFromDatabase();
                    break;
                case PERSON_TYPES.Person:
                    GetPersonsFromDatabase();
                    break;
            }
          
        }



        /// <summary>
        /// No code in this class sets this, so it stays null unless a caller assigns it.
        /// </summary>
        public List<string> ItemSourceType
        {
            get => _itemSourceType;
            set => SetProperty(ref _itemSourceType, value);
        }
        public PersonExtension SelectedItem
        {
            get => _selectedItem;
            set => SetProperty(ref _selectedItem, value);
        }
        public ObservableCollection<PersonExtension> PersonsList
        {
            get => _personsList;
            set => SetProperty(ref _personsList, value);
        }
        /// <summary>
        /// Holds the type given to the constructor, so a bound grid can switch its columns between
        /// the inspector and person layouts.
        /// </summary>
        public PERSON_TYPES DataGridTypeVisibility
        {
            get => _dataGridTypeVisibility;
            set => SetProperty(ref _dataGridTypeVisibility, value);
        }
        private void GetInspectorsFromDatabase()
        {
            try
            {
                // The query asks for all types and then filters in memory: Status 1 marks a
                // soft-deleted record, and the raw Type value 3 is the one kept here.
                var allPersons = DatabaseConnection.DbSettings.SettingsControllerManager.PersonControllers.GetAllPersons(PERSON_TYPES.ALL)
                    .Where(x => x.Status != 1 && x.Type == 3).ToList();
                for (int i = 0; i < allPersons.Count; i++)
                {
                    if (allPersons.Count > 0)
                    {
                        // The variable is declared inside the loop, so each command's closure
                        // captures its own person rather than the last one.
                        var person = allPersons[i];
                        if (person.TermOfValidity.Equals(DateTime.MinValue))
                        {
                            // A missing validity date is replaced in memory with the current UTC
                            // time; it reaches the database only if Save runs later.
                            person.TermOfValidity = DateTime.Now.ToUniversalTime();
                        }
                        PersonsList.Add(new PersonExtension
                        {
                            Person = person,
                            AttachmentWrapper = person.Attachment,
                            DeleteCommand = new RelayCommand<object>(x =>
                            {
                                DeletePersons(person.Id);
                            }),
                            OpenFileCommand = new RelayCommand<object>(x =>
                            {
                                OpenFile(person.Id);
                            }),
                            DeleteFileCommand = new RelayCommand<object>(x =>
                            {
                                DeleteFile(person.Id);
                            })
                        });
                    }

                }

            }
            catch (Exception e)
            {

                // An exception stops the loading, but any items already added stay in the list.
                Logger.LogError(e);
            }
        }

        private void GetPersonsFromDatabase()
        {
            try
            {
                // Same filter as the inspector loader, but with the raw Type value 4.
                var allPersons = DatabaseConnection.DbSettings.SettingsControllerManager.PersonControllers.GetAllPersons(PERSON_TYPES.ALL)
                    .Where(x => x.Status != 1 && x.Type == 4).ToList();
                for (int i = 0; i < allPersons.Count; i++)
                {
                    if (allPersons.Count > 0)
                    {
                        var person = allPersons[i];
                        // These items get only a delete command; OpenFileCommand and
                        // DeleteFileCommand stay unset and AttachmentWrapper is not filled.
                        PersonsList.Add(new PersonExtension
                        {
                            Person = person,
                            DeleteCommand = new RelayCommand<object>(x =>
                            {
                                DeletePersons(person.Id);
                            })
                        });
                    }

                }

            }
            catch (Exception e)
            {

                Logger.LogError(e);
            }
        }


        private void DeleteFile(int id)
        {
            try
            {
                MessagePopupWindow messagePopupWindow = new MessagePopupWindow(Resource.Warning, "Czy usunąć załącznik?", MESSAGE_POPUP_TYPES.Yes_No);

                if (messagePopupWindow.ShowDialog())
                {
                    // If no item has this id, IndexOf returns -1 and the indexer throws, which the
                    // catch below logs.
                    var person = PersonsList.FirstOrDefault(x => x.Person.Id == id);
                    int index = PersonsList.IndexOf(person);

                    PersonsList[index].AttachmentWrapper = null;

                    // The attachment is cleared with an empty string, not null, and saved right
                    // away rather than waiting for Save.
                    person.Person.Attachment = string.Empty;
                    DatabaseConnection.DbSettings.SettingsControllerManager.PersonControllers.UpdatePerson(person.Person);

                }
            }
            catch (Exception e)
            {

                Logger.LogError(e);
            }

        }

        private void  OpenFile(int id)
        {
            try
            {
                OpenFileDialog openFileDialog = new OpenFileDialog();
                openFileDialog.Filter = "(*.bmp; *.jpg; *.gif; *.png; *.jpeg)|*.bmp; *.jpg; *.gif; *.png; *.jpeg";
                // ShowDialog returns a nullable bool, so comparing with true treats both cancel
                // and null as "no file".
                if (openFileDialog.ShowDialog().Equals(true))
                {
                    
                    var image = System.Drawing.Image.FromFile(openFileDialog.FileName);
                    

                    BitmapImage bitmapImage;
                    // The copy keeps the source size and DPI. Clearing to white before drawing
                    // makes transparent areas white in the stored picture.
                    using (var bitmap = new Bitmap(image.Width, image.Height))
                    {
                        bitmap.SetResolution(image.HorizontalResolution, image.VerticalResolution);


                        using (var gr = Graphics.FromImage(bitmap))
                        {

                            gr.Clear(System.Drawing.Color.White);
                            gr.DrawImageUnscaled(image, 0, 0);

                            var array = imageProcessing.ImageToByteArray(bitmap);
                            
                                bitmapImage = imageProcessing.ConvertImageToBitMapImage(array);
                            
                        }
                    }

                    

                    // The picture goes bitmap to bytes to BitmapImage and back to bytes before
                    // base64 encoding, so the stored string is whatever BitMapImageToByteArray
                    // produces.
                    string image64 = Convert.ToBase64String(imageProcessing.BitMapImageToByteArray(bitmapImage));
                    var person = PersonsList.FirstOrDefault(x => x.Person.Id == id);
                    int index = PersonsList.IndexOf(person);

                    // The wrapper and the entity both get the same string so the view and the
                    // database agree, and the record is written at once.
                    PersonsList[index].AttachmentWrapper = image64;

                    person.Person.Attachment = image64;
                    DatabaseConnection.DbSettings.SettingsControllerManager.PersonControllers.UpdatePerson(person.Person);

                }
            }
            catch (Exception e)
            {

                Logger.LogError(e);
            }

        }

        /// <summary>
        /// A soft delete: Status becomes 1 and the record is updated before the item leaves the
        /// list, so it is not loaded again. If no item matches, the null dereference is caught and
        /// logged.
        /// </summary>
        public void DeletePersons(int id)
        {
            try
            {
                MessagePopupWindow messagePopupWindow = new MessagePopupWindow(Resource.Warning, Resource.DeletePersonInfo, MESSAGE_POPUP_TYPES.Yes_No);

                if (messagePopupWindow.ShowDialog())
                {
                    var person = PersonsList.FirstOrDefault(x => x.Person.Id == id);
                    person.Person.Status = 1;
                    DatabaseConnection.DbSettings.SettingsControllerManager.PersonControllers.UpdatePerson(person.Person);
                    PersonsList.Remove(person);
                }
            }
            catch (Exception e)
            {

                Logger.LogError(e);
            }

        }


        public void AddPerson()
        {
            try
            {
                Person person = new Person() { Name = Resource.New, Login = string.Empty };
                // Any other _type leaves Type at its default value.
                switch (_type)
                {
                    
                    case PERSON_TYPES.Inspector:
                        person.Type = (int)PERSON_TYPES.Inspector;
                        break;
                    case PERSON_TYPES.Person:
                        person.Type = (int)PERSON_TYPES.Person;
                        break;
                }
                // The record is inserted at once and the returned id is written back. The commands
                // below read person.Id only when they run, so they see this id.
                person.Id = DatabaseConnection.DbSettings.SettingsControllerManager.PersonControllers.AddPerson(person);
                PersonsList.Add(new PersonExtension
                {
                    Person = person,
                    AttachmentWrapper = person.Attachment,
                    DeleteCommand = new RelayCommand<object>(x =>
                    {
                        DeletePersons(person.Id);
                    }),
                    OpenFileCommand = new RelayCommand<object>(x =>
                    {
                        OpenFile(person.Id);
                    }),
                    DeleteFileCommand =new RelayCommand<object>(x =>
                    {
                        DeleteFile(person.Id);
                    })
                }) ;
            }
            catch (Exception e)
            {
                Logger.LogError(e);
            }
        }
        public bool Save()
        {
            try
            {
                // A new controller manager is used here rather than the shared DatabaseConnection
                // one. Its person snapshot is read once, before any update in the loop.
                var sm = new SettingsControllerManager();
                var allPersons = sm.PersonControllers.GetAllPersons(PERSON_TYPES.ALL);
                bool showInfoMessage = false;
                for (int i = 0; i < _personsList.Count; i++)
                {
                    switch(_personsList[i].Person.Type)
                    {
                        
                        // Raw Type values 0 and 1 are rewritten as the enum's Inspector and Person
                        // values before saving; other values are left as they are.
                        case 0:
                            _personsList[i].Person.Type =(int) PERSON_TYPES.Inspector;
                            break;
                        case 1:
                            _personsList[i].Person.Type = (int)PERSON_TYPES.Person;
                            break;
                    }
                    // A conflict is another record with a different Id, Status not 1, the same
                    // Login, and Type 1 or 2.
                    var duplicateOtherPerson = allPersons.FirstOrDefault(x => x.Id != _personsList[i].Person.Id && x.Status != 1 && x.Login == _personsList[i].Person.Login
                    && (x.Type == 1 || x.Type == 2));
                    if (duplicateOtherPerson != null)
                    {
                        // Empty, null or the literal "Login" are not treated as real logins, so
                        // such a person is saved despite the match. The null check comes second
                        // because Login?.Length is null for a null login, which fails the
                        // comparison with 0.
                        if (_personsList[i].Person.Login?.Length == 0 || _personsList[i].Person.Login == null || _personsList[i].Person.Login == "Login")
                        {
                            sm.PersonControllers.UpdatePerson(_personsList[i].Person);
                        }
                        else
                        {
                            showInfoMessage = true;
                            MessagePopupWindow messagePopupWindow = new MessagePopupWindow(Resource.Update, Resource.FailUpdate + "\n" + Resource.Login + ": " + duplicateOtherPerson.Login, MESSAGE_POPUP_TYPES.Ok);
                            messagePopupWindow.ShowDialog();
                            // Saving stops at the first conflict: earlier items are already
                            // written and later ones are not. For example, with [A, B] where B
                            // clashes, A is saved, B is not, and the event is not raised.
                            return false;
                        }
                    }
                    else
                    {
                        sm.PersonControllers.UpdatePerson(_personsList[i].Person);
                    }  
                }
                // Reached only when every item was written without a conflict or an exception.
                OnAddContactPerson();
                
            }
            catch (Exception e)
            {
                Logger.LogError(e);
                // After an exception, items written before it stay saved, but the caller sees
                // false and the event is not raised.
                return false;
            }

            return true;
        }

        protected virtual void OnAddContactPerson()
        {
            // The null-conditional call means having no subscribers is harmless; the sender is
            // this model.
            SaveContactPerson?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Raised only by Save, after all listed persons were written successfully.
        /// </summary>
        public event EventHandler SaveContactPerson;
    }
}
