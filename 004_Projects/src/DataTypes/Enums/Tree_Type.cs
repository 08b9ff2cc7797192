/*
 * Tree node kinds: Client 0, Localization 1, Device 2.
 */
namespace DataTypes.Enums
{
	public enum TREE_TYPES
	{
		Client = 0,
		Localization = 1,
		Device = 2
	}
}
