/*
 * Declares four integer-backed enums: a test record, a tree element, the measured and visual
 * values of a test, and value header kinds. Each enum starts with a sentinel of -1 (Default or
 * NON), and the members after it count up from 0 in declaration order, so a member's number
 * depends on where it sits.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace DataTypes.MeterDatabaseSchemaTypes
{
    public enum METER_TEST_TYPES
    {
        /// <summary>
        /// The -1 sentinel sits below the implicit numbering, so TESk_1_ID is 0, TRE_ID is 1 and
        /// TES_TestList is 7.
        /// </summary>
        Default = -1,
        TESk_1_ID,
        TRE_ID,
        TES_DateTime,
        TES_Evaluate,
        TES_Meter,
        TES_Inspector,
        TES_Description,
        TES_TestList,
    }

    /// <summary>
    /// DefaultValue is metadata for designers and reflection only; default(METER_TREE_TYPES) is
    /// still 0, which is TREk_1_ID, not Default.
    /// </summary>
    [DefaultValue(METER_TREE_TYPES.Default)]
    public enum METER_TREE_TYPES
    {
        Default = -1,
        TREk_1_ID,
        TRE_ParentID,
        TRE_ShortName,
        TRE_ElementType,
        TRE_Index,
        TRE_Name,
        TRE_State,
        /// <summary>
        /// TRE_Value1 through TRE_Value17 are numbered 7 through 23, so TRE_XMLData is 24.
        /// </summary>
        TRE_Value1,
        TRE_Value2,
        TRE_Value3,
        TRE_Value4,
        TRE_Value5,
        TRE_Value6,
        TRE_Value7,
        TRE_Value8,
        TRE_Value9,
        TRE_Value10,
        TRE_Value11,
        TRE_Value12,
        TRE_Value13,
        TRE_Value14,
        TRE_Value15,
        TRE_Value16,
        TRE_Value17,
        TRE_XMLData
    }

    public enum METER_VALUE_TYPES
    {
        Default = -1,
        /// <summary>
        /// VALk_1_ID is 0 and TES_ID is 1; inserting a member anywhere shifts the number of every
        /// member below it.
        /// </summary>
        VALk_1_ID,
        TES_ID,
        VAL_Verdict,
        VAL_DateTime,
        VAL_Status,
        VAL_Clamp,
        VAL_HV_IHV,
        VAL_HV_IHV_Limit,
        VAL_HV_Un,
        VAL_HV_UHV_Max,
        VAL_Iclamp,
        VAL_Iclamp_Limit,
        VAL_RPE_RPE,
        VAL_RPE_Limit,
        VAL_RPE_In,
        VAL_RISO_RISO,
        VAL_RISO_RISO_Limit,
        VAL_RISO_Un,
        VAL_RISO_UISO,
        VAL_RISO_IISO,
        VAL_RPE_RPE_Limit,
        VAL_RPE_TestMetod,
        VAL_Idelta_Idelta,
        VAL_Idelta_Idelta_Limit,
        VAL_IPE_IPE,
        VAL_IPE_IPE_Limit,
        VAL_ISUB_ISUB,
        VAL_ISUB_ISUB_Limit,
        VAL_It_It,
        VAL_It_It_Limit,
        VAL_P,
        VAL_S,
        VAL_I,
        VAL_U,
        VAL_PF,
        VAL_E,
        VAL_RCD_IaSinNegative,
        VAL_RCD_IaSinPositive,
        VAL_RCD_taSinPositive05x,
        VAL_RCD_taSinNegative05x,
        VAL_RCD_taSinPositive1x,
        VAL_RCD_taSinNegative1x,
        VAL_RCD_taSinPositive2x,
        VAL_RCD_taSinNegative2x,
        VAL_RCD_taSinPositive5x,
        VAL_RCD_taSinNegative5x,
        /// <summary>
        /// Text value Nennströmemthode TN /TT
        /// </summary>
        VAL_RCD_Metod,
        /// <summary>
        /// Nenndifferenzstrom des FIS
        /// </summary>
        VAL_RCD_Idn,
        /// <summary>
        /// Counting on from VAL_RCD_Metod at 46 and VAL_RCD_Idn at 47, VAL_RCD_IECTest is 48 and
        /// VAL_DateProductionFrom is 70.
        /// </summary>
        VAL_RCD_IECTest,
        VIS_Values,
        VAL_RPE_Offset,
        VAL_U0_U0,
        VAL_U0_U0_Limit,
        VAL_Q,
        VAL_THDu,
        VAL_THDi,
        VAL_cosPhi,
        VAL_Idelta_Idelta_S,
        VAL_Idelta_Idelta_Frequency,
        VAL_IPE_IPE_S,
        VAL_IPE_IPE_Frequency,
        VAL_It_It_S,
        VAL_It_It_Frequency ,
        VIS_Image_Contains ,
        VAL_Ip_Ip_S ,
        VAL_Ip_Ip_Frequency,
        VAL_Ip_Ip_Method,
        VAL_PELV_U,
        VAL_PELV_Lower_Limit,
        VAL_PELV_Upper_Limit,
        VAL_DateProductionFrom
    }

    public enum METER_VALUE_HEADER_TYPES
    {
        /// <summary>
        /// NON is this enum's -1 sentinel, so IT is 0 and PAT806 is 21.
        /// </summary>
        NON = -1,
        IT,
        IDELTA,
        ISUB,
        RISO,
        RPE,
        RLN,
        CLI,
        CLII,
        IEC,
        PRCD,
        IPE,
        POWER,
        PAT805,
        UP,
        UR,
        RISO_LNPE,
        RISO_LNS,
        RISO_PES,
        IL,
        IP,
        PAT800,
        PAT806
    }

}
