/*
 * One product from the product list JSON, filled by Json.NET by property name; the screens shown
 * read only name, hashed id and image.
 */
namespace CydaTec
{
    class ProductListItem
    {
        public string ProductName { get; set; }
        public string ProductHashedId { get; set; }
        public string Image { get; set; }

        public string BlockId { get; set; }
        public string webpath { get; set; }
        public string ProductId { get; set; }
        public string ProductCompareCookieId { get; set; }
    }
}
