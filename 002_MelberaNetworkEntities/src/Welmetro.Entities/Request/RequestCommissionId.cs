/*
 * Wraps a single commission id so it can be sent as one object.
 */
namespace Welmetro.Entities.Request
{
    public class RequestCommissionId
    {
        public int CommissionId { get; set; }
    }
}
