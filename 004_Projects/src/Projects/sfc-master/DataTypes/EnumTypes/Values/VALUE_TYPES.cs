namespace DataTypes.Enums
{
	public enum VALUE_TYPES
	{
		ValueNaN = -1,
		ValueHV,
		ValueIClamp,
		ValueIdelta,
		ValueIEC,
		ValueIEC_Complete,
		ValueIPE,
		ValueISUB,
		ValueIt,
		ValuePower,
		ValueRCD,
		ValueRCDIEC,
		ValueRISO,
		ValueRPE,
		ValueVisualInspection,
		ValueUP,
		ValueUR,
		ValueRISO_LNPE,
		ValueRISO_LNS,
		ValueRISO_PES,
		ValueRISOLNS,
		ValueRISOPES,
        ValueIL,
        ValueIP,
        ValueU0,
        ValuePelVSelV,
        ValueUWeld,

        VAL_PELV_Lower_Limit = 26,
        VAL_PELV_Upper_Limit = 27,
        RISO_LNW = 28,
        RISO_PEW = 29,
        P_RCD = 30
    }
}
