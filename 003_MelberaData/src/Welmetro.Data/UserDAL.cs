/*
 * Wraps a set of SQL Server stored procedures for user accounts behind IUserDAL, using Dapper to
 * bind parameters and map result rows. Every method opens its own SqlConnection from
 * AppSettings.DefaultConnection, fills a DynamicParameters bag whose names must match the
 * procedure's parameters, runs exactly one procedure with no command timeout, and disposes the
 * connection. No state is kept between calls, so the methods can be called in any order. Methods
 * that write, register or validate rethrow any failure to the caller, while the remaining lookups
 * swallow exceptions and return a default value. Administrative listing pairs CountUserForAdmin
 * with GetUsersForAdmin over the same filters.
 */
using Dapper;
using System.Data.SqlClient;
using Welmetro.CrossCutting;
using Welmetro.Data.Interfaces;
using Welmetro.Entities.Request;
using GalletixApi.Entities;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Welmetro.Data
{
    /// <summary>
    /// Holds no fields, so one instance can serve concurrent callers; every method builds and
    /// disposes its own connection inside a using block.
    /// </summary>
    public class UserDAL : IUserDAL
    {
        #region SAVE FOR
        /// <summary>
        /// Sends every column of the new user, including the audit fields, to usp_RegisterUser and
        /// returns the integer the procedure selects as its first column.
        /// </summary>
        public int RegisterUser(User user)
        {
            int userId = 0;
            try
            {
                ///Connection to Database
                using (SqlConnection con = new SqlConnection(AppSettings.DefaultConnection))
                {
                    // Each key must match a parameter of usp_RegisterUser by name; a renamed or
                    // missing entry makes the call fail at run time, not at compile time.
                    DynamicParameters param = new DynamicParameters();
                    param.Add("@UserName", user.UserName);
                    param.Add("@TypeDocument", user.TypeDocument);
                    param.Add("@Document", user.Document);
                    param.Add("@Names", user.Names);
                    param.Add("@LastName", user.LastName);
                    param.Add("@Password", user.Password);
                    param.Add("@Mail", user.Mail);
                    param.Add("@Address", user.Address);
                    param.Add("@CountryId", user.CountryId);
                    param.Add("@DepartmentId", user.DepartmentId);
                    param.Add("@ProvinceId", user.ProvinceId);
                    param.Add("@DistrictId", user.DistrictId);
                    param.Add("@Phone", user.Phone);
                    param.Add("@Ubigeo", user.Ubigeo);
                    param.Add("@AccountStatus", user.AccountStatus);
                    // Only the date part is sent, so a birth date carrying a time of 14:30 reaches
                    // the procedure as midnight of the same day.
                    param.Add("@BirthDate", user.BirthDate.Date);
                    param.Add("@ProfilePicture", user.ProfilePicture);
                    param.Add("@RecognitionName", user.RecognitionName);
                    param.Add("@StoreId", user.StoreId);
                    param.Add("@CreationTime", user.CreationTime);
                    param.Add("@LastModifierTime", user.LastModifierTime);
                    param.Add("@CreationUser", user.CreationUser);
                    param.Add("@LastModifierUser", user.LastModifierUser);

                    string procedure = "[dbo].[usp_RegisterUser]";

                    // Dapper opens the closed connection for this call and closes it afterwards;
                    // FirstOrDefault yields 0 when the procedure returns no row, and a
                    // commandTimeout of 0 lets the command wait without limit.
                    userId = SqlMapper.Query<int>(cnn: con, sql: procedure, param: param, commandTimeout: 0, commandType: CommandType.StoredProcedure).FirstOrDefault();
                }
            }
            catch (Exception e)
            {
                // The bare throw rethrows the original exception with its stack trace, so the
                // caller sees the SQL or connection error unchanged.
                throw;
            }
            return userId;
        }
        #endregion SAVE FOR

        #region UPDATE FOR USER
        /// <summary>
        /// Loads one user's profile row by id through usp_GetDataUserProfile and maps its columns
        /// onto UserProfile properties by name.
        /// </summary>
        public UserProfile GetUserProfile(int userId)
        {
            // This empty instance is returned only when the query throws; a successful query
            // replaces it.
            UserProfile userProfile = new UserProfile();
            try
            {
                using (SqlConnection con = new SqlConnection(AppSettings.DefaultConnection))
                {
                    DynamicParameters param = new DynamicParameters();
                    param.Add("@UserID", userId);
                    string procedure = "[dbo].[usp_GetDataUserProfile]";
                    // Replaces the placeholder with null when no row matches the id, so callers
                    // must check for both null and an empty profile.
                    userProfile = SqlMapper.Query<UserProfile>(cnn: con, sql: procedure, param: param, commandTimeout: 0, commandType: CommandType.StoredProcedure).FirstOrDefault();
                }
            }
            catch (Exception e)
            {
                
            }
            return userProfile;
        }

        /// <summary>
        /// Sends the self-service profile fields, including bank and tax details, to
        /// usp_UpdateUser; the password and account status are not part of this call.
        /// </summary>
        public void UpdateUser(UserProfile userProfile)
        {
            try
            {
                using (SqlConnection con = new SqlConnection(AppSettings.DefaultConnection))
                {
                    DynamicParameters param = new DynamicParameters();
                    // The id selects which row the procedure updates; the remaining values are
                    // passed as they stand on the object.
                    param.Add("@UserID", userProfile.UserId);
                    param.Add("@UserName", userProfile.UserName);
                    param.Add("@TypeDocument", userProfile.TypeDocument);
                    param.Add("@Document", userProfile.Document);
                    param.Add("@Names", userProfile.Names);
                    param.Add("@LastName", userProfile.LastName);
                    param.Add("@Mail", userProfile.Mail);
                    param.Add("@Address", userProfile.Address);
                    param.Add("@CountryId", userProfile.CountryId);
                    param.Add("@DepartmentId", userProfile.DepartmentId);
                    param.Add("@ProvinceId", userProfile.ProvinceId);
                    param.Add("@DistrictId", userProfile.DistrictId);
                    param.Add("@Phone", userProfile.Phone);
                    param.Add("@Ubigeo", userProfile.Ubigeo);
                    param.Add("@BirthDate", userProfile.BirthDate.Date);
                    param.Add("@ProfilePicture", userProfile.ProfilePicture);
                    param.Add("@RecognitionName", userProfile.RecognitionName);
                    param.Add("@StoreId", userProfile.StoreId);
                    param.Add("@LastModifierTime", userProfile.LastModifierTime);
                    param.Add("@LastModifierUser", userProfile.LastModifierUser);
                    param.Add("@Bank", userProfile.Bank);
                    param.Add("@BankAccount", userProfile.BankAccount);
                    param.Add("@InterbankAccount", userProfile.InterbankAccount);
                    param.Add("@Ruc", userProfile.Ruc);
                    param.Add("@HolderName", userProfile.HolderName);
                    param.Add("@DrawOffCount", userProfile.DrawOffCount);

                    string procedure = "[dbo].[usp_UpdateUser]";
                     // Execute discards any result rows, and any error from the update reaches the
                     // caller through the rethrow below.
                     SqlMapper.Execute(cnn: con, sql: procedure, param: param, commandTimeout: 0, commandType: CommandType.StoredProcedure);
                }
            }
            catch (Exception e)
            {
                throw;
            }
        }

        /// <summary>
        /// Asks usp_ValidateSaveUser about the given document, mail and user name for this user id
        /// and returns the first column of the first row as a string, or null when the procedure
        /// returns no row.
        /// </summary>
        public string ValidateSaveUser(int userId, string document, string mail, string userName)
        {
            string response = "";
            try
            {
                using (SqlConnection con = new SqlConnection(AppSettings.DefaultConnection))
                {
                    DynamicParameters param = new DynamicParameters();
                    param.Add("@UserId", userId);
                    param.Add("@Document", document);
                    param.Add("@Mail", mail);
                    param.Add("@UserName", userName);

                    string procedure = "[dbo].[usp_ValidateSaveUser]";
                    response = SqlMapper.Query<string>(cnn: con, sql: procedure, param: param, commandTimeout: 0, commandType: CommandType.StoredProcedure).FirstOrDefault();
                }
            }
            catch (Exception e)
            {
                throw;
            }
            return response;
        }

        /// <summary>
        /// Changes only the password column through usp_UpdatePassword; the value is passed to the
        /// procedure exactly as received.
        /// </summary>
        public void UpdatePassword(int userId, string password)
        {
            try
            {
                using (SqlConnection con = new SqlConnection(AppSettings.DefaultConnection))
                {
                    DynamicParameters param = new DynamicParameters();
                    param.Add("@UserId", userId);
                    param.Add("@Password", password);

                    string procedure = "[dbo].[usp_UpdatePassword]";
                    SqlMapper.Execute(cnn: con, sql: procedure, param: param, commandTimeout: 0, commandType: CommandType.StoredProcedure);
                }
            }
            catch (Exception e)
            {
                throw;
            }
        }
        #endregion UPDATE FOR USER

        #region ADMINISTRATION
        public int CountUserForAdmin(RequestUserForAdmin requestUserByAdmin)
        {
            int count = 0;
            try
            {
                using (SqlConnection con = new SqlConnection(AppSettings.DefaultConnection))
                {
                    DynamicParameters param = new DynamicParameters();
                    param.Add("@UserId", requestUserByAdmin.userId);
                    param.Add("@Document", requestUserByAdmin.document);
                    param.Add("@Names", requestUserByAdmin.names);
                    // The start and end dates go to the procedure as the request's string
                    // properties, so their format must be one the procedure can read.
                    param.Add("@StartDate", requestUserByAdmin.startDateString);
                    param.Add("@EndDate", requestUserByAdmin.endDateString);

                    string procedure = "[dbo].[usp_GetCountUserAdministrator]";
                    // Yields 0 both when no row comes back and, through the empty catch, when the
                    // call fails.
                    count = SqlMapper.Query<int>(cnn: con, sql: procedure, param: param, commandTimeout: 0, commandType: CommandType.StoredProcedure).FirstOrDefault();
                }
            }
            catch (Exception e)
            {
                
            }
            return count;
        }
        public List<UserForAdmin> GetUsersForAdmin(RequestUserForAdmin requestUserByAdmin)
        {
            // On any failure this empty list is returned instead of an exception, so an empty
            // result can mean either no matches or an error.
            List<UserForAdmin> users = new List<UserForAdmin>();
            try
            {
                using (SqlConnection con = new SqlConnection(AppSettings.DefaultConnection))
                {
                    DynamicParameters param = new DynamicParameters();
                    param.Add("@Number", requestUserByAdmin.number);
                    param.Add("@Size", requestUserByAdmin.size);
                    param.Add("@UserId", requestUserByAdmin.userId);
                    param.Add("@Document", requestUserByAdmin.document);
                    param.Add("@Names", requestUserByAdmin.names);
                    param.Add("@StartDate", requestUserByAdmin.startDateString);
                    param.Add("@EndDate", requestUserByAdmin.endDateString);

                    string procedure = "[dbo].[usp_GetUserDataAdministrator]";
                    // ToList materialises the mapped rows before the using block disposes the
                    // connection.
                    users = SqlMapper.Query<UserForAdmin>(cnn: con, sql: procedure, param: param, commandTimeout: 0, commandType: CommandType.StoredProcedure).ToList();
                }
            }
            catch (Exception e)
            {
                
            }
            return users;
        }
        /// <summary>
        /// Loads the detail row for one user by the request's UserId; returns null when no row
        /// matches and an empty UserDetailForAdmin when the query throws.
        /// </summary>
        public UserDetailForAdmin GetUserDetailForAdmin(RequestGetUserProfile requestUser)
        {
            UserDetailForAdmin userProfile = new UserDetailForAdmin();
            try
            {
                using (SqlConnection con = new SqlConnection(AppSettings.DefaultConnection))
                {
                    DynamicParameters param = new DynamicParameters();
                    param.Add("@UserId", requestUser.UserId);
                    string procedure = "[dbo].[usp_GetUserDetailForAdmin]";
                    userProfile = SqlMapper.Query<UserDetailForAdmin>(cnn: con, sql: procedure, param: param, commandTimeout: 0, commandType: CommandType.StoredProcedure).FirstOrDefault();
                }
            }
            catch (Exception e)
            {
                
            }
            return userProfile;
        }
        /// <summary>
        /// Administrative counterpart of UpdateUser: it also sends the password, account status,
        /// package and patron, but not the profile picture, tax number, holder name or draw-off
        /// count.
        /// </summary>
        public void UpdateUserForAdmin(UserDetailForAdmin userProfile)
        {
            try
            {
                using (SqlConnection con = new SqlConnection(AppSettings.DefaultConnection))
                {
                    DynamicParameters param = new DynamicParameters();
                    param.Add("@UserId", userProfile.UserId);
                    param.Add("@TypeDocument", userProfile.TypeDocument);
                    param.Add("@Document", userProfile.Document);
                    param.Add("@Names", userProfile.Names);
                    param.Add("@LastName", userProfile.LastName);
                    param.Add("@UserName", userProfile.UserName);
                    param.Add("@Password", userProfile.Password);
                    param.Add("@Mail", userProfile.Mail);
                    param.Add("@Address", userProfile.Address);
                    param.Add("@CountryId", userProfile.CountryId);
                    param.Add("@DepartmentId", userProfile.DepartmentId);
                    param.Add("@ProvinceId", userProfile.ProvinceId);
                    param.Add("@DistrictId", userProfile.DistrictId);
                    param.Add("@Phone", userProfile.Phone);
                    param.Add("@Ubigeo", userProfile.Ubigeo);
                    param.Add("@AccountStatus", userProfile.AccountStatus);
                    // Reads BirthDateTime rather than BirthDate and strips the time of day before
                    // sending.
                    param.Add("@BirthDate", userProfile.BirthDateTime.Date);
                    param.Add("@RecognitionName", userProfile.RecognitionName);
                    param.Add("@StoreId", userProfile.StoreId);
                    param.Add("@PackageId", userProfile.PackageId);
                    param.Add("@PatronId", userProfile.PatronId);
                    param.Add("@LastModifierTime", userProfile.LastModifierTime);
                    param.Add("@LastModifierUser", userProfile.LastModifierUser);
                    param.Add("@Bank", userProfile.Bank);
                    param.Add("@BankAccount", userProfile.BankAccount);
                    param.Add("@InterbankAccount", userProfile.InterbankAccount);
                    string procedure = "[dbo].[usp_UpdateUserForAdmin]";
                    SqlMapper.Execute(cnn: con, sql: procedure, param: param, commandTimeout: 0, commandType: CommandType.StoredProcedure);
                }
            }
            catch (Exception e)
            {
                throw;
            }
        }
        /// <summary>
        /// Lists patrons for a drop-down, passing the request's NamePatron to
        /// usp_GetDropDownPatrons; a failure returns an empty list.
        /// </summary>
        public List<PatronDropDown> GetDropDownPatrons(RequestGetDropDownPatron requestPatron)
        {
            List<PatronDropDown> patrons = new List<PatronDropDown>();
            try
            {
                ///Connection to Database
                using (SqlConnection con = new SqlConnection(AppSettings.DefaultConnection))
                {
                    DynamicParameters param = new DynamicParameters();
                    param.Add("@NamePatron", requestPatron.NamePatron);
                    string procedure = "[dbo].[usp_GetDropDownPatrons]";
                    patrons = SqlMapper.Query<PatronDropDown>(cnn: con, sql: procedure, param: param, commandTimeout: 0, commandType: CommandType.StoredProcedure).ToList();
                }
            }
            catch (Exception e)
            {
                
            }
            return patrons;
        }
        /// <summary>
        /// Sends only the user id to usp_UpdateStatusUser; what status results is decided inside
        /// the procedure, not here.
        /// </summary>
        public void UpdateStatusUser(RequestDeleteUser requestDelete)
        {
            try
            {
                using (SqlConnection con = new SqlConnection(AppSettings.DefaultConnection))
                {
                    DynamicParameters param = new DynamicParameters();
                    param.Add("@UserId", requestDelete.userId);
                    string procedure = "[dbo].[usp_UpdateStatusUser]";
                    SqlMapper.Execute(cnn: con, sql: procedure, param: param, commandTimeout: 0, commandType: CommandType.StoredProcedure);
                }
            }
            catch (Exception e)
            {
                throw;
            }
        }
        public void DeleteUser(RequestDeleteUser requestDelete)
        {
            try
            {
                using (SqlConnection con = new SqlConnection(AppSettings.DefaultConnection))
                {
                    DynamicParameters param = new DynamicParameters();
                    param.Add("@UserId", requestDelete.userId);
                    string procedure = "[dbo].[usp_DeleteUser]";
                    SqlMapper.Execute(cnn: con, sql: procedure, param: param, commandTimeout: 0, commandType: CommandType.StoredProcedure);
                }
            }
            catch (Exception e)
            {
                throw;
            }
        }
        /// <summary>
        /// Returns every row usp_GetUserForReport produces, mapped onto UserForAdmin; the local
        /// named banks holds users despite its name.
        /// </summary>
        public List<UserForAdmin> GetUserForReport()
        {
            List<UserForAdmin> banks = new List<UserForAdmin>();
            try
            {
                using (SqlConnection con = new SqlConnection(AppSettings.DefaultConnection))
                {
                    string procedure = "[dbo].[usp_GetUserForReport]";
                    // No DynamicParameters are passed because the procedure takes no arguments.
                    banks = SqlMapper.Query<UserForAdmin>(cnn: con, sql: procedure, commandTimeout: 0, commandType: CommandType.StoredProcedure).ToList();
                }
            }
            catch (Exception e)
            {
                
            }
            return banks;
        }

        /// <summary>
        /// Returns the account status string for a user id: null when the procedure returns no row,
        /// and the initial empty string when the call fails.
        /// </summary>
        public string GetAccountStatus(int userId)
        {
            string accountStatus = "";
            try
            {
                ///Connection to Database
                using (SqlConnection con = new SqlConnection(AppSettings.DefaultConnection))
                {
                    DynamicParameters param = new DynamicParameters();
                    param.Add("@UserId", userId);
                    string procedure = "[dbo].[usp_GetAccountStatus]";
                    accountStatus = SqlMapper.Query<string>(cnn: con, sql: procedure, param: param, commandTimeout: 0, commandType: CommandType.StoredProcedure).FirstOrDefault();
                }
            }
            catch (Exception e)
            {
                
            }
            return accountStatus;
        }
        #endregion ADMINISTRATION
    }
}
