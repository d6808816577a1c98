/*
 * Admin product row with name, image, price, activation and network points, and active flag.
 */
namespace Welmetro.Entities
{
    public class ProductForAdmin
    {
        public int ProductId { get; set; }
        public string ProductName { get; set; }
        public string ImageName { get; set; }
        public double Price { get; set; }
        public double ActivationPoints { get; set; }
        public double NetworkPoints { get; set; }
        public bool Active { get; set; }
    }
}
