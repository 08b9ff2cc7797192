/*
 * Three notification kinds, numbered 0 to 2.
 */
namespace DataTypes.Enums
{
	public enum OBSERVER
	{
		TreeSelected = 0,
		ClientChanged = 1,
		TestSelected = 2
	}
}
