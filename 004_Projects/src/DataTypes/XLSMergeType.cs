/*
 * Merge choice: keep the database value or take the spreadsheet value.
 */
namespace DataTypes
{
    public enum XLS_MERGE_TYPES
    {
        KeepDabaseValue = 0,
        KeepXLSValue = 1
    }
}
