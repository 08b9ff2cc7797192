/*
 * Keeps the XLS import's per-column rules and each column's display label. Four static tables,
 * each keyed by XLSTypes, pair a column with a RequiredLenghtValidation of two bounds. The table a
 * column sits in decides which kind of check it gets: required length, optional length,
 * whole-number range or number length. GetTrait turns a column into the localized label the import
 * panel shows. DeviceClass has a label in GetTrait but appears in none of the tables, so no bound
 * for it is kept here.
 */
using System.Collections.Generic;
using DataTypes;
using DataTypes.Enums;
using LangDictionary.Properties;
using MVVM.ExcelImport;

namespace MVVM.Dictionary
{
    /// <summary>
    ///     The rules the XLS import checks each imported column by (lengths, ranges, numbers) and the names of the columns.
    /// </summary>
    public static class XLSImportDictionary
    {
        /// <summary>
        /// Columns that must have a value. Both bounds come from FieldValidationConstants, so a
        /// length limit is changed there and not here. Keys must be unique: a collection
        /// initializer calls Add, so a duplicate key would throw while the class is initialized,
        /// and every member of this class would then become unusable.
        /// </summary>
        public static readonly Dictionary<XLSTypes, RequiredLenghtValidation> _requiredLenghtValidation = new Dictionary<XLSTypes, RequiredLenghtValidation>
        {
            { XLSTypes.ClientId, new RequiredLenghtValidation(FieldValidationConstants.MinClientIdCharactersLength, FieldValidationConstants.MaxClientIdCharactersLenght) },
            { XLSTypes.ClientName, new RequiredLenghtValidation(FieldValidationConstants.MinClientNameCharactersLength, FieldValidationConstants.MaxClientNameCharactersLength) },
            { XLSTypes.DeviceId, new RequiredLenghtValidation(FieldValidationConstants.MinDeviceIdCharactersLength, FieldValidationConstants.MaxDeviceIdCharactersLenght) },
        };

        /// <summary>
        /// Optional text columns. Each entry has a lower bound of 0, unlike the required table, so
        /// only the maximum from FieldValidationConstants limits them. The four description columns
        /// all share MaxDescriptionCharactersLength, so changing that constant changes all four.
        /// </summary>
        public static readonly Dictionary<XLSTypes, RequiredLenghtValidation> _nonRequiredLenghtValidation = new Dictionary<XLSTypes, RequiredLenghtValidation>
        {
            { XLSTypes.ClientAddress, new RequiredLenghtValidation(0, FieldValidationConstants.MaxClientAdressCharactersLength) },
            { XLSTypes.ClientZipCode, new RequiredLenghtValidation(0, FieldValidationConstants.MaxPostalCodeCharactersLength) },
            { XLSTypes.ClientCity, new RequiredLenghtValidation(0, FieldValidationConstants.MaxClientCityCharactersLength) },
            { XLSTypes.ClientEmail, new RequiredLenghtValidation(0, FieldValidationConstants.MaxEmailNumberCharactersLength) },
            { XLSTypes.ClientPhoneNumber, new RequiredLenghtValidation(0, FieldValidationConstants.MaxPhoneNumberCharactersLength) },
            { XLSTypes.DeviceName, new RequiredLenghtValidation(0, FieldValidationConstants.MaxDeviceNameCharactersLenght) },
            { XLSTypes.DeviceManufacturer, new RequiredLenghtValidation(0, FieldValidationConstants.MaxDeviceManucafturerCharactersLenght) },
            { XLSTypes.DeviceModel, new RequiredLenghtValidation(0, FieldValidationConstants.MaxDeviceModelCharactersLength) },
            { XLSTypes.DeviceSerialNumer, new RequiredLenghtValidation(0, FieldValidationConstants.MaxDeviceSerialNumberCharactersLength) },
            { XLSTypes.DeviceDescription, new RequiredLenghtValidation(0, FieldValidationConstants.MaxDescriptionCharactersLength) },
            { XLSTypes.DeviceDescription1, new RequiredLenghtValidation(0, FieldValidationConstants.MaxDescriptionCharactersLength) },
            { XLSTypes.DeviceDescription2, new RequiredLenghtValidation(0, FieldValidationConstants.MaxDescriptionCharactersLength) },
            { XLSTypes.DeviceDescription3, new RequiredLenghtValidation(0, FieldValidationConstants.MaxDescriptionCharactersLength) },
        };

        /// <summary>Whole numbers in a range: auto procedure (3 digits), test interval in months (2 digits), year made.</summary>
        public static readonly Dictionary<XLSTypes, RequiredLenghtValidation> _nonRequiredRangeValidation = new Dictionary<XLSTypes, RequiredLenghtValidation>
        {
            { XLSTypes.DeviceAutoprocedure, new RequiredLenghtValidation(0, 999) },
            { XLSTypes.DeviceCycle, new RequiredLenghtValidation(1, 99) },
            { XLSTypes.DeviceYearOfProduction, new RequiredLenghtValidation(1000, 9999) },
        };

        /// <summary>Non-negative numbers of limited length: nominal voltage, current and power.</summary>
        public static readonly Dictionary<XLSTypes, RequiredLenghtValidation> _nonRequiredNumberValidation = new Dictionary<XLSTypes, RequiredLenghtValidation>
        {
            { XLSTypes.DeviceVoltage, new RequiredLenghtValidation(1, FieldValidationConstants.MaxDeviceNominalVCharactersLength) },
            { XLSTypes.DeviceTension, new RequiredLenghtValidation(1, FieldValidationConstants.MaxDeviceNominalICharactersLength) },
            { XLSTypes.DevicePower, new RequiredLenghtValidation(1, FieldValidationConstants.MaxDeviceNominalPCharactersLength) },
        };

        /// <summary>The name of an imported column as the XLS import panel shows it.</summary>
        public static string GetTrait(XLSTypes type)
        {
            // Labels are shared where a client column and a device column mean the same thing. For
            // example, ClientId and DeviceId both return Resource.ID, so a label alone does not
            // tell which part of the sheet a column belongs to.
            switch (type)
            {
                case XLSTypes.ClientId:
                case XLSTypes.DeviceId: return Resource.ID;
                case XLSTypes.ClientName:
                case XLSTypes.DeviceName: return Resource.Name;
                case XLSTypes.ClientAddress: return Resource.Address;
                case XLSTypes.ClientZipCode: return Resource.PostalCode;
                case XLSTypes.ClientCity: return Resource.City;
                case XLSTypes.ClientEmail: return Resource.Email;
                case XLSTypes.ClientPhoneNumber: return Resource.PhoneNumber;
                case XLSTypes.DeviceManufacturer: return Resource.Manufacturer;
                case XLSTypes.DeviceAutoprocedure: return Resource.Autoprocedure;
                case XLSTypes.DeviceCycle: return Resource.Cycle;
                case XLSTypes.DeviceModel: return Resource.Model;
                case XLSTypes.DeviceSerialNumer: return Resource.SerialNumber;
                case XLSTypes.DeviceYearOfProduction: return Resource.YearOfManufacture;
                case XLSTypes.DeviceClass: return Resource.Class;
                // The label follows the resource key chosen here, not the enum member's name.
                // DeviceTension is shown with the NominalI text, and DeviceVoltage with the
                // Voltage text.
                case XLSTypes.DeviceTension: return Resource.NominalI;
                case XLSTypes.DeviceVoltage: return Resource.Voltage;
                case XLSTypes.DevicePower: return Resource.Power;
                case XLSTypes.DeviceDescription: return Resource.Description;
                case XLSTypes.DeviceDescription1: return Resource.Description1;
                case XLSTypes.DeviceDescription2: return Resource.Description2;
                case XLSTypes.DeviceDescription3: return Resource.Description3;
                // A column without its own case, such as a member later added to XLSTypes, falls
                // back to the enum member's name. For example, DeviceClass would be shown as
                // "DeviceClass" if its case were removed.
                default: return type.ToString();
            }
        }
    }
}
