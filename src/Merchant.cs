namespace Obsalin
{
    /// <summary>One row of the Results grid, as SaveSession writes it.</summary>
    public class Merchant
    {
        public int Mid { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Mid and Memberyear are ints, so a value that was never set reads as 0. The string fields
        /// stay null when unset.
        /// </summary>
        public int Memberyear { get; set; }
        public string MemberLevelIcon { get; set; }
        public string ServicePeriodIcon { get; set; }
        public string Categories { get; set; }
        public string OfferCategoryPrice { get; set; }
        public string OfferPrice { get; set; }
        public string OfferMoq { get; set; }
        public string MainMoq { get; set; }
        public string MainPrice { get; set; }
        public string Link { get; set; }
        public string Make { get; set; }
        public string Image { get; set; }
    }
}
