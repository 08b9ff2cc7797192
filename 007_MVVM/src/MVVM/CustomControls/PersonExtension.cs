/*
 * Wraps a Person with an attachment string and three commands for deleting a file, opening a file
 * and deleting the entry. Person and AttachmentWrapper are stored through SetProperty; each
 * command setter casts to RelayCommand<object>, so assigning any other ICommand type throws
 * InvalidCastException, while null is stored.
 */
using Helpers;
using System.Windows.Input;
using Domain.Settings;

namespace MVVM.CustomControls
{
    public class PersonExtension : ObservableObject
    {
        private ICommand _deleteFileCommand;
        private ICommand _openFileCommand;
        private ICommand _deleteCommand;

        public ICommand         DeleteFileCommand
        {
            get => _deleteFileCommand;
            set { _deleteFileCommand = (RelayCommand<object>) value; }
        }

        public ICommand         OpenFileCommand
        {
            get => _openFileCommand;
            set { _openFileCommand = (RelayCommand<object>) value; }
        }

        public ICommand         DeleteCommand
        {
            get => _deleteCommand;
            set { _deleteCommand = (RelayCommand<object>) value; }
        }

        private Person      _person;

        public Person       Person
        {
            get => _person;
            set => SetProperty(ref _person, value);
        }

        private string      _attachmentWrapper;

        public string       AttachmentWrapper
        {
            get => _attachmentWrapper;
            set => SetProperty(ref _attachmentWrapper, value);
        }
    }
}
