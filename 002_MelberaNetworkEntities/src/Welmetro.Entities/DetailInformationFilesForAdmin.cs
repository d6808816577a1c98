/*
 * Describes one information file for admin editing; it holds the file type id where list rows hold
 * the type name.
 */
namespace Welmetro.Entities
{
    public class DetailInformationFilesForAdmin
    {
        public int informationFilesId { get; set; }
        public string description { get; set; }
        public string fileName { get; set; }
        public int fileTypeId { get; set; }
        public bool active { get; set; }
    }
}
