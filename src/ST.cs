namespace Obsalin
{
    public static class ST
    {
        // The value of this hidden member is not in the first commit.
        public const string Ꭷက = "";
    }
}
