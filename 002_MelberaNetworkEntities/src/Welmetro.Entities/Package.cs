/*
 * Pairs a package id with its package name.
 */
namespace Welmetro.Entities
{
    public class Package
    {
        public int PackageId { get; set; }
        public string NamePackage { get; set; }
    }
}
