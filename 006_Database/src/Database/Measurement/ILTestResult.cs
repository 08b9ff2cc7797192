/*
 * Test result that tags itself as ValueIL at construction and holds an IL reading and its limit as
 * strings. Both start empty, and the setters store whatever they receive, including null, with no
 * parsing or checks.
 */
using DataTypes;
using Enums = DataTypes.Enums;

namespace Database.Measurement
{
    public class ILTestResult : TestResult
    {
        string VAL_IL_IL = "";
        string VAL_IL_IL_Limit = "";
        
        public ILTestResult()
        {
            this.setMeasurmentType(Enums.VALUE_TYPES.ValueIL);
        }

        public string getVAL_IL_IL()
        {
            return VAL_IL_IL;
        }
        public void setVAL_IL_IL(string VAL_ISUB_ISUB)
        {
            this.VAL_IL_IL = VAL_ISUB_ISUB;
        }

        public string getVAL_IL_IL_Limit()
        {
            return VAL_IL_IL_Limit;
        }
        public void setVAL_IL_IL_Limit(string VAL_ISUB_ISUB_Limit)
        {
            this.VAL_IL_IL_Limit = VAL_ISUB_ISUB_Limit;
        }



    }
}
