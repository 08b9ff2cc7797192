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

        public static string GetValueName(VALUE_TYPES valueType)
        {
            string genericWord = "";
            switch (valueType)
            {
                case VALUE_TYPES.VALUE_VIS:
                    genericWord = LangDictionary.Properties.Resource.VisualTest;
                    break;
                case VALUE_TYPES.VALUE_RPE:
                    genericWord = "RPE";
                    break;
                case VALUE_TYPES.VALUE_RISO:
                    genericWord = "RISO";
                    break;
                case VALUE_TYPES.VALUE_RCDIEC:
                    genericWord = "RCDIEC";
                    break;
                case VALUE_TYPES.VALUE_RCD:
                    genericWord = "RCD";
                    break;
                case VALUE_TYPES.VALUE_POWER:
                    genericWord = LangDictionary.Properties.Resource.Power;
                    break;
                case VALUE_TYPES.VALUE_IEC_IT:
                    genericWord = "It";
                    break;
                case VALUE_TYPES.VALUE_IEC_ISUB:
                    genericWord = "ISUB";
                    break;
                case VALUE_TYPES.VALUE_IEC_IPE:
                    genericWord = "IPE";
                    break;
                case VALUE_TYPES.VALUE_IEC_COMPLETE:
                    genericWord = "IEC complete";
                    break;
                case VALUE_TYPES.VALUE_IEC_IEC:
                    genericWord = "IEC";
                    break;
                case VALUE_TYPES.VALUE_IEC_IDELTA:
                    genericWord = "∆Id";
                    break;
                case VALUE_TYPES.VALUE_IEC_ICLAMP:
                    genericWord = "IClamp";
                    break;
                case VALUE_TYPES.VALUE_HV:
                    genericWord = "HV";
                    break;
                case VALUE_TYPES.VALUE_RISO_LNPE:
                    genericWord = "UP";
                    break;
                case VALUE_TYPES.VALUE_RISO_LNS:
                    genericWord = "UR";
                    break;
                case VALUE_TYPES.VALUE_RISO_LNPE_LIMIT:
                    genericWord = "RISO LNPE";
                    break;
                case VALUE_TYPES.VALUE_RISO_LNS_LIMIT:
                    genericWord = "RISO LNS";
                    break;
                case VALUE_TYPES.VALUE_RISO_PES_LIMIT:
                    genericWord = "RISO PES";
                    break;
                case VALUE_TYPES.VALUE_RCD_TT:
                    genericWord = "RISO LNS";
                    break;
                case VALUE_TYPES.VALUE_RCD_TN:
                    genericWord = "RISO PES";
                    break;
                case VALUE_TYPES.IL:
                    genericWord = "IL";
                    break;
                case VALUE_TYPES.IP:
                    genericWord = "IP";
                    break;
                case VALUE_TYPES.U0:
                    genericWord = "U0";
                    break;
                case VALUE_TYPES.SELV:
                    genericWord = "SELV/PELV";
                    break;
                case VALUE_TYPES.VALUE_WELD_U0:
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

        public static string GetValueNameWithIndex(VALUE_TYPES valueType)
        {
            string genericWord = "";
            switch (valueType)
            {
                case VALUE_TYPES.VALUE_VIS:
                    genericWord = LangDictionary.Properties.Resource.VisualTest;
                    break;
                case VALUE_TYPES.VALUE_RPE:
                    genericWord = "R{PE}";
                    break;
                case VALUE_TYPES.VALUE_RISO:
                    genericWord =  "R{ISO}";
                    break;
                case VALUE_TYPES.VALUE_RCDIEC:
                    genericWord = "RCDIEC";
                    break;
                case VALUE_TYPES.VALUE_RCD:
                    genericWord = "RCD";
                    break;
                case VALUE_TYPES.VALUE_POWER:
                    genericWord = LangDictionary.Properties.Resource.Power;
                    break;
                case VALUE_TYPES.VALUE_IEC_IT:
                    genericWord = "It";
                    break;
                case VALUE_TYPES.VALUE_IEC_ISUB:
                    genericWord = "I{SUB}";
                    break;
                case VALUE_TYPES.VALUE_IEC_IPE:
                    genericWord = "I{PE}";
                    break;
                case VALUE_TYPES.VALUE_IEC_COMPLETE:
                    genericWord = "IEC complete";
                    break;
                case VALUE_TYPES.VALUE_IEC_IEC:
                    genericWord = "IEC";
                    break;
                case VALUE_TYPES.VALUE_IEC_IDELTA:
                    genericWord = "I{Δ}";
                    break;
                case VALUE_TYPES.VALUE_IEC_ICLAMP:
                    genericWord = "IClamp";
                    break;
                case VALUE_TYPES.VALUE_HV:
                    genericWord = "H{V}";
                    break;
                case VALUE_TYPES.VALUE_RISO_LNPE:
                    genericWord = "U{P}";
                    break;
                case VALUE_TYPES.VALUE_RISO_LNS:
                    genericWord = "U{R}";
                    break;
                case VALUE_TYPES.VALUE_RISO_LNPE_LIMIT:
                    genericWord = "R{ISO LNPE}";
                    break;
                case VALUE_TYPES.VALUE_RISO_LNS_LIMIT:
                    genericWord = "R{ISO LNS}";
                    break;
                case VALUE_TYPES.VALUE_RISO_PES_LIMIT:
                    genericWord = "R{ISO PES}";
                    break;
                case VALUE_TYPES.VALUE_RCD_TT:
                    genericWord = "R{ISO LNS}";
                    break;
                case VALUE_TYPES.VALUE_RCD_TN:
                    genericWord = "R{ISO PES}";
                    break;
                case VALUE_TYPES.IL:
                    genericWord = "I{L}";
                    break;
                case VALUE_TYPES.IP:
                    genericWord = "I{P}";
                    break;
                case VALUE_TYPES.U0:
                    genericWord = "U{0}";
                    break;
                case VALUE_TYPES.SELV:
                    genericWord = "SELV/PELV";
                    break;
                case VALUE_TYPES.VALUE_WELD_U0:
                    genericWord = LangDictionary.Properties.Resource.u0Weld;
                    break;
                default:
                    genericWord = null;
                    break;
            }

            return genericWord;

        }
        #endregion
        public static string GetBasis(string valueType)
        {
            string genericWord = "";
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
