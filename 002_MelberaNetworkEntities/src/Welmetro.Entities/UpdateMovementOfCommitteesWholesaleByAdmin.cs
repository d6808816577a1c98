/*
 * Carries an administrator's changes to one wholesale committees movement and is the argument to
 * ICommissionWholesaleDAL.UpdateMovementOfCommitteesWholesaleForAdmin.
 */
using System;

namespace Welmetro.Entities
{
    public class UpdateMovementOfCommitteesWholesaleByAdmin
    {
        public int MovementOfCommitteesWholesaleId { get; set; }
        public int StoreId { get; set; }
        /// <summary>
        /// This is nullable, so a movement can carry no commission period, while the movement and
        /// store identifiers always hold a value.
        /// </summary>
        public int? CommissionPeriodId { get; set; }
        public string Status { get; set; }
        public string Concept { get; set; }
        public string FileName { get; set; }
        public string Observation { get; set; }
        public double Amount { get; set; }
        public DateTime LastModifierTime { get; set; }
        public int LastModifierUser { get; set; }
    }
}
