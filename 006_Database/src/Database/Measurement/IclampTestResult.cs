/*
 * Test result that tags itself as ValueIClamp at construction and stores a clamp reading and its
 * limit as text. Both fields start empty and keep whatever the setters pass in, without parsing or
 * checks.
 */
using DataTypes;
using Enums = DataTypes.Enums;

namespace Database.Measurement
{
    public class IclampTestResult : TestResult
    {
        string VAL_Iclamp = "";
        string VAL_Iclamp_Limit = "";
        
        public IclampTestResult()
        {
            this.setMeasurmentType(Enums.VALUE_TYPES.ValueIClamp);
        }


        public string getVAL_Iclamp()
        {
            return this.VAL_Iclamp;
        }
        public void setVAL_Iclamp(string VAL_Iclamp)
        {
            this.VAL_Iclamp = VAL_Iclamp;
        }
        public string getVAL_Iclamp_Limit()
        {
            return VAL_Iclamp_Limit;
        }
        public void setVAL_Iclamp_Limit(string VAL_Iclamp_Limit)
        {
            this.VAL_Iclamp_Limit = VAL_Iclamp_Limit;
        }

    }
}
