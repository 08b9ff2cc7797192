/*
 * Result type for VALUE_TYPES.ValueRISO. It carries the same three strings as RisoLNW plus
 * VAL_RISO_UISO and VAL_RISO_IISO. The two classes are separate subclasses of TestResult, not one
 * derived from the other, so code written for one does not accept the other. All values are kept
 * as strings that default to empty, so nothing checks that they are numbers.
 */
using DataTypes.Enums;


namespace Database.Measurement
{
    public class RisoTestResult : TestResult
    {
        private string VAL_RISO_RISO = "";
        private string VAL_RISO_RISO_Limit = "";
        private string VAL_RISO_Un = "";
        private string VAL_RISO_UISO = "";
        private string VAL_RISO_IISO = "";

        public RisoTestResult()
        {
            // Runs after the base constructor, replacing its ValueNaN type, so getMeasurmentType
            // reports ValueRISO from construction onward.
            setMeasurmentType(VALUE_TYPES.ValueRISO);
        }

        public string getVAL_RISO_RISO()
        {
            return VAL_RISO_RISO;
        }

        public void setVAL_RISO_RISO(string VAL_RISO_RISO)
        {
            this.VAL_RISO_RISO = VAL_RISO_RISO;
        }

        public string getVAL_RISO_RISO_Limit()
        {
            return VAL_RISO_RISO_Limit;
        }

        public void setVAL_RISO_RISO_Limit(string VAL_RISO_RISO_Limit)
        {
            this.VAL_RISO_RISO_Limit = VAL_RISO_RISO_Limit;
        }

        public string getVAL_RISO_Un()
        {
            return VAL_RISO_Un;
        }

        public void setVAL_RISO_Un(string VAL_RISO_Un)
        {
            this.VAL_RISO_Un = VAL_RISO_Un;
        }

        public string getVAL_RISO_UISO()
        {
            return VAL_RISO_UISO;
        }

        public void setVAL_RISO_UISO(string VAL_RISO_UISO)
        {
            this.VAL_RISO_UISO = VAL_RISO_UISO;
        }

        public string getVAL_RISO_IISO()
        {
            return VAL_RISO_IISO;
        }

        public void setVAL_RISO_IISO(string VAL_RISO_IISO)
        {
            this.VAL_RISO_IISO = VAL_RISO_IISO;
        }


    }
}
