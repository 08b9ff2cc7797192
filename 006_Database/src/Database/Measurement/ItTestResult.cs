/*
 * Test result tagged ValueIt by its constructor, keeping four text values: the reading, its limit,
 * S and Freq. Each starts empty and is read or written directly by its own getter and setter, with
 * no parsing, range check or null handling.
 */
using DataTypes;
using Enums = DataTypes.Enums;

namespace Database.Measurement
{
    public class ItTestResult : TestResult
    {
        string VAL_It_It = "";
        string VAL_It_It_Limit = "";
        /// <summary>
        /// Unlike the Idelta and IPE results, which have the same S and Freq text fields, this
        /// class has no clamp flag beside them.
        /// </summary>
        string VAL_It_It_S = "";
        string VAL_It_It_Freq = "";

        public ItTestResult()
        {
            this.setMeasurmentType(Enums.VALUE_TYPES.ValueIt);
        }


        public string getVAL_It_It()
        {
            return VAL_It_It;
        }
        public void setVAL_It_It(string VAL_It_It)
        {
            this.VAL_It_It = VAL_It_It;
        }

        public string getVAL_It_It_Limit()
        {
            return VAL_It_It_Limit;
        }
        public void setVAL_It_It_Limit(string VAL_It_It_Limit)
        {
            this.VAL_It_It_Limit = VAL_It_It_Limit;
        }


        public string getVAL_It_It_S()
        {
            return VAL_It_It_S;
        }
        public void setVAL_It_It_S(string VAL_It_It_S)
        {
            this.VAL_It_It_S = VAL_It_It_S;
        }

        public string getVAL_It_It_Freq()
        {
            return VAL_It_It_Freq;
        }
        public void setVAL_It_It_Freq(string VAL_It_It_Freq)
        {
            this.VAL_It_It_Freq = VAL_It_It_Freq;
        }



    }
}
