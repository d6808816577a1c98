/*
 * Reports a save-user result: the user id, a status flag and a message.
 */
namespace Welmetro.Entities
{
    public class ResponseSaveUser
    {
        public int UserId { get; set; }
        public bool Status { get; set; }
        public string Message { get; set; }
    }
}
