/*
 * Contract that reads a client's discount and package id by user id, and all packages for user
 * editing.
 */
using Welmetro.Entities;

namespace Welmetro.Data.Interfaces
{
    public interface IPackageDAL
    {
        double GetDiscountClient(int userId);
        int GetPackageIdClient(int userId);
        List<PackageForUserEdit> GetAllPackagesForUserEdit();
    }
}
