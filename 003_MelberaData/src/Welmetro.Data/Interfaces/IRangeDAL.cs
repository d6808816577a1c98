/*
 * Contract that reads the ranges used by recalculation and takes no parameters.
 */
using Welmetro.Entities;

namespace Welmetro.Data.Interfaces
{
    public interface IRangeDAL
    {
        List<RangesForRecalculation> GetRangesForRecalculation();
    }
}
