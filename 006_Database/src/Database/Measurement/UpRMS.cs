/*
 * Result type for VALUE_TYPES.ValueUR. It holds VAL_UR_UR and its limit as strings that start
 * empty, and all other data comes from TestResult.
 */
using DataTypes.Enums;

namespace Database.Measurement
{
    public class UpRMS : TestResult
    {
        private string VAL_UR_UR = "";
        private string VAL_UR_UR_Limit = "";

        public UpRMS()
        {
            setMeasurmentType(VALUE_TYPES.ValueUR);
        }

        public string getVAL_UR_UR()
        {
            return VAL_UR_UR;
        }

        public void setVAL_UR_UR(string VAL_UR_UR)
        {
            this.VAL_UR_UR = VAL_UR_UR;
        }

        public string getVAL_UR_UR_Limit()
        {
            return VAL_UR_UR_Limit;
        }

        public void setVAL_UR_UR_Limit(string VAL_UR_UR_Limit)
        {
            this.VAL_UR_UR_Limit = VAL_UR_UR_Limit;
        }


    }
}
