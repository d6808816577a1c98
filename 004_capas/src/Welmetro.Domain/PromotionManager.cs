/*
 * Administers PromotionAmount45 records through the injected data layer: one paged listing, one
 * detail read, and insert, update and delete calls. Each of these three reports success, or the
 * exception message, in a response instead of throwing.
 */
namespace Welmetro.Domain
{
    public class PromotionManager
    {
        private readonly Data.Interfaces.IPromotionDAL _promotionDAL;

        public PromotionManager(Data.Interfaces.IPromotionDAL promotionDAL)
        {
            _promotionDAL = promotionDAL;
        }

        public Entities.GetPromotionAmount45ForAdminPagination GetPromotionAmount45Admin(Entities.Request.RequestPromotionAmount45ForAdmin request)
        {
            // The count call takes nothing from the request, so the page total depends only on
            // size: 30 promotions at size 25 give 2 pages.
            var countPage = _promotionDAL.GetCountPromotionAmount45() / (double)request.size;
            var response = new Entities.GetPromotionAmount45ForAdminPagination()
            {
                TotalPages = (int)Math.Ceiling(countPage),
                Page = request.number,
                Size = request.size,
                PromotionAmount45ForAdmins = _promotionDAL.GetPromotionAmount45Administrator(request)
            };
            return response;
        }

        public Entities.PromotionAmount45Detail GetDetailPromotionAmount45(Entities.Request.RequestPromotionAmountId request)
        {
            return _promotionDAL.GetDetailPromotionAmount45(request);
        }

        /// <summary>
        /// Status is true only when the data layer returns without throwing; Message stays unset on
        /// success.
        /// </summary>
        public Entities.ResponsePromotionAmount45 InsertPromotionAmount45(Entities.Request.RequestInsertPromotionAmount45 request)
        {
            var response = new Entities.ResponsePromotionAmount45();
            try
            {
                _promotionDAL.InsertPromotionAmount45(request);
                response.Status = true;
            }
            catch (Exception exception)
            {
                response.Message = exception.Message;
                response.Status = false;
            }
            return response;
        }

        /// <summary>
        /// Same success and failure handling as the insert: any data layer exception becomes Status
        /// false with its message.
        /// </summary>
        public Entities.ResponsePromotionAmount45 UpdatePromotionAmount45(Entities.Request.RequestUpdatePromotionAmount45 request)
        {
            var response = new Entities.ResponsePromotionAmount45();
            try
            {
                _promotionDAL.UpdatePromotionAmount45(request);
                response.Status = true;
            }
            catch (Exception exception)
            {
                response.Message = exception.Message;
                response.Status = false;
            }
            return response;
        }

        /// <summary>
        /// Deletes by the promotion id in the request, with the same response handling as insert
        /// and update.
        /// </summary>
        public Entities.ResponsePromotionAmount45 DeletePromotionAmount45(Entities.Request.RequestPromotionAmountId request)
        {
            var response = new Entities.ResponsePromotionAmount45();
            try
            {
                _promotionDAL.DeletePromotionAmount45(request);
                response.Status = true;
            }
            catch (Exception exception)
            {
                response.Message = exception.Message;
                response.Status = false;
            }
            return response;
        }
    }
}
