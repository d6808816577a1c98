/*
 * Status flag and message pair returned for a purchase save.
 */
namespace Welmetro.Entities
{
    public class ResponseSavePurchase
    {
        public bool Status { get; set; }
        public string Message { get; set; }
    }
}
