namespace PATConfigurator.Procedures.configurateTestMetod
{
    /// <summary>Krok RISO spawarki (LNW); konfigurator uzywa jego walidatorow przy imporcie procedur z Excela.</summary>
    public class controlRisoWelderLNWConfigurate : controlTestBaseConfigurate
    {
        public controlRisoWelderLNWConfigurate()
        {
            _typPomiaru = TypPomiaruEnum.RisoWelderLNW;
        }

        /// <summary>
        /// Time is in seconds and must be between 3 and 180 inclusive.
        /// </summary>
        public static bool ValidateRISOTime(float time, out string errorText)
        {
            return ValidRange(time, 3, 180, "t = 3[s]...180[s]!!!", out errorText);
        }

        /// <param name="limit">MΩ</param>
        public static bool ValidateRISOLimit(float limit, out string errorText)
        {
            // Same limit range as the PAT8x RISO step.
            return ValidRange(limit, 0.01f, 99.9f, "Limit = 0.01[MΩ]...99.9[MΩ] !!!", out errorText);
        }
    }
}
