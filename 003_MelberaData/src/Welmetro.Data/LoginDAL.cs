/*
 * Checks credentials against two stored procedures, one for regular login and one for wholesale
 * login, each given the user name and password and mapped from the first row returned. Unlike the
 * other data classes alongside it, exceptions here are rethrown, so a database failure reaches the
 * caller instead of looking like a rejected login.
 */
using Dapper;
using Welmetro.CrossCutting;
using Welmetro.Data.Interfaces;
using Welmetro.Entities;
using System.Data.SqlClient;
using System.Data;
using System.Linq;
using System;

namespace Welmetro.Data
{
    public class LoginDAL : ILoginDAL
    {
        public Login ValidateLogin(string userName, string password)
        {
            // Because exceptions are rethrown, this starting object is never returned. The result
            // is the first row, or null when the procedure returns none, and that null is how a
            // rejected login shows up.
            var response = new Login();
            try
            {
                using (var sqlConnection = new SqlConnection(AppSettings.DefaultConnection))
                {
                    var parameters = new DynamicParameters();
                    parameters.Add("@UserName", userName);
                    parameters.Add("@Password", password);

                    response = sqlConnection.Query<Login>("[dbo].[usp_Login]", parameters, null, true, 0, CommandType.StoredProcedure).FirstOrDefault();
                }
            }
            catch (System.Exception ex)
            {
                throw;
            }
            return response;
        }

        /// <summary>
        /// Follows the same contract as ValidateLogin: null when no row comes back, and an
        /// exception when the query fails.
        /// </summary>
        public InformationWholesale ValidateLoginWholesale(string userName, string password)
        {
            var response = new InformationWholesale();
            try
            {
                using (var sqlConnection = new SqlConnection(AppSettings.DefaultConnection))
                {
                    var parameters = new DynamicParameters();
                    parameters.Add("@UserName", userName);
                    parameters.Add("@Password", password);

                    response = sqlConnection.Query<InformationWholesale>("[dbo].[usp_LoginWholesale]", parameters, null, true, 0, CommandType.StoredProcedure).FirstOrDefault();
                }
            }
            catch (System.Exception ex)
            {
                throw;
            }
            return response;
        }

    }
}
