/*
 * Backs a search dialog: the bound properties hold the filter options, and Search fills
 * SearchedItem with one entry per matching tree record, for the current client or for every client
 * file in a folder. For an all-clients search, Search points the shared Constants.ClientIdName at
 * each file in turn, calls CreateSearchItem, and restores the original value in finally.
 * CreateSearchItem opens a fresh DatabaseConnection, and GetDeviceList returns the union of every
 * enabled criterion with duplicates removed. GoToDevice closes the dialog and raises
 * SearchedForItem with the selection.
 */
using DataTypes;
using Database;
using Helpers;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Domain.Client;
using MVVM.CustomControls;
using MVVM.Event;
using System.Windows;
using Enums = DataTypes.Enums;

namespace MVVM.Models
{
    public class SearchDialogModel : ObservableObject
    {
        bool _searchInAllCustomers;
        bool _includeDate;
        bool _includeNotTested;
        bool _includeMissingCycles;

        DateTime _dateFrom;
        DateTime _dateTo;
        bool _searchAfterTestDate;
        bool _searchAfterNextTestDate;
        bool _includeDevices;
        bool _includeContainers;
        bool _includeId;
        bool _includeName;
        bool _includeDescriptionFields;

        ObservableCollection<Tree> _deviceList;

        ObservableCollection<SearchedItem> _searchedItem;
        SearchedItem _selectedItem;

        string _phrase = string.Empty;

        public SearchDialogModel()
        {
            // Defaults match on ID and name over devices only, with a date window covering the six
            // months before the moment of construction.
            IncludeId = IncludeName = IncludeDevices = true;
            DateTo = DateTime.Now;
            DateFrom = DateTime.Now.AddMonths(-6);

            SearchedItem = new ObservableCollection<SearchedItem>();
        }

        public bool SearchInAllCustomers
        {
            get => _searchInAllCustomers;
            set => SetProperty(ref _searchInAllCustomers, value);
        }
        public bool IncludeDate
        {
            get => _includeDate;
            set => SetProperty(ref _includeDate, value);
        }
        public bool IncludeNotTested
        {
            get => _includeNotTested;
            set => SetProperty(ref _includeNotTested, value);
        }
        public bool IncludeMissingCycles
        {
            get => _includeMissingCycles;
            set => SetProperty(ref _includeMissingCycles, value);
        }

        public DateTime DateFrom
        {
            get => _dateFrom;
            set => SetProperty(ref _dateFrom, value);
        }
        public DateTime DateTo
        {
            get => _dateTo;
            set => SetProperty(ref _dateTo, value);
        }
        public bool SearchAfterTestDate
        {
            get => _searchAfterTestDate;
            set => SetProperty(ref _searchAfterTestDate, value);
        }
        public bool SearchAfterNextTestDate
        {
            get => _searchAfterNextTestDate;
            set => SetProperty(ref _searchAfterNextTestDate, value);
        }
        public bool IncludeDevices
        {
            get => _includeDevices;
            set => SetProperty(ref _includeDevices, value);
        }
        public bool IncludeContainers
        {
            get => _includeContainers;
            set => SetProperty(ref _includeContainers, value);
        }
        public bool IncludeId
        {
            get => _includeId;
            set => SetProperty(ref _includeId, value);
        }
        public bool IncludeName
        {
            get => _includeName;
            set => SetProperty(ref _includeName, value);
        }
        public bool IncludeDescriptionFields
        {
            get => _includeDescriptionFields;
            set => SetProperty(ref _includeDescriptionFields, value);
        }

        public ObservableCollection<Tree> DeviceList
        {
            get => _deviceList;
            set => SetProperty(ref _deviceList, value);
        }
        public string Phrase
        {
            get => _phrase;
            set => SetProperty(ref _phrase, value);
        }

        public ObservableCollection<SearchedItem> SearchedItem
        {
            get => _searchedItem;
            set => SetProperty(ref _searchedItem, value);
        }
        public SearchedItem SelectedItem
        {
            get => _selectedItem;
            set => SetProperty(ref _selectedItem, value);
        }


        public void Close()
        {
            OnClosedWindow();
        }
        public void Search()
        {
            // The loop below overwrites this global, so the caller's client is kept here and put
            // back in finally.
            string currentClientId = Constants.ClientIdName;
            try
            {
                // Results are cleared first, so earlier searches never carry over; if an exception
                // is logged, whatever was added before it stays in the list.
                SearchedItem.Clear();
                if (SearchInAllCustomers)
                {
                    // Only files directly in the clients folder that match the extension pattern
                    // are visited; FileInfo.Name below is the file name with its extension.
                    List<string> allCustomersPath = Directory.GetFiles(Constants.PathToPatAnalyzeClients, Constants.PatAnalyzeFileExtension, SearchOption.TopDirectoryOnly).ToList();
                    for (int i = 0; i < allCustomersPath.Count; i++)
                    {
                        Constants.ClientIdName = (new FileInfo(allCustomersPath[i])).Name;
                        CreateSearchItem();
                    }
                }
                else
                {
                    CreateSearchItem();
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
            }
            finally
            {
                // Runs after success or a logged exception, so the rest of the program sees its
                // own client again.
                Constants.ClientIdName = currentClientId;
            }
        }
        void CreateSearchItem()
        {
            // The connection is opened after ClientIdName has been set and is disposed before the
            // next client file is handled.
            using (DatabaseConnection db = new DatabaseConnection())
            {
                // DeviceList is replaced per client, so after an all-clients search it holds only
                // the last client's matches.
                DeviceList = GetDeviceList(db);
                foreach (var device in DeviceList)
                {
                    // ClientID and ClientName come from the root Client tree (Type Client, no
                    // parent); if none exists, FirstOrDefault yields null, the access throws, and
                    // Search's catch logs it and ends the search.
                    SearchedItem context = new SearchedItem()
                    {
                        ClientID = db.DbClient.ClientControllerManager.TreeControllers.GetTrees().Where(x => x.Type == (int)Enums.TREE_TYPES.Client && x.ParentId == null).FirstOrDefault().ShortName,
                        ClientName = db.DbClient.ClientControllerManager.TreeControllers.GetTrees().Where(x => x.Type == (int)Enums.TREE_TYPES.Client && x.ParentId == null).FirstOrDefault().Name,
                        DeviceName = device.Name,
                        DeviceShortName = device.ShortName,
                        ClientfileName = Constants.ClientIdName
                    };
                    SearchedItem.Add(context);
                }
            }
        }
        ObservableCollection<Tree> GetDeviceList(DatabaseConnection db)
        {
            List<Tree> trees;
            // The tree type is chosen first. Both flags give devices plus Localization containers,
            // containers alone gives Localization only, and any other combination gives devices,
            // including when both flags are off.
            if (IncludeDevices && IncludeContainers)
            {
                trees = db.DbClient.ClientControllerManager.TreeControllers.GetTrees().Where(x => x.Type == (int)Enums.TREE_TYPES.Device || x.Type == (int)Enums.TREE_TYPES.Localization).ToList();
            }
            else if (IncludeContainers)
            {
                trees = db.DbClient.ClientControllerManager.TreeControllers.GetTrees().Where(x => x.Type == (int)Enums.TREE_TYPES.Localization).ToList();
            }
            else
            {
                trees = db.DbClient.ClientControllerManager.TreeControllers.GetTrees().Where(x => x.Type == (int)Enums.TREE_TYPES.Device).ToList();
            }

            ObservableCollection<Tree> finalDeviceList = new ObservableCollection<Tree>();

            // With a blank phrase and no date, untested or missing-cycle option, nothing is added
            // and the result is empty.
            if (!string.IsNullOrWhiteSpace(Phrase) || IncludeDate || IncludeNotTested || IncludeMissingCycles)
            {
                if (IncludeId && !string.IsNullOrWhiteSpace(Phrase))
                {
                    // This is a case-insensitive substring match on ShortName; for example, phrase
                    // "ab" matches "XABc". Trees with blank short names are skipped.
                    List<Tree> filteredByID = trees.Where(t => !string.IsNullOrWhiteSpace(t.ShortName) && t.ShortName.ToLower().Contains(Phrase.ToLower())).ToList();
                    if (filteredByID.Count > 0 && filteredByID != null)
                    {
                        foreach (var device in filteredByID)
                        {
                            finalDeviceList.Add(device);
                        }
                    }
                }
                // A tree whose ID and name both match is added twice here; the Distinct call at
                // the end reduces the copies.
                if (IncludeName && !string.IsNullOrWhiteSpace(Phrase))
                {
                    List<Tree> filteredByName = trees.Where(t => !string.IsNullOrWhiteSpace(t.Name) && t.Name.ToLower().Contains(Phrase.ToLower())).ToList();
                    if (filteredByName.Count > 0 && filteredByName != null)
                    {
                        foreach (var device in filteredByName)
                        {
                            finalDeviceList.Add(device);
                        }
                    }
                }
                // The date, untested and missing-cycle options are exclusive, in that order of
                // precedence. With IncludeDate on but neither date source selected, this block
                // adds nothing.
                if (IncludeDate)
                {
                    if (SearchAfterTestDate)
                    {
                        // Both bounds are inclusive and compare full date-times, so DateTo's time
                        // of day counts.
                        var testList = db.DbClient.ClientControllerManager.TestControllers.GetTests().Where(t => t.TestDate >= DateFrom && t.TestDate <= DateTo).ToList();
                        var deviceIds = testList.Select(tt => tt.TreeId).ToList();
                        foreach (var id in deviceIds)
                        {
                            // Only ids present in the chosen tree list are kept, so tests on trees
                            // of the other type are ignored. SingleOrDefault throws if two trees
                            // share an Id.
                            var dev = trees.SingleOrDefault(x => x.Id == id);
                            if (dev != null)
                                finalDeviceList.Add(dev);
                        }
                    }
                    if (SearchAfterNextTestDate)
                    {
                        List<TreeDetails> filteredTestData = new List<TreeDetails>();
                        // Next-test dates are stored as text under the "DateOfNextTest" key.
                        var testData = db.DbClient.ClientControllerManager.TreeDetailsControllers.GetTreeDetails().Where(x => x.Key == "DateOfNextTest").ToList();
                        if (testData.Count > 0 && testData != null)
                        {
                            // Values that DateTime.TryParse rejects under the current culture are
                            // dropped rather than failing the search.
                            filteredTestData = testData.Where(x => DateTime.TryParse(x.Value, out DateTime nextTestDate) && nextTestDate >= DateFrom && nextTestDate <= DateTo).ToList();
                        }

                        if (filteredTestData.Count > 0 && filteredTestData != null)
                        {
                            var deviceIds = filteredTestData.Select(tt => tt.TreeId).ToList();
                            foreach (var id in deviceIds)
                            {
                                var dev = trees.SingleOrDefault(x => x.Id == id);
                                if (dev != null)
                                    finalDeviceList.Add(dev);
                            }
                        }
                    }
                }
                else if (IncludeNotTested)
                {
                    foreach (var device in trees)
                    {
                        // A tree counts as untested when no test record carries its Id.
                        if (!db.DbClient.ClientControllerManager.TestControllers.GetTests().Where(t => t.TreeId == device.Id).Any())
                        {
                            finalDeviceList.Add(device);
                        }
                    }
                }
                else if (IncludeMissingCycles)
                {
                    var td = db.DbClient.ClientControllerManager.TreeDetailsControllers.GetTreeDetails();
                    foreach (var device in trees)
                    {
                        // A missing cycle means the tree has no "TestInterval" detail, or that
                        // detail's value is empty.
                        TreeDetails dev = td.Where(x => x.TreeId == device.Id && x.Key == "TestInterval").FirstOrDefault();
                        if (dev == null || string.IsNullOrEmpty(dev.Value))
                        {
                            finalDeviceList.Add(device);
                        }
                    }
                }
                // This check runs whatever the date, untested and missing-cycle choice, adding to
                // those results.
                if (IncludeDescriptionFields && !string.IsNullOrWhiteSpace(Phrase))
                {
                    // Unlike the ID and name checks, this requires the whole detail value to equal
                    // Phrase exactly, case included.
                    var treeDetails = db.DbClient.ClientControllerManager.TreeDetailsControllers.GetTreeDetails().Where(x => x.Value == Phrase).ToList();
                    if (treeDetails.Count > 0 && treeDetails != null)
                    {
                        var deviceIds = treeDetails.Select(tt => tt.TreeId).ToList();
                        foreach (var id in deviceIds)
                        {
                            var dev = trees.SingleOrDefault(x => x.Id == id);
                            if (dev != null)
                                finalDeviceList.Add(dev);
                        }
                    }
                }
            }
            // Duplicates from overlapping criteria are removed, judged by Tree's equality; the
            // first occurrence's order is kept.
            finalDeviceList = new ObservableCollection<Tree>(finalDeviceList.Distinct());
            return finalDeviceList;
        }
        public void GoToDevice()
        {
            try
            {
                // The window closes before the event is raised. SelectedItem is passed as it is,
                // even when nothing is selected; any exception from a handler is logged.
                OnClosedWindow();
                OnSearchedForItem(SelectedItem);
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
            }
        }

        /// <summary>
        /// Carries the chosen SearchedItem to subscribers through SearchedItemEventArgs.
        /// </summary>
        public event EventHandler<SearchedItemEventArgs> SearchedForItem;
        protected virtual void OnSearchedForItem(SearchedItem item)
        {
            SearchedForItem?.Invoke(this, new SearchedItemEventArgs() { SearchedItem = item });
        }
    }
}
