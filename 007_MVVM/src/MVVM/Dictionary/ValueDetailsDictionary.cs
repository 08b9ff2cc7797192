/*
 * Turns measurement detail identifiers and stored detail values into text for display.
 * GetValueDetailsName gives a plain label for each VALUE_DETAILS_TYPES member.
 * GetValueDetailsNameWithIndex gives a label in which braces mark the part meant as a subscript,
 * the form that ValueDictionary.GetBasis and GetSubscript split apart. ValueDetalisDictionary
 * picks a rule by the detail's Key string, rewrites a few raw values into localized words in
 * place, and hands status codes to the two-argument GetStatus, which weighs the code against an
 * optional verdict detail. The int overload of GetStatus maps bare codes with its own table, which
 * differs from the string one.
 */
using System.Collections.Generic;
using DataTypes.Enums;
using Domain.Client;


namespace MVVM.Dictionary
{
    /// <summary>
    /// Holds no fields, so results depend only on the arguments and on the text the resource class
    /// returns when read.
    /// </summary>
    public static class ValueDetailsDictionary
    {
        #region GetValueDetailsName

        /// <summary>
        /// Maps one detail type to its plain label through a switch. Most labels are fixed strings.
        /// The ones read from LangDictionary.Properties.Resource (Clamp, Date, Method, Status,
        /// Verdict, Time and the UWELD entries, among others) are fetched on each call. A member
        /// with no case falls to the default and yields null, so callers must check for null before
        /// using the text. Labels are not unique: S, VAL_S and every *_S member give "S", so a
        /// label cannot be turned back into its member.
        /// </summary>
        public static string GetValueDetailsName(VALUE_DETAILS_TYPES valueDetailType)
        {
            string genericWord = "";
            // The switch tests the enum value itself, so an integer cast to VALUE_DETAILS_TYPES
            // that matches no named member also ends in the default.
            switch (valueDetailType)
            {
                case VALUE_DETAILS_TYPES.TES_ID:
                    genericWord = "TED_ID";
                    break;
                case VALUE_DETAILS_TYPES.VALk_1_ID:
                    genericWord = "k1 id";
                    break;
                case VALUE_DETAILS_TYPES.VAL_Clamp:
                    genericWord = LangDictionary.Properties.Resource.Clamp;
                    break;
                case VALUE_DETAILS_TYPES.VAL_DateTime:
                    genericWord = LangDictionary.Properties.Resource.Date;
                    break;
                case VALUE_DETAILS_TYPES.VAL_E:
                    genericWord = "E";
                    break;
                // In this table a Limit label is the Value label with " Limit" added, e.g.
                // VAL_HV_IHV_Value gives "HV IHV" and VAL_HV_IHV_Limit gives "HV IHV Limit". The
                // RISO LNPE/LNS/PES, IL and IP pairs further down add " LIMIT" in capitals
                // instead.
                case VALUE_DETAILS_TYPES.VAL_HV_IHV_Value:
                    genericWord = "HV IHV";
                    break;
                case VALUE_DETAILS_TYPES.VAL_HV_IHV_Limit:
                    genericWord = "HV IHV Limit";
                    break;
                case VALUE_DETAILS_TYPES.VAL_HV_UHV_Max:
                    genericWord = "HV UHV Max";
                    break;
                case VALUE_DETAILS_TYPES.VAL_HV_Un:
                    genericWord = "HV Un";
                    break;
                case VALUE_DETAILS_TYPES.VAL_I:
                    genericWord = "I";
                    break;
                case VALUE_DETAILS_TYPES.VAL_Iclamp_Value:
                    genericWord = "Iclamp";
                    break;
                case VALUE_DETAILS_TYPES.VAL_Iclamp_Limit:
                    genericWord = "Iclamp Limit";
                    break;
                case VALUE_DETAILS_TYPES.VAL_Idelta_Idelta_Value:
                    genericWord = "∆I";
                    break;
                case VALUE_DETAILS_TYPES.VAL_Idelta_Idelta_Limit:
                    genericWord = "∆I Limit";
                    break;
                case VALUE_DETAILS_TYPES.VAL_IPE_IPE_Value:
                    genericWord = "IPE";
                    break;
                case VALUE_DETAILS_TYPES.VAL_IPE_IPE_Limit:
                    genericWord = "IPE Limit";
                    break;
                case VALUE_DETAILS_TYPES.VAL_ISUB_ISUB_Value:
                    genericWord = "ISUB";
                    break;
                case VALUE_DETAILS_TYPES.VAL_ISUB_ISUB_Limit:
                    genericWord = "ISUB Limit";
                    break;
                case VALUE_DETAILS_TYPES.VAL_It_It_Value:
                    genericWord = "It";
                    break;
                case VALUE_DETAILS_TYPES.VAL_It_It_Limit:
                    genericWord = "It Limit";
                    break;
                case VALUE_DETAILS_TYPES.VAL_P:
                    genericWord = "P";
                    break;
                case VALUE_DETAILS_TYPES.VAL_PF:
                    genericWord = "PF";
                    break;
                case VALUE_DETAILS_TYPES.VAL_RCD_IaSinPositive:
                    genericWord = "RCD Ia+";
                    break;
                case VALUE_DETAILS_TYPES.VAL_RCD_IaSinNegative:
                    genericWord = "RCD Ia-";
                    break;
                case VALUE_DETAILS_TYPES.VAL_RCD_Idn:
                    genericWord = "RCD Idn";
                    break;
                case VALUE_DETAILS_TYPES.VAL_RCD_IECTest:
                    genericWord = "RCD IEC";
                    break;
                case VALUE_DETAILS_TYPES.VAL_RCD_Metod:
                    genericWord = "RCD Metod";
                    break;
                // The eight ta members combine a sign with a multiple written 05x, 1x, 2x or 5x.
                // The sign is Positive or Negative in the name and + or - in the label, e.g.
                // VAL_RCD_taSinPositive2x gives "RCD ta+2x".
                case VALUE_DETAILS_TYPES.VAL_RCD_taSinNegative05x:
                    genericWord = "RCD ta-05x";
                    break;
                case VALUE_DETAILS_TYPES.VAL_RCD_taSinNegative1x:
                    genericWord = "RCD ta-1x";
                    break;
                case VALUE_DETAILS_TYPES.VAL_RCD_taSinNegative2x:
                    genericWord = "RCD ta-2x";
                    break;
                case VALUE_DETAILS_TYPES.VAL_RCD_taSinNegative5x:
                    genericWord = "RCD ta-5x";
                    break;
                case VALUE_DETAILS_TYPES.VAL_RCD_taSinPositive05x:
                    genericWord = "RCD ta+05x";
                    break;
                case VALUE_DETAILS_TYPES.VAL_RCD_taSinPositive1x:
                    genericWord = "RCD ta+1x";
                    break;
                case VALUE_DETAILS_TYPES.VAL_RCD_taSinPositive2x:
                    genericWord = "RCD ta+2x";
                    break;
                case VALUE_DETAILS_TYPES.VAL_RCD_taSinPositive5x:
                    genericWord = "RCD ta+5x";
                    break;
                case VALUE_DETAILS_TYPES.VAL_RISO_IISO:
                    genericWord = "RISO IISO";
                    break;
                case VALUE_DETAILS_TYPES.VAL_RISO_RISO_Value:
                    genericWord = "RISO";
                    break;
                case VALUE_DETAILS_TYPES.VAL_RISO_RISO_Limit:
                    genericWord = "RISO Limit";
                    break;
                case VALUE_DETAILS_TYPES.VAL_RISO_UISO:
                    genericWord = "RISO UISO";
                    break;
                case VALUE_DETAILS_TYPES.VAL_RISO_Un:
                    genericWord = "RISO Un";
                    break;
                case VALUE_DETAILS_TYPES.VAL_RPE_In:
                    genericWord = "RPE In";
                    break;
                // VAL_RPE_Limit and VAL_RPE_RPE_Limit both give "RPE Limit", so the two cannot be
                // told apart by their label.
                case VALUE_DETAILS_TYPES.VAL_RPE_Limit:
                    genericWord = "RPE Limit";
                    break;
                case VALUE_DETAILS_TYPES.VAL_RPE_RPE_Value:
                    genericWord = "RPE";
                    break;
                case VALUE_DETAILS_TYPES.VAL_RPE_RPE_Limit:
                    genericWord = "RPE Limit";
                    break;
                // Uses the localized Method word, while VAL_RCD_Metod above keeps the fixed "RCD
                // Metod"; GetValueDetailsNameWithIndex sends both members to the Method word.
                case VALUE_DETAILS_TYPES.VAL_RPE_TestMetod:
                    genericWord = LangDictionary.Properties.Resource.Method;
                    break;
                // S and VAL_S, like U and VAL_U further down, are separate members with the same
                // label.
                case VALUE_DETAILS_TYPES.S:
                    genericWord = "S";
                    break;
                case VALUE_DETAILS_TYPES.VAL_Status:
                    genericWord = LangDictionary.Properties.Resource.Status;
                    break;
                case VALUE_DETAILS_TYPES.U:
                    genericWord = "U";
                    break;
                case VALUE_DETAILS_TYPES.VAL_Verdict:
                    genericWord = LangDictionary.Properties.Resource.Verdict;
                    break;
                case VALUE_DETAILS_TYPES.VIS_Values:
                    genericWord = "VIS values";
                    break;
                case VALUE_DETAILS_TYPES.VAL_UP_Value:
                    genericWord = "Up";
                    break;
                case VALUE_DETAILS_TYPES.VAL_UP_Limit:
                    genericWord = "Up Limit";
                    break;
                case VALUE_DETAILS_TYPES.VAL_UR_Value:
                    genericWord = "Ur";
                    break;
                case VALUE_DETAILS_TYPES.VAL_UR_UR_Limit:
                    genericWord = "Ur Limit";
                    break;
                case VALUE_DETAILS_TYPES.VAL_RISO_LNPE_Value:
                    genericWord = "RISO LNPE";
                    break;
                case VALUE_DETAILS_TYPES.VAL_RISO_LNPE_Limit:
                    genericWord = "RISO LNPE LIMIT";
                    break;
                case VALUE_DETAILS_TYPES.VAL_RISO_LNS_Value:
                    genericWord = "RISO LNS";
                    break;
                case VALUE_DETAILS_TYPES.VAL_RISO_LNS_Limit:
                    genericWord = "RISO LNS LIMIT";
                    break;
                case VALUE_DETAILS_TYPES.VAL_RISO_PES_Value:
                    genericWord = "RISO PES";
                    break;
                case VALUE_DETAILS_TYPES.VAL_RISO_PES_Limit:
                    genericWord = "RISO PES LIMIT";
                    break;
                case VALUE_DETAILS_TYPES.VAL_IL_IL:
                    genericWord = "IL";
                    break;
                case VALUE_DETAILS_TYPES.VAL_IL_IL_Limit:
                    genericWord = "IL LIMIT";
                    break;
                case VALUE_DETAILS_TYPES.VAL_Ip_Ip:
                    genericWord = "IP";
                    break;
                case VALUE_DETAILS_TYPES.VAL_Ip_Ip_Limit:
                    genericWord = "IP LIMIT";
                    break;
                case VALUE_DETAILS_TYPES.VAL_UNOM:
                    genericWord = "UNOM";
                    break;
                // Stacked case labels: both time members share the localized Time word.
                case VALUE_DETAILS_TYPES.VAL_PAT_Time:
                case VALUE_DETAILS_TYPES.VAL_Time:
                    genericWord = LangDictionary.Properties.Resource.Time;
                    break;
                case VALUE_DETAILS_TYPES.VAL_RPE_Offset:
                    genericWord = LangDictionary.Properties.Resource.VAL_RPE_Offset;
                    break;
                case VALUE_DETAILS_TYPES.VAL_U0_U0_Limit:
                    genericWord = "U0 Limit";
                    break;
                case VALUE_DETAILS_TYPES.VAL_U0_U0:
                    genericWord = "U0";
                    break;
                // Here the label is the fixed word "Metoda"; GetValueDetailsNameWithIndex maps
                // VAL_TEST_METOD to the IpMethod resource instead.
                case VALUE_DETAILS_TYPES.VAL_TEST_METOD:
                    genericWord = "Metoda";
                    break;
                case VALUE_DETAILS_TYPES.VAL_Q:
                    genericWord = "Q";
                    break;
                case VALUE_DETAILS_TYPES.VAL_THDu:
                    genericWord = "THDu";
                    break;
                case VALUE_DETAILS_TYPES.VAL_THDi:
                    genericWord = "THDi";
                    break;
                case VALUE_DETAILS_TYPES.VAL_cosPhi:
                    genericWord = "cosφ";
                    break;
                case VALUE_DETAILS_TYPES.VAL_S:
                    genericWord = "S";
                    break;
                case VALUE_DETAILS_TYPES.VAL_F:
                    genericWord = "f";
                    break;
                // The S and Frequency members of ∆I, IPE and It reuse the generic "S" and "f"
                // labels, so the measurement they belong to does not appear in the text.
                case VALUE_DETAILS_TYPES.VAL_Idelta_Idelta_S:
                    genericWord = "S";
                    break;
                case VALUE_DETAILS_TYPES.VAL_Idelta_Idelta_Frequency:
                    genericWord = "f";
                    break;
                case VALUE_DETAILS_TYPES.VAL_IPE_IPE_S:
                    genericWord = "S";
                    break;
                case VALUE_DETAILS_TYPES.VAL_IPE_IPE_Frequency:
                    genericWord = "f";
                    break;
                case VALUE_DETAILS_TYPES.VIS_Image_Contains:
                    genericWord = LangDictionary.Properties.Resource.ImageContains;
                    break;
                case VALUE_DETAILS_TYPES.VAL_It_It_S:
                    genericWord = "S";
                    break;
                case VALUE_DETAILS_TYPES.VAL_It_It_Frequency:
                    genericWord = "f";
                    break;
                // Three method members share the one IpMethod word.
                case VALUE_DETAILS_TYPES.VAL_Ip_Ip_Method:
                case VALUE_DETAILS_TYPES.VAL_IP_METHOD:
                case VALUE_DETAILS_TYPES.VAL_IP_ZONE_METHOD:
                    genericWord = LangDictionary.Properties.Resource.IpMethod;
                    break;
                case VALUE_DETAILS_TYPES.VAL_U:
                    genericWord = "U";
                    break;
                // The U0 minimum and maximum limits get the generic LowerLimit and UpperLimit
                // words, not a U0-specific label.
                case VALUE_DETAILS_TYPES.VAL_U0_Limit_Min:
                    genericWord = LangDictionary.Properties.Resource.LowerLimit;
                    break;
                case VALUE_DETAILS_TYPES.VAL_U0_Limit_Max:
                    genericWord = LangDictionary.Properties.Resource.UpperLimit;
                    break;
                case VALUE_DETAILS_TYPES.VAL_UR_Limit:
                    genericWord = "UR Limit";
                    break;
                case VALUE_DETAILS_TYPES.VAL_UR_UR:
                    genericWord = "UR";
                    break;
                // Every UWELD member is read from the resource class, so none of them has a fixed
                // fallback string in this table.
                case VALUE_DETAILS_TYPES.VAL_UWELD_UPeak:
                    genericWord = LangDictionary.Properties.Resource.UWELD_UPeak;
                    break;
                case VALUE_DETAILS_TYPES.VAL_UWELD_URms_Value:
                    genericWord = LangDictionary.Properties.Resource.UWELD_URms;
                    break;
                case VALUE_DETAILS_TYPES.VAL_UWELD_U0:
                    genericWord = LangDictionary.Properties.Resource.UWELD_U0;
                    break;
                case VALUE_DETAILS_TYPES.VAL_UWELD_VOLTAGE_TYPE:
                    genericWord = LangDictionary.Properties.Resource.UWELD_VOLTAGE_TYPE;
                    break;
                case VALUE_DETAILS_TYPES.VAL_UWELD_UPeak_Limit:
                    genericWord = LangDictionary.Properties.Resource.UWELD_UPeak_Limit;
                    break;
                case VALUE_DETAILS_TYPES.VAL_UWELD_URms_Limit:
                    genericWord = LangDictionary.Properties.Resource.UWELD_URms_Limit;
                    break;
                case VALUE_DETAILS_TYPES.VAL_UWELD_UPEAK_Limit_15:
                    genericWord = LangDictionary.Properties.Resource.UWELD_UPEAK_Limit_15;
                    break;
                // An unlisted member gives null, unlike GetValueDetailsNameWithIndex, whose
                // default is an empty string.
                default:
                    genericWord = null;
                    break;

            }

            return genericWord;

        }
        #endregion

        #region GetValueDetailsNameWithIndex

        /// <summary>
        /// Gives the label with subscripts marked by braces: the text before "{" is the base symbol
        /// and the text inside is the subscript. For example, VAL_RISO_RISO_Value gives "R{ISO}",
        /// which ValueDictionary.GetBasis splits to "R" and GetSubscript to "ISO". The default
        /// returns an empty string rather than null, so string operations on the result do not meet
        /// null, but an unknown member shows up as an empty label.
        /// </summary>
        public static string GetValueDetailsNameWithIndex(VALUE_DETAILS_TYPES valueDetailType)
        {
            string genericWord = "";
            switch (valueDetailType)
            {
                case VALUE_DETAILS_TYPES.VAL_PAT_Time:
                case VALUE_DETAILS_TYPES.VAL_Time:
                    genericWord = LangDictionary.Properties.Resource.Time;
                    break;
                case VALUE_DETAILS_TYPES.TES_ID:
                    genericWord = "TED_ID";
                    break;
                case VALUE_DETAILS_TYPES.VALk_1_ID:
                    genericWord = "k1 id";
                    break;
                case VALUE_DETAILS_TYPES.VAL_Clamp:
                    genericWord = LangDictionary.Properties.Resource.Clamp;
                    break;
                case VALUE_DETAILS_TYPES.VAL_DateTime:
                    genericWord = LangDictionary.Properties.Resource.Date;
                    break;
                case VALUE_DETAILS_TYPES.VAL_E:
                    genericWord = "E";
                    break;
                case VALUE_DETAILS_TYPES.VAL_HV_IHV_Value:
                    genericWord = "I{HV}";
                    break;
                // Every member in this group collapses to the single localized Limit word, so the
                // text no longer says which measurement the limit bounds. VAL_U0_U0_Limit,
                // VAL_UR_Limit, the U0 min/max limits and the UWELD limits are not in this group
                // and keep their own labels below.
                case VALUE_DETAILS_TYPES.VAL_HV_IHV_Limit:
                case VALUE_DETAILS_TYPES.VAL_Iclamp_Limit:
                case VALUE_DETAILS_TYPES.VAL_RPE_Limit:
                case VALUE_DETAILS_TYPES.VAL_IPE_IPE_Limit:
                case VALUE_DETAILS_TYPES.VAL_RISO_RISO_Limit:
                case VALUE_DETAILS_TYPES.VAL_RPE_RPE_Limit:
                case VALUE_DETAILS_TYPES.VAL_Idelta_Idelta_Limit:
                case VALUE_DETAILS_TYPES.VAL_ISUB_ISUB_Limit:
                case VALUE_DETAILS_TYPES.VAL_It_It_Limit:
                case VALUE_DETAILS_TYPES.VAL_UP_Limit:
                case VALUE_DETAILS_TYPES.VAL_UR_UR_Limit:
                case VALUE_DETAILS_TYPES.VAL_RISO_LNPE_Limit:
                case VALUE_DETAILS_TYPES.VAL_RISO_LNS_Limit:
                case VALUE_DETAILS_TYPES.VAL_RISO_PES_Limit:
                case VALUE_DETAILS_TYPES.VAL_IL_IL_Limit:
                case VALUE_DETAILS_TYPES.VAL_Ip_Ip_Limit:
                    genericWord = LangDictionary.Properties.Resource.Limit;
                    break;
                // No braces here, so GetBasis returns the whole "HV UHV Max" and GetSubscript
                // returns an empty string.
                case VALUE_DETAILS_TYPES.VAL_HV_UHV_Max:
                    genericWord = "HV UHV Max";
                    break;
                // VAL_HV_Un and VAL_RISO_Un both give "U{N}".
                case VALUE_DETAILS_TYPES.VAL_HV_Un:
                    genericWord = "U{N}";
                    break;
                case VALUE_DETAILS_TYPES.VAL_I:
                    genericWord = "I";
                    break;
                // Unlike the plain table, which gives the fixed "Iclamp", this label comes from
                // the resource class.
                case VALUE_DETAILS_TYPES.VAL_Iclamp_Value:
                    genericWord = LangDictionary.Properties.Resource.Iclamp;
                    break;
                case VALUE_DETAILS_TYPES.VAL_Idelta_Idelta_Value:
                    genericWord = "I{∆}";
                    break;
                case VALUE_DETAILS_TYPES.VAL_IPE_IPE_Value:
                    genericWord = "I{PE}";
                    break;
                case VALUE_DETAILS_TYPES.VAL_ISUB_ISUB_Value:
                    genericWord = "I{SUB}";
                    break;
                case VALUE_DETAILS_TYPES.VAL_It_It_Value:
                    genericWord = "It";
                    break;
                case VALUE_DETAILS_TYPES.VAL_P:
                    genericWord = "P";
                    break;
                case VALUE_DETAILS_TYPES.VAL_PF:
                    genericWord = "PF";
                    break;
                // The RCD Ia, IEC and ta labels carry no braces, so GetBasis returns each of them
                // whole and GetSubscript gives an empty string.
                case VALUE_DETAILS_TYPES.VAL_RCD_IaSinPositive:
                    genericWord = "RCD Ia+";
                    break;
                case VALUE_DETAILS_TYPES.VAL_RCD_IaSinNegative:
                    genericWord = "RCD Ia-";
                    break;
                case VALUE_DETAILS_TYPES.VAL_RCD_Idn:
                    genericWord = "I{ΔN}";
                    break;
                case VALUE_DETAILS_TYPES.VAL_RCD_IECTest:
                    genericWord = "RCD IEC";
                    break;
                // Both method members use the localized Method word here, where the plain table
                // gives VAL_RCD_Metod the fixed "RCD Metod".
                case VALUE_DETAILS_TYPES.VAL_RCD_Metod:
                case VALUE_DETAILS_TYPES.VAL_RPE_TestMetod:
                    genericWord = LangDictionary.Properties.Resource.Method;
                    break;
                case VALUE_DETAILS_TYPES.VAL_RCD_taSinNegative05x:
                    genericWord = "RCD ta-05x";
                    break;
                case VALUE_DETAILS_TYPES.VAL_RCD_taSinNegative1x:
                    genericWord = "RCD ta-1x";
                    break;
                case VALUE_DETAILS_TYPES.VAL_RCD_taSinNegative2x:
                    genericWord = "RCD ta-2x";
                    break;
                case VALUE_DETAILS_TYPES.VAL_RCD_taSinNegative5x:
                    genericWord = "RCD ta-5x";
                    break;
                case VALUE_DETAILS_TYPES.VAL_RCD_taSinPositive05x:
                    genericWord = "RCD ta+05x";
                    break;
                case VALUE_DETAILS_TYPES.VAL_RCD_taSinPositive1x:
                    genericWord = "RCD ta+1x";
                    break;
                case VALUE_DETAILS_TYPES.VAL_RCD_taSinPositive2x:
                    genericWord = "RCD ta+2x";
                    break;
                case VALUE_DETAILS_TYPES.VAL_RCD_taSinPositive5x:
                    genericWord = "RCD ta+5x";
                    break;
                case VALUE_DETAILS_TYPES.VAL_RISO_IISO:
                    genericWord = "I{ISO}";
                    break;
                case VALUE_DETAILS_TYPES.VAL_RISO_RISO_Value:
                    genericWord = "R{ISO}";
                    break;
                case VALUE_DETAILS_TYPES.VAL_RISO_UISO:
                    genericWord = "U{ISO}";
                    break;
                case VALUE_DETAILS_TYPES.VAL_RISO_Un:
                    genericWord = "U{N}";
                    break;
                case VALUE_DETAILS_TYPES.VAL_RPE_In:
                    genericWord = "I{N}";
                    break;
                case VALUE_DETAILS_TYPES.VAL_RPE_RPE_Value:
                    genericWord = "R{PE}";
                    break;
                case VALUE_DETAILS_TYPES.S:
                    genericWord = "S";
                    break;
                case VALUE_DETAILS_TYPES.VAL_Status:
                    genericWord = LangDictionary.Properties.Resource.Status;
                    break;
                case VALUE_DETAILS_TYPES.U:
                    genericWord = "U";
                    break;
                case VALUE_DETAILS_TYPES.VAL_Verdict:
                    genericWord = LangDictionary.Properties.Resource.Verdict;
                    break;
                case VALUE_DETAILS_TYPES.VIS_Values:
                    genericWord = "VIS values";
                    break;
                case VALUE_DETAILS_TYPES.VAL_UP_Value:
                    genericWord = "U{P}";
                    break;
                case VALUE_DETAILS_TYPES.VAL_UR_Value:
                    genericWord = "U{R}";
                    break;
                case VALUE_DETAILS_TYPES.VAL_RISO_LNPE_Value:
                    genericWord = "R{ISO LNPE}";
                    break;
                case VALUE_DETAILS_TYPES.VAL_RISO_LNS_Value:
                    genericWord = "R{ISO LNS}";
                    break;
                case VALUE_DETAILS_TYPES.VAL_RISO_PES_Value:
                    genericWord = "R{ISO PES}";
                    break;
                case VALUE_DETAILS_TYPES.VAL_IL_IL:
                    genericWord = "I{L}";
                    break;
                case VALUE_DETAILS_TYPES.VAL_Ip_Ip:
                    genericWord = "I{P}";
                    break;
                case VALUE_DETAILS_TYPES.VAL_UNOM:
                    genericWord = "U{NOM}";
                    break;
                case VALUE_DETAILS_TYPES.VAL_RPE_Offset:
                    genericWord = LangDictionary.Properties.Resource.VAL_RPE_Offset;
                    break;
                case VALUE_DETAILS_TYPES.VAL_Q:
                    genericWord = "Q";
                    break;
                case VALUE_DETAILS_TYPES.VAL_THDu:
                    genericWord = "THDu";
                    break;
                case VALUE_DETAILS_TYPES.VAL_THDi:
                    genericWord = "THDi";
                    break;
                case VALUE_DETAILS_TYPES.VAL_cosPhi:
                    genericWord = "cosφ";
                    break;
                case VALUE_DETAILS_TYPES.VAL_S:
                    genericWord = "S";
                    break;
                case VALUE_DETAILS_TYPES.VAL_F:
                    genericWord = "f";
                    break;
                case VALUE_DETAILS_TYPES.VAL_Idelta_Idelta_S:
                    genericWord = "S";
                    break;
                case VALUE_DETAILS_TYPES.VAL_Idelta_Idelta_Frequency:
                    genericWord = "f";
                    break;
                case VALUE_DETAILS_TYPES.VAL_IPE_IPE_S:
                    genericWord = "S";
                    break;
                case VALUE_DETAILS_TYPES.VAL_IPE_IPE_Frequency:
                    genericWord = "f";
                    break;
                case VALUE_DETAILS_TYPES.VIS_Image_Contains:
                    genericWord = LangDictionary.Properties.Resource.ImageContains;
                    break;
                case VALUE_DETAILS_TYPES.VAL_It_It_S:
                    genericWord = "S";
                    break;
                case VALUE_DETAILS_TYPES.VAL_It_It_Frequency:
                    genericWord = "f";
                    break;
                // VAL_TEST_METOD joins the IP method group here, so it shows the IpMethod word
                // rather than the "Metoda" of the plain table.
                case VALUE_DETAILS_TYPES.VAL_TEST_METOD:
                case VALUE_DETAILS_TYPES.VAL_Ip_Ip_Method:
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

                // These two limits keep their own fixed text instead of the shared Limit word, and
                // carry no braces.
                case VALUE_DETAILS_TYPES.VAL_U0_U0_Limit:
                    genericWord = "U0 Limit";
                    break;
                case VALUE_DETAILS_TYPES.VAL_U0_U0:
                    genericWord = "U0";
                    break;
                case VALUE_DETAILS_TYPES.VAL_UR_Limit:
                    genericWord = "UR Limit";
                    break;
                case VALUE_DETAILS_TYPES.VAL_UR_UR:
                    genericWord = "UR";
                    break;
                case VALUE_DETAILS_TYPES.VAL_UWELD_UPeak:
                    genericWord = LangDictionary.Properties.Resource.UWELD_UPeak;
                    break;
                case VALUE_DETAILS_TYPES.VAL_UWELD_URms_Value:
                    genericWord = LangDictionary.Properties.Resource.UWELD_URms;
                    break;
                case VALUE_DETAILS_TYPES.VAL_UWELD_U0:
                    genericWord = LangDictionary.Properties.Resource.UWELD_U0;
                    break;
                case VALUE_DETAILS_TYPES.VAL_UWELD_VOLTAGE_TYPE:
                    genericWord = LangDictionary.Properties.Resource.UWELD_VOLTAGE_TYPE;
                    break;
                case VALUE_DETAILS_TYPES.VAL_UWELD_UPeak_Limit:
                    genericWord = LangDictionary.Properties.Resource.UWELD_UPeak_Limit;
                    break;
                case VALUE_DETAILS_TYPES.VAL_UWELD_URms_Limit:
                    genericWord = LangDictionary.Properties.Resource.UWELD_URms_Limit;
                    break;
                case VALUE_DETAILS_TYPES.VAL_UWELD_UPEAK_Limit_15:
                    genericWord = LangDictionary.Properties.Resource.UWELD_UPEAK_Limit_15;
                    break;
                // Empty string for unknown members; GetValueDetailsName returns null in the same
                // case.
                default:
                    genericWord = string.Empty;
                    break;

            }

            return genericWord;

        }
        #endregion
        #region ValueDetalisDictionary
        /// <summary>
        /// Returns the display text for one detail. For the Clamp, RPE test method and RPE offset
        /// keys it also overwrites valueDetail.Value with that text, so the caller's object holds
        /// the translated word afterwards. The status key is the exception: its text comes from
        /// GetStatus, and Value keeps the raw code. Any other key, or a null Key, matches no case,
        /// and the stored Value comes back unchanged. valueDetail must not be null, since Key is
        /// read at once; valueDetailsVerdict may be null and is used only for the status key.
        /// </summary>
        public static string ValueDetalisDictionary(ValueDetails valueDetail, ValueDetails valueDetailsVerdict = null)
        {
            switch (valueDetail.Key)
            {
                case "VAL_Clamp":
                    // Only these two exact spellings of each boolean are translated; "TRUE", "1"
                    // or an empty value stay as stored.
                    if (valueDetail.Value == "True" || valueDetail.Value == "true")
                    {
                        valueDetail.Value = LangDictionary.Properties.Resource.Yes;
                    }
                    else if (valueDetail.Value == "False" || valueDetail.Value == "false")
                    {
                        valueDetail.Value = LangDictionary.Properties.Resource.Not;
                    }

                    break;
                // Only the two probe names are translated; any other method text stays as stored.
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
                // Returns straight away, before the shared return below, so the translated status
                // is never written into valueDetail.Value.
                case "VAL_Status":
                    return GetStatus(valueDetail, valueDetailsVerdict);
                // Treated as a flag: only the text "1" becomes Yes, and anything else, including
                // "0", an empty value or null, becomes Not.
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

            // Reached by every key except the status key; for the three translated keys this is
            // the word just written above.
            return valueDetail.Value;
        }
        /// <summary>
        /// Translates a status code held as text, weighing some codes against the verdict detail.
        /// "0" becomes Skip when the verdict is "0" and L_N_SWAP otherwise. "1" becomes L_N_OK only
        /// when the verdict is "1" and N_OPEN otherwise. "5" becomes Skip only when the verdict is
        /// "0". A null verdict matches neither, so code "0" with no verdict gives L_N_SWAP. Codes
        /// without a case, and "5" with any verdict but "0", give an empty string. valueDetails
        /// itself must not be null.
        /// </summary>
        public static string GetStatus(ValueDetails valueDetails, ValueDetails valueDetailsVerdict)
        {
            string genericWord = "";
            switch (valueDetails.Value)
            {
                case "5":
                    // The null-conditional read lets a missing verdict fall through to the empty
                    // result instead of throwing.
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
                // The verdict must be exactly "1"; "0", any other value or null all lead to
                // N_OPEN.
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
                // From here on each code maps to one word and the verdict is ignored.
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

            // Empty string when no case, or no inner verdict test, set a word.
            return genericWord;

        }
        /// <summary>
        /// Translates a status code already held as an int, with no verdict. Its table differs from
        /// the string overload: 3 gives N_OPEN here but L_N_SHORT there, 4 gives L_N_SHORT instead
        /// of L_N_OK, 21 gives N_OPEN instead of L_N_OK, 22 gives L_N_SHORT instead of N_OPEN, and
        /// 23 gives L_N_SWAP instead of Skip. Codes 0 and 5 map without any verdict check. The two
        /// overloads therefore cannot stand in for each other. Unlisted codes, e.g. 6 or -1, give
        /// an empty string.
        /// </summary>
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
