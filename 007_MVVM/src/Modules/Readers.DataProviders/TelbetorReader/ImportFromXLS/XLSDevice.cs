using DaslFetcher;
using LangDictionary.Properties;
using MVVM.CustomControls;
using System.Collections.ObjectModel;

namespace MVVM.DataProviders.TelbetorReader.ImportFromXLS
{
    public class XLSDevice:XLSBase
    {
        public override ObservableCollection<XLSrow> GetXLSRows()
        {
            XLSrows = new ObservableCollection<XLSrow>();

            XLSrows.Add(new XLSrow { IsImport = true, TraitTitle = Resource.ID, IsImportEnabled = false, type = DataTypes.Enums.XLSTypes.CLIENT_OBJECT_SERIAL_NUMBER });
            XLSrows.Add(new XLSrow { IsImport = false, TraitTitle = Resource.Name, type = DataTypes.Enums.XLSTypes.DEVICE_SET_NAME });
            XLSrows.Add(new XLSrow { IsImport = false, TraitTitle = Resource.Manufacturer, type = DataTypes.Enums.XLSTypes.DEVICE_SET_MANUFACTURER });
            XLSrows.Add(new XLSrow { IsImport = false, TraitTitle = Resource.Autoprocedure, type = DataTypes.Enums.XLSTypes.DEVICE_SET_LIST_OF_TESTS });
            XLSrows.Add(new XLSrow { IsImport = false, TraitTitle = Resource.Cycle, type = DataTypes.Enums.XLSTypes.DEVICE_SET_LIST_OF_TEST_CYCLES });
            XLSrows.Add(new XLSrow { IsImport = false, TraitTitle = Resource.Model, type = DataTypes.Enums.XLSTypes.DEVICE_SET_MODEL });
            XLSrows.Add(new XLSrow { IsImport = false, TraitTitle = Resource.SerialNumber, type = DataTypes.Enums.XLSTypes.DEVICE_SET_SERIAL_NUMBER });
            XLSrows.Add(new XLSrow { IsImport = false, TraitTitle = Resource.YearOfManufacture, type = DataTypes.Enums.XLSTypes.DEVICE_SET_YEAR_OF_MANUFACTURE });
            XLSrows.Add(new XLSrow { IsImport = false, TraitTitle = Resource.Class, type = DataTypes.Enums.XLSTypes.DEVICE_SET_CLASS });
            XLSrows.Add(new XLSrow { IsImport = false, TraitTitle = Resource.NominalI, type = DataTypes.Enums.XLSTypes.DEVICE_SET_INOM });
            XLSrows.Add(new XLSrow { IsImport = false, TraitTitle = Resource.Voltage, type = DataTypes.Enums.XLSTypes.DEVICE_SET_VOLTAGE_RATING });
            XLSrows.Add(new XLSrow { IsImport = false, TraitTitle = Resource.Power, type = DataTypes.Enums.XLSTypes.DEVICE_SET_POWER_RATING });
            XLSrows.Add(new XLSrow { IsImport = false, TraitTitle = Resource.Description, type = DataTypes.Enums.XLSTypes.DEVICE_SET_NOTE });

            XLSrows.Add(new XLSrow { IsImport = false, TraitTitle = Resource.Description1, type = DataTypes.Enums.XLSTypes.CUSTOM_IMPORT_EXPORT_SET_1 });
            XLSrows.Add(new XLSrow { IsImport = false, TraitTitle = Resource.Description2, type = DataTypes.Enums.XLSTypes.CUSTOM_IMPORT_EXPORT_SET_2 });
            XLSrows.Add(new XLSrow { IsImport = false, TraitTitle = Resource.Description3, type = DataTypes.Enums.XLSTypes.CUSTOM_IMPORT_EXPORT_SET_3 });

            return XLSrows;
        }
    }
}
