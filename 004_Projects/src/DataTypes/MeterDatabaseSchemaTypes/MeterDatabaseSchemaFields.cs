namespace DataTypes.MeterDatabaseSchemaTypes
{
    /// <summary>Column names of the meter database (the names of the METER_TREE_TYPES members), for DataRow indexers.</summary>
    public static class METER_TREE_FIELDS
    {
        /// <summary>
        /// Each constant must spell its column name exactly, because a DataRow string indexer
        /// throws ArgumentException for an unknown column.
        /// </summary>
        public const string TRE_Name = "TRE_Name";
        public const string TRE_ShortName = "TRE_ShortName";
        public const string TRE_Value1 = "TRE_Value1";
        public const string TRE_Value2 = "TRE_Value2";
        public const string TRE_Value3 = "TRE_Value3";
        public const string TRE_Value4 = "TRE_Value4";
        public const string TRE_Value5 = "TRE_Value5";
        public const string TRE_Value6 = "TRE_Value6";
        public const string TRE_Value7 = "TRE_Value7";
        public const string TRE_Value8 = "TRE_Value8";
        public const string TRE_Value9 = "TRE_Value9";
        public const string TRE_Value10 = "TRE_Value10";
        public const string TRE_Value11 = "TRE_Value11";
        public const string TRE_Value12 = "TRE_Value12";
    }

    /// <summary>Column names of the meter database (the names of the METER_TEST_TYPES members), for DataRow indexers.</summary>
    public static class METER_TEST_FIELDS
    {
        /// <summary>
        /// These are listed alphabetically rather than in METER_TEST_TYPES order, so a constant
        /// says nothing about a column's position.
        /// </summary>
        public const string TES_DateTime = "TES_DateTime";
        public const string TES_Description = "TES_Description";
        public const string TES_Evaluate = "TES_Evaluate";
        public const string TES_Inspector = "TES_Inspector";
        public const string TES_Meter = "TES_Meter";
        public const string TES_TestList = "TES_TestList";
        /// <summary>
        /// The key column keeps the lowercase k of the schema name; the spelling must match as is.
        /// </summary>
        public const string TESk_1_ID = "TESk_1_ID";
    }
}
