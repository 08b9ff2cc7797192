/*
 * Turns VALUE_TYPES members into display labels and splits brace-marked labels into a base symbol
 * and a subscript. GetValueName gives the plain label and GetValueNameWithIndex the label whose
 * "{...}" part is meant as a subscript; both return null for a member they do not list. GetBasis
 * and GetSubscript work on strings of that form, as produced here and by
 * ValueDetailsDictionary.GetValueDetailsNameWithIndex. They return the text before the first
 * brace, and the text from the first "{" onward with the braces trimmed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataTypes.Enums;
using LangDictionary.Properties;

namespace MVVM.Dictionary
{
    public static class ValueDictionary
    {
        #region GetValueName

        /// <summary>
        /// Maps a test type to its plain label. Several members share one: ValueRCD and P_RCD give
        /// "RCD"; ValueRISO_LNS, ValueRISOLNS and RISO_LNW give "RISO LNS"; ValueRISO_PES,
        /// ValueRISOPES and RISO_PEW give "RISO PES". A label therefore cannot be mapped back to a
        /// single member. Members with no case give null.
        /// </summary>
        public static string GetValueName(VALUE_TYPES valueType)
        {
            string genericWord = "";
            switch (valueType)
            {
                case VALUE_TYPES.ValueVisualInspection:
                    genericWord = LangDictionary.Properties.Resource.VisualTest;
                    break;
                case VALUE_TYPES.ValueRPE:
                    genericWord = "RPE";
                    break;
                case VALUE_TYPES.ValueRISO:
                    genericWord = "RISO";
                    break;
                case VALUE_TYPES.ValueRCDIEC:
                    genericWord = "RCDIEC";
                    break;
                case VALUE_TYPES.ValueRCD:
                case VALUE_TYPES.P_RCD:
                    genericWord = "RCD";
                    break;
                case VALUE_TYPES.ValuePower:
                    genericWord = LangDictionary.Properties.Resource.Power;
                    break;
                case VALUE_TYPES.ValueIt:
                    genericWord = "It";
                    break;
                case VALUE_TYPES.ValueISUB:
                    genericWord = "ISUB";
                    break;
                case VALUE_TYPES.ValueIPE:
                    genericWord = "IPE";
                    break;
                case VALUE_TYPES.ValueIEC_Complete:
                    genericWord = "IEC complete";
                    break;
                case VALUE_TYPES.ValueIEC:
                    genericWord = "IEC";
                    break;
                case VALUE_TYPES.ValueIdelta:
                    genericWord = "∆Id";
                    break;
                case VALUE_TYPES.ValueIClamp:
                    genericWord = "IClamp";
                    break;
                case VALUE_TYPES.ValueHV:
                    genericWord = "HV";
                    break;
                case VALUE_TYPES.ValueUP:
                    genericWord = "UP";
                    break;
                case VALUE_TYPES.ValueUR:
                    genericWord = "UR";
                    break;
                case VALUE_TYPES.ValueRISO_LNPE:
                    genericWord = "RISO LNPE";
                    break;
                case VALUE_TYPES.ValueRISO_LNS:
                    genericWord = "RISO LNS";
                    break;
                case VALUE_TYPES.ValueRISO_PES:
                    genericWord = "RISO PES";
                    break;
                case VALUE_TYPES.ValueRISOLNS:
                case VALUE_TYPES.RISO_LNW:
                    genericWord = "RISO LNS";
                    break;
                case VALUE_TYPES.ValueRISOPES:
                case VALUE_TYPES.RISO_PEW:
                    genericWord = "RISO PES";
                    break;
                case VALUE_TYPES.ValueIL:
                    genericWord = "IL";
                    break;
                case VALUE_TYPES.ValueIP:
                    genericWord = "IP";
                    break;
                case VALUE_TYPES.ValueU0:
                    genericWord = "U0";
                    break;
                case VALUE_TYPES.ValuePelVSelV:
                    genericWord = "SELV/PELV";
                    break;
                case VALUE_TYPES.ValueUWeld:
                    genericWord = LangDictionary.Properties.Resource.u0Weld;
                    break;
                default:
                    genericWord = null;
                    break;
            }

            return genericWord;
        }
        #endregion

        #region GetValueNameWithIndex

        /// <summary>
        /// Same members as GetValueName in brace form, e.g. ValueU0 gives "U{0}", which GetBasis
        /// splits to "U" and GetSubscript to "0". P_RCD, RISO_LNW and RISO_PEW have no case here,
        /// so this method gives null for them although GetValueName names them.
        /// </summary>
        public static string GetValueNameWithIndex(VALUE_TYPES valueType)
        {
            string genericWord = "";
            switch (valueType)
            {
                case VALUE_TYPES.ValueVisualInspection:
                    genericWord = LangDictionary.Properties.Resource.VisualTest;
                    break;
                case VALUE_TYPES.ValueRPE:
                    genericWord = "R{PE}";
                    break;
                case VALUE_TYPES.ValueRISO:
                    genericWord =  "R{ISO}";
                    break;
                case VALUE_TYPES.ValueRCDIEC:
                    genericWord = "RCDIEC";
                    break;
                case VALUE_TYPES.ValueRCD:
                    genericWord = "RCD";
                    break;
                case VALUE_TYPES.ValuePower:
                    genericWord = LangDictionary.Properties.Resource.Power;
                    break;
                case VALUE_TYPES.ValueIt:
                    genericWord = "It";
                    break;
                case VALUE_TYPES.ValueISUB:
                    genericWord = "I{SUB}";
                    break;
                case VALUE_TYPES.ValueIPE:
                    genericWord = "I{PE}";
                    break;
                case VALUE_TYPES.ValueIEC_Complete:
                    genericWord = "IEC complete";
                    break;
                case VALUE_TYPES.ValueIEC:
                    genericWord = "IEC";
                    break;
                case VALUE_TYPES.ValueIdelta:
                    genericWord = "I{Δ}";
                    break;
                case VALUE_TYPES.ValueIClamp:
                    genericWord = "IClamp";
                    break;
                case VALUE_TYPES.ValueHV:
                    genericWord = "H{V}";
                    break;
                case VALUE_TYPES.ValueUP:
                    genericWord = "U{P}";
                    break;
                case VALUE_TYPES.ValueUR:
                    genericWord = "U{R}";
                    break;
                case VALUE_TYPES.ValueRISO_LNPE:
                    genericWord = "R{ISO LNPE}";
                    break;
                case VALUE_TYPES.ValueRISO_LNS:
                    genericWord = "R{ISO LNS}";
                    break;
                case VALUE_TYPES.ValueRISO_PES:
                    genericWord = "R{ISO PES}";
                    break;
                case VALUE_TYPES.ValueRISOLNS:
                    genericWord = "R{ISO LNS}";
                    break;
                case VALUE_TYPES.ValueRISOPES:
                    genericWord = "R{ISO PES}";
                    break;
                case VALUE_TYPES.ValueIL:
                    genericWord = "I{L}";
                    break;
                case VALUE_TYPES.ValueIP:
                    genericWord = "I{P}";
                    break;
                case VALUE_TYPES.ValueU0:
                    genericWord = "U{0}";
                    break;
                case VALUE_TYPES.ValuePelVSelV:
                    genericWord = "SELV/PELV";
                    break;
                case VALUE_TYPES.ValueUWeld:
                    genericWord = LangDictionary.Properties.Resource.u0Weld;
                    break;
                default:
                    genericWord = null;
                    break;
            }

            return genericWord;

        }
        #endregion
        /// <summary>
        /// Returns the text before the first "{" or "}"; a label without braces comes back whole.
        /// String.Split always yields at least one element, so words[0] exists: for "R{ISO LNPE}"
        /// the parts are "R", "ISO LNPE" and "", giving "R".
        /// </summary>
        public static string GetBasis(string valueType)
        {
            string genericWord = "";
            // Null or empty input stays as an empty string, so the Split below always has a string
            // to work on and the result is then empty.
            if (!string.IsNullOrEmpty(valueType))
            {
                genericWord = valueType;

            }

            string[] words = genericWord.Split('{', '}');
            if (words != null &&
                words.Length>0)
            {
                genericWord=words[0];
            }
            return genericWord;

        }


        /// <summary>
        /// Returns everything from the first "{" to the end, with braces trimmed from both ends,
        /// e.g. "I{PE}" gives "PE". Only braces at the ends are removed, so text after the closing
        /// brace stays: "A{b}c" gives "b}c". Null, or a label without "{", gives an empty string,
        /// because the == true test turns the null from ?. into false.
        /// </summary>
        public static string GetSubscript(string langValue)
        {
            string genericWord = "";
            if (langValue?.Contains("{") == true)
            {
                genericWord = langValue.Substring(langValue.IndexOf("{")).Trim('{', '}');

            }
            else
            {
                return "";
            }

           return genericWord;

        }

    }
}
