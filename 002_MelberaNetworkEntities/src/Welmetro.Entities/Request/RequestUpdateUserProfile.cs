/*
 * Carries a user's edited profile, keyed by UserId: user name, identity document, names, mail,
 * address, location ids, Ubigeo, birth date, picture, recognition name, store and bank fields,
 * plus Ruc, HolderName and DrawOffCount. It has no password field, unlike RequestUser and
 * RequestUserDetailForAdmin.
 */
using System;

namespace Welmetro.Entities.Request
{
    public class RequestUpdateUserProfile
    {
        public int UserId { get; set; }
        public string UserName { get; set; }
        public string TypeDocument { get; set; }
        public string Document { get; set; }
        public string Names { get; set; }
        public string LastName { get; set; }
        public string Mail { get; set; }
        public string Address { get; set; }
        public int CountryId { get; set; }
        public int DepartmentId { get; set; }
        public int ProvinceId { get; set; }
        public int DistrictId { get; set; }
        public string Phone { get; set; }
        public string Ubigeo { get; set; }
        /// <summary>
        /// A DateTime here, while RequestUserDetailForAdmin sends its BirthDate as a string.
        /// </summary>
        public DateTime BirthDate { get; set; }
        public string ProfilePicture { get; set; }
        public string RecognitionName { get; set; }
        public int StoreId { get; set; }
        public string Bank { get; set; }
        public string BankAccount { get; set; }
        public string InterbankAccount { get; set; }
        public string Ruc { get; set; }
        public string HolderName { get; set; }
        public int DrawOffCount { get; set; }
    }
}
