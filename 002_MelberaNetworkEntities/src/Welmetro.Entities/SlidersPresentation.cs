/*
 * Holds one slider entry: its id, a title and an image name.
 */
namespace Welmetro.Entities
{
    public class SlidersPresentation
    {
        public int SliderId { get; set; }
        public string Title { get; set; }
        public string ImageName { get; set; }
    }
}
