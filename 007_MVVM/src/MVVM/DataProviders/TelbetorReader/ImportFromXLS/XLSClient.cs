/*
 * Builds the fixed list of client fields offered for spreadsheet import, one XLSrow per field,
 * each with a localized title and its XLSTypes tag. The list is kept in the inherited XLSrows
 * before being returned, so the base-class header methods act on it.
 */
using LangDictionary.Properties;
using MVVM.CustomControls;
using System.Collections.ObjectModel;

namespace MVVM.DataProviders.TelbetorReader.ImportFromXLS
{
    public class XLSClient:XLSBase
    {
        public override ObservableCollection<XLSrow> GetXLSRows()
        {
            XLSrows = new ObservableCollection<XLSrow>();

            // ID and name are forced on: they are marked for import with the toggle disabled. The
            // other rows start unticked and leave IsImportEnabled at XLSrow's default.
            XLSrows.Add(new XLSrow { IsImport = true, TraitTitle = Resource.ID, IsImportEnabled = false, type = DataTypes.Enums.XLSTypes.ClientId });
            XLSrows.Add(new XLSrow { IsImport = true, TraitTitle = Resource.Name, IsImportEnabled = false, type = DataTypes.Enums.XLSTypes.ClientName });
            XLSrows.Add(new XLSrow { IsImport = false, TraitTitle = Resource.Address, type = DataTypes.Enums.XLSTypes.ClientAddress });
            XLSrows.Add(new XLSrow { IsImport = false, TraitTitle = Resource.PostalCode, type = DataTypes.Enums.XLSTypes.ClientZipCode });
            XLSrows.Add(new XLSrow { IsImport = false, TraitTitle = Resource.City, type = DataTypes.Enums.XLSTypes.ClientCity });
            XLSrows.Add(new XLSrow { IsImport = false, TraitTitle = Resource.Email, type = DataTypes.Enums.XLSTypes.ClientEmail });
            XLSrows.Add(new XLSrow { IsImport = false, TraitTitle = Resource.PhoneNumber, type = DataTypes.Enums.XLSTypes.ClientPhoneNumber });

            return XLSrows;
        }
    }
}
