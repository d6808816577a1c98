/*
 * Pairs a patron id with that patron's name.
 */
namespace GalletixApi.Entities
{
    public class PatronDropDown
    {
        public int PatronId { get; set; }
        public string NamePatron { get; set; }
    }
}
