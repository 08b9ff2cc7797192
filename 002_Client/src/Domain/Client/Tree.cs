/*
 * Entity mapped to the Tree table; ParentId and TreeIndex may be null, like their table columns.
 */
namespace Domain.Client
{
	public class Tree
	{
		public int Id { get; set; }
		public int? ParentId { get; set; }
		public int Type { get; set; }
		public string Name { get; set; }
		public string ShortName { get; set; }
		public int? TreeIndex { get; set; }
		public int State { get; set; }
	}
}
