using System;

namespace PAT815.ApplicationData
{
    /// <summary>Porzadki w pliku procedur z miernika: usuwa kroki pomiarow, ktorych konfigurator juz nie obsluguje.</summary>
    internal class MeterSettingClass
    {
        private readonly string filePath;

        internal MeterSettingClass(string filePath)
        {
            this.filePath = filePath;
        }

        /// <summary>Usuwa ze wszystkich procedur kroki o podanym typie pomiaru (np. "upWeld").</summary>
        internal bool DeleteProcedures(string typPomiaru)
        {
            // NaN applies no meter filter. Open returns false for a missing file, and then nothing
            // is deleted.
            using (PAT815_TestProcedures procedures = new PAT815_TestProcedures(filePath, xmlConfiguration.PAT8XX.NaN))
            {
                if (!procedures.Open())
                    return false;
                try
                {
                    // The number of deleted steps is ignored; success means only that no exception
                    // occurred.
                    procedures.DeleteSteps(typPomiaru);
                    return true;
                }
                catch (Exception ex)
                {
                    Logger.WriteError("MeterSettingClass.DeleteProcedures:" + ex.Message);
                    return false;
                }
            }
        }
    }
}
