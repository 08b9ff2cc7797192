/*
 * A detail row: a key, its current and original value, an id, a read-only flag, a combo box
 * visibility and a list of contact persons with a chosen and a displayed name. Only
 * ContactPersonToDisplay is stored through SetProperty, and each command property accepts only the
 * RelayCommand type its setter casts to.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using Helpers;
using System.Collections.ObjectModel;
using DataTypes.Enums;

namespace MVVM.CustomControls
{
    public class Detail : ObservableObject
    {
        public Detail()
        {
            ComboBoxVisibility = VISIBILITY_TYPES.Collapsed;
            IsReadOnly = false;
        }

        public string Key { get; set; }
        public string Value { get; set; }
        public string OrginalValue { get; set; }
        public int Id { get; set; }        
        public bool IsReadOnly { get; set; }        
        public VISIBILITY_TYPES ComboBoxVisibility { get; set; }            
        public ObservableCollection<string> ContactPersons { get; set; }
        public string ContactPerson { get; set; }

        private string _contactPersonToDisplay;
        public string ContactPersonToDisplay
        {
            get { return _contactPersonToDisplay; }
            set 
            {
                // Null passes this test (null != 0) and is stored, while an empty string is
                // dropped and the previous name stays.
                if (value?.Length != 0)
                {
                    SetProperty(ref _contactPersonToDisplay, value);
                }
            }
        }

        private ICommand _keyUpCommand;

        public ICommand KeyUpCommand
        {
            get { return _keyUpCommand; }
            // The cast throws InvalidCastException for any ICommand that is not a
            // RelayCommand<RoutedEventArgs>; null is accepted, and PersonCommand below follows the
            // same rule for SelectionChangedEventArgs.
            set { _keyUpCommand = (RelayCommand<RoutedEventArgs>) value; }
        }

        #region   PersonCommand

        private ICommand _personCommand;

        public ICommand PersonCommand
        {
            get => _personCommand;
            set => _personCommand = (RelayCommand<SelectionChangedEventArgs>)value;
        }

        #endregion PersonCommand
    }
}
