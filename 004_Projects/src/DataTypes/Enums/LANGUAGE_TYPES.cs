/*
 * Language choices; only polish to czech carry Description display names, so custom, ru_RU and
 * es_ES yield no Description attribute.
 */
using System.ComponentModel;

namespace DataTypes.Enums
{
    public enum LANGUAGE_TYPES
    {
        custom = 0,
        [Description("Polski")]
        polish = 1,
        [Description("English")]
        english = 2,
        [Description("Nederlands")]
        dutch = 3,
        [Description("Deutsch")]
        german = 4,
        [Description("Czech")]
        czech = 5,
        ru_RU = 6,
        es_ES = 7
    }
}
