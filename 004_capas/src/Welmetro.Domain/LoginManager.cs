/*
 * Passes login checks for regular and wholesale accounts straight to the login data layer, with no
 * logic of its own.
 */
using Welmetro.Data.Interfaces;
using Welmetro.Entities;

namespace Welmetro.Domain
{
    public class LoginManager
    {
        private readonly ILoginDAL _loginDAL;

        public LoginManager(ILoginDAL loginDAL)
        {
            _loginDAL = loginDAL;
        }

        public Login ValidateLogin(string userName, string password)
        {
            return _loginDAL.ValidateLogin(userName, password);
        }

        /// <summary>
        /// The same credentials go to a separate wholesale check, which returns wholesale
        /// information instead of a Login.
        /// </summary>
        public InformationWholesale ValidateLoginWholesale(string userName, string password) 
        {
            return  _loginDAL.ValidateLoginWholesale(userName,password);
        }
    }
}
