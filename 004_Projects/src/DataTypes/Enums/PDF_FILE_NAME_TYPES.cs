/*
 * Chooses whether PDF file names use the ID or the Name.
 */
namespace DataTypes.Enums
{
    public enum PDF_FILE_NAME_TYPES
    {
        ID = 0,
        Name = 1,
    }
}
