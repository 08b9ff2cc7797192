/*
 * Base for the spreadsheet import tables. A subclass builds XLSrows in GetXLSRows; the other
 * methods then set, replace or prune each row's column-header list, so GetXLSRows must run first
 * or XLSrows is null.
 */
using MVVM.CustomControls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.OleDb;

namespace MVVM.DataProviders.TelbetorReader.ImportFromXLS
{
    public abstract class XLSBase
    {
        public ObservableCollection<XLSrow> XLSrows { get; set; }

        public abstract ObservableCollection<XLSrow> GetXLSRows();
        public void AlocateMemoryToColumnHeaders(Action<string, string> pathToFile)
        {
            for (int i = 0; i < XLSrows.Count; i++)
            {
                XLSrows[i].XLSColumnHeaders = new ObservableCollection<string>();
                XLSrows[i].AddXLSColumnToHiddenColumns = pathToFile;
            }
        }

        /// <summary>
        /// Every row gets the same collection instance, so RefreshColumnHeaders removing a header
        /// through one row hides it for all rows.
        /// </summary>
        public void FillColumnHeadersWithData(ObservableCollection<string> input)
        {
            for (int i = 0; i < XLSrows.Count; i++)
                XLSrows[i].XLSColumnHeaders = input;
        }

        public void RefreshColumnHeaders(ObservableCollection<string> hiddenXLSColumnHeaders)
        {
            for (int i = 0; i < XLSrows.Count; i++)
                for (int j = 0; j < hiddenXLSColumnHeaders.Count; j++)
                    XLSrows[i].XLSColumnHeaders.Remove(hiddenXLSColumnHeaders[j]);
        }

    }
}
