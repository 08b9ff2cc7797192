/*
 * Checks the fields of a client's detail list before it is accepted, stopping at the first rule
 * that fails and showing one warning popup for it. The first two entries are read by position as
 * an identifier and a name. IsFieldsValidated hands the rest, one at a time, to
 * IsFieldsValidated1, which checks each by its key. The identifier and name get range or length
 * checks plus a character check, while keyed fields get only a maximum length. The Examine methods
 * return true when a length is over its limit, so true means the value is rejected.
 */
using DataTypes;
using DataTypes.Enums;
using LangDictionary.Properties;
using MVVM.CustomControls;
using MVVM.WindowService;
using System.Collections.ObjectModel;


namespace MVVM.Validations
{
    public class ClientFieldValidation : FieldValidationExtension
    {
        /// <summary>
        /// Show message
        /// </summary>
        private MessagePopupWindow msg;
        /// <summary>
        /// Returns true only when every check passes; on the first failure it shows one popup and
        /// returns false, so later fields are not examined. The list must hold at least two
        /// entries, since indexes 0 and 1 are read without a count check, and entry 0's Value must
        /// be non-null because its Length is read directly.
        /// </summary>
        public bool IsFieldsValidated(ObservableCollection<Detail> detailList)
        {
            // ExamineShortName receives only the length; a true result is treated as failure, and
            // the warning it triggers quotes both the minimum and maximum identifier lengths.
            if (this.ExamineShortName(detailList[0].Value.Length))
            {
                Message(LangDictionary.Properties.Resource.Warning, LangDictionary.Properties.Resource.ClientsIDValidation + " " + DataTypes.FieldValidationConstants.MinClientIdCharactersLength.ToString() + " " + LangDictionary.Properties.Resource.ValidationAnd + " " + DataTypes.FieldValidationConstants.MaxClientIdCharactersLenght.ToString() + " " + LangDictionary.Properties.Resource.Characters);
                return false;
            }
            if (this.ExamineShortName(detailList[0].Value.Length))
            {
                Message(LangDictionary.Properties.Resource.Warning, LangDictionary.Properties.Resource.ClientsIDValidation + " " + DataTypes.FieldValidationConstants.MinClientIdCharactersLength.ToString() + " " + LangDictionary.Properties.Resource.ValidationAnd + " " + DataTypes.FieldValidationConstants.MaxClientIdCharactersLenght.ToString() + " " + LangDictionary.Properties.Resource.Characters);
                return false;
            }
            // The character check runs after the length check, so an identifier that fails both
            // gets only the length warning.
            if(this.ExamineNotAllowedCharacter(detailList[0].Value))
            {
                Message(Resource.Warning, Resource.NotAllowedChar);
                return false;
            }
            // A null name skips both name checks, so an absent name is accepted; an empty string
            // is not null and goes on to the length range check.
            if (detailList[1].Value != null)
            {
                // Both bounds are inclusive: with, say, a minimum of 2 and a maximum of 50,
                // lengths 2 through 50 pass and 1 or 51 fail.
                if (detailList[1].Value.Length > DataTypes.FieldValidationConstants.MaxClientNameCharactersLength || detailList[1].Value.Length < DataTypes.FieldValidationConstants.MinClientNameCharactersLength)
                {
                    // This branch builds the popup itself rather than calling Message, keeping it
                    // in msg and showing it with ShowDialog before returning false.
                    msg = new MessagePopupWindow(LangDictionary.Properties.Resource.Warning, LangDictionary.Properties.Resource.ClientsNameValidation + " " + DataTypes.FieldValidationConstants.MinClientNameCharactersLength.ToString() + " " + LangDictionary.Properties.Resource.ValidationAnd + " " + DataTypes.FieldValidationConstants.MaxClientNameCharactersLength.ToString() + " " + LangDictionary.Properties.Resource.Characters, MESSAGE_POPUP_TYPES.Ok);
                    msg.ShowDialog();
                    return false;
                }
            }
            // The name's character check runs only for a non-null name whose length already
            // passed.
            if(detailList[1].Value != null && this.ExamineNotAllowedCharacter(detailList[1].Value))
            {
                Message(Resource.Warning, Resource.NotAllowedChar);
                return false;
            }

            bool flag = true;
            // Entries from index 2 on are checked by key in list order; with exactly two entries
            // the loop does not run and the method returns true.
            for (int i = 2; i < detailList.Count; i++)
            {
                flag = IsFieldsValidated1(detailList[i].Key, detailList[i].Value);
                if (!flag)
                {
                    return false;
                }
            }
            // Reached only when no keyed field failed, so flag is true here.
            return flag;
        }

        /// <summary>
        /// Turns the key into a TREE_DETAILS_CLIENT_TYPES value via TreeDetailsStrToEnumDictionary
        /// and EnumTools.TryParseEnum, then applies the maximum length for that field type. A key
        /// whose result matches none of the six cases returns true without a check, and no minimum
        /// is applied, so an empty value passes.
        /// </summary>
        private bool IsFieldsValidated1(string detailListKey, string detailListValue)
        {
            switch (Helpers.EnumTools.TryParseEnum<DataTypes.Enums.TREE_DETAILS_CLIENT_TYPES>(Dictionary.TreeDetailsDictionary.TreeDetailsStrToEnumDictionary(detailListKey)))
            {
                case DataTypes.Enums.TREE_DETAILS_CLIENT_TYPES.Address:
                    // Strictly greater fails: a value exactly at the maximum is accepted, and the
                    // same holds for every case below.
                    if (detailListValue.Length > DataTypes.FieldValidationConstants.MaxClientAdressCharactersLength)
                    {
                        msg = new MessagePopupWindow(LangDictionary.Properties.Resource.Warning, LangDictionary.Properties.Resource.ClientsAddressValidation + " " + DataTypes.FieldValidationConstants.MaxClientAdressCharactersLength.ToString() + LangDictionary.Properties.Resource.Characters, MESSAGE_POPUP_TYPES.Ok);
                        msg.ShowDialog();
                        return false;
                    }
                    break;
                case DataTypes.Enums.TREE_DETAILS_CLIENT_TYPES.City:
                    if (detailListValue.Length > DataTypes.FieldValidationConstants.MaxClientCityCharactersLength)
                    {
                        msg = new MessagePopupWindow(LangDictionary.Properties.Resource.Warning, LangDictionary.Properties.Resource.ClientsCityValidation + " " + DataTypes.FieldValidationConstants.MaxClientCityCharactersLength.ToString() + " " + LangDictionary.Properties.Resource.Characters, MESSAGE_POPUP_TYPES.Ok);
                        msg.ShowDialog();
                        return false;
                    }
                    break;
                case DataTypes.Enums.TREE_DETAILS_CLIENT_TYPES.ZipCode:
                    if (detailListValue.Length > DataTypes.FieldValidationConstants.MaxPostalCodeCharactersLength)
                    {
                        msg = new MessagePopupWindow(LangDictionary.Properties.Resource.Warning, LangDictionary.Properties.Resource.ClientsPostalCodeValidation + " " + DataTypes.FieldValidationConstants.MaxPostalCodeCharactersLength.ToString() + " " + LangDictionary.Properties.Resource.Characters, MESSAGE_POPUP_TYPES.Ok);
                        msg.ShowDialog();
                        return false;
                    }
                    break;
                case DataTypes.Enums.TREE_DETAILS_CLIENT_TYPES.PhoneNumber:
                    if (detailListValue.Length > DataTypes.FieldValidationConstants.MaxPhoneNumberCharactersLength)
                    {
                        msg = new MessagePopupWindow(LangDictionary.Properties.Resource.Warning, LangDictionary.Properties.Resource.ClientsPhoneNumberValidation + " " + DataTypes.FieldValidationConstants.MaxPhoneNumberCharactersLength.ToString() + " " + LangDictionary.Properties.Resource.Characters, MESSAGE_POPUP_TYPES.Ok);
                        msg.ShowDialog();
                        return false;
                    }
                    break;
                case DataTypes.Enums.TREE_DETAILS_CLIENT_TYPES.Email:
                    if (detailListValue.Length > DataTypes.FieldValidationConstants.MaxEmailNumberCharactersLength)
                    {
                        msg = new MessagePopupWindow(LangDictionary.Properties.Resource.Warning, LangDictionary.Properties.Resource.ClientsEmailValidation + " " + DataTypes.FieldValidationConstants.MaxEmailNumberCharactersLength.ToString() + " " + LangDictionary.Properties.Resource.Characters, MESSAGE_POPUP_TYPES.Ok);
                        msg.ShowDialog();
                        return false;
                    }
                    break;
                case DataTypes.Enums.TREE_DETAILS_CLIENT_TYPES.Description:
                    if (detailListValue.Length > DataTypes.FieldValidationConstants.MaxDescriptionCharactersLength)
                    {
                        msg = new MessagePopupWindow(LangDictionary.Properties.Resource.Warning, LangDictionary.Properties.Resource.DescriptionValidation + " " + DataTypes.FieldValidationConstants.MaxLocalizationDescriptionCharactersLength.ToString() + " " + LangDictionary.Properties.Resource.Characters, MESSAGE_POPUP_TYPES.Ok);
                        msg.ShowDialog();
                        return false;
                    }
                    break;
            }
            return true;
        }

        /// <summary>
        /// Same comparisons as IsFieldsValidated1 but without a popup: true means too long, e.g.
        /// with a limit of 100, a length of 101 returns true and 100 returns false.
        /// </summary>
        public bool ExamineAddress(int length)
        {
            return (length > DataTypes.FieldValidationConstants.MaxClientAdressCharactersLength);
        }

        public bool ExamineCity(int length)
        {
            return (length > DataTypes.FieldValidationConstants.MaxClientCityCharactersLength);
        }

        public bool ExamineZipCode(int length)
        {
            return (length > DataTypes.FieldValidationConstants.MaxPostalCodeCharactersLength);
        }

        public bool ExaminePhoneNumber(int length)
        {
            return (length > DataTypes.FieldValidationConstants.MaxPhoneNumberCharactersLength);
        }

        public bool ExamineEmail(int length)
        {
            return (length > DataTypes.FieldValidationConstants.MaxEmailNumberCharactersLength);
        }
    }
}
