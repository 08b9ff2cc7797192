/*
 * Result type for VALUE_TYPES.ValuePelVSelV, holding one string value and two limit strings, all
 * defaulting to empty.
 */
using DataTypes.Enums;

namespace Database.Measurement
{
    public class SELVPELVTestResult : TestResult
    {
        private string VAL_U_PELV = "";
        /// <summary>
        /// Unlike the other result types, which keep one limit, this one stores an upper and a
        /// lower limit separately. Nothing here checks that the lower is below the upper.
        /// </summary>
        private string VAL_U_PELV_Limit_UP = "";
        private string VAL_U_PELV_Limit_DOWN = "";

        public SELVPELVTestResult()
        {
            setMeasurmentType(VALUE_TYPES.ValuePelVSelV);
        }

        public string getVAL_U_PELV()
        {
            return VAL_U_PELV;
        }

        public void setVAL_U_PELV(string VAL_U_PELV)
        {
            this.VAL_U_PELV = VAL_U_PELV;
        }

        public string getVAL_U_PELV_Limit_UP()
        {
            return VAL_U_PELV_Limit_UP;
        }

        public void setVAL_U_PELV_Limit_UP(string VAL_U_PELV_Limit_UP)
        {
            this.VAL_U_PELV_Limit_UP = VAL_U_PELV_Limit_UP;
        }

        public string getVAL_U_PELV_Limit_DOWN()
        {
            return VAL_U_PELV_Limit_DOWN;
        }

        public void setVAL_U_PELV_Limit_DOWN(string VAL_U_PELV_Limit_DOWN)
        {
            this.VAL_U_PELV_Limit_DOWN = VAL_U_PELV_Limit_DOWN;
        }
    }
}
