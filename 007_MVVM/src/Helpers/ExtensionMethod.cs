using System;
using System.ComponentModel;
using System.Linq;

namespace Helpers.ExtensionMethod
{
    /// <summary>Strips the characters that may not stand in file names and ids built from client ids and dates.</summary>
    public static class StringReplaceHelper
    {
        /// <summary>Letters, digits, '_' and '-' stay (client id in a file name).</summary>
        public static string RemoveSpecialCharacters(this string text)
        {
            return new string((text ?? string.Empty).Where(c => char.IsLetterOrDigit(c) || c == '_' || c == '-').ToArray());
        }

        /// <summary>Only the digits of a date stay ("10.12.2026 17:30:00" → "10122026173000").</summary>
        public static string RemoveSpecialCharactersInDate(this string text)
        {
            return new string((text ?? string.Empty).Where(char.IsDigit).ToArray());
        }

        /// <summary>Only letters and digits stay (ids sent to a meter).</summary>
        public static string RemoveSpecialCharactersInID(this string text)
        {
            return new string((text ?? string.Empty).Where(char.IsLetterOrDigit).ToArray());
        }
    }

    public static class ParserToNullableValue
    {
        /// <summary>The value of the text as T, or null when the text is empty or not a T (a NULL column read as "").</summary>
        public static T? GetValueOrNull<T>(this string text) where T : struct
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                return null;
            }
            try
            {
                return (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFromInvariantString(text.Trim());
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
