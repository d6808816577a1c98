/*
 * User, range and package identifiers returned by GetUserNetworkForPatronBonus.
 */
namespace Welmetro.Entities
{
    public class UserNetworkForPatronBonus
    {
        public int UserID { get; set; }
        public int RangeId { get; set; }
        public int PackageId { get; set; }
    }
}
