/*
 * Shows a single conflict between a value from an XLS sheet and the value stored in the database.
 * Each property reads or writes the matching member of a MergeChangesXLSModel created in the
 * constructor, and this class holds no state of its own. The two commands pass the chosen side to
 * the model's KeepValue. IsUsedInAllNextConflicts is stored on the model along with the other
 * fields.
 */
using System.Windows.Input;
using Helpers;
using MVVM.Models;

namespace MVVM.ViewModels
{
    public class MergeChangesXLSViewModel
    {
        /// <summary>
        /// Public field that holds all of this view model's data. Every property reads and writes
        /// through it, and none of them raises its own change notification.
        /// </summary>
        public MergeChangesXLSModel _model;

        public MergeChangesXLSViewModel()
        {
            _model = new MergeChangesXLSModel();
        }

        public string XLSColumnName
        {
            get { return _model.XLSColumnName; }
            set
            {
                _model.XLSColumnName = value;
            }
        }

        public string TreeElementType
        {
            get { return _model.TreeElementType; }
            set
            {
                _model.TreeElementType = value;
            }
        }

        public string XLSValue
        {
            get { return _model.XLSValue; }
            set
            {
                _model.XLSValue = value;
            }
        }

        public string DatabaseValue
        {
            get { return _model.DatabaseValue; }
            set
            {
                _model.DatabaseValue = value;
            }
        }

        public string Trait
        {
            get { return _model.Trait; }
            set
            {
                _model.Trait = value;
            }
        }

        public string DeviceName
        {
            get { return _model.DeviceName; }
            set
            {
                _model.DeviceName = value;
            }
        }

        public string DeviceId
        {
            get { return _model.DeviceId; }
            set
            {
                _model.DeviceId = value;
            }
        }

        public string ClientName
        {
            get { return _model.ClientName; }
            set
            {
                _model.ClientName = value;
            }
        }

        public string ClientId
        {
            get { return _model.ClientId; }
            set
            {
                _model.ClientId = value;
            }
        }

        /// <summary>
        /// Passed straight through to the model, which reads it alongside the choice made by
        /// KeepValue.
        /// </summary>
        public bool IsUsedInAllNextConflicts
        {
            get
            {
                return _model.IsUsedInAllNextConflicts;
            }
            set
            {
                _model.IsUsedInAllNextConflicts = value;
            }
        }

        private ICommand _useDatabaseCommand;
        public ICommand UseDatabaseCommand
        {
            get
            {
                // A new command is built on every read. It tells the model to keep the database
                // value for this conflict.
                _useDatabaseCommand = new RelayCommand<object>(
                (x) =>
                {
                    _model.KeepValue(DataTypes.XLS_MERGE_TYPES.KeepDabaseValue);
                });
                return _useDatabaseCommand;
            }
        }

        private ICommand _useXLSCommand;
        public ICommand UseXLSCommand
        {
            get
            {
                // Same as UseDatabaseCommand, but it passes KeepXLSValue, so the spreadsheet value
                // wins.
                _useXLSCommand = new RelayCommand<object>(
                (x) =>
                {
                    _model.KeepValue(DataTypes.XLS_MERGE_TYPES.KeepXLSValue);
                });
                return _useXLSCommand;
            }
        }
    }
}
