/*
 * Person roles; ALL is -1, outside the 0 to 4 range.
 */
namespace DataTypes.Enums
{
    public enum PERSON_TYPES
    {
        Undefined = 0,
        Admin = 1,
        User = 2,
        Inspector = 3,
        Person = 4,
        ALL = -1
    }
}
