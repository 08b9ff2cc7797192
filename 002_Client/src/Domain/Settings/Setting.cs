/*
 * Plain key/value pair with an integer Id, both key and value held as strings.
 */
namespace Domain.Settings
{
	public class Setting
	{
		public int Id { get; set; }
		public string Key { get; set; }
		public string Value { get; set; }
	}
}
