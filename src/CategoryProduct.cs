namespace Obsalin
{
    public class CategoryProduct
    {
        public const string ProductListing = "Product Listing";
        public const string CreatedByMe = "Created By Me";

        public string Id { get; set; }
        public string Name { get; set; }
        public string Url { get; set; }

        /// <summary>Where SaveSession keeps the rows of an unfinished run.</summary>
        public string JsonPath { get; set; }
    }
}
