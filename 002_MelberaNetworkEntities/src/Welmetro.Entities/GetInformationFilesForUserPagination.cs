/*
 * Holds one page of information files for users; its rows omit the active flag that admin rows
 * carry.
 */
using System.Collections.Generic;

namespace Welmetro.Entities
{
    public class GetInformationFilesForUserPagination
    {
        public int Page { get; set; }
        public int TotalPages { get; set; }
        public int Size { get; set; }
        public List<InformationFilesForUser> InformationFilesForUsers { get; set; }
    }
}
