/*
 * Holds a package id and name, one option of a package drop-down list.
 */
namespace Welmetro.Entities
{
    public class PackageDropDown
    {
        public int PackageId { get; set; }
        public string NamePackage { get; set; }
    }
}
