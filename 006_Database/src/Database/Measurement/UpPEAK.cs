/*
 * Result type for VALUE_TYPES.ValueUP. It holds VAL_U0_U0 and its limit as strings that start
 * empty, and all other data comes from TestResult.
 */
using DataTypes.Enums;

namespace Database.Measurement
{
    public class UpPEAK : TestResult
    {
        private string VAL_U0_U0 = "";
        private string VAL_U0_U0_Limit = "";

        public UpPEAK()
        {
            setMeasurmentType(VALUE_TYPES.ValueUP);
        }

        public string getVAL_U0_U0()
        {
            return VAL_U0_U0;
        }

        public void setVAL_U0_U0(string VAL_U0_U0)
        {
            this.VAL_U0_U0 = VAL_U0_U0;
        }

        public string getVAL_U0_U0_Limit()
        {
            return VAL_U0_U0_Limit;
        }

        public void setVAL_U0_U0_Limit(string VAL_U0_U0_Limit)
        {
            this.VAL_U0_U0_Limit = VAL_U0_U0_Limit;
        }


    }
}
