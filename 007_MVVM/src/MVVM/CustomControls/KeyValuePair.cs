/*
 * A key/value text pair with separate background brushes for key and value, plus Basis and
 * Subscript strings.
 */
using System.Collections.Generic;
using System.Windows.Media;

namespace MVVM.CustomControls
{
    public class KeyValuePair
    {
        public string Key { get; set; }
        public string Value { get; set; }
        public Brush BackColorKey { get; set; }
        public Brush BackColorValue { get; set; }
        public string Basis { get; set; }
        public string Subscript { get; set; }
    }
}
