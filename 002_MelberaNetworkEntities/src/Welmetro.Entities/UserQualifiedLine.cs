/*
 * Groups a user's DetailQualifiedLineForUser entries for one network period with a creation time,
 * and the list stays null until it is assigned.
 */
using System;
using System.Collections.Generic;

namespace Welmetro.Entities
{
    public class UserQualifiedLine
    {
        public int UserId { get; set; }
        public int NetworkPeriodId { get; set; }
        public List<DetailQualifiedLineForUser> ListDetailQualified { get; set; }
        public DateTime CreationTime { get; set; }
    }
}
