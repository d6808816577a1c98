/*
 * Holds one row of a general commission report: a user in a period, four bonus amounts and a total
 * commission, all stored as double.
 */
namespace Welmetro.Entities
{
    public class ReportGeneralCommission
    {
        public string PeriodName { get; set; }
        public int UserId { get; set; }
        public string Names { get; set; }
        public string LastName { get; set; }
        public double PatronBonus { get; set; }
        public double RetirementBonus { get; set; }
        public double RtiBonus { get; set; }
        public double ExtraBonus { get; set; }
        /// <summary>
        /// Kept as its own value; nothing in this class derives it from the four bonuses above.
        /// </summary>
        public double TotalCommission { get; set; }
    }
}
