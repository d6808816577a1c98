/*
 * Has the same three fields as AvailableBalanceForAdmin: store id, store name and amount.
 */
namespace Welmetro.Entities
{
    public class InformationWholesale
    {
        public int StoreId { get; set; }
        public string StoreName { get; set; }
        public double Amount { get; set; }
    }
}
