/*
 * Row for administrator network listings: the user's names, the patron name, the range name, and
 * PP and VG values.
 */
namespace Welmetro.Entities
{
    public class UserNetworkForAdmin
    {
        public int UserId { get; set; }
        public string Names { get; set; }
        public string LastName { get; set; }
        public string PatronName { get; set; }
        public string RangeName { get; set; }
        public double PP { get; set; }
        public double VG { get; set; }
    }
}
