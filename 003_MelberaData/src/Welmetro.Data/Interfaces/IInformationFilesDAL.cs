/*
 * Contract for information files: listings for users and administrators, file types, insert,
 * update, delete, and an administrator detail view.
 */
using Welmetro.Entities;
using Welmetro.Entities.Request;

namespace Welmetro.Data.Interfaces
{
    public interface IInformationFilesDAL
    {
        /// <summary>
        /// The user and administrator counts share RequestInformationFiles with their lists, so one
        /// request yields both the total and the rows.
        /// </summary>
        int GetCountDocumentsForUser(RequestInformationFiles request);
        List<InformationFilesForUser> GetDocumentsForUser(RequestInformationFiles request);
        List<ListFileType> GetListFileType();
        int GetCountInformationFilesForAdmin(RequestInformationFiles request);
        List<InformationFilesForAdmin> GetInformationFilesForAdmin(RequestInformationFiles request);
        void InsertInformationFiles(RequestInsertInformationFiles request);
        void UpdateInformationFiles(RequestUpdateInformationFiles request);
        void DeleteInformationFiles(RequestInformationFilesId request);
        DetailInformationFilesForAdmin GetDetailInformationFilesForAdmin(RequestInformationFilesId request);
    }
}
