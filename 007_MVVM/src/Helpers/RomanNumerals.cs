/*
 * Converts Roman numerals to integers by the subtractive rule, using a fixed table of the seven
 * letters.
 */
using System.Collections.Generic;

namespace Helpers
{
    public static class RomanNumerals
    {
        private static readonly Dictionary<char, int> Values = new Dictionary<char, int>
        {
            { 'I', 1 }, { 'V', 5 }, { 'X', 10 }, { 'L', 50 }, { 'C', 100 }, { 'D', 500 }, { 'M', 1000 }
        };

        /// <summary>The value of a Roman numeral (device class "II" → 2); 0 for text that is not one.</summary>
        public static int RomanToInteger(string roman)
        {
            // Stays 0 for null or empty input, since the loop then does not run.
            int total = 0;
            string text = (roman ?? string.Empty).Trim().ToUpperInvariant();
            for (int i = 0; i < text.Length; i++)
            {
                if (!Values.TryGetValue(text[i], out int value))
                {
                    // Any character outside the table, a space inside the text included, makes the
                    // whole result 0.
                    return 0;
                }
                // A letter followed by a larger one is subtracted: "IX" gives -1 + 10 = 9 and
                // "XIV" gives 10 - 1 + 5 = 14.
                if (i + 1 < text.Length && Values.TryGetValue(text[i + 1], out int next) && next > value)
                {
                    total -= value;
                }
                else
                {
                    total += value;
                }
            }
            return total;
        }
    }
}
