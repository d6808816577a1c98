/*
 * Contract for reading qualified-line detail rows, implemented by DetailQualifiedLineDAL.
 */
using Welmetro.Entities;

namespace Welmetro.Data.Interfaces
{
    public interface IDetailQualifiedLineDAL
    {
        List<DetailQualifiedLineRecalculating> GetDetailQualifiedLineRecalculating();
    }
}
