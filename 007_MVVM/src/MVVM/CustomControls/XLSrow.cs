/*
 * One row of a spreadsheet column mapping: a trait title, the available column headers and the
 * header chosen for the row, plus import flags. Changing the chosen header first reports the old
 * and new header through the AddXLSColumnToHiddenColumns callback, and switching IsImport off
 * resets the choice to the first header.
 */
using DataTypes.Enums;
using Helpers;
using MVVM.ViewModels;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;

namespace MVVM.CustomControls
{
    public class XLSrow : ObservableObject
    {
        public Action<string, string>   AddXLSColumnToHiddenColumns;

        public XLSrow()
        {
            this.IsImportEnabled = true;
        }

        public bool                             IsImportEnabled { get; set; }

        private bool                            _isImport;
        public bool IsImport
        {
            get => _isImport;
            set
            {
                SetProperty(ref _isImport, value);
                // This runs on every false assignment, even when IsImport was already false.
                if(value == false)
                {
                    this.ResetSelectedXLSRow();
                }
            }
        }

        public string TraitTitle { get; set; }

        private ObservableCollection<string> _XLSColumnHeaders;
        public ObservableCollection<string> XLSColumnHeaders 
        {
            get => _XLSColumnHeaders; 
            set => SetProperty(ref _XLSColumnHeaders,value);
        }

        public XLSTypes type;

        private string _selectedXLSRow;
        public string SelectedXLSColumnHeader
        {
            get
            {
                return _selectedXLSRow;
            }
            set
            {
                // The callback runs before the field changes, so it gets the previous header first
                // and the new one second, even when both are equal.
                AddXLSColumnToHiddenColumns?.Invoke(_selectedXLSRow, value);

                SetProperty(ref _selectedXLSRow, value);
            }
        }

        public void ResetSelectedXLSRow()
        {
            // Only a row with a selection is reset, and XLSColumnHeaders must then be non-null, as
            // FirstOrDefault throws on a null source. Example: with headers Col1 and Col2 and Col2
            // selected, the row ends on Col1 after the callback gets Col2, Col1.
            if (this.SelectedXLSColumnHeader != null)
            {
                this.SelectedXLSColumnHeader = this.XLSColumnHeaders.FirstOrDefault();
            }
        }

        private void HideSelectedXLSColumnHeader(Action HideSelectedXLSColumnHeader)
        {
            HideSelectedXLSColumnHeader?.Invoke();
        }
    }
}
