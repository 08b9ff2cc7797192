/*
 * Report kinds and meter kinds; METER_TYPES defaults to PAT (0), not Undefined.
 */
namespace DataTypes.Enums
{
    public enum RAPORT_TYPES
    {
        PatRaport = 0,
        PatRaport2 = 1,
        NotPatRaport = 2
    }

    public enum METER_TYPES
    {
        Undefined = -1,
        PAT = 0,
        MMR = 1
    }
}
