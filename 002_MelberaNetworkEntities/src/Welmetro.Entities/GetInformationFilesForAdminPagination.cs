/*
 * Holds one page of information files for the admin list, with page number, page size and total
 * pages.
 */
using System.Collections.Generic;

namespace Welmetro.Entities
{
    public class GetInformationFilesForAdminPagination
    {
        public int Page { get; set; }
        public int TotalPages { get; set; }
        public int Size { get; set; }
        public List<InformationFilesForAdmin> InformationFilesForAdmin { get; set; }
    }
}
