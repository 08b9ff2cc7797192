/*
 * Holds one conflict between a value stored in the database and the value read from a spreadsheet
 * column, for a given client, device and trait. Each part is exposed as a property that raises
 * change notifications for a dialog. A caller fills the values through InitValues and passes the
 * user's choice to KeepValue. KeepValue stores the choice in _dialogResult and closes the window,
 * and the caller reads _dialogResult after that. IsUsedInAllNextConflicts is only stored and
 * notified here.
 */
using DataTypes;
using Helpers;

namespace MVVM.Models
{
    public class MergeChangesXLSModel : ObservableObject
    {
        #region Fields
        private bool _isUsedInAllNextConflicts;
        private string _clientName;
        private string _deviceId;
        private string _clientId;
        private string _deviceName;
        private string _trait;
        private string _databaseValue;
        private string _xlsValue;
        private string _treeElementType;
        private string _xlsColumnName;
        /// <summary>
        /// A public field rather than a property, so writing it raises no change notification; only
        /// KeepValue writes it in this class.
        /// </summary>
        public XLS_MERGE_TYPES _dialogResult;
        #endregion
        public MergeChangesXLSModel()
        {
        }

        #region Properties
        public string XLSValue
        {
            get => _xlsValue;
            set
            {
                SetProperty(ref _xlsValue, value);
            }
        }

        public string Trait
        {
            get => _trait;
            set
            {
                SetProperty(ref _trait, value);
            }
        }

        public string ClientName
        {
            get => _clientName;
            set
            {
                SetProperty(ref _clientName, value);
            }
        }

        public bool IsUsedInAllNextConflicts
        {
            get => _isUsedInAllNextConflicts;
            set
            {
                SetProperty(ref _isUsedInAllNextConflicts, value);
            }
        }

        public string ClientId
        {
            get => _clientId;
            set
            {
                SetProperty(ref _clientId, value);
            }
        }

        public string TreeElementType
        {
            get => _treeElementType;
            set
            {
                SetProperty(ref _treeElementType, value);
            }
        }

        public string DeviceId
        {
            get => _deviceId;
            set
            {
                SetProperty(ref _deviceId, value);
            }
        }

        public string DeviceName
        {
            get => _deviceName;
            set
            {
                SetProperty(ref _deviceName, value);
            }
        }

        public string DatabaseValue
        {
            get => _databaseValue;
            set
            {
                SetProperty(ref _databaseValue, value);
            }
        }

        public string XLSColumnName
        {
            get => _xlsColumnName;
            set
            {
                SetProperty(ref _xlsColumnName, value);
            }
        }
        #endregion
        /// <summary>
        /// Assigns through the properties so that each value raises its own notification. The
        /// parameter order differs from the assignment order: xlsColumnName is fifth and trait is
        /// last, so callers must pass arguments in the declared positions.
        /// </summary>
        public void InitValues(string clientId, string clientName, string deviceId, string deviceName, string xlsColumnName, string databaseValue, string xlsValue, string treeElementType, string trait)
        {
            ClientId = clientId;
            ClientName = clientName;
            DeviceId = deviceId;
            DeviceName = deviceName;
            Trait = trait;
            DatabaseValue = databaseValue;
            XLSValue = xlsValue;
            TreeElementType = treeElementType;
            XLSColumnName = xlsColumnName;
        }

        /// <summary>
        /// Only KeepDabaseValue and KeepXLSValue are recorded; any other member leaves
        /// _dialogResult as it was.
        /// </summary>
        public void KeepValue(XLS_MERGE_TYPES keepDabaseValue)
        {
            switch(keepDabaseValue)
            {
                case XLS_MERGE_TYPES.KeepDabaseValue:
                    this._dialogResult = XLS_MERGE_TYPES.KeepDabaseValue;
                    break;
                case XLS_MERGE_TYPES.KeepXLSValue:
                    this._dialogResult = XLS_MERGE_TYPES.KeepXLSValue;
                    break;

            }
            // The window closes whatever value was passed, so an unrecorded choice still ends the
            // dialog.
            OnClosedWindow();
        }
    }
}
