namespace Obsalin
{
    public enum ScrapingStep
    {
        /// <summary>
        /// As the only member, this is also the enum's default value, 0.
        /// </summary>
        Finish
    }
}
