/*
 * Checks the text of cells read during a spreadsheet import. Each single-value check returns its
 * input on success and null on failure. Each ValidateExcelFields method applies one of these
 * checks to every entry of a field dictionary, replaces rejected values with empty strings, and
 * adds a line to the Notepad report naming the mapped column and the row. AreRequiredFieldInExcel
 * separately checks that the required columns in the reader are not DBNull.
 */
using DataTypes;
using DataTypes.Enums;
using Helpers;
using LangDictionary;
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Linq;

namespace MVVM.ExcelImport
{
    public class ValidatorManager
    {
        /// <summary>
        /// Bounds are inclusive character counts; a null sentence throws NullReferenceException at
        /// Length.
        /// </summary>
        public string ValidateLenght(string sentence, int minLenght, int maxLenght)
        {
            var sentenceLenght = sentence.Length;
            if (sentenceLenght >= minLenght && sentenceLenght <= maxLenght)
            {
                return sentence;
            }
            return null;
        }
        /// <summary>
        /// Despite the parameter names, the bounds apply to the parsed integer value and are
        /// inclusive. Example: "12" with bounds 1 and 99 passes, while "0" or "abc" returns null.
        /// </summary>
        public string ValidateInt(string sentence, int minLenght, int maxLenght)
        {
            int value = 0;
            if (Int32.TryParse(sentence, out value) && value >= minLenght && value <= maxLenght)
            {
                return sentence;
            }
            return null;
        }
        /// <summary>
        /// The text must parse as a non-negative float, and then its character length, not its
        /// value, is checked. Example: "3.5" with bounds 1 and 4 has length 3 and passes, while
        /// "-1" fails.
        /// </summary>
        public string ValidateNumber(string sentence, int minLenght, int maxLenght)
        {
            // Parsing uses the current culture, so the accepted decimal separator depends on it.
            if (float.TryParse(sentence, out float value))
            {
                if (value >= 0)
                    return ValidateLenght(sentence, minLenght, maxLenght);
            }
            return null;
        }
        /// <summary>
        /// Accepts only the exact, case-sensitive strings I, II and III.
        /// </summary>
        public string ValidateClassValue(string sentence)
        {
            var values = new List<string> { "I", "II", "III" };
            if (values.Contains(sentence))
            {
                return sentence;
            }
            return null;
        }

        /// <summary>
        /// Returns false at the first required type whose mapped column holds DBNull, and true when
        /// all of them hold values or when param is empty; a type missing from the mapping throws
        /// KeyNotFoundException.
        /// </summary>
        public bool AreRequiredFieldInExcel(System.Data.Common.DbDataReader reader, XLSTypes[] param, Dictionary<XLSTypes, string> _traitWithSelectedXLSColumn)
        {
            foreach (var xlsType in param)
            {
                if (reader.IsDBNull(reader.GetOrdinal(_traitWithSelectedXLSColumn[xlsType])))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Returns a new dictionary with the same keys, keeping each value whose length fits the
        /// per-key bounds in requiedDictionary and replacing the rest with empty strings;
        /// requiedDictionary must contain every key, or the indexer throws.
        /// </summary>
        public Dictionary<XLSTypes, string> ValidateExcelFieldsStringLenght(
            Dictionary<XLSTypes, string> validateSelectedValue,
            Dictionary<XLSTypes, string> _traitWithSelectedXLSColumn,
            Dictionary<XLSTypes, RequiredLenghtValidation> requiedDictionary,
            ref Notepad raportChanges, int rowNumer, bool reportForEmptyValues)
        {
            var validatedDictionary = new Dictionary<XLSTypes, string>();
            foreach (KeyValuePair<XLSTypes, string> entry in validateSelectedValue)
            {
                var value = entry.Value;
                // An empty string counts as rejected even when the minimum is zero, because the
                // check only sees an empty result.
                if (string.IsNullOrEmpty(ValidateLenght(value, requiedDictionary[entry.Key].MinLenght, requiedDictionary[entry.Key].MaxLenght)))
                {
                    // Rejected non-empty values are always reported; empty ones are reported only
                    // when reportForEmptyValues is set, so blank optional cells stay out of the
                    // report.
                    if ((reportForEmptyValues && string.IsNullOrEmpty(value)) || value.Length > 0)
                        raportChanges.AddLineNotImportedXLS(_traitWithSelectedXLSColumn[entry.Key], rowNumer.ToString());
                    value = string.Empty;
                }
                validatedDictionary.Add(entry.Key, value);
            }

            return validatedDictionary;
        }

        /// <summary>
        /// Same flow as the length version, but each value must parse as an integer within the
        /// per-key bounds.
        /// </summary>
        public Dictionary<XLSTypes, string> ValidateExcelFieldsIntRange(
                 Dictionary<XLSTypes, string> validateSelectedValue,
                 Dictionary<XLSTypes, string> _traitWithSelectedXLSColumn,
                 Dictionary<XLSTypes, RequiredLenghtValidation> requiedDictionary,
                 ref Notepad raportChanges, int rowNumer, bool reportForEmptyValues)
        {
            var validatedDictionary = new Dictionary<XLSTypes, string>();
            foreach (KeyValuePair<XLSTypes, string> entry in validateSelectedValue)
            {
                var value = entry.Value;
                if (string.IsNullOrEmpty(ValidateInt(value, requiedDictionary[entry.Key].MinLenght, requiedDictionary[entry.Key].MaxLenght)))
                {
                    if ((reportForEmptyValues && string.IsNullOrEmpty(value)) || value.Length > 0)
                        raportChanges.AddLineNotImportedXLS(_traitWithSelectedXLSColumn[entry.Key], rowNumer.ToString());
                    value = string.Empty;
                }
                validatedDictionary.Add(entry.Key, value);
            }
            return validatedDictionary;
        }

        /// <summary>
        /// Same flow using ValidateNumber: the value must be a non-negative number whose text
        /// length fits the per-key bounds.
        /// </summary>
        public Dictionary<XLSTypes, string> ValidateExcelFieldsNumber(
            Dictionary<XLSTypes, string> validateSelectedValue,
            Dictionary<XLSTypes, string> _traitWithSelectedXLSColumn,
            Dictionary<XLSTypes, RequiredLenghtValidation> requiedDictionary,
            ref Notepad raportChanges, int rowNumer, bool reportForEmptyValues)
        {
            var validatedDictionary = new Dictionary<XLSTypes, string>();
            foreach (KeyValuePair<XLSTypes, string> entry in validateSelectedValue)
            {
                var value = entry.Value;
                if (string.IsNullOrEmpty(ValidateNumber(value, requiedDictionary[entry.Key].MinLenght, requiedDictionary[entry.Key].MaxLenght)))
                {
                    if ((reportForEmptyValues && string.IsNullOrEmpty(value)) || value.Length > 0)
                        raportChanges.AddLineNotImportedXLS(_traitWithSelectedXLSColumn[entry.Key], rowNumer.ToString());
                    value = string.Empty;
                }
                validatedDictionary.Add(entry.Key, value);
            }
            return validatedDictionary;
        }

        /// <summary>
        /// Same flow with the I, II or III check, so no bounds dictionary is taken.
        /// </summary>
        public Dictionary<XLSTypes, string> ValidateExcelFieldsClassValue(
            Dictionary<XLSTypes, string> validateSelectedValue,
            Dictionary<XLSTypes, string> _traitWithSelectedXLSColumn,
            ref Notepad raportChanges, int rowNumer, bool reportForEmptyValues)
        {
            var validatedDictionary = new Dictionary<XLSTypes, string>();
            foreach (KeyValuePair<XLSTypes, string> entry in validateSelectedValue)
            {
                var value = entry.Value;
                if (string.IsNullOrEmpty(ValidateClassValue(value)))
                {
                    if ((reportForEmptyValues && string.IsNullOrEmpty(value)) || value.Length > 0)
                        raportChanges.AddLineNotImportedXLS(_traitWithSelectedXLSColumn[entry.Key], rowNumer.ToString());
                    value = string.Empty;
                }
                validatedDictionary.Add(entry.Key, value);
            }
            return validatedDictionary;
        }

    }
}
