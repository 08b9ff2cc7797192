/*
 * Test result tagged ValueIPE by its constructor, with four text values (the reading, its limit, S
 * and Freq) and a clamp flag, the same shape as the Idelta result. The strings start empty and the
 * flag false, and all accessors store or return values as given with no checks.
 */
using DataTypes;
using Enums = DataTypes.Enums;

namespace Database.Measurement
{
    public class IpeTestResult : TestResult
    {
        /// <summary>
        /// Only the clamp flag is typed; it stays false until setVAL_Clamp is called.
        /// </summary>
        private bool VAL_Clamp = false;
        string VAL_IPE_IPE = "";
        string VAL_IPE_IPE_Limit = "";
        string VAL_IPE_IPE_S = "";
        string VAL_IPE_IPE_Freq = "";


        public IpeTestResult()
        {
            this.setMeasurmentType(Enums.VALUE_TYPES.ValueIPE);
        }


        /// <summary>
        /// The S and Freq accessors come before those for the reading and limit, so they are out of
        /// field order.
        /// </summary>
        public string getVAL_IPE_IPE_S()
        {
            return VAL_IPE_IPE_S;
        }
        public void setVAL_IPE_IPE_S(string VAL_IPE_IPE_S)
        {
            this.VAL_IPE_IPE_S = VAL_IPE_IPE_S;
        }

        public string getVAL_IPE_IPE_Freq()
        {
            return VAL_IPE_IPE_Freq;
        }
        public void setVAL_IPE_IPE_Freq(string VAL_IPE_IPE_Freq)
        {
            this.VAL_IPE_IPE_Freq = VAL_IPE_IPE_Freq;
        }


        public string getVAL_IPE_IPE()
        {
            return VAL_IPE_IPE;
        }
        public void setVAL_IPE_IPE(string VAL_IPE_IPE)
        {
            this.VAL_IPE_IPE = VAL_IPE_IPE;
        }

        public string getVAL_IPE_IPE_Limit()
        {
            return VAL_IPE_IPE_Limit;
        }
        public void setVAL_IPE_IPE_Limit(string VAL_IPE_IPE_Limit)
        {
            this.VAL_IPE_IPE_Limit = VAL_IPE_IPE_Limit;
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
