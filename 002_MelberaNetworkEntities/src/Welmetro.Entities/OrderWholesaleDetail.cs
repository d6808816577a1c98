namespace Welmetro.Entities
{
    /// <summary>
    /// A line of an OrderWholesale, linked only through WholesaleOrderId, with no id of its own.
    /// </summary>
    public class OrderWholesaleDetail
    {
        public int WholesaleOrderId { get; set; }

        public int ProductId { get; set; }

        public int Quantity { get; set; }

        public double SubtotalGrossAmount { get; set; }

        public double SubtotalNetAmount { get; set; }

    }
}
