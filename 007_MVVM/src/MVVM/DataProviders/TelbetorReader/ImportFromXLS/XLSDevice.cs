/*
 * Builds the fixed list of device fields offered for spreadsheet import: sixteen XLSrow entries,
 * each pairing a localized title with its XLSTypes tag. The list is kept in the inherited XLSrows
 * so the base-class header methods act on the same rows. Each call starts a new collection,
 * dropping earlier rows and any header state on them.
 */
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

            // Only the ID row is locked into the import. Unlike the client list, the name here is
            // optional and starts unticked.
            XLSrows.Add(new XLSrow { IsImport = true, TraitTitle = Resource.ID, IsImportEnabled = false, type = DataTypes.Enums.XLSTypes.DeviceId });
            XLSrows.Add(new XLSrow { IsImport = false, TraitTitle = Resource.Name, type = DataTypes.Enums.XLSTypes.DeviceName });
            XLSrows.Add(new XLSrow { IsImport = false, TraitTitle = Resource.Manufacturer, type = DataTypes.Enums.XLSTypes.DeviceManufacturer });
            XLSrows.Add(new XLSrow { IsImport = false, TraitTitle = Resource.Autoprocedure, type = DataTypes.Enums.XLSTypes.DeviceAutoprocedure });
            XLSrows.Add(new XLSrow { IsImport = false, TraitTitle = Resource.Cycle, type = DataTypes.Enums.XLSTypes.DeviceCycle });
            XLSrows.Add(new XLSrow { IsImport = false, TraitTitle = Resource.Model, type = DataTypes.Enums.XLSTypes.DeviceModel });
            XLSrows.Add(new XLSrow { IsImport = false, TraitTitle = Resource.SerialNumber, type = DataTypes.Enums.XLSTypes.DeviceSerialNumer });
            XLSrows.Add(new XLSrow { IsImport = false, TraitTitle = Resource.YearOfManufacture, type = DataTypes.Enums.XLSTypes.DeviceYearOfProduction });
            XLSrows.Add(new XLSrow { IsImport = false, TraitTitle = Resource.Class, type = DataTypes.Enums.XLSTypes.DeviceClass });
            XLSrows.Add(new XLSrow { IsImport = false, TraitTitle = Resource.NominalI, type = DataTypes.Enums.XLSTypes.DeviceTension });
            XLSrows.Add(new XLSrow { IsImport = false, TraitTitle = Resource.Voltage, type = DataTypes.Enums.XLSTypes.DeviceVoltage });
            XLSrows.Add(new XLSrow { IsImport = false, TraitTitle = Resource.Power, type = DataTypes.Enums.XLSTypes.DevicePower });
            XLSrows.Add(new XLSrow { IsImport = false, TraitTitle = Resource.Description, type = DataTypes.Enums.XLSTypes.DeviceDescription });

            // The three numbered description fields follow the main description as separate rows
            // with their own tags.
            XLSrows.Add(new XLSrow { IsImport = false, TraitTitle = Resource.Description1, type = DataTypes.Enums.XLSTypes.DeviceDescription1 });
            XLSrows.Add(new XLSrow { IsImport = false, TraitTitle = Resource.Description2, type = DataTypes.Enums.XLSTypes.DeviceDescription2 });
            XLSrows.Add(new XLSrow { IsImport = false, TraitTitle = Resource.Description3, type = DataTypes.Enums.XLSTypes.DeviceDescription3 });

            // The caller receives the same instance held in XLSrows, so edits made through either
            // reference are shared.
            return XLSrows;
        }
    }
}
