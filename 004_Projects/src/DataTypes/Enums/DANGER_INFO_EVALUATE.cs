/*
 * Four danger categories, with None as the last value, 3.
 */
namespace DataTypes.Enums
{
    public enum DANGER_INFO_EVALUATE
    {
        FireDanger = 0,

        Electrocution = 1,

        MechanicDanger = 2,

        None = 3,
    }
}
