// Stand-in for the meter maker's PATDataLink library (meter communication, not to be had here):
// the procedure-settings enums that the configurator's code names.
namespace PATDataLink.CommunicationHandlers.ProcedureSettings
{
    public class RPESettings
    {
        /// <summary>RPE test current; the value is the one stored as <c>defaultSettinTestParameterRPE.I</c>.</summary>
        public enum RPECurrent { In0_2A = 1, In10A = 2, In25A = 3 }
    }

    public class RISOSettings
    {
        /// <summary>RISO test voltage; the value is the one stored as <c>Uiso</c>.</summary>
        public enum RISOVoltage { _default = 0, _100V = 1, _250V = 2, _500V = 3 }
    }

    public class HVTestSettings
    {
        public enum HVMode { Voltage100 = 0, Voltage1500 = 1, Voltage3000 = 2 }
    }
}
