/*
 * Describes one leader for a presentation page: user id, full name, range name and image file
 * name.
 */
namespace Welmetro.Entities
{
    public class MainLeadersPresentation
    {
        public int UserId { get; set; }
        public string FullName { get; set; }
        public string RangeName { get; set; }
        public string ImageName { get; set; }
    }
}
