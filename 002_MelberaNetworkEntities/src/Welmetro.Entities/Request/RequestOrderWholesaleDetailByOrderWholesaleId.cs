/*
 * Pages the detail lines of one wholesale order, given by its id.
 */
namespace Welmetro.Entities.Request
{
    public class RequestOrderWholesaleDetailByOrderWholesaleId
    {
        public int number { get; set; }
        public int size { get; set; }
        public int wholesaleOrderId { get; set; }
    }
}
