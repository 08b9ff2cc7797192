/*
 * Integer-coded enums for result fields, verdicts, measurement kinds, evaluations and wiring
 * states. Every member has an explicit number, so the values stay fixed when lines are moved or
 * reordered.
 */
namespace DataTypes.Enums
{
	/// <summary>
	/// Default (-1) lies below both numbered blocks: 0 to 50 run without gaps, then 1000 to 1061. A
	/// new member needs an unused number. VAL_RPE_Limit (13) and VAL_RPE_RPE_Limit (20) are
	/// separate values.
	/// </summary>
	public enum VALUE_DETAILS_TYPES
	{
		Default = -1,
        VALk_1_ID = 0,
        TES_ID = 1,
        VAL_Verdict = 2,
        VAL_DateTime = 3,
        VAL_Status = 4,
        VAL_Clamp = 5,
        VAL_HV_IHV_Value = 6,
        VAL_HV_IHV_Limit = 7,
        VAL_HV_Un = 8,
        VAL_HV_UHV_Max = 9,
        VAL_Iclamp_Value = 10,
        VAL_Iclamp_Limit = 11,
        VAL_RPE_RPE_Value = 12,
        VAL_RPE_Limit = 13,
        VAL_RPE_In = 14,
        VAL_RISO_RISO_Value = 15,
        VAL_RISO_RISO_Limit = 16,
        VAL_RISO_Un = 17,
        VAL_RISO_UISO = 18,
        VAL_RISO_IISO = 19,
        VAL_RPE_RPE_Limit = 20,
        VAL_RPE_TestMetod = 21,
        VAL_Idelta_Idelta_Value = 22,
        VAL_Idelta_Idelta_Limit = 23,
        VAL_IPE_IPE_Value = 24,
        VAL_IPE_IPE_Limit = 25,
        VAL_ISUB_ISUB_Value = 26,
        VAL_ISUB_ISUB_Limit = 27,
        VAL_It_It_Value = 28,
        VAL_It_It_Limit = 29,
        VAL_E = 30,
        VAL_S = 31,
        VAL_I = 32,
        VAL_U = 33,
        VAL_PF = 34,
        VAL_P = 35,
        VAL_RCD_IaSinNegative = 36,
        VAL_RCD_IaSinPositive = 37,
        VAL_RCD_taSinPositive05x = 38,
        VAL_RCD_taSinNegative05x = 39,
        VAL_RCD_taSinPositive1x = 40,
        VAL_RCD_taSinNegative1x = 41,
        VAL_RCD_taSinPositive2x = 42,
        VAL_RCD_taSinNegative2x = 43,
        VAL_RCD_taSinPositive5x = 44,
        VAL_RCD_taSinNegative5x = 45,
        VAL_RCD_Metod = 46,
        VAL_RCD_Idn = 47,
        VAL_RCD_IECTest = 48,
        VIS_Values = 49,
        VAL_RPE_Offset = 50,

        /// <summary>
        /// The second block starts at 1000, leaving 51 to 999 unused.
        /// </summary>
        VAL_UP_Value = 1000,
        VAL_UP_Limit = 1001,
        VAL_UR_Value = 1002,
        VAL_UR_Limit = 1003,
        VAL_RISO_LNPE_Value = 1004,
        VAL_RISO_LNPE_Limit = 1005,
        VAL_RISO_LNS_Value = 1006,
        VAL_RISO_LNS_Limit = 1007,
        VAL_RISO_PES_Value = 1008,
        VAL_RISO_PES_Limit = 1009,
        VAL_IL_IL = 1010,
        VAL_IL_IL_Limit = 1011,
        VAL_IL_IL_Method = 1012,
        VAL_Ip_Ip = 1013,
        VAL_Ip_Ip_Limit = 1014,
        VAL_UNOM = 1015,
        VAL_PAT_Time = 1016,
        VAL_Time = 1017,
        VAL_U0_U0 = 1018,
        VAL_U0_U0_Limit = 1019,
        VAL_Q = 1020,
        VAL_THDu = 1021,
        VAL_THDi = 1022,
        VAL_cosPhi = 1023,
        VAL_Idelta_Idelta_S = 1024,
        VAL_Idelta_Idelta_Frequency = 1025,
        VAL_Idelta_Idelta_Method = 1026,
        VAL_IPE_IPE_S = 1027,
        VAL_IPE_IPE_Frequency = 1028,
        VAL_It_It_S = 1029,
        VAL_It_It_Frequency = 1030,
        VIS_Image_Contains = 1031,
        VAL_Ip_Ip_S = 1032,
        VAL_Ip_Ip_Frequency = 1033,
        VAL_Ip_Ip_Method = 1034,
        VAL_PELV_U = 1035,
        VAL_PELV_Lower_Limit = 1036,
        VAL_PELV_Upper_Limit = 1037,
        VAL_UR_UR = 1038,
        VAL_UR_UR_Limit = 1039,
        VAL_IPE_IPE_Method = 1040,

        VAL_UWELD_UPeak= 1041,
        VAL_UWELD_URms_Value = 1042,
        VAL_UWELD_U0 = 1043,
        VAL_UWELD_VOLTAGE_TYPE = 1044,
        VAL_UWELD_UPeak_Limit = 1045,
        VAL_UWELD_URms_Limit = 1046,
        VAL_UWELD_UPEAK_Limit_15 = 1047,
        S = 1048,
        U = 1049,
        VAL_F = 1050,
        VAL_TEST_METOD = 1051,
        VAL_IP_METHOD = 1052,
        VAL_IP_ZONE_METHOD = 1053,
        VAL_U0_Limit_Min = 1054,
        VAL_U0_Limit_Max = 1055,
        VAL_RCD_TA = 1056,
        L1_L2 = 1057,
        L2_L3 = 1058,
        Value = 1059,
        VAL_UWELD_U0_Voltage_0 = 1060,
        VAL_UWELD_U0_Voltage_1 = 1061
    }

    /// <summary>
    /// As integers these are -1, 0 and 1, so the sign alone separates Negative from Positive, and
    /// default(VERDICT) is Pass.
    /// </summary>
    public enum VERDICT
    {
        Negative	=-1,
	    Pass		= 0,
	    Positive	= 1
    }
 
    /// <summary>
    /// Values run from 0 to 26 without gaps; the default is none.
    /// </summary>
    public enum EPAT8xMasureType
    {
	    none = 0, 
        rln = 1, 
        rpe = 2, 
        riso = 3, 
        isub = 4, 
        ipe = 5, 
        idelta = 6, 
        it = 7, 
        il = 8,
	    iec = 9, 
        power = 10, 
        rcd = 11, 
        prcd = 12, 
        ip = 13, 
        urWeld = 14, 
        upWeld = 15,
	    rpeAutoZero = 16, 
        InitTest = 17, 
        VisualTest = 18, 
        IClamp = 19, 
        HV = 20, 
        CheckObject = 21, 
        IECComplete = 22, 
        RisoWelderLNW = 23,
	    RisoWelderPEW = 24, 
        Ur = 25, 
        PelvSelv = 26
    }

    /// <summary>
    /// default(EVALUATION) is Skip (0), not NONE (3), so an unassigned field of this type reads as
    /// Skip.
    /// </summary>
    public enum EVALUATION
    {
        Fail = -1,
        Skip = 0,
        Pass = 1,
        Other = 2,
        NONE = 3
    }

    /// <summary>
    /// The zero value is L_N_SWAP, so an unset field of this type reads as that state rather than
    /// NON (5).
    /// </summary>
    public enum IEC_STATUS_TYPES
    {
        // Błąd wr-n. 
        L_N_SWAP = 0,

        N_OPEN = 1,

        // Przewody L.
        L_OPEN = 2,

        // Przewody L i N zwarte ze sobą.
        L_N_SHORT = 3,

        // Wtyczka jest włożona normalnie.
        L_N_OK = 4,

        NON = 5
    }
}
