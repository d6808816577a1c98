/*
 * Per-user rows returned by GetUsersForGeneralRecalculateRange: a count of direct assets plus PP,
 * VG and VPA values.
 */
namespace Welmetro.Entities
{
    public class UsersForGeneralRecalculate
    {
        public int UserID { get; set; }
        public int CountDirectAssets { get; set; }
        public double PP { get; set; }
        public double VG { get; set; }
        public double VPA { get; set; }
    }
}
