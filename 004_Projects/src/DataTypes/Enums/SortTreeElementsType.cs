/*
 * Three tree sort orders; the default is by type.
 */
namespace DataTypes.Enums
{
    public enum SORT_TREE_ELEMENTS_TYPE
    {
        SortTreeElementsByType = 0,
        SortTreeElementsByShortName = 1,
        SortTreeElementsByName = 2
    }
}
