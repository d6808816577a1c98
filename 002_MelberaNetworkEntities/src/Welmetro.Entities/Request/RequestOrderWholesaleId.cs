/*
 * Wraps the id of one wholesale order.
 */
namespace Welmetro.Entities.Request
{
    public class RequestOrderWholesaleId
    {
        public int wholesaleOrderId { get; set; }
    }
}
