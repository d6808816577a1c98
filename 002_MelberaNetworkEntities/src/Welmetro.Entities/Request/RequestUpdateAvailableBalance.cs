/*
 * Carries a decrease and an increase for a store's available balance, plus the modification time.
 */
using System;

namespace Welmetro.Entities.Request
{
    public class RequestUpdateAvailableBalance
    {
        public int storeId { get; set; }
        public double decrease { get; set; }
        public double increase { get; set; }
        public DateTime LastModifierTime { get; set; }
    }
}
