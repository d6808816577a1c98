/*
 * Store product row with name, image, price, real, network and wholesale points, and discount.
 */
namespace Welmetro.Entities
{
    public class ProductStore
    {
        public int ProductId { get; set; }
        public string ProductName { get; set; }
        public string ImageName { get; set; }
        public double Price { get; set; }
        public double RealPoints { get; set; }
        public double NetworkPoints { get; set; }
        public double PointsWholesale { get; set; }
        public double Discount { get; set; }
    }
}
