using System.Text.RegularExpressions;

namespace Helpers
{
    public static class PasswordBoxAssistant
    {
        private static readonly Regex Md5Pattern = new Regex("^[0-9a-fA-F]{32}$");

        /// <summary>True when the text already is an MD5 hash (32 hex digits), so it is not hashed again.</summary>
        public static bool IsMD5(string input)
        {
            return !string.IsNullOrEmpty(input) && Md5Pattern.IsMatch(input);
        }
    }
}
