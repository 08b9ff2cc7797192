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

            XLSrows.Add(new XLSrow { IsImport = true, TraitTitle = Resource.ID, IsImportEnabled = false, type = DataTypes.Enums.XLSTypes.CLIENT_ID_NUMBER });
            XLSrows.Add(new XLSrow { IsImport = true, TraitTitle = Resource.Name, IsImportEnabled = false, type = DataTypes.Enums.XLSTypes.CLIENT_NAME });
            XLSrows.Add(new XLSrow { IsImport = false, TraitTitle = Resource.Address, type = DataTypes.Enums.XLSTypes.CLIENT_ADDRESS });
            XLSrows.Add(new XLSrow { IsImport = false, TraitTitle = Resource.PostalCode, type = DataTypes.Enums.XLSTypes.CLIENT_POSTAL_CODE });
            XLSrows.Add(new XLSrow { IsImport = false, TraitTitle = Resource.City, type = DataTypes.Enums.XLSTypes.CLIENT_CITY });
            XLSrows.Add(new XLSrow { IsImport = false, TraitTitle = Resource.Email, type = DataTypes.Enums.XLSTypes.CLIENT_EMAIL });
            XLSrows.Add(new XLSrow { IsImport = false, TraitTitle = Resource.PhoneNumber, type = DataTypes.Enums.XLSTypes.CLIENT_PHONE_NUMBER });

            return XLSrows;
        }
    }
}
