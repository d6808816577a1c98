/*
 * Reports a stock calculation outcome as a success flag, a message and a SessionPurchase.
 */
namespace Welmetro.Entities
{
    public class CalulatedStock
    {
        public bool isSuccess { get; set; }
        public string message { get; set; }
        public SessionPurchase sessionPurchase { get; set; }
    }
}
