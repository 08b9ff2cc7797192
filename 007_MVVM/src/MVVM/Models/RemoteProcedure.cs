/*
 * Holds five text settings of a remote procedure and renders them as a one-line JSON object string
 * by filling placeholders in a fixed template.
 */
namespace MVVM.Models
{
    public class RemoteProcedure
    {
        private string m_shortName = "";
        private string m_name = "";
        private string m_testMethod = "";
        private string m_lang = "";
        private string m_autoProcedures = "";

        public string ShortName { get => m_shortName; set => m_shortName = value; }
        public string Name { get => m_name; set => m_name = value; }
        public string TestMethod { get => m_testMethod; set => m_testMethod = value; }
        public string Lang { get => m_lang; set => m_lang = value; }
        public string AutoProcedure { get => m_autoProcedures; set => m_autoProcedures = value; }

        public string ProcedureSettings
        {
            // Lang fills "langSignature" and AutoProcedure fills "autoProcedures". Example:
            // ShortName "ab" with the other fields at their empty defaults gives {"shortName":
            // "ab","name": "",...,"autoProcedures": ""}.
            get => "{\"shortName\": \"%1%\",\"name\": \"%2%\",\"testMethod\": \"%3%\",\"langSignature\": \"%4%\",\"autoProcedures\": \"%5%\"}".Replace("%1%", ShortName).Replace("%2%", Name).Replace("%3%", TestMethod).Replace("%4%", Lang).Replace("%5%", AutoProcedure);
        }
    }
}
