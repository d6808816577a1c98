/*
 * Carries a user id and the new password as a string.
 */
namespace Welmetro.Entities.Request
{
    public class RequestUpdatePassword
    {
        public int UserId { get; set; }
        public string Password { get; set; }
    }
}
