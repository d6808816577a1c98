/*
 * Passes the request for all packages available for user editing straight to the injected package
 * data layer, with no extra processing.
 */
namespace Welmetro.Domain
{
    public class PackageManager
    {
        private readonly Welmetro.Data.Interfaces.IPackageDAL _packageDAL;

        public PackageManager(Welmetro.Data.Interfaces.IPackageDAL packageDAL)
        {
            _packageDAL = packageDAL;
        }


        public List<Welmetro.Entities.PackageForUserEdit> GetAllPackagesForUserEdit()
        {
            return _packageDAL.GetAllPackagesForUserEdit();
        }
    }
}
