/*
 * Names the user to delete by id; it carries nothing else.
 */
namespace Welmetro.Entities.Request
{
    public class RequestDeleteUser
    {
        public int userId { get; set; }
    }
}
