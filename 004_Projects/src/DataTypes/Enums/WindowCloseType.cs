/*
 * Close results; Undefined takes the implicit value 2.
 */
namespace DataTypes.Enums
{
    public enum WINDOW_CLOSE_TYPES
    {
        Ok = 0,
        Close = 1,
        Undefined
    }
}
