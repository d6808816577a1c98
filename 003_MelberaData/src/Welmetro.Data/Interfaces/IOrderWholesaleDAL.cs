/*
 * Contract for wholesale orders: saving an order and its lines, store history and administrator
 * listings with counts, line detail, deletion, approval, deposits and shipping status.
 */
using Welmetro.Entities;
using Welmetro.Entities.Request;

namespace Welmetro.Data.Interfaces
{
    public interface IOrderWholesaleDAL
    {
        /// <summary>
        /// The order save returns an int, while the detail save returns nothing.
        /// </summary>
        int SaveWholesaleOrder(OrderWholesale orderWholesale);
        /// <summary>
        /// Each detail line is saved with a warehouse id given separately from the line itself.
        /// </summary>
        void SaveWholesaleOrderDetail(OrderWholesaleDetail orderWholesaleDetail, int WarehouseId);
        int CountWholesaleOrderHistorical(RequestOrderWholesaleByStore request);
        List<OrderWholesaleHistorical> GetWholesaleOrderHistorical(RequestOrderWholesaleByStore request);
        int GetCountWholesaleOrderForAdmin(RequestOrderWholesaleByAdmin request);
        List<OrderWholesaleForAdmin> GetWholesaleOrderForAdmin(RequestOrderWholesaleByAdmin request);
        /// <summary>
        /// The detail count and list share one request, so a total can accompany the returned
        /// lines.
        /// </summary>
        int GetCountDetailWholesaleOrder(RequestOrderWholesaleDetailByOrderWholesaleId request);
        List<OrderWholesaleDetailByWholesaleOrderId> GetDetailWholesaleOrder(RequestOrderWholesaleDetailByOrderWholesaleId request);
        void DeleteOrderWholesale(RequestOrderWholesaleId request);
        void ApproveOrderWholesale(RequestOrderWholesaleId request);
        void SavePaymentDepositWholesale(PaymentDepositoWholesale request);
        void ApproveShippingStatus(RequestOrderWholesaleId request);
    }
}
