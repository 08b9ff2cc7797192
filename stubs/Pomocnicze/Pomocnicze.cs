// Stand-in for the meter maker's small utility library "Pomocnicze" (helpers): parsing with a default, and the program's folder.
using System;
using System.Globalization;

namespace Pomocnicze
{
    public static class tryParse
    {
        public static int toInt(string text, int defaultValue)
        {
            int value;
            return int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        public static float toFloat(string text, float defaultValue)
        {
            float value;
            return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        public static decimal toDecimal(string text, decimal defaultValue)
        {
            decimal value;
            return decimal.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        /// <summary>Reads "True"/"False" (as bool.ToString writes) and "1"/"0".</summary>
        public static bool toBool(string text, bool defaultValue)
        {
            bool value;
            if (bool.TryParse(text, out value))
                return value;
            if (text == "1")
                return true;
            if (text == "0")
                return false;
            return defaultValue;
        }
    }

    public static class frameworkWinCE_Extends
    {
        /// <summary>The folder of the running program, ending with a separator.</summary>
        public static string GetApplicationPath()
        {
            string path = AppDomain.CurrentDomain.BaseDirectory;
            if (!path.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
                path += System.IO.Path.DirectorySeparatorChar;
            return path;
        }
    }
}
