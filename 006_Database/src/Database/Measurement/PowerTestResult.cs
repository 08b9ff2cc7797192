/*
 * Test result tagged ValuePower by its constructor, carrying ten text readings (E, S, P, PF, I, U,
 * Q, THDu, THDi and CosPhi) and a clamp flag. The text fields start empty and the flag starts
 * false. Every accessor is a direct read or write, so no value is computed from another here; PF
 * and CosPhi, for instance, are stored separately and never checked against each other.
 */
using DataTypes;
using Enums = DataTypes.Enums;

namespace Database.Measurement
{
    public class PowerTestResult : TestResult
    {
        /// <summary>
        /// This is the only non-text field; it reads false unless setVAL_Clamp has been called.
        /// </summary>
        private bool VAL_Clamp = false;
        string VAL_E = "";
        string VAL_S = "";
        string VAL_P = "";
        string VAL_PF = "";
        string VAL_I = "";
        string VAL_U = "";
        string VAL_Q = "";
        string VAL_THDu = "";
        string VAL_THDi = "";
        string VAL_CosPhi = "";
        


        public PowerTestResult()
        {
            this.setMeasurmentType(Enums.VALUE_TYPES.ValuePower);
        }


        /// <summary>
        /// The accessors for Q, THDu, THDi and CosPhi come first, before E through U, so their
        /// order differs from the field declarations.
        /// </summary>
        public string getVAL_Q()
        {
            return VAL_Q;
        }
        public void setVAL_Q(string VAL_Q)
        {
            this.VAL_Q = VAL_Q;
        }

        public string getVAL_THDu()
        {
            return VAL_THDu;
        }
        public void setVAL_THDu(string VAL_THDu)
        {
            this.VAL_THDu = VAL_THDu;
        }
        public string getVAL_THDi()
        {
            return VAL_THDi;
        }
        public void setVAL_THDi(string VAL_THDi)
        {
            this.VAL_THDi = VAL_THDi;
        }

        public string getVAL_CosPhi()
        {
            return VAL_CosPhi;
        }
        public void setVAL_CosPhi(string VAL_CosPhi)
        {
            this.VAL_CosPhi = VAL_CosPhi;
        }
        public string getVAL_E()
        {
            return VAL_E;
        }
        public void setVAL_E(string VAL_E)
        {
            this.VAL_E = VAL_E;
        }
        public string getVAL_S()
        {
            return VAL_S;
        }
        public void setVAL_S(string VAL_S)
        {
            this.VAL_S = VAL_S;
        }
        public string getVAL_P()
        {
            return VAL_P;
        }
        public void setVAL_P(string VAL_P)
        {
            this.VAL_P = VAL_P;
        }
        public string getVAL_PF()
        {
            return VAL_PF;
        }
        public void setVAL_PF(string VAL_PF)
        {
            this.VAL_PF = VAL_PF;
        }
        public string getVAL_I()
        {
            return VAL_I;
        }
        public void setVAL_I(string VAL_I)
        {
            this.VAL_I = VAL_I;
        }
        public string getVAL_U()
        {
            return VAL_U;
        }
        public void setVAL_U(string VAL_U)
        {
            this.VAL_U = VAL_U;
        }
        /// <summary>
        /// The clamp accessors close the class, as they do in the Idelta and IPE results.
        /// </summary>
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
