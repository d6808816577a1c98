/*
 * Carries a purchase status as text, with no purchase id.
 */
namespace Welmetro.Entities.Request
{
    public class RequestStatusPurchase
    {
        public string statusPurchase { get; set; }
    }
}
