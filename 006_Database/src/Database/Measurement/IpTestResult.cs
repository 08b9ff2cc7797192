/*
 * Test result tagged ValueIP by its constructor, keeping five text values: the reading, its limit,
 * S, Frequency and Method. Every field starts empty, and each getter and setter is a direct read
 * or write, so nothing is parsed, validated or converted here.
 */
using DataTypes;
using Enums = DataTypes.Enums;

namespace Database.Measurement
{
    public class IpTestResult : TestResult
    {
        string VAL_Ip_Ip = "";
        string VAL_Ip_Ip_Limit = "";
        string VAL_Ip_Ip_S = "";
        string VAL_Ip_Ip_Frequency = "";
        /// <summary>
        /// Method is held as free text rather than an enum, so any string the caller passes is kept
        /// unchanged.
        /// </summary>
        string VAL_Ip_Ip_Method = "";
        
        public IpTestResult()
        {
            this.setMeasurmentType(Enums.VALUE_TYPES.ValueIP);
        }

        /// <summary>
        /// Accessors follow the field order, with one getter and setter pair per value.
        /// </summary>
        public string getVAL_Ip_Ip()
        {
            return VAL_Ip_Ip;
        }
        public void setVAL_Ip_Ip(string VAL_Ip_Ip)
        {
            this.VAL_Ip_Ip = VAL_Ip_Ip;
        }

        public string getVAL_Ip_Ip_Limit()
        {
            return VAL_Ip_Ip_Limit;
        }
        public void setVAL_Ip_Ip_Limit(string VAL_Ip_Ip_Limit)
        {
            this.VAL_Ip_Ip_Limit = VAL_Ip_Ip_Limit;
        }

        public string getVAL_Ip_Ip_S()
        {
            return VAL_Ip_Ip_S;
        }
        public void setVAL_Ip_Ip_S(string VAL_Ip_Ip_S)
        {
            this.VAL_Ip_Ip_S = VAL_Ip_Ip_S;
        }

        public string getVAL_Ip_Ip_Frequency()
        {
            return VAL_Ip_Ip_Frequency;
        }
        public void setVAL_Ip_Ip_Frequency(string VAL_Ip_Ip_Frequency)
        {
            this.VAL_Ip_Ip_Frequency = VAL_Ip_Ip_Frequency;
        }
        
        public string getVAL_Ip_Ip_Method()
        {
            return VAL_Ip_Ip_Method;
        }
        public void setVAL_Ip_Ip_Method(string VAL_Ip_Ip_Method)
        {
            this.VAL_Ip_Ip_Method = VAL_Ip_Ip_Method;
        }
    }
}
