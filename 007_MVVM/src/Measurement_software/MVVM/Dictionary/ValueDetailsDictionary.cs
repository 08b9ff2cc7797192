using System.Collections.Generic;
using DataTypes.Enums;
using Domain.Client;


namespace MVVM.Dictionary
{
    public static class ValueDetailsDictionary
    {
        #region GetValueDetailsName

        public static string GetValueDetailsName(VALUE_DETAILS_TYPES valueDetailType)
        {
            string genericWord = "";
            switch (valueDetailType)
            {
                case VALUE_DETAILS_TYPES.TED_ID:
                    genericWord = "TED_ID";
                    break;
                case VALUE_DETAILS_TYPES.DevId:
                    genericWord = "k1 id";
                    break;
                case VALUE_DETAILS_TYPES.Clamp:
                    genericWord = LangDictionary.Properties.Resource.Clamp;
                    break;
                case VALUE_DETAILS_TYPES.Date:
                    genericWord = LangDictionary.Properties.Resource.Date;
                    break;
                case VALUE_DETAILS_TYPES.HV_E:
                    genericWord = "E";
                    break;
                case VALUE_DETAILS_TYPES.HV_IHV:
                    genericWord = "HV IHV";
                    break;
                case VALUE_DETAILS_TYPES.HV_IHV_Limit:
                    genericWord = "HV IHV Limit";
                    break;
                case VALUE_DETAILS_TYPES.HV_Uhvmax:
                    genericWord = "HV UHV Max";
                    break;
                case VALUE_DETAILS_TYPES.HV_Un:
                    genericWord = "HV Un";
                    break;
                case VALUE_DETAILS_TYPES.IEC_I:
                    genericWord = "I";
                    break;
                case VALUE_DETAILS_TYPES.IEC_IClamp:
                    genericWord = "Iclamp";
                    break;
                case VALUE_DETAILS_TYPES.IEC_IClamp_Limit:
                    genericWord = "Iclamp Limit";
                    break;
                case VALUE_DETAILS_TYPES.IEC_IDelta:
                    genericWord = "∆I";
                    break;
                case VALUE_DETAILS_TYPES.IEC_IDelta_Limit:
                    genericWord = "∆I Limit";
                    break;
                case VALUE_DETAILS_TYPES.IEC_IPE:
                    genericWord = "IPE";
                    break;
                case VALUE_DETAILS_TYPES.IEC_IPE_Limit:
                    genericWord = "IPE Limit";
                    break;
                case VALUE_DETAILS_TYPES.IEC_ISUB:
                    genericWord = "ISUB";
                    break;
                case VALUE_DETAILS_TYPES.IEC_ISUB_Limit:
                    genericWord = "ISUB Limit";
                    break;
                case VALUE_DETAILS_TYPES.IEC_It:
                    genericWord = "It";
                    break;
                case VALUE_DETAILS_TYPES.IEC_It_Limit:
                    genericWord = "It Limit";
                    break;
                case VALUE_DETAILS_TYPES.P:
                    genericWord = "P";
                    break;
                case VALUE_DETAILS_TYPES.POWER_FACTOR:
                    genericWord = "PF";
                    break;
                case VALUE_DETAILS_TYPES.RCD_Ia_Pos:
                    genericWord = "RCD Ia-";
                    break;
                case VALUE_DETAILS_TYPES.RCD_Ia_Neg:
                    genericWord = "RCD Ia+";
                    break;
                case VALUE_DETAILS_TYPES.RCD_Idn:
                    genericWord = "RCD Idn";
                    break;
                case VALUE_DETAILS_TYPES.RCD_IEC:
                    genericWord = "RCD IEC";
                    break;
                case VALUE_DETAILS_TYPES.RCD_Metod:
                    genericWord = "RCD Metod";
                    break;
                case VALUE_DETAILS_TYPES.RCD_ta_05x:
                    genericWord = "RCD ta-05x";
                    break;
                case VALUE_DETAILS_TYPES.RCD_ta_1x:
                    genericWord = "RCD ta-1x";
                    break;
                case VALUE_DETAILS_TYPES.RCD_ta_2x:
                    genericWord = "RCD ta-2x";
                    break;
                case VALUE_DETAILS_TYPES.RCD_ta_5x:
                    genericWord = "RCD ta-5x";
                    break;
                case VALUE_DETAILS_TYPES.RCD_uta_05x:
                    genericWord = "RCD ta+05x";
                    break;
                case VALUE_DETAILS_TYPES.RCD_uta_1x:
                    genericWord = "RCD ta+1x";
                    break;
                case VALUE_DETAILS_TYPES.RCD_uta_2x:
                    genericWord = "RCD ta+2x";
                    break;
                case VALUE_DETAILS_TYPES.RCD_uta_5x:
                    genericWord = "RCD ta+5x";
                    break;
                case VALUE_DETAILS_TYPES.RISO_IISO:
                    genericWord = "RISO IISO";
                    break;
                case VALUE_DETAILS_TYPES.RISO_Riso:
                    genericWord = "RISO";
                    break;
                case VALUE_DETAILS_TYPES.RISO_LIMIT:
                    genericWord = "RISO Limit";
                    break;
                case VALUE_DETAILS_TYPES.RISO_Method:
                    genericWord = "RISO";
                    break;
                case VALUE_DETAILS_TYPES.RISO_Un:
                    genericWord = "RISO Un";
                    break;
                case VALUE_DETAILS_TYPES.RPE_I:
                    genericWord = "RPE In";
                    break;
                case VALUE_DETAILS_TYPES.RPE_LIMIT:
                    genericWord = "RPE Limit";
                    break;
                case VALUE_DETAILS_TYPES.RPE_R:
                    genericWord = "RPE";
                    break;
                case VALUE_DETAILS_TYPES.RPE_UPE_LIMIT:
                    genericWord = "RPE Limit";
                    break;
                case VALUE_DETAILS_TYPES.RPE_OHM:
                    genericWord = LangDictionary.Properties.Resource.Method;
                    break;
                case VALUE_DETAILS_TYPES.S:
                    genericWord = "S";
                    break;
                case VALUE_DETAILS_TYPES.Status:
                    genericWord = LangDictionary.Properties.Resource.Status;
                    break;
                case VALUE_DETAILS_TYPES.U:
                    genericWord = "U";
                    break;
                case VALUE_DETAILS_TYPES.Verdict:
                    genericWord = LangDictionary.Properties.Resource.Verdict;
                    break;
                case VALUE_DETAILS_TYPES.VIS_values:
                    genericWord = "VIS values";
                    break;
                case VALUE_DETAILS_TYPES.VAL_RISO_LNPE:
                    genericWord = "Up";
                    break;
                case VALUE_DETAILS_TYPES.VAL_RISO_LNPE_LIMIT:
                    genericWord = "Up Limit";
                    break;
                case VALUE_DETAILS_TYPES.VAL_RISO_LNS:
                    genericWord = "Ur";
                    break;
                case VALUE_DETAILS_TYPES.VAL_RISO_LNS_LIMIT:
                    genericWord = "Ur Limit";
                    break;
                case VALUE_DETAILS_TYPES.RISO_LNPE:
                    genericWord = "RISO LNPE";
                    break;
                case VALUE_DETAILS_TYPES.RISO_LNPE_LIMIT:
                    genericWord = "RISO LNPE LIMIT";
                    break;
                case VALUE_DETAILS_TYPES.RISO_LNS:
                    genericWord = "RISO LNS";
                    break;
                case VALUE_DETAILS_TYPES.RISO_LNS_LIMIT:
                    genericWord = "RISO LNS LIMIT";
                    break;
                case VALUE_DETAILS_TYPES.RISO_PES:
                    genericWord = "RISO PES";
                    break;
                case VALUE_DETAILS_TYPES.RISO_PES_LIMIT:
                    genericWord = "RISO PES LIMIT";
                    break;
                case VALUE_DETAILS_TYPES.IL:
                    genericWord = "IL";
                    break;
                case VALUE_DETAILS_TYPES.IL_LIMIT:
                    genericWord = "IL LIMIT";
                    break;
                case VALUE_DETAILS_TYPES.IP:
                    genericWord = "IP";
                    break;
                case VALUE_DETAILS_TYPES.IP_LIMIT:
                    genericWord = "IP LIMIT";
                    break;
                case VALUE_DETAILS_TYPES.UNOM:
                    genericWord = "UNOM";
                    break;
                case VALUE_DETAILS_TYPES.Min:
                case VALUE_DETAILS_TYPES.Max:
                    genericWord = LangDictionary.Properties.Resource.Time;
                    break;
                case VALUE_DETAILS_TYPES.VAL_RPE_Offset:
                    genericWord = LangDictionary.Properties.Resource.VAL_RPE_Offset;
                    break;
                case VALUE_DETAILS_TYPES.VAL_I0_Limit:
                    genericWord = "U0 Limit";
                    break;
                case VALUE_DETAILS_TYPES.VAL_U0:
                    genericWord = "U0";
                    break;
                case VALUE_DETAILS_TYPES.VAL_TEST_METOD:
                    genericWord = "Metoda";
                    break;
                case VALUE_DETAILS_TYPES.VAL_Q:
                    genericWord = "Q";
                    break;
                case VALUE_DETAILS_TYPES.VAL_THDU:
                    genericWord = "THDu";
                    break;
                case VALUE_DETAILS_TYPES.VAL_THDI:
                    genericWord = "THDi";
                    break;
                case VALUE_DETAILS_TYPES.VAL_COSFI:
                    genericWord = "cosφ";
                    break;
                case VALUE_DETAILS_TYPES.VAL_S:
                    genericWord = "S";
                    break;
                case VALUE_DETAILS_TYPES.VAL_F:
                    genericWord = "f";
                    break;
                case VALUE_DETAILS_TYPES.VAL_U5:
                    genericWord = "S";
                    break;
                case VALUE_DETAILS_TYPES.VAL_F5:
                    genericWord = "f";
                    break;
                case VALUE_DETAILS_TYPES.VAL_U10:
                    genericWord = "S";
                    break;
                case VALUE_DETAILS_TYPES.VAL_F10:
                    genericWord = "f";
                    break;
                case VALUE_DETAILS_TYPES.VAL15_I2T:
                    genericWord = LangDictionary.Properties.Resource.ImageContains;
                    break;
                case VALUE_DETAILS_TYPES.VAL_U15:
                    genericWord = "S";
                    break;
                case VALUE_DETAILS_TYPES.VAL15_I2T_F:
                    genericWord = "f";
                    break;
                case VALUE_DETAILS_TYPES.IP_METHOD:
                case VALUE_DETAILS_TYPES.VAL_IP_METHOD:
                case VALUE_DETAILS_TYPES.VAL_IP_ZONE_METHOD:
                    genericWord = LangDictionary.Properties.Resource.IpMethod;
                    break;
                case VALUE_DETAILS_TYPES.VAL_U:
                    genericWord = "U";
                    break;
                case VALUE_DETAILS_TYPES.VAL_U0_Limit_Min:
                    genericWord = LangDictionary.Properties.Resource.LowerLimit;
                    break;
                case VALUE_DETAILS_TYPES.VAL_U0_Limit_Max:
                    genericWord = LangDictionary.Properties.Resource.UpperLimit;
                    break;
                case VALUE_DETAILS_TYPES.VAL_UR_Limit:
                    genericWord = "UR Limit";
                    break;
                case VALUE_DETAILS_TYPES.VAL_UR:
                    genericWord = "UR";
                    break;
                case VALUE_DETAILS_TYPES.VAL_UPEAK:
                    genericWord = LangDictionary.Properties.Resource.UWELD_UPeak;
                    break;
                case VALUE_DETAILS_TYPES.VAL_URMS:
                    genericWord = LangDictionary.Properties.Resource.UWELD_URms;
                    break;
                case VALUE_DETAILS_TYPES.VAL_U0_WELD:
                    genericWord = LangDictionary.Properties.Resource.UWELD_U0;
                    break;
                case VALUE_DETAILS_TYPES.VAL_U0_TYPE:
                    genericWord = LangDictionary.Properties.Resource.UWELD_VOLTAGE_TYPE;
                    break;
                case VALUE_DETAILS_TYPES.VAL_UPEAK_Limit_Min:
                    genericWord = LangDictionary.Properties.Resource.UWELD_UPeak_Limit;
                    break;
                case VALUE_DETAILS_TYPES.VAL_URMS_Limit:
                    genericWord = LangDictionary.Properties.Resource.UWELD_URms_Limit;
                    break;
                case VALUE_DETAILS_TYPES.VAL_UPEAK_Limit_Max:
                    genericWord = LangDictionary.Properties.Resource.UWELD_UPEAK_Limit_15;
                    break;
                default:
                    genericWord = null;
                    break;

            }

            return genericWord;

        }
        #endregion

        #region GetValueDetailsNameWithIndex

        public static string GetValueDetailsNameWithIndex(VALUE_DETAILS_TYPES valueDetailType)
        {
            string genericWord = "";
            switch (valueDetailType)
            {
                case VALUE_DETAILS_TYPES.Min:
                case VALUE_DETAILS_TYPES.Max:
                    genericWord = LangDictionary.Properties.Resource.Time;
                    break;
                case VALUE_DETAILS_TYPES.TED_ID:
                    genericWord = "TED_ID";
                    break;
                case VALUE_DETAILS_TYPES.DevId:
                    genericWord = "k1 id";
                    break;
                case VALUE_DETAILS_TYPES.Clamp:
                    genericWord = LangDictionary.Properties.Resource.Clamp;
                    break;
                case VALUE_DETAILS_TYPES.Date:
                    genericWord = LangDictionary.Properties.Resource.Date;
                    break;
                case VALUE_DETAILS_TYPES.HV_E:
                    genericWord = "E";
                    break;
                case VALUE_DETAILS_TYPES.HV_IHV:
                    genericWord = "I{HV}";
                    break;
                case VALUE_DETAILS_TYPES.HV_IHV_Limit:
                case VALUE_DETAILS_TYPES.IEC_IClamp_Limit:
                case VALUE_DETAILS_TYPES.RPE_LIMIT:
                case VALUE_DETAILS_TYPES.IEC_IPE_Limit:
                case VALUE_DETAILS_TYPES.RISO_LIMIT:
                case VALUE_DETAILS_TYPES.RPE_UPE_LIMIT:
                case VALUE_DETAILS_TYPES.IEC_IDelta_Limit:
                case VALUE_DETAILS_TYPES.IEC_ISUB_Limit:
                case VALUE_DETAILS_TYPES.IEC_It_Limit:
                case VALUE_DETAILS_TYPES.VAL_RISO_LNPE_LIMIT:
                case VALUE_DETAILS_TYPES.VAL_RISO_LNS_LIMIT:
                case VALUE_DETAILS_TYPES.RISO_LNPE_LIMIT:
                case VALUE_DETAILS_TYPES.RISO_LNS_LIMIT:
                case VALUE_DETAILS_TYPES.RISO_PES_LIMIT:
                case VALUE_DETAILS_TYPES.IL_LIMIT:
                case VALUE_DETAILS_TYPES.IP_LIMIT:
                    genericWord = LangDictionary.Properties.Resource.Limit;
                    break;
                case VALUE_DETAILS_TYPES.HV_Uhvmax:
                    genericWord = "HV UHV Max";
                    break;
                case VALUE_DETAILS_TYPES.HV_Un:
                    genericWord = "U{N}";
                    break;
                case VALUE_DETAILS_TYPES.IEC_I:
                    genericWord = "I";
                    break;
                case VALUE_DETAILS_TYPES.IEC_IClamp:
                    genericWord = LangDictionary.Properties.Resource.Iclamp;
                    break;
                case VALUE_DETAILS_TYPES.IEC_IDelta:
                    genericWord = "I{∆}";
                    break;
                case VALUE_DETAILS_TYPES.IEC_IPE:
                    genericWord = "I{PE}";
                    break;
                case VALUE_DETAILS_TYPES.IEC_ISUB:
                    genericWord = "I{SUB}";
                    break;
                case VALUE_DETAILS_TYPES.IEC_It:
                    genericWord = "It";
                    break;
                case VALUE_DETAILS_TYPES.P:
                    genericWord = "P";
                    break;
                case VALUE_DETAILS_TYPES.POWER_FACTOR:
                    genericWord = "PF";
                    break;
                case VALUE_DETAILS_TYPES.RCD_Ia_Pos:
                    genericWord = "RCD Ia-";
                    break;
                case VALUE_DETAILS_TYPES.RCD_Ia_Neg:
                    genericWord = "RCD Ia+";
                    break;
                case VALUE_DETAILS_TYPES.RCD_Idn:
                    genericWord = "I{ΔN}";
                    break;
                case VALUE_DETAILS_TYPES.RCD_IEC:
                    genericWord = "RCD IEC";
                    break;
                case VALUE_DETAILS_TYPES.RCD_Metod:
                case VALUE_DETAILS_TYPES.RPE_OHM:
                    genericWord = LangDictionary.Properties.Resource.Method;
                    break;
                case VALUE_DETAILS_TYPES.RCD_ta_05x:
                    genericWord = "RCD ta-05x";
                    break;
                case VALUE_DETAILS_TYPES.RCD_ta_1x:
                    genericWord = "RCD ta-1x";
                    break;
                case VALUE_DETAILS_TYPES.RCD_ta_2x:
                    genericWord = "RCD ta-2x";
                    break;
                case VALUE_DETAILS_TYPES.RCD_ta_5x:
                    genericWord = "RCD ta-5x";
                    break;
                case VALUE_DETAILS_TYPES.RCD_uta_05x:
                    genericWord = "RCD ta+05x";
                    break;
                case VALUE_DETAILS_TYPES.RCD_uta_1x:
                    genericWord = "RCD ta+1x";
                    break;
                case VALUE_DETAILS_TYPES.RCD_uta_2x:
                    genericWord = "RCD ta+2x";
                    break;
                case VALUE_DETAILS_TYPES.RCD_uta_5x:
                    genericWord = "RCD ta+5x";
                    break;
                case VALUE_DETAILS_TYPES.RISO_IISO:
                    genericWord = "I{ISO}";
                    break;
                case VALUE_DETAILS_TYPES.RISO_Riso:
                    genericWord = "R{ISO}";
                    break;
                case VALUE_DETAILS_TYPES.RISO_Method:
                    genericWord = "U{ISO}";
                    break;
                case VALUE_DETAILS_TYPES.RISO_Un:
                    genericWord = "U{N}";
                    break;
                case VALUE_DETAILS_TYPES.RPE_I:
                    genericWord = "I{N}";
                    break;
                case VALUE_DETAILS_TYPES.RPE_R:
                    genericWord = "R{PE}";
                    break;
                case VALUE_DETAILS_TYPES.S:
                    genericWord = "S";
                    break;
                case VALUE_DETAILS_TYPES.Status:
                    genericWord = LangDictionary.Properties.Resource.Status;
                    break;
                case VALUE_DETAILS_TYPES.U:
                    genericWord = "U";
                    break;
                case VALUE_DETAILS_TYPES.Verdict:
                    genericWord = LangDictionary.Properties.Resource.Verdict;
                    break;
                case VALUE_DETAILS_TYPES.VIS_values:
                    genericWord = "VIS values";
                    break;
                case VALUE_DETAILS_TYPES.VAL_RISO_LNPE:
                    genericWord = "U{P}";
                    break;
                case VALUE_DETAILS_TYPES.VAL_RISO_LNS:
                    genericWord = "U{R}";
                    break;
                case VALUE_DETAILS_TYPES.RISO_LNPE:
                    genericWord = "R{ISO LNPE}";
                    break;
                case VALUE_DETAILS_TYPES.RISO_LNS:
                    genericWord = "R{ISO LNS}";
                    break;
                case VALUE_DETAILS_TYPES.RISO_PES:
                    genericWord = "R{ISO PES}";
                    break;
                case VALUE_DETAILS_TYPES.IL:
                    genericWord = "I{L}";
                    break;
                case VALUE_DETAILS_TYPES.IP:
                    genericWord = "I{P}";
                    break;
                case VALUE_DETAILS_TYPES.UNOM:
                    genericWord = "U{NOM}";
                    break;
                case VALUE_DETAILS_TYPES.VAL_RPE_Offset:
                    genericWord = LangDictionary.Properties.Resource.VAL_RPE_Offset;
                    break;
                case VALUE_DETAILS_TYPES.VAL_Q:
                    genericWord = "Q";
                    break;
                case VALUE_DETAILS_TYPES.VAL_THDU:
                    genericWord = "THDu";
                    break;
                case VALUE_DETAILS_TYPES.VAL_THDI:
                    genericWord = "THDi";
                    break;
                case VALUE_DETAILS_TYPES.VAL_COSFI:
                    genericWord = "cosφ";
                    break;
                case VALUE_DETAILS_TYPES.VAL_S:
                    genericWord = "S";
                    break;
                case VALUE_DETAILS_TYPES.VAL_F:
                    genericWord = "f";
                    break;
                case VALUE_DETAILS_TYPES.VAL_U5:
                    genericWord = "S";
                    break;
                case VALUE_DETAILS_TYPES.VAL_F5:
                    genericWord = "f";
                    break;
                case VALUE_DETAILS_TYPES.VAL_U10:
                    genericWord = "S";
                    break;
                case VALUE_DETAILS_TYPES.VAL_F10:
                    genericWord = "f";
                    break;
                case VALUE_DETAILS_TYPES.VAL15_I2T:
                    genericWord = LangDictionary.Properties.Resource.ImageContains;
                    break;
                case VALUE_DETAILS_TYPES.VAL_U15:
                    genericWord = "S";
                    break;
                case VALUE_DETAILS_TYPES.VAL15_I2T_F:
                    genericWord = "f";
                    break;
                case VALUE_DETAILS_TYPES.VAL_TEST_METOD:
                case VALUE_DETAILS_TYPES.IP_METHOD:
                case VALUE_DETAILS_TYPES.VAL_IP_METHOD:
                case VALUE_DETAILS_TYPES.VAL_IP_ZONE_METHOD:
                    genericWord = LangDictionary.Properties.Resource.IpMethod;
                    break;
                case VALUE_DETAILS_TYPES.VAL_U:
                    genericWord = "U";
                    break;
                case VALUE_DETAILS_TYPES.VAL_U0_Limit_Min:
                    genericWord = LangDictionary.Properties.Resource.LowerLimit;
                    break;
                case VALUE_DETAILS_TYPES.VAL_U0_Limit_Max:
                    genericWord = LangDictionary.Properties.Resource.UpperLimit;
                    break;

                case VALUE_DETAILS_TYPES.VAL_I0_Limit:
                    genericWord = "U0 Limit";
                    break;
                case VALUE_DETAILS_TYPES.VAL_U0:
                    genericWord = "U0";
                    break;
                case VALUE_DETAILS_TYPES.VAL_UR_Limit:
                    genericWord = "UR Limit";
                    break;
                case VALUE_DETAILS_TYPES.VAL_UR:
                    genericWord = "UR";
                    break;
                case VALUE_DETAILS_TYPES.VAL_UPEAK:
                    genericWord = LangDictionary.Properties.Resource.UWELD_UPeak;
                    break;
                case VALUE_DETAILS_TYPES.VAL_URMS:
                    genericWord = LangDictionary.Properties.Resource.UWELD_URms;
                    break;
                case VALUE_DETAILS_TYPES.VAL_U0_WELD:
                    genericWord = LangDictionary.Properties.Resource.UWELD_U0;
                    break;
                case VALUE_DETAILS_TYPES.VAL_U0_TYPE:
                    genericWord = LangDictionary.Properties.Resource.UWELD_VOLTAGE_TYPE;
                    break;
                case VALUE_DETAILS_TYPES.VAL_UPEAK_Limit_Min:
                    genericWord = LangDictionary.Properties.Resource.UWELD_UPeak_Limit;
                    break;
                case VALUE_DETAILS_TYPES.VAL_URMS_Limit:
                    genericWord = LangDictionary.Properties.Resource.UWELD_URms_Limit;
                    break;
                case VALUE_DETAILS_TYPES.VAL_UPEAK_Limit_Max:
                    genericWord = LangDictionary.Properties.Resource.UWELD_UPEAK_Limit_15;
                    break;
                default:
                    genericWord = string.Empty;
                    break;

            }

            return genericWord;

        }
        #endregion
        #region ValueDetalisDictionary
        public static string ValueDetalisDictionary(ValueDetails valueDetail, ValueDetails valueDetailsVerdict = null)
        {
            switch (valueDetail.Key)
            {
                case "VAL_Clamp":
                    if (valueDetail.Value == "True" || valueDetail.Value == "true")
                    {
                        valueDetail.Value = LangDictionary.Properties.Resource.Yes;
                    }
                    else if (valueDetail.Value == "False" || valueDetail.Value == "false")
                    {
                        valueDetail.Value = LangDictionary.Properties.Resource.Not;
                    }

                    break;
                case "VAL_RPE_TestMetod":
                    if (valueDetail.Value == "ThreePointProbe")
                    {
                        valueDetail.Value = LangDictionary.Properties.Resource.ThreePointProbe;
                    }
                    if (valueDetail.Value == "FourPointProbe")
                    {
                        valueDetail.Value = LangDictionary.Properties.Resource.FourPointProbe;
                    }

                    break;
                case "VAL_Status":
                    return GetStatus(valueDetail, valueDetailsVerdict);
                case "VAL_RPE_Offset":
                    if (valueDetail.Value == 1.ToString())
                    {
                        valueDetail.Value = LangDictionary.Properties.Resource.Yes;
                    }
                    else
                    {
                        valueDetail.Value = LangDictionary.Properties.Resource.Not;
                    }

                    break;

            }

            return valueDetail.Value;
        }
        public static string GetStatus(ValueDetails valueDetails, ValueDetails valueDetailsVerdict)
        {
            string genericWord = "";
            switch (valueDetails.Value)
            {
                case "5":
                    if (valueDetailsVerdict?.Value == 0.ToString())
                    {
                        genericWord = LangDictionary.Properties.Resource.Skip;
                    }
                    break;
                case "0":
                    if (valueDetailsVerdict?.Value == 0.ToString())
                    {
                        genericWord = LangDictionary.Properties.Resource.Skip;
                    }
                    else
                    {
                        genericWord = LangDictionary.Properties.Resource.L_N_SWAP;
                    }
                    break;
                case "1":
                    if (valueDetailsVerdict?.Value == 1.ToString())
                    {
                        genericWord = LangDictionary.Properties.Resource.L_N_OK;
                    }
                    else
                    {
                        genericWord = LangDictionary.Properties.Resource.N_OPEN;
                    }
                    break;
                case "21":
                    genericWord = LangDictionary.Properties.Resource.L_N_OK;
                    break;
                case "2":
                case "20":
                    genericWord = LangDictionary.Properties.Resource.L_OPEN;
                    break;
                case "3":
                    genericWord = LangDictionary.Properties.Resource.L_N_SHORT;
                    break;
                case "22":
                    genericWord = LangDictionary.Properties.Resource.N_OPEN;
                    break;
                case "4":
                    genericWord = LangDictionary.Properties.Resource.L_N_OK;
                    break;
                case "23":
                    genericWord = LangDictionary.Properties.Resource.Skip;
                    break;

            }

            return genericWord;

        }
        public static string GetStatus(int type)
        {
            var genericWord = "";
            switch (type)
            {
                case 5:
                    genericWord = LangDictionary.Properties.Resource.Skip; break;
                case 1:
                    genericWord = LangDictionary.Properties.Resource.L_N_OK; break;
                case 2:
                case 20:
                    genericWord = LangDictionary.Properties.Resource.L_OPEN; break;
                case 3:
                case 21:
                    genericWord = LangDictionary.Properties.Resource.N_OPEN; break;
                case 4:
                case 22:
                    genericWord = LangDictionary.Properties.Resource.L_N_SHORT; break;
                case 0:
                case 23:
                    genericWord = LangDictionary.Properties.Resource.L_N_SWAP; break;
            }
            return genericWord;
        }
        #endregion
    }
}
