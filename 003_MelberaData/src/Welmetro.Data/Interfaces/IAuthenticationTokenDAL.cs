/*
 * Contract that returns authentication tokens as a list and takes no filter.
 */
using Welmetro.Entities;

namespace Welmetro.Data.Interfaces
{
    public interface IAuthenticationTokenDAL
    {
        List<AuthenticationToken> GetAuthenticationTokens();
    }
}
