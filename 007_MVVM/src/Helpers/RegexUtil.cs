using System.Text.RegularExpressions;

namespace Helpers
{
    /// <summary>
    /// Rejects empty text, signs and spaces. $ also accepts one trailing newline.
    /// </summary>
    public static class RegexUtil
    {
        /// <summary>Whole numbers only (test interval in months, year of make).</summary>
        public static readonly Regex regexNumbers = new Regex("^[0-9]+$");
    }
}
