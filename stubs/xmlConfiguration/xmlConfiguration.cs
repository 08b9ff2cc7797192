// Stand-in for the meter maker's "xmlConfiguration" library: the meter models and unit prefixes the configurator uses.
using System;

namespace xmlConfiguration
{
    /// <summary>Meter models a procedure can be merged with.</summary>
    public enum PAT8XX { NaN, PAT8x, PAT810, PAT815, PAT820, METROiPAT }

    /// <summary>Unit prefixes: M (mega), m (milli), NaN (none).</summary>
    public enum EnumPrefix { M, m, NaN }

    public static class KrookooUnit
    {
        /// <summary>Converts a value given with one prefix to another (5 with M to NaN gives 5000000).</summary>
        public static decimal ConvertFromTo(decimal value, EnumPrefix from, EnumPrefix to)
        {
            int shift = Exponent(from) - Exponent(to);
            decimal factor = 1;
            for (int i = 0; i < Math.Abs(shift); i++)
                factor *= 10;
            return shift >= 0 ? value * factor : value / factor;
        }

        private static int Exponent(EnumPrefix prefix)
        {
            switch (prefix)
            {
                case EnumPrefix.M: return 6;
                case EnumPrefix.m: return -3;
                default: return 0;
            }
        }
    }
}
