/*
 * Legal forms with fixed values: COMPANY 0, PRIVATE 1, UNDEFINED 2.
 */
namespace DataTypes.Enums
{
    public enum LEGAL_FORMS
    {
        COMPANY = 0,
        PRIVATE = 1,
        UNDEFINED = 2
    }
}
