/*
 * Full network period record with name, related period id, date range, status and creation and
 * modification audit fields.
 */
using System;
using System.Text.Json.Serialization;

namespace Welmetro.Entities
{
    public class NetworkPeriod
    {
        public int NetworkPeriodId { get; set; }
        public string PeriodName { get; set; }
        public int NetworkPeriodRelated { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public string Status { get; set; }
        public DateTime CreationTime { get; set; }
        /// <summary>
        /// Nullable, like LastModifierUser, so a period that was never modified can hold null
        /// rather than a default value.
        /// </summary>
        public DateTime? LastModifierTime { get; set; }
        public int CreationUser { get; set; }
        public int? LastModifierUser { get; set; }
    }
}
