/*
 * Test result tagged ValueISUB by its constructor, storing a reading and its limit as strings that
 * start empty. The getters and setters are direct field access, so any string, including null,
 * passes through unchanged.
 */
using DataTypes;
using Enums = DataTypes.Enums;

namespace Database.Measurement
{
    public class IsubTestResult : TestResult
    {
        string VAL_ISUB_ISUB = "";
        string VAL_ISUB_ISUB_Limit = "";
        
        public IsubTestResult()
        {
            this.setMeasurmentType(Enums.VALUE_TYPES.ValueISUB);
        }

        public string getVAL_ISUB_ISUB()
        {
            return VAL_ISUB_ISUB;
        }
        public void setVAL_ISUB_ISUB(string VAL_ISUB_ISUB)
        {
            this.VAL_ISUB_ISUB = VAL_ISUB_ISUB;
        }

        public string getVAL_ISUB_ISUB_Limit()
        {
            return VAL_ISUB_ISUB_Limit;
        }
        public void setVAL_ISUB_ISUB_Limit(string VAL_ISUB_ISUB_Limit)
        {
            this.VAL_ISUB_ISUB_Limit = VAL_ISUB_ISUB_Limit;
        }



    }
}
