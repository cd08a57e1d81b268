/*
 * One search result, filled by Json.NET from the search JSON by property name.
 */
namespace CydaTec
{
    class ProductSearchItem
    {
        public string ProductHashedId { get; set; }
        public string ProductMarketName { get; set; }
        public string ProductImg { get; set; }
    }
}
