/*
 * Pattern identifiers; the single member COMPANY has explicit value 0.
 */
namespace DataTypes.Enums
{
    public enum PATTERN_IDS
    {
        COMPANY = 0
    }
}
