/*
 * Two states; the default value is Visible.
 */
namespace DataTypes.Enums
{
    public enum STATUS_TYPES
    {
        Visible = 0,
        Hidden = 1
    }
}
