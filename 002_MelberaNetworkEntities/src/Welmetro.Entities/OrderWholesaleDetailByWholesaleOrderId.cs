namespace Welmetro.Entities
{
    /// <summary>
    /// Unlike OrderWholesaleDetail, it carries its own detail id but not the order id.
    /// </summary>
    public class OrderWholesaleDetailByWholesaleOrderId
    {
        public int WholesaleOrderDetailId { get; set; }
        public double SubtotalNetAmount { get; set; }
        public int Quantity { get; set; }
        public string ProductName { get; set; }
        public string ImageName { get; set; }
    }
}
