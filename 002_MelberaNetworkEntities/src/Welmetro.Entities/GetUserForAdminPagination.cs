/*
 * Holds one page of users for the admin list; it imports GalletixApi.Entities, the namespace of
 * User and UserDetailForAdmin.
 */
using System.Collections.Generic;
using GalletixApi.Entities;

namespace Welmetro.Entities
{
    public class GetUserForAdminPagination
    {
        public int Page { get; set; }
        public int TotalPages { get; set; }
        public int Size { get; set; }
        public List<UserForAdmin> UsersForAdmin { get; set; }
    }
}
