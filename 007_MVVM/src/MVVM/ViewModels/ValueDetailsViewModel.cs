/*
 * Exposes a ValueDetailsModel's details list to the view and closes through that model; Details
 * reads and writes the model's collection directly.
 */
using Helpers;
using MVVM.CustomControls;
using MVVM.Models;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace MVVM.ViewModels
{
    public class ValueDetailsViewModel
    {
        public ValueDetailsModel _valueDetailsModel;
        private ICommand _closeCommand;

        public ValueDetailsViewModel()
        {
            _valueDetailsModel = new ValueDetailsModel();
        }

        public ObservableCollection<KeyValuePair> Details { get => _valueDetailsModel.Details; set => _valueDetailsModel.Details = value; }

        public ICommand CloseCommand
        {
            get
            {
                // Each read of this getter builds a new command, overwrites the field and returns
                // it.
                _closeCommand = new RelayCommand<object>(x =>
                {
                    _valueDetailsModel.Close();
                });
                return _closeCommand;
            }
        }
    }
}
