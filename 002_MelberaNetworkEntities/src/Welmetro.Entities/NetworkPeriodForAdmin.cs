/*
 * Admin row for a network period: id, name, start, end and status, with lower camel case names.
 */
using System;

namespace Welmetro.Entities
{
    public class NetworkPeriodForAdmin
    {
        public int networkPeriodId { get; set; }
        public string periodName { get; set; }
        public DateTime startDate { get; set; }
        public DateTime endDate { get; set; }
        public string status { get; set; }
    }
}
