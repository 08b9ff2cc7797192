/*
 * Forwards report heading settings (a numbering flag and two RaportNameExtension collections) to a
 * HeadingModel created in the constructor. It also offers a command that calls the model's Save.
 */
using DaslFetcher;
using Database;
using MVVM.CustomControls;
using MVVM.Models;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace MVVM.ViewModels
{
    public class HeadingViewModel
    {
        public HeadingModel _headingModel;

        public HeadingViewModel()
        {
            _headingModel = new HeadingModel();
        }

        /// <summary>
        /// The names differ: this checkbox property maps to the model's NumberingRaports.
        /// </summary>
        public bool NumberingRaportsCheckBox
        {
            get
            {
                return _headingModel.NumberingRaports;
            }

            set
            {
                _headingModel.NumberingRaports = value;
            }
        }

        public ObservableCollection<RaportNameExtension> RaportName
        {
            get
            {
                return _headingModel.RaportName;
            }
            set
            {
                _headingModel.RaportName = value;
            }
        }

        public ObservableCollection<RaportNameExtension> RaportNumbering
        {
            get
            {
                return _headingModel.RaportNumbering;
            }
            set
            {
                _headingModel.RaportNumbering = value;
            }
        }

        private ICommand _saveCommand;

        /// <summary>
        /// A new RelayCommand is built on every read and stored in _saveCommand. Executing any of
        /// them calls Save on the same model and ignores the parameter.
        /// </summary>
        public ICommand SaveCommand
        {
            get
            {
                _saveCommand = new Helpers.RelayCommand<object>(x =>
                {
                    _headingModel.Save();
                });
                return _saveCommand;
            }
        }
    }
}
