/*
 * Contract for users: registration returning an int, profile read and update, password change,
 * administrator listing and detail, patron dropdown, status change, deletion, reports, and account
 * status. User types come from GalletixApi.Entities.
 */
using Welmetro.Entities.Request;
using GalletixApi.Entities;

namespace Welmetro.Data.Interfaces
{
    public interface IUserDAL
    {
        int RegisterUser(User user);
        UserProfile GetUserProfile(int userId);
        void UpdateUser(UserProfile userProfile);
        /// <summary>
        /// Checks a user id together with document, mail and user name, and returns its result as a
        /// string.
        /// </summary>
        string ValidateSaveUser(int userId, string document, string mail, string userName);
        void UpdatePassword(int userId, string password);
        int CountUserForAdmin(RequestUserForAdmin requestUserByAdmin);
        List<UserForAdmin> GetUsersForAdmin(RequestUserForAdmin requestUserByAdmin);
        UserDetailForAdmin GetUserDetailForAdmin(RequestGetUserProfile requestUser);
        void UpdateUserForAdmin(UserDetailForAdmin userProfile);
        List<PatronDropDown> GetDropDownPatrons(RequestGetDropDownPatron requestPatron);
        /// <summary>
        /// The status update and the deletion both take RequestDeleteUser.
        /// </summary>
        void UpdateStatusUser(RequestDeleteUser requestDelete);
        void DeleteUser(RequestDeleteUser requestDelete);
        List<UserForAdmin> GetUserForReport();
        string GetAccountStatus(int userId);
    }
}
