/*
 * Test result that tags itself as ValueIEC through the inherited setMeasurmentType when
 * constructed and carries a single IEC status, which stays NON until setVAL_Status replaces it.
 */
using DataTypes;
using Enums = DataTypes.Enums;

namespace Database.Measurement
{
    public class IECTestResult : TestResult
    {
        Enums.IEC_STATUS_TYPES VAL_Status = Enums.IEC_STATUS_TYPES.NON;



        public IECTestResult()
        {
            this.setMeasurmentType(Enums.VALUE_TYPES.ValueIEC);
        }

        public Enums.IEC_STATUS_TYPES getVAL_Status()
        {
            return this.VAL_Status;
        }
        public void setVAL_Status(Enums.IEC_STATUS_TYPES VAL_Status)
        {
            this.VAL_Status = VAL_Status;
        }



    }
}
