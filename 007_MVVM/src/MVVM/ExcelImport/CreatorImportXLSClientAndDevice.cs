/*
 * Turns one spreadsheet row into a client or device import object after checking its mapped cell
 * values. Each CheckImportXLSElement overload first asks the validator whether the row's mapping
 * covers the required columns. It then runs the required values through length validation and goes
 * on only if at least one comes back non-empty. Optional values are routed to the validator whose
 * rule table holds their key, and each object property is read from that validator's output, with
 * an empty string when the key is absent. A row that fails these checks yields null, and so does
 * any exception, which is logged.
 */
using DataTypes;
using Database;
using Domain.Client;
using System.Collections.Generic;
using System.Data.OleDb;
using System;
using System.Linq;
using Domain.Settings;
using Database.Controllers;
using MVVM.Dictionary;
using Helpers;
using MVVM.ExcelModel;

namespace MVVM.ExcelImport
{
    public class CreatorImportXLSClientAndDevice
    {
        /// <summary>
        /// One validator instance is shared by both overloads, so every check and every report
        /// entry for a row goes through it.
        /// </summary>
        private readonly ValidatorManager _validatorManager = new ValidatorManager();
        /// <summary>
        /// Columns that the row's mapping must cover before a client is built;
        /// AreRequiredFieldInExcel checks them against the trait-to-column map.
        /// </summary>
        private DataTypes.Enums.XLSTypes[] requiredFieldInExcelForClient =
        {
            DataTypes.Enums.XLSTypes.ClientId,
            DataTypes.Enums.XLSTypes.ClientName
        };

        /// <summary>
        /// For devices only the id column is mandatory; every other device column is optional.
        /// </summary>
        private DataTypes.Enums.XLSTypes[] requiredFieldInExcelForDevice =
        {
            DataTypes.Enums.XLSTypes.DeviceId
        };

        /// <summary>
        /// Client overload. The two value dictionaries hold the row's raw values keyed by field,
        /// the trait map links fields to their chosen columns, and raportChanges collects
        /// validation notes tagged with rowNumer. The importXLSClient argument is not read; a new
        /// ImportClient or null is returned.
        /// </summary>
        public ImportClient CheckImportXLSElement(ref System.Data.Common.DbDataReader reader, ImportClient importXLSClient, Dictionary<DataTypes.Enums.XLSTypes, string> validateRequiedSelectedValue, 
            Dictionary<DataTypes.Enums.XLSTypes, string> validateNonRequiedSelectedValue, Dictionary<DataTypes.Enums.XLSTypes, string> _traitWithSelectedXLSColumn,
            ref Notepad raportChanges, int rowNumer)
        {
            try
            {
                bool existRequired = _validatorManager.AreRequiredFieldInExcel(reader, requiredFieldInExcelForClient, _traitWithSelectedXLSColumn);

                if (existRequired)
                {
                    // The final true marks these as required fields for the validator; the same
                    // call with false is used for the optional ones.
                    Dictionary<DataTypes.Enums.XLSTypes, string> validateRequiedString = _validatorManager.ValidateExcelFieldsStringLenght(validateRequiedSelectedValue,
                        _traitWithSelectedXLSColumn, XLSImportDictionary._requiredLenghtValidation, ref raportChanges, rowNumer, true);

                    // This is Any, not All: one non-empty required value is enough to go on, so
                    // another required value that came back null or empty does not stop the row by
                    // itself.
                    if (validateRequiedString.Any(x => (x.Value != null) && x.Value.Length > 0))
                    {
                        // string validations
                        Dictionary<DataTypes.Enums.XLSTypes, string> validateNonRequiedString = _validatorManager.ValidateExcelFieldsStringLenght(validateNonRequiedSelectedValue,
                            _traitWithSelectedXLSColumn, XLSImportDictionary._nonRequiredLenghtValidation, ref raportChanges, rowNumer, false);
                        // ClientId and ClientName use the indexer, so if the validator's result
                        // lacks either key a KeyNotFoundException is thrown and the catch below
                        // returns null. Optional fields missing from the result become
                        // string.Empty rather than null.
                        ImportClient client = new ImportClient()

                        {
                            ClientId = validateRequiedString[DataTypes.Enums.XLSTypes.ClientId],
                            ClientName = validateRequiedString[DataTypes.Enums.XLSTypes.ClientName],
                            ClientAddress = validateNonRequiedString.ContainsKey(DataTypes.Enums.XLSTypes.ClientAddress) ? validateNonRequiedString[DataTypes.Enums.XLSTypes.ClientAddress] : string.Empty,
                            ClientCity = validateNonRequiedString.ContainsKey(DataTypes.Enums.XLSTypes.ClientCity) ? validateNonRequiedString[DataTypes.Enums.XLSTypes.ClientCity] : string.Empty,
                            ClientEmail = validateNonRequiedString.ContainsKey(DataTypes.Enums.XLSTypes.ClientEmail) ? validateNonRequiedString[DataTypes.Enums.XLSTypes.ClientEmail] : string.Empty,
                            ClientPhoneNumber = validateNonRequiedString.ContainsKey(DataTypes.Enums.XLSTypes.ClientPhoneNumber) ? validateNonRequiedString[DataTypes.Enums.XLSTypes.ClientPhoneNumber] : string.Empty,
                            ClientZipCode = validateNonRequiedString.ContainsKey(DataTypes.Enums.XLSTypes.ClientZipCode) ? validateNonRequiedString[DataTypes.Enums.XLSTypes.ClientZipCode] : string.Empty
                        };

                        return client;
                    }
                }
                // Reached when the required columns are not mapped or no required value survived
                // validation; the caller gets null, the same as on an exception.
                return null;
            }
            catch (Exception e)
            {
                // The error is logged and swallowed, so a bad row does not throw out of this
                // method.
                Logger.LogError(e);
                return null;
            }
        }

        /// <summary>
        /// Device overload, with the same parameters and return contract as the client one; the
        /// ImportXLSDevice argument is likewise not read.
        /// </summary>
        public ImportXLSDevice CheckImportXLSElement(ref System.Data.Common.DbDataReader reader, ImportXLSDevice ImportXLSDevice, Dictionary<DataTypes.Enums.XLSTypes, string> validateRequiedSelectedValue, Dictionary<DataTypes.Enums.XLSTypes, string> validateNonRequiedSelectedValue, Dictionary<DataTypes.Enums.XLSTypes, string> _traitWithSelectedXLSColumn,
            ref Notepad raportChanges, int rowNumer)
        {
            try
            {
                bool existRequired = _validatorManager.AreRequiredFieldInExcel(reader, requiredFieldInExcelForDevice, _traitWithSelectedXLSColumn);

                if (existRequired)
                {
                    Dictionary<DataTypes.Enums.XLSTypes, string> validateRequiedString = _validatorManager.ValidateExcelFieldsStringLenght(validateRequiedSelectedValue,
                        _traitWithSelectedXLSColumn, XLSImportDictionary._requiredLenghtValidation, ref raportChanges, rowNumer, true);

                    if (validateRequiedString.Any(x => (x.Value != null) && x.Value.Length > 0))
                    {
                        // string validations
                        Dictionary<DataTypes.Enums.XLSTypes, string> validateNonRequiedStringRangeValidation = validateNonRequiedSelectedValue.Where(x => XLSImportDictionary._nonRequiredRangeValidation.ContainsKey(x.Key))
                            .ToDictionary(x => x.Key, x => x.Value);
                        // Optional values are split by which rule table contains their key: range
                        // rules just above, length rules here, number rules below. A key found in
                        // several tables lands in each matching subset, and a key found in none is
                        // dropped.
                        Dictionary<DataTypes.Enums.XLSTypes, string> validateNonRequiedStringLenghtValidation = validateNonRequiedSelectedValue.Where(x => XLSImportDictionary._nonRequiredLenghtValidation.ContainsKey(x.Key))
                            .ToDictionary(x => x.Key, x => x.Value);

                        Dictionary<DataTypes.Enums.XLSTypes, string> validateNonRequiedIntNumberValidation = validateNonRequiedSelectedValue.Where(x => XLSImportDictionary._nonRequiredNumberValidation.ContainsKey(x.Key))
                            .ToDictionary(x => x.Key, x => x.Value);
                        // DeviceClass gets its own subset because it goes to a dedicated
                        // class-value check rather than a table-driven one.
                        Dictionary<DataTypes.Enums.XLSTypes, string> validateNonRequiedIntMeasureValue = validateNonRequiedSelectedValue.Where(x => (x.Key == DataTypes.Enums.XLSTypes.DeviceClass))
                            .ToDictionary(x => x.Key, x => x.Value);

                        // Only the values picked by the length filter are length-validated here,
                        // unlike the client overload, which passes the whole optional set.
                        Dictionary<DataTypes.Enums.XLSTypes, string> validateNonRequiedString = _validatorManager.ValidateExcelFieldsStringLenght(validateNonRequiedStringLenghtValidation,
                            _traitWithSelectedXLSColumn, XLSImportDictionary._nonRequiredLenghtValidation, ref raportChanges, rowNumer, false);

                        // int validations
                        Dictionary<DataTypes.Enums.XLSTypes, string> validateNonRequiedRangeXLS = _validatorManager.ValidateExcelFieldsIntRange(validateNonRequiedStringRangeValidation,
                            _traitWithSelectedXLSColumn, XLSImportDictionary._nonRequiredRangeValidation, ref raportChanges, rowNumer, false);
                        // The number check's output supplies voltage, tension and power.
                        Dictionary<DataTypes.Enums.XLSTypes, string> validateNonRequiedIntNumberXLS = _validatorManager.ValidateExcelFieldsNumber(validateNonRequiedIntNumberValidation, 
                            _traitWithSelectedXLSColumn, XLSImportDictionary._nonRequiredNumberValidation, ref raportChanges, rowNumer, false);

                        // The class-value check takes no rule table, and its output supplies
                        // DeviceClass only.
                        Dictionary<DataTypes.Enums.XLSTypes, string> validateNonRequiedIntValueXLS = _validatorManager.ValidateExcelFieldsClassValue(validateNonRequiedIntMeasureValue,
                            _traitWithSelectedXLSColumn, ref raportChanges, rowNumer, false);

                        // Each property reads from the result of the validator that handled its
                        // field: length results for text, range results for autoprocedure, cycle
                        // and year, number results for voltage, tension and power. The single out
                        // variable value is reused across all initializers, and a missing key
                        // yields string.Empty.
                        ImportXLSDevice importXLSDevice = new ImportXLSDevice()
                        {
                            DeviceId = validateRequiedString.TryGetValue(DataTypes.Enums.XLSTypes.DeviceId, out string value) ? value : string.Empty,
                            DeviceName = validateNonRequiedString.TryGetValue(DataTypes.Enums.XLSTypes.DeviceName, out value) ? value : string.Empty,
                            DeviceManufacturer = validateNonRequiedString.TryGetValue(DataTypes.Enums.XLSTypes.DeviceManufacturer, out value) ? value : string.Empty,
                            DeviceAutoprocedure = validateNonRequiedRangeXLS.TryGetValue(DataTypes.Enums.XLSTypes.DeviceAutoprocedure, out value) ? value : string.Empty,
                            DeviceCycle = validateNonRequiedRangeXLS.TryGetValue(DataTypes.Enums.XLSTypes.DeviceCycle, out value) ? value : string.Empty,
                            DeviceModel = validateNonRequiedString.TryGetValue(DataTypes.Enums.XLSTypes.DeviceModel, out value) ? value : string.Empty,
                            DeviceSerialNumer = validateNonRequiedString.TryGetValue(DataTypes.Enums.XLSTypes.DeviceSerialNumer, out value) ? value : string.Empty,
                            DeviceYearOfProduction = validateNonRequiedRangeXLS.TryGetValue(DataTypes.Enums.XLSTypes.DeviceYearOfProduction, out value) ? value : string.Empty,
                            DeviceClass = validateNonRequiedIntValueXLS.TryGetValue(DataTypes.Enums.XLSTypes.DeviceClass, out value) ? value : string.Empty,
                            DeviceVoltage = validateNonRequiedIntNumberXLS.TryGetValue(DataTypes.Enums.XLSTypes.DeviceVoltage, out value) ? value : string.Empty,
                            DeviceTension = validateNonRequiedIntNumberXLS.TryGetValue(DataTypes.Enums.XLSTypes.DeviceTension, out value) ? value : string.Empty,
                            DevicePower = validateNonRequiedIntNumberXLS.TryGetValue(DataTypes.Enums.XLSTypes.DevicePower, out value) ? value : string.Empty,
                            DeviceDescription = validateNonRequiedString.TryGetValue(DataTypes.Enums.XLSTypes.DeviceDescription, out value) ? value : string.Empty,
                            DeviceDescription1 = validateNonRequiedString.TryGetValue(DataTypes.Enums.XLSTypes.DeviceDescription1, out value) ? value : string.Empty,
                            DeviceDescription2 = validateNonRequiedString.TryGetValue(DataTypes.Enums.XLSTypes.DeviceDescription2, out value) ? value : string.Empty,
                            DeviceDescription3 = validateNonRequiedString.TryGetValue(DataTypes.Enums.XLSTypes.DeviceDescription3, out value) ? value : string.Empty,
                        };

                        return importXLSDevice;
                    }

                }
                // Same null result as the client overload when the required columns are unmapped
                // or no required value is non-empty.
                return null;
            }
            catch (Exception e)
            {
                Logger.LogError(e);
                return null;
            }
        }
    }

    /// <summary>
    /// Holds a minimum and a maximum string length as one pair.
    /// </summary>
    public class RequiredLenghtValidation
    {
        public int MaxLenght { get; set; }
        public int MinLenght { get; set; }

        /// <summary>
        /// Takes min first and max second, the reverse of the property order: new
        /// RequiredLenghtValidation(1, 50) gives MinLenght 1 and MaxLenght 50.
        /// </summary>
        public RequiredLenghtValidation(int min, int max)
        {
            MaxLenght = max;
            MinLenght = min;
        }
    }
}
