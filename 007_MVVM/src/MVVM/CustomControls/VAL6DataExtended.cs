/*
 * Row model for one VAL6 measurement record: a check flag, date, retest and evaluation text,
 * memory type, device id and name, description, and lists of TreeHeader choices for client and
 * device. The three selection properties ClientHeader, SelectedDeviceId and SelectedDeviceName
 * store the chosen TreeHeader through SetProperty and then raise a matching event carrying it, so
 * a listener can react to the choice. Several public fields sit outside SetProperty.
 */
using Helpers;
using System;
using System.Collections.ObjectModel;

namespace MVVM.CustomControls
{
    public class VAL6DataExtended : ObservableObject
    {
        #region Private prop

        private bool                            _check;
        private DateTime                        _date;
        private string                          _reTest;
        private string                          _evaluation;
        private string                          _memoryType;       
        private TreeHeader                      _clientHeader;
        private string                          _deviceId;
        private string                          _deviceName;
        private string                          _description;
        private ObservableCollection<TreeHeader>    _clientHeadersList;
        private ObservableCollection<TreeHeader>    _deviceHeadersList;
        private TreeHeader                          _selectedDeviceId;
        private TreeHeader                          _selectedDeviceName;

        #endregion Private prop

        #region Public prop

        /// <summary>
        /// This is a public field, not a property, so assigning it bypasses SetProperty.
        /// </summary>
        public bool                             isBarcodeColumnFillInVAL6;
        public bool Check
        {
            get { return _check; }
            set { SetProperty(ref _check, value); }
        }

        public DateTime Date
        {
            get { return _date; }
            set { SetProperty(ref _date, value); }
        }

        public string ReTest
        {
            get { return _reTest; }
            set { SetProperty(ref _reTest, value); }
        }

        public string Evaluation
        {
            get { return _evaluation; }
            set { SetProperty(ref _evaluation, value); }
        }

        public string MemoryType
        {
            get { return _memoryType; }
            set { SetProperty(ref _memoryType, value); }
        }

        public TreeHeader ClientHeader
        {
            get { return _clientHeader; }
            set
            {
                // The field is stored first so that ClientHeaderSelected handlers read the new
                // value; the event fires on every assignment, even when the value is unchanged.
                SetProperty(ref _clientHeader, value);
                this.OnClientHeaderSelected();
            }
        }
        
        public string DeviceId
        {
            get { return _deviceId; }
            set { SetProperty(ref _deviceId, value); }
        }
        
        public string DeviceName
        {
            get { return _deviceName; }
            set { SetProperty(ref _deviceName, value); }
        }
                
        public string Description
        {
            get => _description;
            set => SetProperty(ref _description, value);
        }
        
        /// <summary>
        /// Replacing either list goes through SetProperty; adding or removing items is reported by
        /// the ObservableCollection itself.
        /// </summary>
        public ObservableCollection<TreeHeader> ClientHeadersList
        {
            get => _clientHeadersList;
            set => SetProperty(ref _clientHeadersList, value);
        }
        
        public ObservableCollection<TreeHeader> DeviceHeadersList
        {
            get => _deviceHeadersList;
            set => SetProperty(ref _deviceHeadersList, value);
        }
        
        public TreeHeader SelectedDeviceId
        {
            get => _selectedDeviceId;
            set
            {
                // Same order as ClientHeader: store the value, then raise DeviceIdSelected with
                // the new TreeHeader.
                SetProperty(ref _selectedDeviceId, value);
                this.OnDeviceIdSelected();
            }
        }
        
        public TreeHeader SelectedDeviceName
        {
            get => _selectedDeviceName;
            set
            {
                // Stores the value, then raises DeviceNameSelected with it on every assignment.
                SetProperty(ref _selectedDeviceName, value);
                this.OnDeviceNameSelected();
            }
        }

        #endregion Public prop

        #region Manage the deviceID ClientHeader and DeviceName event

        /// <summary>
        /// Raised after SelectedDeviceId is set; the arguments carry the selected TreeHeader, which
        /// may be null.
        /// </summary>
        public event EventHandler<TreeHeaderEventArgs> DeviceIdSelected;

        public event EventHandler<TreeHeaderEventArgs> ClientHeaderSelected;

        public event EventHandler<TreeHeaderEventArgs> DeviceNameSelected;

        /// <summary>
        /// A plain public field, read and written without SetProperty.
        /// </summary>
        public string                           TestType;

        /// <summary>
        /// With no subscribers the null-conditional call does nothing; because the method is
        /// protected virtual, subclasses can change when or whether the event fires.
        /// </summary>
        protected virtual void OnDeviceIdSelected()
        {
            this.DeviceIdSelected?.Invoke(this, new TreeHeaderEventArgs() { TreeHeader = this.SelectedDeviceId });
        }

        protected virtual void OnClientHeaderSelected()
        {
            this.ClientHeaderSelected?.Invoke(this, new TreeHeaderEventArgs() { TreeHeader = this.ClientHeader });
        }

        protected virtual void OnDeviceNameSelected()
        {
            this.DeviceNameSelected?.Invoke(this, new TreeHeaderEventArgs() { TreeHeader = this.SelectedDeviceName });
        }

        #endregion Manage the DevieceID ClientHeader event

        /// <summary>
        /// METk_1_ID and barcode are also plain fields outside SetProperty.
        /// </summary>
        public int                              METk_1_ID;
        public string                           barcode;
    }   
}
