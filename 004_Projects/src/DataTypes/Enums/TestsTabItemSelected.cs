/*
 * Which tab is selected; the default is TestsTabSelected.
 */
namespace DataTypes.Enums
{
    public enum TESTS_TAB_ITEM_SELECTED
    {
        TestsTabSelected = 0,
        EditTabSelected = 1
    }
}
