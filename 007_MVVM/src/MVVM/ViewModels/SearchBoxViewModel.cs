/*
 * Drives a search box. Typed text and a picked item both end up in SearchText, and a changed
 * SearchText makes the model compute a fresh filtered list, which is published through
 * MyFilteredList.
 */
using DataTypes.Enums;
using Helpers;
using MVVM.Models;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace MVVM.ViewModels
{
    public class SearchBoxViewModel : ObservableObject
    {
        #region Fields
        private SearchBoxModel _searchBoxModel;
        #endregion Fields

        #region Constructor
        public SearchBoxViewModel()
        {
            _searchBoxModel = new SearchBoxModel();
            
        }
        #endregion
        #region Public Properties
        public string SelectedItem
        {
            get => _searchBoxModel.SelectedItem;
            set
            {
                _searchBoxModel.SelectedItem = value;
                // A null or empty selection becomes an empty search text, so clearing the choice
                // also clears the box.
                if (string.IsNullOrEmpty(value)) SearchText = string.Empty;
                else SearchText = value;
            }

        }
        public ObservableCollection<string> MyFilteredList
        {
            get => _searchBoxModel.MyFilteredItems;
            set
            {
                _searchBoxModel.MyFilteredItems = value;
                OnPropertyChanged(nameof(MyFilteredList));
            }
        }
        public List<string> MyList
        {
            get => _searchBoxModel.MyList;
            set => _searchBoxModel.MyList = value;
         }
        public string SearchText
        {
            get => _searchBoxModel.SearchText;
            set 
            {
                // Unchanged text only re-notifies SearchText and skips filtering; for example,
                // picking the item that is already typed causes no refilter.
                if (value == _searchBoxModel.SearchText)
                {
                    OnPropertyChanged(nameof(SearchText));
                    return;
                }
                _searchBoxModel.SearchText = value;
                // Changed text notifies MyFilteredList through its setter, but not SearchText
                // itself.
                MyFilteredList = _searchBoxModel.FilteredList();
            }
        }
        #endregion Public Properties
    }
}
