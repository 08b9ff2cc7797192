using System;
using System.Text;

namespace Helpers
{
    public static class PatPlusCoding
    {
        /// <summary>
        /// Login and password of a Telbetor PAT+ user as stored in its Settings.spps: Base64 of the UTF-8 text.
        /// Text that is not Base64 is taken as stored in plain form.
        /// </summary>
        public static string Decode(string coded)
        {
            if (string.IsNullOrEmpty(coded))
            {
                return string.Empty;
            }
            try
            {
                return Encoding.UTF8.GetString(Convert.FromBase64String(coded));
            }
            catch (FormatException)
            {
                return coded;
            }
        }
    }
}
