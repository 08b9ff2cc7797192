/*
 * Translates tree detail keys, stored as enum member names, into localized labels and back again.
 * GetTreeDetailName first tries a key as a location detail, then as a device detail, using the
 * private device switch for the second step. TreeDetailsStrToEnumDictionary does the reverse: it
 * compares a label with the text the Resource properties return at the time of the call and gives
 * back the member name as a string. A label only maps back if it matches that current resource
 * text exactly.
 */
using DataTypes.Enums;
using Helpers;
using LangDictionary.Properties;

namespace MVVM.Dictionary
{
    public static class TreeDetailsDictionary
    {
        /// <summary>
        /// Returns the localized label for a device detail; any value without a case yields an
        /// empty string, which GetTreeDetailName passes on to its caller.
        /// </summary>
        private static string TranslateDeviceDetailType(TREE_DETAILS_DEVICE_TYPES detailType)
        {
            switch (detailType)
            {
                case TREE_DETAILS_DEVICE_TYPES.SerialNumber:
                    return LangDictionary.Properties.Resource.SerialNumber;
                case TREE_DETAILS_DEVICE_TYPES.Manufacturer:
                    return LangDictionary.Properties.Resource.Manufacturer;
                case TREE_DETAILS_DEVICE_TYPES.Model:
                    return LangDictionary.Properties.Resource.Model;
                case TREE_DETAILS_DEVICE_TYPES.DeviceClass:
                    return LangDictionary.Properties.Resource.Class;
                case TREE_DETAILS_DEVICE_TYPES.MadeYear:
                    return LangDictionary.Properties.Resource.YearOfManufacture;
                case TREE_DETAILS_DEVICE_TYPES.TestInterval:
                    return LangDictionary.Properties.Resource.Cycle;
                case TREE_DETAILS_DEVICE_TYPES.Description:
                    return LangDictionary.Properties.Resource.Description;
                case TREE_DETAILS_DEVICE_TYPES.Custom1:
                    return LangDictionary.Properties.Resource.Description1;
                case TREE_DETAILS_DEVICE_TYPES.Custom2:
                    return LangDictionary.Properties.Resource.Description2;
                case TREE_DETAILS_DEVICE_TYPES.Custom3:
                    return LangDictionary.Properties.Resource.Description3;
                case TREE_DETAILS_DEVICE_TYPES.AutoTestMethod:
                    return LangDictionary.Properties.Resource.Autoprocedure;
                case TREE_DETAILS_DEVICE_TYPES.Date:
                    return LangDictionary.Properties.Resource.Date;
                case TREE_DETAILS_DEVICE_TYPES.DateOfNextTest:
                    return LangDictionary.Properties.Resource.TestNextDate;
                case TREE_DETAILS_DEVICE_TYPES.NominalI:
                    return LangDictionary.Properties.Resource.NominalIWithUnit;
                case TREE_DETAILS_DEVICE_TYPES.NominalP:
                    return LangDictionary.Properties.Resource.PowerWithUnit;
                case TREE_DETAILS_DEVICE_TYPES.NominalV:
                    return LangDictionary.Properties.Resource.VoltageWithUnit;
                default:
                    return "";
            }
        }

        /// <summary>
        /// Returns an empty string when the key names neither a location detail nor a device
        /// detail. Example: "City" gets Resource.City in the first switch, so the device lookup is
        /// skipped.
        /// </summary>
        public static string GetTreeDetailName(int treeType, string datailListKey)
        {
            // Stays empty unless a location case assigns it; the emptiness check below relies on
            // this starting value.
            string _retVal = "";

            // Null and empty keys are replaced with "Default" before parsing, so both are treated
            // the same as that name.
            if (datailListKey == "" || datailListKey == null)
                datailListKey = "Default";

            switch (EnumTools.TryParseEnum<TREE_DETAILS_LOCALIZATION_TYPES>(datailListKey))
            {
                case TREE_DETAILS_LOCALIZATION_TYPES.Address:
                    _retVal = LangDictionary.Properties.Resource.Address;
                    break;
                case TREE_DETAILS_LOCALIZATION_TYPES.City:
                    _retVal = LangDictionary.Properties.Resource.City;
                    break;
                case TREE_DETAILS_LOCALIZATION_TYPES.ZipCode:
                    _retVal = LangDictionary.Properties.Resource.PostalCode;
                    break;
                case TREE_DETAILS_LOCALIZATION_TYPES.PhoneNumber:
                    _retVal = LangDictionary.Properties.Resource.Telephone;
                    break;
                case TREE_DETAILS_LOCALIZATION_TYPES.Email:
                    _retVal = LangDictionary.Properties.Resource.Email;
                    break;
                case TREE_DETAILS_LOCALIZATION_TYPES.ContactPerson:
                    _retVal = LangDictionary.Properties.Resource.ContactPerson;
                    break;
                case TREE_DETAILS_LOCALIZATION_TYPES.Country:
                    _retVal = LangDictionary.Properties.Resource.Country;
                    break;
                case TREE_DETAILS_LOCALIZATION_TYPES.IdVAT:
                    _retVal = LangDictionary.Properties.Resource.IdVAT;
                    break;
            }

            // An empty result, from either no matching location case or an empty resource string,
            // sends the same key on to the device lookup. For example, when the key is
            // SerialNumber and no location case was selected, the second parse maps it to
            // Resource.SerialNumber.
            if (string.IsNullOrEmpty(_retVal))
            {
                _retVal = TranslateDeviceDetailType(EnumTools.TryParseEnum<TREE_DETAILS_DEVICE_TYPES>(datailListKey));
            }

            return _retVal;
        }

        /// <summary>
        /// Reverses GetTreeDetailName: it compares the label with each resource string in turn and
        /// returns the matching enum member name. Comparison is ordinal and case-sensitive, and the
        /// first matching branch wins, so if two resource strings held the same text the earlier
        /// branch decides.
        /// </summary>
        public static string TreeDetailsStrToEnumDictionary(string name)
        {
            string _retVal = "";

            if (name == Resource.SerialNumber)
            {
                _retVal = TREE_DETAILS_DEVICE_TYPES.SerialNumber.ToString();
            }
            else if (name == Resource.Manufacturer)
            {
                _retVal = TREE_DETAILS_DEVICE_TYPES.Manufacturer.ToString();
            }
            else if (name == Resource.Model)
            {
                _retVal = TREE_DETAILS_DEVICE_TYPES.Model.ToString();
            }
            else if (name == Resource.YearOfManufacture)
            {
                _retVal = TREE_DETAILS_DEVICE_TYPES.MadeYear.ToString();
            }
            else if (name == Resource.Cycle)
            {
                _retVal = TREE_DETAILS_DEVICE_TYPES.TestInterval.ToString();
            }
            else if (name == Resource.Class)
            {
                _retVal = TREE_DETAILS_DEVICE_TYPES.DeviceClass.ToString();
            }
            else if (name == Resource.NominalIWithUnit || name == Resource.NominalI)
            {
                // The label with its unit and the plain label both map to the same member, so
                // either form of a column name is accepted; power and voltage below work the same
                // way.
                _retVal = TREE_DETAILS_DEVICE_TYPES.NominalI.ToString();
            }
            else if (name == Resource.PowerWithUnit || name == Resource.Power)
            {
                _retVal = TREE_DETAILS_DEVICE_TYPES.NominalP.ToString();
            }
            else if (name == Resource.VoltageWithUnit || name == Resource.Voltage)
            {
                _retVal = TREE_DETAILS_DEVICE_TYPES.NominalV.ToString();
            }
            else if (name == Resource.Date)
            {
                _retVal = TREE_DETAILS_DEVICE_TYPES.Date.ToString();
            }
            else if (name == Resource.Autoprocedure)
            {
                _retVal = TREE_DETAILS_DEVICE_TYPES.AutoTestMethod.ToString();
            }
            else if (name == Resource.Description)
            {
                _retVal = TREE_DETAILS_DEVICE_TYPES.Description.ToString();
            }
            else if (name == Resource.Description1)
            {
                _retVal = TREE_DETAILS_DEVICE_TYPES.Custom1.ToString();
            }
            else if (name == Resource.Description2)
            {
                _retVal = TREE_DETAILS_DEVICE_TYPES.Custom2.ToString();
            }
            else if (name == Resource.Description3)
            {
                _retVal = TREE_DETAILS_DEVICE_TYPES.Custom3.ToString();
            }
            else if (name == Resource.Address)
            {
                // Address through Email, Country and IdVAT give member names that
                // GetTreeDetailName resolves in its first switch.
                _retVal = TREE_DETAILS_LOCALIZATION_TYPES.Address.ToString();
            }
            else if (name == Resource.PostalCode)
            {
                _retVal = TREE_DETAILS_LOCALIZATION_TYPES.ZipCode.ToString();
            }
            else if (name == Resource.City)
            {
                _retVal = TREE_DETAILS_LOCALIZATION_TYPES.City.ToString();
            }
            else if (name == Resource.PhoneNumber || name == Resource.Telephone)
            {
                // Both the phone-number and telephone resource texts lead to PhoneNumber; in the
                // other direction, GetTreeDetailName labels PhoneNumber with Resource.Telephone.
                _retVal = TREE_DETAILS_LOCALIZATION_TYPES.PhoneNumber.ToString();
            }
            else if (name == Resource.ContactPerson)
            {
                _retVal = TREE_DETAILS_LOCALIZATION_TYPES.ContactPerson.ToString();
            }
            else if (name == Resource.Email)
            {
                _retVal = TREE_DETAILS_LOCALIZATION_TYPES.Email.ToString();
            }
            else if (name == Resource.TestNextDate)
            {
                _retVal = TREE_DETAILS_LOCALIZATION_TYPES.DateOfNextTest.ToString();
            }
            else if (name == Resource.Country)
            {
                _retVal = TREE_DETAILS_LOCALIZATION_TYPES.Country.ToString();
            }
            else if (name == Resource.IdVAT)
            {
                _retVal = TREE_DETAILS_LOCALIZATION_TYPES.IdVAT.ToString();
            }

            // An unmatched, null or empty name returns an empty string rather than throwing.
            return _retVal;
        }
    }
}
