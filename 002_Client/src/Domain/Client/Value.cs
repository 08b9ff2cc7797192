/*
 * Plain data record with an integer Type whose TestId may be null.
 */
using System;
namespace Domain.Client
{
	public class Value
	{
		public int Id { get; set; }
		public int? TestId { get; set; }
		public int Type { get; set; }
	}
}
