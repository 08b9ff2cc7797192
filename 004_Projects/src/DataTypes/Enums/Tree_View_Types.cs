/*
 * Tree label modes; the default is ShortName.
 */
namespace DataTypes.Enums
{
    public enum TREE_VIEW_TYPES
    {
        ShortName = 0,
        Name = 1,
        NameAndShortName = 2
    }
}
