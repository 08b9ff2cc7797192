/*
 * Result type for VALUE_TYPES.ValueRPE. It stores VAL_RPE_RPE, its limit, VAL_RPE_In and a test
 * method name, all as strings that start empty and are set and read through paired get and set
 * methods.
 */
using DataTypes.Enums;


namespace Database.Measurement
{
    public class RpeTestResult : TestResult
    {
        private string VAL_RPE_RPE = "";
        private string VAL_RPE_RPE_Limit = "";
        private string VAL_RPE_In = "";
        /// <summary>
        /// The method is free text with no check against a fixed list of names, so any string given
        /// to setVAL_RPE_TestMetod is kept.
        /// </summary>
        private string VAL_RPE_TestMetod = "";

        public RpeTestResult()
        {
            setMeasurmentType(VALUE_TYPES.ValueRPE);
        }

        public string getVAL_RPE_RPE()
        {
            return VAL_RPE_RPE;
        }

        public void setVAL_RPE_RPE(string VAL_RPE_RPE)
        {
            this.VAL_RPE_RPE = VAL_RPE_RPE;
        }

        public string getVAL_RPE_RPE_Limit()
        {
            return VAL_RPE_RPE_Limit;
        }

        public void setVAL_RPE_RPE_Limit(string VAL_RPE_RPE_Limit)
        {
            this.VAL_RPE_RPE_Limit = VAL_RPE_RPE_Limit;
        }

        public string getVAL_RPE_In()
        {
            return VAL_RPE_In;
        }

        public void setVAL_RPE_In(string VAL_RPE_In)
        {
            this.VAL_RPE_In = VAL_RPE_In;
        }

        public string getVAL_RPE_TestMetod()
        {
            return VAL_RPE_TestMetod;
        }

        public void setVAL_RPE_TestMetod(string VAL_RPE_TestMetod)
        {
            this.VAL_RPE_TestMetod = VAL_RPE_TestMetod;
        }



    }
}
