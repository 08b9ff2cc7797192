using Domain.Settings;

namespace Helpers
{
    public static class MeterTools
    {
        /// <summary>
        /// The meter named in a test's meter text, "Telbetor PAT-806 (12345)": name before the brackets, serial number in them.
        /// Text without brackets is both name and serial number.
        /// </summary>
        public static Meter Assembly(string meterText)
        {
            string text = (meterText ?? string.Empty).Trim();
            int open = text.LastIndexOf('(');
            int close = text.LastIndexOf(')');
            if (open > 0 && close > open)
            {
                return new Meter
                {
                    Name = text.Substring(0, open).Trim(),
                    SerialNo = text.Substring(open + 1, close - open - 1).Trim(),
                    Status = 0
                };
            }
            return new Meter { Name = text, SerialNo = text, Status = 0 };
        }
    }
}
