/*
 * Describes one advertisement by its id, title and image file name.
 */
namespace Welmetro.Entities
{
    public class AdvertisingPresentation
    {
        public int AdvertisingId { get; set; }
        public string Title { get; set; }
        public string ImageName { get; set; }
    }
}
