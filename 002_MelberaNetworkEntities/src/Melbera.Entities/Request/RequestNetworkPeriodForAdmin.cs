/*
 * Carries a number, a size and a period name, all with lowercase property names.
 */
namespace Melbera.Entities.Request
{
    public class RequestNetworkPeriodForAdmin
    {
        public int number { get; set; }
        public int size { get; set; }
        public string periodName { get; set; }
    }
}
