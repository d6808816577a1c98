/*
 * One store's commission amount, labelled with the period name.
 */
namespace Welmetro.Entities
{
    public class WholesaleWithComission
    {
        public int StoreId { get; set; }
        public string PeriodName { get; set; }
        public double AmountCommission { get; set; }
    }
}
