/*
 * Serves document records to users and admins: paged lists for each audience, the file types, a
 * detail view, and insert, update and delete that report success as a bool. Each paged method
 * issues a count query and a page query with the same request object. Insert, update and delete
 * pass the request straight to the data layer without mapping it.
 */
using Welmetro.Data.Interfaces;
using Welmetro.Entities;
using Welmetro.Entities.Request;
using System;
using System.Collections.Generic;

namespace Welmetro.Domain
{
    public class InformationFilesManager
    {
        private readonly IInformationFilesDAL _informationFilesDAL;

        public InformationFilesManager(IInformationFilesDAL informationFilesDAL)
        {
            _informationFilesDAL = informationFilesDAL;
        }

        public GetInformationFilesForUserPagination GetDocumentsForUser(RequestInformationFiles request) 
        {
            // Count and page both receive the whole request, so the filters that shape the page
            // also shape the total. For example, 45 documents at size 20 give 2.25, rounded up to
            // 3 pages.
            var divided = _informationFilesDAL.GetCountDocumentsForUser(request) / (double)request.size;

            var result = new GetInformationFilesForUserPagination() 
            {
                TotalPages = (int)Math.Ceiling(divided),
                Page = request.number,
                Size = request.size,
                InformationFilesForUsers = _informationFilesDAL.GetDocumentsForUser(request)
            };

            return result;
        }

        public List<ListFileType> GetListFileType() 
        {
            return _informationFilesDAL.GetListFileType();
        }

        public GetInformationFilesForAdminPagination GetInformationFilesForAdmin(RequestInformationFiles request)
        {
            // Same count-then-page scheme as GetDocumentsForUser, but with the admin count and
            // admin page queries.
            var divided = _informationFilesDAL.GetCountInformationFilesForAdmin(request) / (double)request.size;

            var result = new GetInformationFilesForAdminPagination()
            {
                TotalPages = (int)Math.Ceiling(divided),
                Page = request.number,
                Size = request.size,
                InformationFilesForAdmin = _informationFilesDAL.GetInformationFilesForAdmin(request)
            };

            return result;
        }

        public DetailInformationFilesForAdmin GetDetailInformationFilesForAdmin(RequestInformationFilesId request) 
        {
            return _informationFilesDAL.GetDetailInformationFilesForAdmin(request);
        }

        /// <summary>
        /// Any exception from the data layer yields false and the exception is dropped, so callers
        /// only learn that the insert failed.
        /// </summary>
        public bool InsertInformationFiles(RequestInsertInformationFiles request) 
        {
            var result = true;
            try
            {
                _informationFilesDAL.InsertInformationFiles(request);
            }
            catch (Exception ex)
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Update failures are reported the same way, as false with no detail.
        /// </summary>
        public bool UpdateInformationFiles(RequestUpdateInformationFiles request) 
        {
            var result = true;
            try
            {
                _informationFilesDAL.UpdateInformationFiles(request);
            } 
            catch (Exception ex) 
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// A delete that throws returns false. A delete that completes returns true, whether or not
        /// a row matched.
        /// </summary>
        public bool DeleteInformationFiles(RequestInformationFilesId request) 
        {
            var result = true;
            try
            {
                _informationFilesDAL.DeleteInformationFiles(request);
            }
            catch (Exception ex)
            {
                result = false;
            }

            return result;
        }
    }
}
