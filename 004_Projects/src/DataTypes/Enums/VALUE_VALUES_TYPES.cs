/*
 * Value kinds U and I, pinned explicitly to 0 and 1.
 */
namespace DataTypes.Enums
{
    public enum VALUE_VALUES_TYPES
    {
        U = 0,
        I = 1
    }
}
