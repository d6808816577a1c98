/*
 * Status flag and message pair returned for a wholesale order operation.
 */
namespace Welmetro.Entities
{
    public class ResponseOrderWholesale
    {
        public bool Status { get; set; }
        public string Message { get; set; }
    }

}
