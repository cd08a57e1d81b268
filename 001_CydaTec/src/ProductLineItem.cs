/*
 * Holds one product line's ids, name, link and image URL as settable properties.
 */
namespace CydaTec
{
	class ProductLineItem
	{
		public string ProductLevel1Id { get; set; }
		public string ProductLevel2Id { get; set; }
		public string ProductLineName { get; set; }
		public string ProductLineURL { get; set; }
		public string ProductLineImg { get; set; }
	}
}
