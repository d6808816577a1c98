/*
 * One user's commission amount, labelled with the period name.
 */
namespace Welmetro.Entities
{
    public class UsersWithComission
    {
        public int UserId { get; set; }
        public string PeriodName { get; set; }
        public double AmountCommission { get; set; }
    }
}
