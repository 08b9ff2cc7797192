/*
 * Maps an import field type to the spreadsheet column header chosen for it, found through the
 * panel row whose type matches.
 */
using DataTypes.Enums;
using MVVM.CustomControls;
using System.Linq;
using System.Collections.Generic;
using Domain.Client;

namespace MVVM.Dictionary
{
    public static class ImportXLSDictionary
    {

        private static XLSPanel _clientXLSPanel;
        private static XLSPanel _deviceXLSPanel;

        public static string GetSelectedColumn (XLSTypes xlsTypes)
        {
            return importLabelWithSelectedColumn[xlsTypes];
        }

        private static XLSrow GetXLSRow (XLSTypes type, XLSPanel XLSPanel)
        {
            return XLSPanel?.XLSRowBuilder.XLSrows.FirstOrDefault(x => x.type == type);
        }

        /// <summary>
        /// Built once when the class is initialized, from whatever _clientXLSPanel holds then;
        /// GetSelectedColumn throws KeyNotFoundException for any key but ClientId.
        /// </summary>
        public static readonly Dictionary<XLSTypes, string> importLabelWithSelectedColumn = new Dictionary<XLSTypes, string>()
       {
           {XLSTypes.ClientId,GetXLSRow(XLSTypes.ClientId,_clientXLSPanel)?.SelectedXLSColumnHeader },
       };
    }
}
