/*
 * Wraps a single authentication token string in its own type.
 */
namespace Welmetro.Entities
{
    public class AuthenticationToken
    {
        public string Token { get; set; }
    }
}
