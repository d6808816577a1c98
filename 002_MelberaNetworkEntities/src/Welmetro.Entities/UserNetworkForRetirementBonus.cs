/*
 * User and range identifiers returned by GetUserNetworkForRetirementBonus.
 */
namespace Welmetro.Entities
{
    public class UserNetworkForRetirementBonus
    {
        public int UserID { get; set; }
        public int RangeId { get; set; }
    }
}
