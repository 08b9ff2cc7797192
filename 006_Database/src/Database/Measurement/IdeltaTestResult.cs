/*
 * Test result tagged ValueIdelta by its constructor, holding four text values (the reading, its
 * limit, and the S and Freq companions) plus a clamp flag. The strings start empty and the flag
 * starts false. Every accessor is a plain read or write, so any value, empty or null, is stored as
 * given, and formatting is left to the caller.
 */
using DataTypes;
using Enums = DataTypes.Enums;

namespace Database.Measurement
{
    public class IdeltaTestResult : TestResult
    {
        /// <summary>
        /// This is the one non-text field; it starts false, so a result read back without a call to
        /// setVAL_Clamp reports no clamp.
        /// </summary>
        private bool VAL_Clamp = false;
        string VAL_Idelta_Idelta = "";
        string VAL_Idelta_Idelta_Limit = "";
        string VAL_Idelta_Idelta_S = "";
        string VAL_Idelta_Idelta_Freq = "";


        public IdeltaTestResult()
        {
            this.setMeasurmentType(Enums.VALUE_TYPES.ValueIdelta);
        }


        public string getVAL_Idelta_Idelta_S()
        {
            return VAL_Idelta_Idelta_S;
        }
        public void setVAL_Idelta_Idelta_S(string VAL_Idelta_Idelta_S)
        {
            this.VAL_Idelta_Idelta_S = VAL_Idelta_Idelta_S;
        }

        public string getVAL_Idelta_Idelta_Freq()
        {
            return VAL_Idelta_Idelta_Freq;
        }
        public void setVAL_Idelta_Idelta_Freq(string VAL_Idelta_Idelta_Freq)
        {
            this.VAL_Idelta_Idelta_Freq = VAL_Idelta_Idelta_Freq;
        }


        public string getVAL_Idelta_Idelta()
        {
            return VAL_Idelta_Idelta;
        }
        public void setVAL_Idelta_Idelta(string VAL_Idelta_Idelta)
        {
            this.VAL_Idelta_Idelta = VAL_Idelta_Idelta;
        }

        public string getVAL_Idelta_Idelta_Limit()
        {
            return VAL_Idelta_Idelta_Limit;
        }
        public void setVAL_Idelta_Idelta_Limit(string VAL_Idelta_Idelta_Limit)
        {
            this.VAL_Idelta_Idelta_Limit = VAL_Idelta_Idelta_Limit;
        }
        public bool getVAL_Clamp()
        {
            return this.VAL_Clamp;
        }
        public void setVAL_Clamp(bool VAL_Clamp)
        {
            this.VAL_Clamp = VAL_Clamp;
        }
    }
}
