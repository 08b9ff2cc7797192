/*
 * Greedy word wrap measured with GDI+: a 1x1 bitmap exists only to supply a Graphics for
 * MeasureString, and words are appended to the current line until the measured width would pass
 * the limit.
 */
using System.Collections.Generic;
using System.Drawing;

namespace Helpers
{
    public static class TextHelper
    {
        /// <summary>Splits the text into lines that fit the width (in GDI+ units) when drawn with the font.</summary>
        public static List<string> WrapText(string text, float width, Font font)
        {
            var lines = new List<string>();
            using (var bitmap = new Bitmap(1, 1))
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                // Carriage returns are dropped and each newline starts a new paragraph, so
                // explicit breaks survive and an empty paragraph yields an empty line.
                foreach (string paragraph in (text ?? string.Empty).Replace("\r", string.Empty).Split('\n'))
                {
                    string line = string.Empty;
                    // Splitting on single spaces yields empty words for runs of spaces, so
                    // repeated spaces are kept.
                    foreach (string word in paragraph.Split(' '))
                    {
                        string candidate = line.Length == 0 ? word : line + " " + word;
                        // The first word of a line is always taken even when it alone is wider
                        // than the limit, so a word is never split.
                        if (line.Length != 0 && graphics.MeasureString(candidate, font).Width > width)
                        {
                            lines.Add(line);
                            line = word;
                        }
                        else
                        {
                            line = candidate;
                        }
                    }
                    lines.Add(line);
                }
            }
            return lines;
        }
    }
}
