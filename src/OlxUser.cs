/*
 * Wraps one OlxUserData value in a settable Data property.
 */
namespace Obsalin
{
    public class OlxUser
    {
        public OlxUserData Data { get; set; }

        public OlxUser()
        {
        }
    }
}
