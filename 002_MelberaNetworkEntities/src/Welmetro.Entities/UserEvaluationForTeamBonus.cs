/*
 * One user's range and integer Elite value, as returned by GetUserEvaluationForTeamBonus.
 */
namespace Welmetro.Entities
{
    public class UserEvaluationForTeamBonus
    {
        public int UserId { get; set; }
        public int RangeId { get; set; }
        public int Elite { get; set; }
    }
}
