using DataTypes;

namespace Database.Measurement
{
    public class IECTestResult : TestResult
    {
        Enums.IEC_STATUS_TYPES VAL_Status = Enums.IEC_STATUS_TYPES.NOT_VISIBLE;



        public IECTestResult()
        {
            this.setMeasurmentType(Enums.VALUE_TYPES.IEC);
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
