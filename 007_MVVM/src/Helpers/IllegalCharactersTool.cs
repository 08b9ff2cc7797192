using System.IO;
using System.Linq;

namespace Helpers
{
    public static class IllegalCharactersTool
    {
        /// <summary>Replaces each character that may not stand in a file name.</summary>
        public static string ReplaceIllegalCharacter(string text, string replacement)
        {
            var invalid = Path.GetInvalidFileNameChars().Concat(new[] { '\\', '/', ':', '*', '?', '"', '<', '>', '|' });
            foreach (char c in invalid.Distinct())
            {
                text = text.Replace(c.ToString(), replacement);
            }
            return text;
        }
    }
}
