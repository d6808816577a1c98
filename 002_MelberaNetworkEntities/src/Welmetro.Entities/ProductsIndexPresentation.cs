/*
 * Describes one product for an index page: id, name, image file name and price.
 */
namespace Welmetro.Entities
{
    public class ProductsIndexPresentation
    {
        public int ProductId { get; set; }
        public string ProductName { get; set; }
        public string ImageName { get; set; }
        public double Price { get; set; }
    }
}
