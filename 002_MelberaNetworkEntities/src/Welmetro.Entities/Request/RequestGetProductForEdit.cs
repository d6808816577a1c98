/*
 * Identifies by id the product whose data is loaded for editing.
 */
namespace Welmetro.Entities.Request
{
    public class RequestGetProductForEdit
    {
        public int productId { get; set; }
    }
}
