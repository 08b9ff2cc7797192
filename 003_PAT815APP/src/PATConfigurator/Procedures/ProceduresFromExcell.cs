/*
 * Holds one parsed procedure row from a spreadsheet. setProperty is called once per cell with the
 * column header and the cell text, and the getters hand the collected name, code, multibox flag
 * and per-step parameter lists to the caller. Headers are compared without regard to case, and a
 * header that is neither a fixed column nor a ColumnName value is ignored.
 */
using System;
using System.Collections.Generic;

namespace PATConfigurator.Procedures
{
    /// <summary>
    /// Jeden wiersz arkusza z procedurami: kolumny NAME, CODE, MULTIBOX (YES/NO) i po jednej kolumnie na krok
    /// (naglowek = ColumnName); komorka kroku to parametry "klucz=wartosc" (lub pozycje ogledzin) w osobnych liniach albo po ';'.
    /// Kroki sa w kolejnosci kolumn.
    /// </summary>
    internal class ProceduresFromExcell
    {
        internal enum ColumnName { VISUAL, RPE, RISO, RISO_LNS, RISO_PES, ISUB, IPE, IP, IDIFF, IT, IL, U0, RCD, PRCD, SELV_PELV, POWER, IEC }

        private string _name = "";
        private string _code = "";
        private bool _multibox;
        /// <summary>
        /// Holds one entry per step column whose cell had text; a later cell with the same header
        /// replaces the earlier list.
        /// </summary>
        private readonly Dictionary<ColumnName, List<string>> _measurements = new Dictionary<ColumnName, List<string>>();

        internal void setProperty(string header, string value)
        {
            ColumnName column;
            if (string.Equals(header, "NAME", StringComparison.OrdinalIgnoreCase))
                _name = value;
            else if (string.Equals(header, "CODE", StringComparison.OrdinalIgnoreCase))
                _code = value;
            else if (string.Equals(header, "MULTIBOX", StringComparison.OrdinalIgnoreCase))
                _multibox = string.Equals(value, "YES", StringComparison.OrdinalIgnoreCase);
            else if (Enum.TryParse(header, true, out column) && !string.IsNullOrEmpty(value))
            {
                List<string> parameters = new List<string>();
                // For example, "U=230;\r\n t=5" splits into "U=230" and " t=5", which are stored
                // trimmed as "U=230" and "t=5"; the check below drops pieces that hold only
                // whitespace.
                foreach (string part in value.Split(new char[] { '\r', '\n', ';' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    if (part.Trim().Length > 0)
                        parameters.Add(part.Trim());
                }
                _measurements[column] = parameters;
            }
        }

        internal string name()
        {
            return _name;
        }

        internal string code()
        {
            return _code;
        }

        internal bool isMultibox()
        {
            return _multibox;
        }

        /// <summary>
        /// Returns the same dictionary that setProperty fills, not a copy.
        /// </summary>
        internal Dictionary<ColumnName, List<string>> measurements()
        {
            return _measurements;
        }
    }
}
