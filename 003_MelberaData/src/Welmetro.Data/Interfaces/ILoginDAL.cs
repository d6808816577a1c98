/*
 * Contract that checks a user name and password, with separate result types for regular and
 * wholesale logins.
 */
using Welmetro.Entities;

namespace Welmetro.Data.Interfaces
{
    public interface ILoginDAL
    {
        Login ValidateLogin(string userName, string password);
        InformationWholesale ValidateLoginWholesale(string userName, string password);
    }
}
