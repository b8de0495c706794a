namespace Obsalin
{
    /// <summary>The Results grid's column names, in the grid's order.</summary>
    public static class Results
    {
        /// <summary>
        /// The export test builds its expected CSV header from these fields in order, so
        /// reordering, adding or renaming one changes that header.
        /// </summary>
        public const string RecordNo = "No";
        public const string Name = "Name";
        public const string MemberYear = "Member year";
        public const string MemberLevel = "Member level";
        public const string ServicePeriod = "Service period";
        public const string Categories = "Categories";
        public const string Category = "Category";
        public const string PriceRange = "Price range";
        public const string Moq = "MOQ";
        public const string Moq2 = "Main MOQ";
        public const string Prices = "Prices";
        public const string Link = "Link";
        public const string Make = "Make";
        public const string Image = "Image";
    }
}
