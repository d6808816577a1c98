/*
 * Contract for writing one application log entry from a RequestLog.
 */
using Welmetro.Entities.Request;

namespace Welmetro.Data.Interfaces
{
    public interface IApplicationLogDAL
    {
        void InsertApplicationLog(RequestLog request);
    }
}
