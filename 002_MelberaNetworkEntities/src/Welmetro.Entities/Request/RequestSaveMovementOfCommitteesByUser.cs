/*
 * Carries a user's own commission movement request: concept, receipt, file name and amount, with
 * no period id.
 */
namespace Welmetro.Entities.Request
{
    public class RequestSaveMovementOfCommitteesByUser
    {
        public int userId { get; set; }
        public string concept { get; set; }
        public string receipt { get; set; }
        public string fileName { get; set; }
        public double amount { get; set; }
    }
}
