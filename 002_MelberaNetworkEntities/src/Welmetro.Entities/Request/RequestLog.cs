/*
 * Holds one log entry: a short type code, its message and creation time.
 */
using System;

namespace Welmetro.Entities.Request
{
    public class RequestLog
    {
        public short TypeLog { get; set; }
        public string Message { get; set; }
        public DateTime CreationTime { get; set; }
    }
}
