/*
 * Holds a user id, user name and TypeClient describing a logged-in user.
 */
namespace Welmetro.Entities
{
    public class Login
    {
        public int UserId { get; set; }
        public string UserName { get; set; }
        public string TypeClient { get; set; }
    }
}
