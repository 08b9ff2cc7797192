/*
 * Configuration control for the UPelvSelv step. The constructor only sets the step type. The
 * static validators, built on ValidRange, accept a time from 3 to 180 s and each voltage limit
 * from 0 to 120 V, both ends included, and otherwise return false with the range text.
 */
namespace PATConfigurator.Procedures.configurateTestMetod
{
    /// <summary>Krok U PELV/SELV (napiecie wyjsciowe); konfigurator uzywa jego walidatorow przy imporcie procedur z Excela.</summary>
    public class controlUPelvSelvConfigurate : controlTestBaseConfigurate
    {
        public controlUPelvSelvConfigurate()
        {
            _typPomiaru = TypPomiaruEnum.UPelvSelv;
        }

        public static bool validateISUBTime(float time, out string errorText)
        {
            return ValidRange(time, 3, 180, "t = 3[s]...180[s]!!!", out errorText);
        }

        /// <param name="limit">V</param>
        public static bool validateUPelvSelvLowerLimit(float limit, out string errorText)
        {
            return ValidRange(limit, 0, 120, "Limit = 0[V]...120[V] !!!", out errorText);
        }

        /// <param name="limit">V</param>
        public static bool validateUPelvSelvUpperLimit(float limit, out string errorText)
        {
            return ValidRange(limit, 0, 120, "Limit = 0[V]...120[V] !!!", out errorText);
        }
    }
}
