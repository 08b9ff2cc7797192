using DataTypes.Enums;
using DataTypes.MeterDatabaseSchemaTypes;
using System;

namespace Helpers.Parsers
{
    /// <summary>Maps a value column of the meter's .client file to the ValueDetails key of PAT Analyze.</summary>
    public class ValueDetailsParser
    {
        /// <summary>Same name, or the name with "_Value" (measured values: VAL_RPE_RPE → VAL_RPE_RPE_Value); else Default.</summary>
        public VALUE_DETAILS_TYPES ParseValue(METER_VALUE_TYPES meterValue)
        {
            string name = meterValue.ToString();
            if (Enum.TryParse(name, out VALUE_DETAILS_TYPES result) && Enum.IsDefined(typeof(VALUE_DETAILS_TYPES), result))
            {
                return result;
            }
            if (Enum.TryParse(name + "_Value", out result) && Enum.IsDefined(typeof(VALUE_DETAILS_TYPES), result))
            {
                return result;
            }
            return VALUE_DETAILS_TYPES.Default;
        }
    }
}
