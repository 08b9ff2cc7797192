/*
 * Checks the detail entries of a localization before they are accepted, and shows a modal warning
 * popup at the first entry that fails. IsFieldsValidated always treats the first entry as the
 * name, whatever its key, and checks it against a minimum and a maximum length. It then passes
 * each remaining key/value pair to IsFieldsValidated1. That method turns the key into a
 * TREE_DETAILS_LOCALIZATION_TYPES value and applies the matching maximum-length check. The Examine
 * methods return true when a length is too long, so true means invalid.
 */
using System.Collections.ObjectModel;
using System.Runtime.Remoting.Contexts;
using System.Windows;
using DataTypes;
using DataTypes.Enums;
using Helpers;
using MVVM.CustomControls;
using MVVM.Dictionary;
using MVVM.WindowService;

namespace MVVM.Validations
{
    /// <summary>
    /// Klasa ktorej zadaniem jest dokonywanie wstepnej weryfikacji poprawnosci wpisanych znakow
    /// </summary>
    public class LocalizationFieldValidation : FieldValidationExtension
    {
        /// <summary>
        /// Holds the most recently created warning popup, and each failing check replaces it. The
        /// inherited Message helper builds its own popup instead.
        /// </summary>
        MessagePopupWindow msg;

        /// <summary>
        /// Funkcja detonujaca wszystkie wykonywane przez nia funkcje weryfikacyjne
        /// </summary>
        /// <param name="detailList"></param>
        /// <returns></returns>
        public bool IsFieldsValidated(ObservableCollection<Detail> detailList)
        {
            // The list must hold at least one entry with a non-null Value, or the indexing or the
            // Length call throws. Both bounds are inclusive: a length equal to the minimum or the
            // maximum passes.
            if (detailList[0].Value.Length > FieldValidationConstants.MaxLocalizationNameCharactersLength ||
                detailList[0].Value.Length < FieldValidationConstants.MinLocalizationNameCharactersLength)
            {
                // The text joins localized resource strings and the two bounds with single spaces,
                // so it follows the current UI language.
                msg = new MessagePopupWindow(LangDictionary.Properties.Resource.Warning, LangDictionary.Properties.Resource.Name +
                    " " + LangDictionary.Properties.Resource.MustContainsBetween + " " + FieldValidationConstants.MinLocalizationNameCharactersLength +
                    " " + LangDictionary.Properties.Resource.ValidationAnd + " " + FieldValidationConstants.MaxLocalizationNameCharactersLength + " " + LangDictionary.Properties.Resource.Characters);
                // ShowDialog blocks until the user closes the popup, so false is returned only
                // after the warning is dismissed.
                msg.ShowDialog();
                return false;
            }

            // Starts as true so that a list holding only the name entry counts as valid.
            bool valueReurn = true;
            // Starts at 1 because entry 0 was checked above. The loop stops at the first failure,
            // so a call shows at most one warning.
            for (int i = 1; i < detailList.Count; i++)
            {
                valueReurn = IsFieldsValidated1(detailList[i].Key, detailList[i].Value);
                if (valueReurn == false)
                {
                    return false;
                }
            }

            // Reached only when every entry has passed, so the value here is true.
            return valueReurn;
        }

        /// <summary>
        /// Checks one entry selected by its key. It returns false after showing a warning when the
        /// value is too long, and true otherwise, including for enum values that have no case
        /// below.
        /// </summary>
        private bool IsFieldsValidated1(string detailListKey,string detailListValue)
        {
            // The key is first mapped to an enum name by TreeDetailsDictionary and then parsed, so
            // the result for an unknown key depends on those two helpers.
            TREE_DETAILS_LOCALIZATION_TYPES tld =EnumTools.TryParseEnum<TREE_DETAILS_LOCALIZATION_TYPES>(TreeDetailsDictionary.TreeDetailsStrToEnumDictionary(detailListKey)) ;

            // using validations method specified in Field Validation
            switch (tld)
            {
                // Each case calls the matching Examine method, where true means too long; a length
                // equal to the maximum is allowed.
                case TREE_DETAILS_LOCALIZATION_TYPES.Address:
                    // A null Value throws here rather than failing validation.
                    if (ExamineAddress(detailListValue.Length))
                    {
                        msg = new MessagePopupWindow(LangDictionary.Properties.Resource.Warning, LangDictionary.Properties.Resource.Address +
                        " " + LangDictionary.Properties.Resource.MustHaveLessThan + " " + FieldValidationConstants.MaxLocalizationAdressCharactersLength + " " + LangDictionary.Properties.Resource.Characters);
                        msg.ShowDialog();
                        return false;
                    }
                    break;

                case TREE_DETAILS_LOCALIZATION_TYPES.City:
                    if (ExamineCity(detailListValue.Length))
                    {
                        msg = new MessagePopupWindow(LangDictionary.Properties.Resource.Warning, LangDictionary.Properties.Resource.City +
                        " " + LangDictionary.Properties.Resource.MustHaveLessThan + " " + FieldValidationConstants.MaxLocalizationCityCharactersLength + " " + LangDictionary.Properties.Resource.Characters);
                        msg.ShowDialog();
                        return false;
                    }
                    break;

                case TREE_DETAILS_LOCALIZATION_TYPES.ZipCode:
                    if (ExamineZipCode(detailListValue.Length))
                    {
                        msg = new MessagePopupWindow(LangDictionary.Properties.Resource.Warning, LangDictionary.Properties.Resource.PostalCode +
                        " " + LangDictionary.Properties.Resource.MustHaveLessThan + " " + FieldValidationConstants.MaxLocalizationPostalCodeCharactersLength + " " + LangDictionary.Properties.Resource.Characters);
                        msg.ShowDialog();
                        return false;
                    }
                    break;

                case TREE_DETAILS_LOCALIZATION_TYPES.PhoneNumber:
                    if (ExaminePhoneNumber(detailListValue.Length))
                    {
                        msg = new MessagePopupWindow(LangDictionary.Properties.Resource.Warning, LangDictionary.Properties.Resource.PhoneNumber +
                        " " + LangDictionary.Properties.Resource.MustHaveLessThan + " " + FieldValidationConstants.MaxLocalizationPhoneNumberCharactersLength + " " + LangDictionary.Properties.Resource.Characters);
                        msg.ShowDialog();
                        return false;
                    }
                    break;

                case TREE_DETAILS_LOCALIZATION_TYPES.Email:
                    if (ExamineEmail(detailListValue.Length))
                    {
                        msg = new MessagePopupWindow(LangDictionary.Properties.Resource.Warning, LangDictionary.Properties.Resource.Email +
                        " " + LangDictionary.Properties.Resource.MustHaveLessThan + " " + FieldValidationConstants.MaxLocalizationEmailNumberCharactersLength + " " + LangDictionary.Properties.Resource.Characters);
                        msg.ShowDialog();
                        return false;
                    }
                    break;

                // Description has no Examine method, so its limit is compared inline. Its message
                // uses a single resource text placed before the limit.
                case TREE_DETAILS_LOCALIZATION_TYPES.Description:
                    if (detailListValue.Length > FieldValidationConstants.MaxLocalizationDescriptionCharactersLength)
                    {
                        msg = new MessagePopupWindow(LangDictionary.Properties.Resource.Warning, LangDictionary.Properties.Resource.DescriptionValidation
                        + " " + FieldValidationConstants.MaxLocalizationDescriptionCharactersLength + " " + LangDictionary.Properties.Resource.Characters);
                        msg.ShowDialog();
                        return false;
                    }
                    break;
            }

            // Reached when the value fits its limit or the key matched no case.
            return true;
        }
        /// <summary>
        /// Sluzy do weryfikacji adresu
        /// </summary>
        /// <param name="length"></param>
        /// <returns></returns>
        public bool ExamineAddress(int length)
        {
            // True means invalid: with a maximum of M, length M+1 gives true and length M gives
            // false. There is no lower bound, so an empty address passes.
            return (length > FieldValidationConstants.MaxLocalizationAdressCharactersLength);
        }
        /// <summary>
        /// Sluzy do weryfikacji miasta
        /// </summary>
        /// <param name="length"></param>
        /// <returns></returns>
        public bool ExamineCity(int length)
        {
            // Same rule as the address check, using the city limit; zero length passes.
            return (length > FieldValidationConstants.MaxLocalizationCityCharactersLength);
        }
        /// <summary>
        /// Sluzy do weryfikacji kodu pocztowego
        /// </summary>
        /// <param name="length"></param>
        /// <returns></returns>
        public bool ExamineZipCode(int length)
        {
            // Only the length is checked, not the format of the postal code.
            return (length > FieldValidationConstants.MaxLocalizationPostalCodeCharactersLength);
        }
        /// <summary>
        /// Sluzy do weryfikacji numeru telefonu
        /// </summary>
        /// <param name="length"></param>
        /// <returns></returns>
        public bool ExaminePhoneNumber(int length)
        {
            // Counts characters of any kind, so spaces or separators count toward the limit.
            return (length > FieldValidationConstants.MaxLocalizationPhoneNumberCharactersLength);
        }
        /// <summary>
        /// Sluzy do weryfikacji poczty elektronicznej
        /// </summary>
        /// <param name="length"></param>
        /// <returns></returns>
        public bool ExamineEmail(int length)
        {
            // Only the length is checked; the value is not checked for email syntax.
            return (length > FieldValidationConstants.MaxLocalizationEmailNumberCharactersLength);
        }
    }
}
