/*
 * Result type whose measurement kind is fixed to VALUE_TYPES.RISO_LNW. It holds VAL_RISO_RISO, its
 * limit and VAL_RISO_Un as strings that start empty, so any parsing or formatting is left to
 * callers.
 */
using DataTypes.Enums;

namespace Database.Measurement
{
    public class RisoLNW : TestResult
    {
        private string VAL_RISO_RISO = "";
        private string VAL_RISO_RISO_Limit = "";
        private string VAL_RISO_Un = "";

        public RisoLNW()
        {
            // The base constructor has already set ValueNaN and a default date, and this call
            // overrides only the type.
            setMeasurmentType(VALUE_TYPES.RISO_LNW);
        }

        public string getVAL_RISO_RISO()
        {
            return VAL_RISO_RISO;
        }

        public void setVAL_RISO_RISO(string VAL_RISO_RISO)
        {
            this.VAL_RISO_RISO = VAL_RISO_RISO;
        }

        public string getVAL_RISO_RISO_Limit()
        {
            return VAL_RISO_RISO_Limit;
        }

        public void setVAL_RISO_RISO_Limit(string VAL_RISO_RISO_Limit)
        {
            this.VAL_RISO_RISO_Limit = VAL_RISO_RISO_Limit;
        }

        public string getVAL_RISO_Un()
        {
            return VAL_RISO_Un;
        }

        public void setVAL_RISO_Un(string VAL_RISO_Un)
        {
            this.VAL_RISO_Un = VAL_RISO_Un;
        }


    }
}
