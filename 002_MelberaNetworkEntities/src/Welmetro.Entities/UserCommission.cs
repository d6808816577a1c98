/*
 * Holds one user's three bonus amounts for a commission period, with creation and last-modifier
 * audit fields, and is what IUserCommissionDAL.RegisterUserCommission takes.
 */
using System;

namespace Welmetro.Entities
{
    public class UserCommission
    {
        public int UserId { get; set; }
        public int CommissionPeriodId { get; set; }
        public double PatronBonus { get; set; }
        public double RetirementBonus { get; set; }
        public double RtiBonus { get; set; }
        public DateTime CreationTime { get; set; }
        public DateTime LastModifierTime { get; set; }
        public int CreationUser { get; set; }
        public int LastModifierUser { get; set; }
    }
}
