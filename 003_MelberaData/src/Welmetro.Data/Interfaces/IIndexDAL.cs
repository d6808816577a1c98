/*
 * Contract that returns one user's index page data by user id.
 */
using Welmetro.Entities;

namespace Welmetro.Data.Interfaces
{
    public interface IIndexDAL
    {
        IndexData GetIndexDataByUser(int userId);
    }
}
