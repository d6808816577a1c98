/*
 * Package id and name pair, shaped the same as Package.
 */
namespace Welmetro.Entities
{
    public class PackageForUserEdit
    {
        public int PackageId { get; set; }
        public string NamePackage { get; set; }
    }
}
