/*
 * Layout table kinds; only softFrame, with explicit value 0.
 */
namespace DataTypes.Enums
{
    public enum LAYOUT_TABLE
    {
        softFrame = 0
    }
}
