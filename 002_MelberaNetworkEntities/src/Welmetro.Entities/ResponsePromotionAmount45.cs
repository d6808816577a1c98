/*
 * Status flag and message pair returned for a promotion operation.
 */
namespace Welmetro.Entities
{
    public class ResponsePromotionAmount45
    {
        public bool Status { get; set; }
        public string Message { get; set; }
    }
}
