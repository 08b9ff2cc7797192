/*
 * Validation outcomes: 0 to 2 are positive client, device and localization results, and 3 to 5 the
 * same with changes.
 */
namespace DataTypes.Enums
{
    public enum TREE_VALIDATION_TYPES
    {
        PositiveClientValidation = 0,
        PositiveDeviceValidation = 1,
        PositiveLocalizationValidation = 2,
        WithChangesClientValidation = 3,
        WithChangesDeviceValidation = 4,
        WithChangesLocalizationValidation = 5
    }
}
