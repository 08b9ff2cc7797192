/*
 * Wraps one Test from Domain.Client, adding display fields for id, evaluation, inspector, device
 * name and autoprocedure plus a delete command. Every data property is stored through SetProperty;
 * Element is kept as given, and the extra fields are set separately, so nothing here copies them
 * from Element.
 */
using Domain.Client;
using Helpers;
using System.Windows.Input;

namespace MVVM.CustomControls
{
    public class TestExtended : ObservableObject
    {
        private ICommand _deleteCommand;
        public ICommand DeleteCommand
        {
            get => _deleteCommand;
            // The cast accepts only RelayCommand<object> or null; any other ICommand throws
            // InvalidCastException.
            set{_deleteCommand = (RelayCommand<object>) value;}
        }

        private int     _id;
        public int      Id
        {
            get => _id;
            set => SetProperty(ref _id, value);
        }

        private string  _evaluation;
        public string   Evaluation
        {
            get => _evaluation;
            set => SetProperty(ref _evaluation, value);
        }

        private string  _inspector;
        public string   Inspector
        {
            get => _inspector;
            set => SetProperty(ref _inspector, value);
        }

        private string  _deviceName;
        public string   DeviceName
        {
            get => _deviceName;
            set => SetProperty(ref _deviceName, value);
        }

        private Test    _element;
        public Test     Element
        {
            get => _element;
            set => SetProperty(ref _element, value);
        }

        private string  _autoprocedure;
        public string   Autoprocedure
        {
            get => _autoprocedure;
            set => SetProperty(ref _autoprocedure, value);
        }
    }
}
