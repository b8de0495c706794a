namespace Obsalin
{
    /// <summary>
    /// Has no members, so an instance carries no data.
    /// </summary>
    public class OlxUserData
    {
    }
}
