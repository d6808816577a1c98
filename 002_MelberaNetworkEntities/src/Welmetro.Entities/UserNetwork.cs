/*
 * One user's place in the network for a network period: patron, arm, range and point totals, plus
 * audit fields.
 */
using System;

namespace Welmetro.Entities
{
    public class UserNetwork
    {
        /// <summary>
        /// UserId together with NetworkPeriodId matches the pair of arguments that
        /// IUserNetworkDAL.GetUserNetwork takes to return this type.
        /// </summary>
        public int UserId { get; set; }
        public int PatronId { get; set; }
        public int NetworkPeriodId { get; set; }
        public int Arm { get; set; }
        public int RangeId { get; set; }
        public double RealPoints { get; set; }
        public double PromotionPoints { get; set; }
        public double VQ { get; set; }
        public DateTime CreationTime { get; set; }
        public DateTime LastModifierTime { get; set; }
        public int CreationUser { get; set; }
        public int LastModifierUser { get; set; }
    }
}
