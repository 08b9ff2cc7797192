/*
 * Holds the view state for importing VAL6 test data into the database. The constructor parses the
 * file through ImportDataFromVAL6ToDatabase, loads inspectors and clients, then gives every
 * imported row the client list and subscribes to its client and device selection events. Picking a
 * client, either for all rows through SelectedClient or for one row, loads that client's devices,
 * optionally sorted by the attached tree model, and appends a device entry built from the row's
 * barcode or memory type. SelectCheckBoxes marks rows by bank, and Ok validates the choices before
 * awaiting the import and closing.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using Database;
using Domain.Settings;
using Helpers;
using LangDictionary;
using MVVM.CustomControls;
using MVVM.DataProviders.TelbetorReader;
using MVVM.Managers;
using MVVM.ViewModels;
using MVVM.WindowService;
using Resource = LangDictionary.Properties.Resource;

namespace MVVM.Models
{
    public class ImportDataFromVAL6Model : ObservableObject
    {
        #region -- Private --

        private double _progressBarValue;
        private bool _isEnabledValue;
        private ObservableCollection<Person> _inspectorsList;
        private ObservableCollection<TreeHeader> _clientsList;
        private ObservableCollection<VAL6DataExtended> _val6DataExtendeds;
        private Person _selectedInspector;
		private ImportDataFromVAL6ToDatabase _import;
		private TreeHeader _selectedClient;
        private VAL6DataExtended _selectedItem;
        /// <summary>
        /// Set by AssignClientToImportedData; the next AssignDeviceHeaders call then fills every
        /// row instead of only SelectedItem, and clears it.
        /// </summary>
        private bool _isGlobalClientSelected;
        /// <summary>
        /// Counts handled DeviceIdSelected events with a non-null header: calls at 0 and 1 are
        /// handled, and the call that finds 2 resets it to 0 and is skipped.
        /// </summary>
        private int _deviceHeaderIDCounter;
        /// <summary>
        /// Same counting as the ID counter, for DeviceNameSelected.
        /// </summary>
        private int _deviceHeaderNameCounter;
        private List<int> _bankNumbers;
        private TreeViewModel _selectedTreeModel;
        

        #endregion
        
        #region -- Constructors --
        /// <summary>
        /// Order matters: BeginImport fills VAL6DataExtendeds and BankNumbers, and GetClients must
        /// run before subscribing because each row is handed the ClientsList reference at that
        /// point.
        /// </summary>
        public ImportDataFromVAL6Model(string fileName)
		{			
			BeginImport(fileName);
			GetInspectors();			
			GetClients();
			GetClientsInImportedDataAndSubscribeEvent();
			ProgressBarValue = 0;
			IsEnabledValue = true;
        }
        
		#endregion
        
		#region -- Properties --
        /// <summary>
        /// Copied from the importer once StartImportSelectedTests has awaited the import.
        /// </summary>
        public bool DataImportedCorrectly { get; set; }
		public TreeHeader SelectedClient
		{
			get => _selectedClient;
			set
			{
				SetProperty(ref _selectedClient, value);
				// Pushes the chosen client into every imported row and arms the global flag so one
				// device lookup serves all rows.
				AssignClientToImportedData();
			}
		}

		public VAL6DataExtended SelectedItem
		{
			get => _selectedItem;
			set => SetProperty(ref _selectedItem, value);
		}
		
		public Person SelectedInspector
		{
			get => _selectedInspector;
			set => SetProperty(ref _selectedInspector, value);
		}	
		
		public ObservableCollection<TreeHeader> ClientsList
		{
			get => _clientsList;
			set => SetProperty(ref _clientsList, value);
		}		
		
		public ObservableCollection<Person> InspectorsList
		{
			get => _inspectorsList;
			set => SetProperty(ref _inspectorsList, value);
		}	
		
		public ObservableCollection<VAL6DataExtended> VAL6DataExtendeds
		{
			get => _val6DataExtendeds;
			set => SetProperty(ref _val6DataExtendeds, value);
		}	
		
		public List<int> BankNumbers
		{
			get => _bankNumbers;
			set => SetProperty(ref _bankNumbers, value);
		}

		public double ProgressBarValue
		{
			get => _progressBarValue;
			set
			{
				// Raises PropertyChanged on every assignment, with no comparison against the old
				// value.
				_progressBarValue = value;
				OnPropertyChanged(nameof(ProgressBarValue));
			}
		}

		public bool IsEnabledValue
		{
			get => _isEnabledValue;
			set
			{
				_isEnabledValue = value;
				OnPropertyChanged(nameof(IsEnabledValue));
			}
		}
		#endregion
		
		#region -- Methods --

        public void setSelectedTreeModel(TreeViewModel treeModel)
        {
            // The sort flags of this tree model decide device order in getSortedDevices; null
            // means devices keep the order they were retrieved in.
            _selectedTreeModel = treeModel;
        }

        public TreeViewModel getSelectedTreeModel()
        {
            return _selectedTreeModel;
        }
        
        /// <summary>
        /// Undoes the three subscriptions made in GetClientsInImportedDataAndSubscribeEvent;
        /// removing a handler that is not attached does nothing, so repeated calls are harmless.
        /// </summary>
        public void DetachSubscribedEventsFromClientsInImportedData() {

            try
            {
	            if (VAL6DataExtendeds != null) {

		            for (int i = 0; i < VAL6DataExtendeds.Count; i++) {
		            
			            VAL6DataExtendeds[i].ClientHeaderSelected -= OnClientSelected;
			            VAL6DataExtendeds[i].DeviceIdSelected -= OnDeviceIdSelected;
			            VAL6DataExtendeds[i].DeviceNameSelected -= OnDeviceNameSelected;
		            }
	            }
            }
            catch (Exception e)
            {
	            Logger.LogError(e);
            }
        }

        /// <summary>
        /// Calling this twice without detaching attaches each handler twice, so every event would
        /// then be handled twice.
        /// </summary>
        public void GetClientsInImportedDataAndSubscribeEvent()
        {
	        try
	        {
		        if (VAL6DataExtendeds != null) {
			        for (int i = 0; i < VAL6DataExtendeds.Count; i++) {
				        VAL6DataExtendeds[i].ClientHeadersList = ClientsList;
				        VAL6DataExtendeds[i].ClientHeaderSelected += OnClientSelected;
				        VAL6DataExtendeds[i].DeviceIdSelected += OnDeviceIdSelected;
				        VAL6DataExtendeds[i].DeviceNameSelected += OnDeviceNameSelected;
			        }
		        }
	        }
	        catch (Exception e)
	        {
		        Logger.LogError(e);
	        }
        }

        /// <summary>
        /// Mirrors the chosen name into the ID picker by finding the header with the same ID in
        /// SelectedItem's device list; it acts on SelectedItem, not on the sender.
        /// </summary>
        private void OnDeviceNameSelected(object sender, TreeHeaderEventArgs e)
        {
	        if (_deviceHeaderNameCounter == 2)
	        {
		        _deviceHeaderNameCounter = 0;
		        return;
	        }
	        
	        if (e.TreeHeader != null)
	        {
		        _deviceHeaderNameCounter++;
		        SelectedItem.SelectedDeviceId = SelectedItem.DeviceHeadersList.FirstOrDefault(x => x.ID == e.TreeHeader.ID);
	        }
        }

        /// <summary>
        /// Mirror of OnDeviceNameSelected: finds the header with the same ID and sets it as the
        /// row's selected device name.
        /// </summary>
        private void OnDeviceIdSelected(object sender, TreeHeaderEventArgs e)
        {
	        if (_deviceHeaderIDCounter == 2)
	        {
		        _deviceHeaderIDCounter = 0;
		        return;
	        }
	        
	        if (e.TreeHeader != null)
	        {
		        _deviceHeaderIDCounter++;
		        SelectedItem.SelectedDeviceName = SelectedItem.DeviceHeadersList.FirstOrDefault(x => x.ID == e.TreeHeader.ID);
	        }
        }
        
        private void OnClientSelected(object sender, TreeHeaderEventArgs e)
        {
	        // A null TreeHeader ends up as an exception that is caught and logged here; a header
	        // without a client file name is ignored.
	        try
	        {
		        if (e.TreeHeader.clientFileName != null) {
			        GetDevices(e.TreeHeader.clientFileName);
		        }
	        }
	        catch (Exception exception)
	        {
		        Logger.LogError(exception);
	        }
        }
        
		private void GetDevices(string clientPath)
        {
	        // Each tuple holds the numeric Id, the string ID and the Name of a device, as used by
	        // AssignDeviceHeaders.
	        TreeDatabaseManager test = new TreeDatabaseManager();
	        AssignDeviceHeaders(test.RetrieveAllDevicesFromClient(clientPath));
        }

        private List<Tuple<int,string,string>> getSortedDevices(List<Tuple<int,string,string>> list)
        {
	        if (_selectedTreeModel == null)
	        {
		        return list;
	        }

	        // Flags are tested in order 1, 2, 3 and the first set one wins: 1 keeps the retrieved
	        // order, 2 sorts by ID, 3 by Name, using the default string comparison.
	        if (_selectedTreeModel.IsSortTreeChecked1)
	        {
		        return list;
	        }
	        if (_selectedTreeModel.IsSortTreeChecked2)
	        {
		        return list.OrderBy(t => t.Item2).ToList();
	        }
	        if (_selectedTreeModel.IsSortTreeChecked3)
	        {
		        return list.OrderBy(t => t.Item3).ToList();
	        }

	        return list;
        }

		 private void AssignDeviceHeaders(List<Tuple<int,string,string>> deviceHeaders)
        {
            deviceHeaders = getSortedDevices(deviceHeaders);
            // Headers are built once; each row below gets its own collection holding these same
            // header objects, so the entry added for one row's barcode or bank does not appear in
            // other rows.
            ObservableCollection<TreeHeader> devicesHeader = new ObservableCollection<TreeHeader>();
            foreach (var deviceHeader in deviceHeaders)
            {
	            devicesHeader.Add(new TreeHeader() {Id = deviceHeader.Item1, ID = deviceHeader.Item2, Name = deviceHeader.Item3 });
            }
            
            if (_isGlobalClientSelected)
            {
	            if (VAL6DataExtendeds != null) {
		            for (int i = 0; i < VAL6DataExtendeds.Count; i++) {
			            // SelectedItem is reassigned per row because the Add helpers set
			            // SelectedDeviceId on SelectedItem rather than on their argument; after
			            // the loop it is the last row.
			            SelectedItem = VAL6DataExtendeds[i];
			            SelectedItem.DeviceHeadersList = new ObservableCollection<TreeHeader>(devicesHeader);
			            if (VAL6DataExtendeds[i].isBarcodeColumnFillInVAL6) {
				            AddBarcodeAsDevice(SelectedItem);
			            }
			            else {
				            AddBxCxDeviceToList(SelectedItem);
			            }
		            }
	            }
            }
            else
            {
	            SelectedItem.DeviceHeadersList = new ObservableCollection<TreeHeader>(devicesHeader);
	            if (SelectedItem.isBarcodeColumnFillInVAL6) {
		            AddBarcodeAsDevice(SelectedItem);
	            }
	            else {
		            AddBxCxDeviceToList(SelectedItem);
	            }
            }

            // Cleared in both branches so a later single-row client change only updates that row.
            _isGlobalClientSelected = false;
        }

        private VAL6DataExtended AddBarcodeAsDevice(VAL6DataExtended val6DataExtended)
        {
	        var deviceId = val6DataExtended.barcode;
            // The barcode entry is added only once, with Id -100, then selected; a barcode already
            // present in the list is just selected.
            if (val6DataExtended.DeviceHeadersList.FirstOrDefault(x => x.ID == deviceId) == null) {
	            val6DataExtended.DeviceHeadersList.Add(new TreeHeader() { ID = deviceId, Name = Resource.Device, Id = -100 });
            }
            SelectedItem.SelectedDeviceId = SelectedItem.DeviceHeadersList.FirstOrDefault(x => x.ID == deviceId);
            return val6DataExtended;
        }

        private VAL6DataExtended AddBxCxDeviceToList(VAL6DataExtended val6DataExtended)
		{
			// MemoryType is split on single spaces and tokens 1 and 3 are used; for "B 2 C 5" the
			// ID is the first three characters of Resource.Device followed by "_B_2_C_5". Fewer
			// than four tokens throws, and the exception reaches the caller's handler.
			var array = val6DataExtended.MemoryType.Split(' ');
			var deviceId = Resource.Device.Substring(0, 3) + "_B_" + array[1] + "_C_" + array[3];
			if (val6DataExtended.DeviceHeadersList.FirstOrDefault(x => x.ID == deviceId) == null) {
				val6DataExtended.DeviceHeadersList.Add(new TreeHeader() { ID = deviceId, Name = LangDictionary.Properties.Resource.Device, Id = -100 });
			}
			SelectedItem.SelectedDeviceId = SelectedItem.DeviceHeadersList.FirstOrDefault(x => x.ID == deviceId);
			return val6DataExtended;
		}

		private void AssignClientToImportedData()
		{
			try {
				if (VAL6DataExtendeds != null) {
					for (int i = 0; i < VAL6DataExtendeds.Count; i++) {
						// With an empty row collection the flag stays false.
						_isGlobalClientSelected = true;
						VAL6DataExtendeds[i].ClientHeader = SelectedClient;
					}
				}
			}
			catch (Exception e) {
				Logger.LogError(e);
			}
		}

		private void BeginImport(string fileName) {
			try {
                // Keeps an empty collection if the importer constructor throws, so later loops see
                // no rows instead of null.
                VAL6DataExtendeds = new ObservableCollection<VAL6DataExtended>();
                _import = new ImportDataFromVAL6ToDatabase(fileName);
                VAL6DataExtendeds = _import.VAL6DataExtendeds;
                BankNumbers = _import.bankNumbers;
			}
			catch (Exception e) {
				Logger.LogError(e);
			}
        }

        public void GetClients()
        {
            TreeDatabaseManager test = new TreeDatabaseManager();
            List<Tuple<string,string,string>> temp = test.RetrieveAllClientsFromDirectory();
            // With no clients ClientsList keeps its previous value (null on first load), and the
            // rows receive that.
            if (temp.Count > 0)
            {
	            ClientsList = new ObservableCollection<TreeHeader>();
                foreach (var client in temp)
                {
                    // Header is shown as "ID/Name"; Item3 is the client file later passed to
                    // GetDevices.
                    ClientsList.Add(new TreeHeader { ID = client.Item1, Name = client.Item2, Header = client.Item1 + "/" + client.Item2, clientFileName = client.Item3 });
                }
            }
        }

        public void GetInspectors()
        {
	        try {
                // All persons are fetched and then filtered to inspectors; if none match,
                // InspectorsList is left unchanged.
                List<Person> list = DatabaseConnection.DbSettings.SettingsControllerManager.PersonControllers.GetAllPersons(DataTypes.Enums.PERSON_TYPES.ALL);
                if (list.Count > 0) {
	                List<Person> filteredList = list.Where(x => x.Type == (int)DataTypes.Enums.PERSON_TYPES.Inspector).ToList();
	                if (filteredList.Count > 0) 
	                	InspectorsList = new ObservableCollection<Person>(filteredList);
                }
	        }
	        catch (Exception e) {
		        Logger.LogError(e);
	        }
        }

        public void SelectCheckBoxes()
        {
	        try {
		        var selectCheckBox =
			        new ModalWindow();
		        var selectMoreData = new SelectMoreDataToImportViewModel(BankNumbers);
		        // The dialog is shown only when there is at least one bank to choose from.
		        if (selectMoreData.BankList != null && selectMoreData.BankList.Count > 0) {
			        selectMoreData._selectMoreDataToImportModel.ClosedWindow += selectCheckBox.OnWindowClosed;
			        selectCheckBox.ShowWindow(selectMoreData, Resource.Import, true, false, true);
			        // After ShowWindow returns, the checked "All" entry checks every row;
			        // otherwise each bank's state is copied to rows whose MemoryType contains the
			        // bank name, and later banks in the list overwrite earlier ones for the same
			        // row.
			        if (!selectMoreData.BankList.FirstOrDefault(x => (x.Name == Resource.All)).IsChecked) {
				        for (int i = 0; i < selectMoreData.BankList.Count; i++) {
					        for (int j = 0; j < VAL6DataExtendeds.Count; j++) {
						        if (VAL6DataExtendeds[j].MemoryType.Contains(selectMoreData.BankList[i].Name)) {
							        VAL6DataExtendeds[j].Check = selectMoreData.BankList[i].IsChecked;
						        }
					        }
				        }
			        }
			        else {
				        for (int i = 0; i < VAL6DataExtendeds.Count; i++) {
					        VAL6DataExtendeds[i].Check = true;
				        }
			        }
		        }
	        }
	        catch ( Exception e ) {
		        Logger.LogError(e);
	        }
        }

        public async Task<bool> Ok()
        {
	        // Returns true on every path; a failed check shows a warning and returns before any
	        // import, leaving the window open.
	        if (VAL6DataExtendeds != null) {
		        if (SelectedInspector == null) {
			        MessagePopupWindow msg = new MessagePopupWindow(Resource.Warning,
				        Resource.InspectorNotChosen,
				        DataTypes.Enums.MESSAGE_POPUP_TYPES.Ok);
			        msg.ShowDialog();
			        return true;
		        }

		        // Checks run in order: inspector chosen, a client on every checked row, then at
		        // least one checked row.
		        if (VAL6DataExtendeds.Any(x => x.Check && x.ClientHeader == null)) {
			        MessagePopupWindow msg = new MessagePopupWindow(Resource.Warning, Resource.ClientNotChosen,
				        DataTypes.Enums.MESSAGE_POPUP_TYPES.Ok);
			        msg.ShowDialog();
			        return true;
		        }

		        if (VAL6DataExtendeds.Where(x => x.Check).ToList().Count == 0) {
			        MessagePopupWindow msg = new MessagePopupWindow(Resource.Warning, Resource.TestsNotSelected,
				        DataTypes.Enums.MESSAGE_POPUP_TYPES.Ok);
			        msg.ShowDialog();
			        return true;
		        }
		        // The wait cursor is set only around the awaited import.
		        Cursor.Current = Cursors.WaitCursor;
		        await StartImportSelectedTests();
		        Cursor.Current = Cursors.Default;
		        Close();
		        
		        if (_import != null) {
			        _import.CloseConnections();
		        }
	        }

	        return true;
        }

        private async Task<bool> StartImportSelectedTests()
        {
	        // Only checked rows and the inspector's Id are passed, together with this model.
	        await _import.ImportSelectedTestsToPatPlusDatabaseEngine(VAL6DataExtendeds.Where(x => x.Check).ToList(), SelectedInspector.Id, this);
	        DataImportedCorrectly = _import.DataImportedCorrectly;
	        return true;
        }
        
        public void Close()
        {
	        // The closed-window event is raised before the importer's connections are closed.
	        OnClosedWindow();
	        if (_import != null) {
		        _import.CloseConnections();
	        }
        }
        #endregion
    }
}
