/*
 * Test result tagged P_RCD by its constructor, gathering one RCD run as thirteen text values. Two
 * Ia values cover the positive and negative sine cases. Eight ta values cover the same two
 * polarities for each of the suffixes 05x, 1x, 2x and 5x, and Idn, Metod and IECTest complete the
 * set. All start empty, and every accessor is a plain read or write, so values arrive and leave in
 * whatever string form the caller used.
 */
using DataTypes;
using Enums = DataTypes.Enums;

namespace Database.Measurement
{
    public class PRCDTestResult : TestResult
    {
        /// <summary>
        /// The Ia pair holds one value for the positive sine case and one for the negative.
        /// </summary>
        string VAL_RCD_IaSinPositive = "";
        string VAL_RCD_IaSinNegative = "";
        /// <summary>
        /// The ta fields come in Positive and Negative pairs for each suffix, so adding another
        /// suffix means adding two fields and two accessor pairs to keep the pattern.
        /// </summary>
        string VAL_RCD_taSinPositive05x = "";
        string VAL_RCD_taSinNegative05x = "";
        string VAL_RCD_taSinPositive1x = "";
        string VAL_RCD_taSinNegative1x = "";
        string VAL_RCD_taSinPositive2x = "";
        string VAL_RCD_taSinNegative2x = "";
        string VAL_RCD_taSinPositive5x = "";
        string VAL_RCD_taSinNegative5x = "";
        /// <summary>
        /// Idn and Metod are held as text here; this class never converts them to a number or an
        /// enum.
        /// </summary>
        string VAL_RCD_Idn = "";
        string VAL_RCD_Metod = "";
        /// <summary>
        /// IECTest is a string in this class, while IECTestResult keeps its status as an
        /// IEC_STATUS_TYPES value, so one cannot be assigned to the other without a conversion.
        /// </summary>
        string VAL_RCD_IECTest = "";
        

        public PRCDTestResult()
        {
            this.setMeasurmentType(Enums.VALUE_TYPES.P_RCD);
        }


        /// <summary>
        /// Accessors follow the field order, with one getter and setter pair per field and no
        /// validation.
        /// </summary>
        public string getVAL_RCD_IaSinPositive()
        {
            return VAL_RCD_IaSinPositive;
        }
        public void setVAL_RCD_IaSinPositive(string VAL_RCD_IaSinPositive)
        {
            this.VAL_RCD_IaSinPositive = VAL_RCD_IaSinPositive;
        }
        public string getVAL_RCD_IaSinNegative()
        {
            return VAL_RCD_IaSinNegative;
        }
        public void setVAL_RCD_IaSinNegative(string VAL_RCD_IaSinNegative)
        {
            this.VAL_RCD_IaSinNegative = VAL_RCD_IaSinNegative;
        }
        public string getVAL_RCD_taSinPositive05x()
        {
            return VAL_RCD_taSinPositive05x;
        }
        public void setVAL_RCD_taSinPositive05x(string VAL_RCD_taSinPositive05x)
        {
            this.VAL_RCD_taSinPositive05x = VAL_RCD_taSinPositive05x;
        }
        public string getVAL_RCD_taSinNegative05x()
        {
            return VAL_RCD_taSinNegative05x;
        }
        public void setVAL_RCD_taSinNegative05x(string VAL_RCD_taSinNegative05x)
        {
            this.VAL_RCD_taSinNegative05x = VAL_RCD_taSinNegative05x;
        }
        public string getVAL_RCD_taSinPositive1x()
        {
            return VAL_RCD_taSinPositive1x;
        }
        public void setVAL_RCD_taSinPositive1x(string VAL_RCD_taSinPositive1x)
        {
            this.VAL_RCD_taSinPositive1x = VAL_RCD_taSinPositive1x;
        }
        public string getVAL_RCD_taSinNegative1x()
        {
            return VAL_RCD_taSinNegative1x;
        }
        public void setVAL_RCD_taSinNegative1x(string VAL_RCD_taSinNegative1x)
        {
            this.VAL_RCD_taSinNegative1x = VAL_RCD_taSinNegative1x;
        }
        public string getVAL_RCD_taSinPositive2x()
        {
            return VAL_RCD_taSinPositive2x;
        }
        public void setVAL_RCD_taSinPositive2x(string VAL_RCD_taSinPositive2x)
        {
            this.VAL_RCD_taSinPositive2x = VAL_RCD_taSinPositive2x;
        }
        public string getVAL_RCD_taSinNegative2x()
        {
            return VAL_RCD_taSinNegative2x;
        }
        public void setVAL_RCD_taSinNegative2x(string VAL_RCD_taSinNegative2x)
        {
            this.VAL_RCD_taSinNegative2x = VAL_RCD_taSinNegative2x;
        }
        public string getVAL_RCD_taSinPositive5x()
        {
            return VAL_RCD_taSinPositive5x;
        }
        public void setVAL_RCD_taSinPositive5x(string VAL_RCD_taSinPositive5x)
        {
            this.VAL_RCD_taSinPositive5x = VAL_RCD_taSinPositive5x;
        }
        public string getVAL_RCD_taSinNegative5x()
        {
            return VAL_RCD_taSinNegative5x;
        }
        public void setVAL_RCD_taSinNegative5x(string VAL_RCD_taSinNegative5x)
        {
            this.VAL_RCD_taSinNegative5x = VAL_RCD_taSinNegative5x;
        }
        public string getVAL_RCD_Idn()
        {
            return VAL_RCD_Idn;
        }
        public void setVAL_RCD_Idn(string VAL_RCD_Idn)
        {
            this.VAL_RCD_Idn = VAL_RCD_Idn;
        }
        public string getVAL_RCD_Metod()
        {
            return VAL_RCD_Metod;
        }
        public void setVAL_RCD_Metod(string VAL_RCD_Metod)
        {
            this.VAL_RCD_Metod = VAL_RCD_Metod;
        }
        public string getVAL_RCD_IECTest()
        {
            return VAL_RCD_IECTest;
        }
        public void setVAL_RCD_IECTest(string VAL_RCD_IECTest)
        {
            this.VAL_RCD_IECTest = VAL_RCD_IECTest;
        }
    }
}
