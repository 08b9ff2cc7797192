/*
 * Holds a search text and a list of strings, and builds a filtered copy of that list on demand.
 * The properties are set through SetProperty. FilteredList only returns the result, so a caller
 * has to store it, for example in MyFilteredItems.
 */
using Domain.Client;
using Helpers;
using MVVM.CustomControls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace MVVM.Models
{
    public class SearchBoxModel : ObservableObject
    {
        string _searchText;
        ObservableCollection<string> _myFilteredItems;
        List<string> _myList;
        string _selectedItem;

        public SearchBoxModel()
        {
            MyList = new List<string>();
            MyFilteredItems = new ObservableCollection<string>();
        }

        public string SelectedItem
        {
            get => _selectedItem;
            set => SetProperty(ref _selectedItem, value);
        }
        public string SearchText
        {
            get => _searchText;
            set => SetProperty(ref _searchText, value);
        }
        public ObservableCollection<string> MyFilteredItems
        {
            get => _myFilteredItems;
            set => SetProperty(ref _myFilteredItems, value);
        }
        public List<string> MyList
        {
            get => _myList;
            set => SetProperty(ref _myList, value);
        }

        /// <summary>
        /// Returns a new collection each time and leaves MyList untouched. The match uses
        /// string.Contains, which is case-sensitive: with MyList {"Bank 1", "bank 2"} and
        /// SearchText "Bank", only "Bank 1" is returned.
        /// </summary>
        public ObservableCollection<string> FilteredList()
        {
            if (string.IsNullOrEmpty(SearchText))
            {
                // A null search text is normalised to empty through the setter, and every item is
                // returned.
                SearchText = string.Empty;
                return new ObservableCollection<string>(MyList);
            }
            return new ObservableCollection<string>(MyList.Where(x => x.Contains(SearchText)).ToList());
        }

    }
}
