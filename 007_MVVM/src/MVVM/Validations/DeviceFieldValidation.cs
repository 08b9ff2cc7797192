using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using DataTypes;
using DataTypes.Enums;
using Helpers;
using LangDictionary.Properties;
using MVVM.CustomControls;
using MVVM.WindowService;
namespace MVVM.Validations
{
    /// <summary>
    /// Klasa sluzi do walidacji pol formularza wprowadzanego urzadzenia
    /// </summary>
    public class DeviceFieldValidation : FieldValidationExtension
    {

        /// <summary>
        /// Funkcja sluzi do wykonania wszystkich wstepnych walidacji pol formularza przed wprowadzeniem do bazy danych
        /// </summary>
        /// <param name="detailList"></param>
        /// <returns></returns>
        public bool IsFieldsValidated(ObservableCollection<Detail> detailList)
        {
            // Entry 0 is the ID and entry 1 is the name. Both are checked first, and the per-key
            // checks start at index 2. Examine* methods return true when a value is invalid.
            if (ExamineShortName(detailList[0].Value.Length))
            {
                Message(Resource.Warning, Resource.ID + " " + Resource.MustContainsBetween + " " +
                FieldValidationConstants.MinDeviceIdCharactersLength + " " + Resource.ValidationAnd + " " + FieldValidationConstants.MaxDeviceIdCharactersLenght + " " + Resource.Characters);
                return false;
            }

            // A null name is accepted.
            if (detailList[1].Value != null && ExamineName(detailList[1].Value.Length))
            {
                Message(Resource.Warning, Resource.Name +
                    " " + Resource.MustHaveLessThan + " " + FieldValidationConstants.MaxDeviceNameCharactersLenght + " " + Resource.Characters);
                return false;
            }

            bool valueReurn = true;
            // Read-only details are skipped. The first failure returns false, so at most one popup
            // is shown.
            for (int i = 2; i < detailList.Count; i++)
            {
                if (detailList[i].IsReadOnly == false)
                {
                    valueReurn = IsDetalilListFieldsValidated(detailList[i].Key, detailList[i].Value);
                    if (valueReurn == false)
                    {
                        return false;
                    }
                }
            }

            return valueReurn;
        }

        /// <summary>
        /// Funkcja ktora konkretyzuje przyszle czynnowsci na grunicinformacji ze z Enuma pod danym indeksem
        /// </summary>
        /// <param name="detailListKey">Klucz na podstawie ktorego wybierany jest typ walidacji</param>
        /// <param name="detailListValue">Pole ktore programista dodaje/modyfikuje</param>
        /// <returns></returns>
        private bool IsDetalilListFieldsValidated(string detailListKey, string detailListValue)
        {
            MessagePopupWindow msg;
            // Keys whose enum value has no case below pass unchecked.
            TREE_DETAILS_DEVICE_TYPES tdl = EnumTools.TryParseEnum<TREE_DETAILS_DEVICE_TYPES>((Dictionary.TreeDetailsDictionary.TreeDetailsStrToEnumDictionary(detailListKey))); ;
            // Null counts as empty. Dots become commas, so "1.5" is checked and parsed as "1,5".
            detailListValue = (detailListValue ?? string.Empty).Replace('.', ',');
            bool isFloat = RegexUtil.regexNumbers.IsMatch(detailListValue);

            // used for year and interval validation
            int value = 0;

            // using validations method specified in Field Validation
            switch (tdl)
            {
                case TREE_DETAILS_DEVICE_TYPES.Manufacturer:
                    if (ExamineManufacturer(detailListValue.Length))
                    {
                        msg = new MessagePopupWindow(Resource.Warning, Resource.Manufacturer +
                        " " + Resource.MustHaveLessThan + " " + FieldValidationConstants.MaxDeviceManucafturerCharactersLenght + " " + Resource.Characters);
                        msg.ShowDialog();
                        return false;
                    }
                    break;

                case TREE_DETAILS_DEVICE_TYPES.AutoTestMethod:
                    // An empty field is accepted. Only entered text is checked.
                    if (detailListValue?.Length != 0)
                    {
                        if (ExamineAutoTestMethod(detailListValue))
                        {
                            msg = new MessagePopupWindow(Resource.Warning, Resource.AnutoprocedureValidation);
                            msg.ShowDialog();
                            return false;
                        }
                    }
                    break;

                case TREE_DETAILS_DEVICE_TYPES.TestInterval:
                    if (detailListValue?.Length != 0)
                    {
                        // A failed parse leaves 0, which ExamineInterval rejects. For example,
                        // "12,5" does not parse as an int and is refused.
                        int.TryParse(detailListValue, out value);
                        if (isFloat == false || ExamineInterval(value) == true || IsFloatOrInt(detailListValue) == false)
                        {
                            msg = new MessagePopupWindow(Resource.Warning, Resource.CycleValidation);
                            msg.ShowDialog();
                            return false;
                        }
                    }
                    break;

                case TREE_DETAILS_DEVICE_TYPES.Model:
                    // Only the length is limited, so an empty model is accepted.
                    if (ExamineModel(detailListValue.Length))
                    {
                        msg = new MessagePopupWindow(Resource.Warning, Resource.Model +
                        " " + Resource.MustHaveLessThan + " " + FieldValidationConstants.MaxDeviceModelCharactersLength + " " + Resource.Characters);
                        msg.ShowDialog();
                        return false;
                    }
                    break;

                case TREE_DETAILS_DEVICE_TYPES.SerialNumber:
                    if (ExamineSerialNumber(detailListValue.Length))
                    {
                        msg = new MessagePopupWindow(Resource.Warning, Resource.SerialNumber +
                        " " + Resource.MustHaveLessThan + " " + FieldValidationConstants.MaxDeviceSerialNumberCharactersLength + " " + Resource.Characters);
                        msg.ShowDialog();
                        return false;
                    }
                    break;

                case TREE_DETAILS_DEVICE_TYPES.MadeYear:
                    if (detailListValue?.Length != 0)
                    {
                        // Accepted years run from 1900 through the current year. For example,
                        // "1899" is refused.
                        int.TryParse(detailListValue, out value);
                        if (isFloat == false || ExamineMadeYear(value) || IsFloatOrInt(detailListValue) == false)
                        {
                            msg = new MessagePopupWindow(Resource.Warning, Resource.YearOfManufacture +
                            " " + Resource.MustHaveLessThan + " " + DateTime.Now.Year + " " + Resource.And + " " + Resource.MadeYearValidation);
                            msg.ShowDialog();
                            return false;
                        }
                    }
                    break;

                case TREE_DETAILS_DEVICE_TYPES.DeviceClass:
                    // Empty text is not in the allowed list, but the inner check lets it through,
                    // so the class is optional.
                    if (ExamineDeviceClass(detailListValue))
                    {
                        if (detailListValue?.Length != 0)
                        {
                            msg = new MessagePopupWindow(Resource.Warning, Resource.Class +
                            " " + Resource.MustHaveLessThan + " " + FieldValidationConstants.MaxDeviceClassCharactersLength
                            + " " + Resource.Characters + " " + Resource.DeviceClassValidFormat);
                            msg.ShowDialog();
                            return false;
                        }
                    }
                    break;

                case TREE_DETAILS_DEVICE_TYPES.NominalI:
                    if (detailListValue?.Length != 0)
                    {
                        float value1 = 0;
                        // The length of the text, not the number, is compared against the limit.
                        // The value1 < 0 check is what rejects negatives.
                        float.TryParse(detailListValue, out value1);
                        if (ExamineNominalI(detailListValue.Length) || IsFloatOrInt(detailListValue) == false || value1 < 0)
                        {
                            msg = new MessagePopupWindow(Resource.Warning, Resource.NominalI +
                            " " + Resource.MustHaveLessThan + " " + FieldValidationConstants.MaxDeviceNominalICharactersLength
                            + " " + Resource.Characters + " " + Resource.And + " " + Resource.BeOnlyNumber);
                            msg.ShowDialog();
                            return false;
                        }
                    }
                    break;

                case TREE_DETAILS_DEVICE_TYPES.NominalV:
                    if (detailListValue?.Length != 0)
                    {
                        float value1 = 0;
                        float.TryParse(detailListValue, out value1);
                        if (ExamineNominalV(detailListValue.Length) || IsFloatOrInt(detailListValue) == false || value1 < 0)
                        {
                            msg = new MessagePopupWindow(Resource.Warning, Resource.Voltage +
                            " " + Resource.MustHaveLessThan + " " + FieldValidationConstants.MaxDeviceNominalVCharactersLength
                            + " " + Resource.Characters + " " + Resource.And + " " + Resource.BeOnlyNumber);
                            msg.ShowDialog();
                            return false;
                        }
                    }
                    break;

                case TREE_DETAILS_DEVICE_TYPES.NominalP:
                    if (detailListValue?.Length != 0)
                    {
                        float value1 = 0;
                        float.TryParse(detailListValue, out value1);
                        if (ExamineNominalP(detailListValue.Length) || IsFloatOrInt(detailListValue) == false || value1 < 0)
                        {
                            msg = new MessagePopupWindow(Resource.Warning, Resource.Power +
                            " " + Resource.MustHaveLessThan + " " + FieldValidationConstants.MaxDeviceNominalPCharactersLength
                            + " " + Resource.Characters + " " + Resource.And + " " + Resource.BeOnlyNumber);
                            msg.ShowDialog();
                            return false;
                        }
                    }
                    break;
            }

            return true;
        }

        /// <summary>
        /// Sluzy do weryfikacji nazwy przedsiebiorcy producenta
        /// </summary>
        /// <param name="length"></param>
        /// <returns></returns>
        public bool ExamineManufacturer(int length)
        {
            // True means the text is too long.
            return (length > FieldValidationConstants.MaxDeviceManucafturerCharactersLenght);
        }
        /// <summary>
        /// Sluzy do weryfikacji procedury autotestowej
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool ExamineAutoTestMethod(string value)
        {
            // Fewer than 3 characters is invalid.
            if (value.Length < 3)
            {
                return true;
            }

            // Exactly 3 characters are valid only as an integer above 99. "099", "abc" (parses to
            // 0) and "-12" are all refused.
            if (value.Length == 3)
            {
                int.TryParse(value, System.Globalization.NumberStyles.Integer,
                    System.Globalization.CultureInfo.InvariantCulture.NumberFormat, out int intVal);
                if (intVal > 99)
                {
                    return false;
                }
                return true;
            }

            // From 4 to 13 characters, any content is accepted.
            if (value.Length > 13)
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// Sluzy do weryfikacji interwalu
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool ExamineInterval(int value)
        {
            // 1 to 99 inclusive is valid. A failed parse arrives as 0 and is rejected.
            if (value >= 1 && value <= 99)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Sluzy do weryfikacji modelu
        /// </summary>
        /// <param name="length"></param>
        /// <returns></returns>
        public bool ExamineModel(int length)
        {
            return (length > FieldValidationConstants.MaxDeviceModelCharactersLength);
        }
        /// <summary>
        /// Sluzy do weryfikacji numeru seryjnego
        /// </summary>
        /// <param name="length"></param>
        /// <returns></returns>
        public bool ExamineSerialNumber(int length)
        {
            return (length > FieldValidationConstants.MaxDeviceSerialNumberCharactersLength);
        }
        ///<summary>
        ///Przyjmuje rok (np. 2024) jest w przedziale to zwraca my znaczy ze wszystko ok, ale tu logika weryfikacji zwrocila false wiec program pozniej wykonuje od razu return false(poprawka logiki weryfikacji)
        /// </summary>
        public bool ExamineMadeYear(int value)
        {
            // The upper bound follows the clock, so a year that is refused now can become valid
            // later.
            if (value >= 1900)
            {
                if (value <= DateTime.Now.Year)
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Sluzy do weryfikacji klasy wpisanej w formularz
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool ExamineDeviceClass(string value)
        {
            // The match is exact and case-sensitive, so "i" or " I" is rejected. Empty text also
            // returns true.
            if (value != "I" && value != "II" && value != "III" && value != "1" && value != "2" && value != "3")
            {
                return true;
            }
            return false;
        }
        ///<summary>
        ///Przyjmuje wartosc nominalna (np. 1000000) jest w przedziale ok to zwraca my znaczy ze wszystko ok, ale tu logika weryfikacji zwrocila false wiec program pozniej wykonuje od razu return false(poprawka logiki weryfikacji)
        /// </summary>
        public bool ExamineNominalI(int value)
        {
            // 0 up to the constant, inclusive, is valid. The caller passes the text length.
            if (value <= FieldValidationConstants.MaxDeviceNominalICharactersLength && value >= 0)
            {
                return false;
            }
            return true;
        }
        ///<summary>
        ///Przyjmuje wartosc nominalna (np. 1500) jest w przedziale ok to zwraca my znaczy ze wszystko ok, ale tu logika weryfikacji zwrocila false wiec program pozniej wykonuje od razu return false(poprawka logiki weryfikacji)
        /// </summary>
        public bool ExamineNominalV(int value)
        {
            if (value <= FieldValidationConstants.MaxDeviceNominalVCharactersLength && value >= 0)
            {
                return false;
            }
            return true;
        }
        ///<summary>
        ///Przyjmuje wartosc nominalna (np. 1000000) jest w przedziale ok to zwraca my znaczy ze wszystko ok, ale tu logika weryfikacji zwrocila false wiec program pozniej wykonuje od razu return false(poprawka logiki weryfikacji)
        /// </summary>
        public bool ExamineNominalP(int value)
        {
            if (value <= FieldValidationConstants.MaxDeviceNominalPCharactersLength && value >= 0)
            {
                return false;
            }
            return true;
        }

        ///<summary>
        ///Weryfikuje czy liczby na wartosciach nominalnych sa floatem czy intem
        /// </summary>
        public bool IsFloatOrInt(string value)
        {
            // float.TryParse uses the current culture, so whether "1,5" counts as a number depends
            // on that culture.
            return int.TryParse(value, out int intVal) || float.TryParse(value, out float floatVal);
        }
    }
}
