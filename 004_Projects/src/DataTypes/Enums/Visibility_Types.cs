/*
 * Display states; the default value is Visible.
 */
namespace DataTypes.Enums
{
    public enum VISIBILITY_TYPES
    {
        Visible = 0,
        Hidden = 1,
        Collapsed = 2,
        COMBOBOX = 3,
        AUTOSTART = 4
    }
}
