/*
 * Wraps a single location id as one request object.
 */
namespace Welmetro.Entities
{
    public class RequestLocation
    {
        public int LocationId { get; set; }
    }
}
