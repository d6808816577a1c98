/*
 * Pages one user's purchases, filtered by payment type, store id and purchase status text.
 */
namespace Welmetro.Entities.Request
{
    public class RequestPurchasesByUser
    {
        public int number { get; set; }
        public int size { get; set; }
        public int userId { get; set; }
        public string TypePayment { get; set; }
        public int StoreId { get; set; }
        public string StatusPurchase { get; set; }
    }
}
