/*
 * Describes one row of the admin file list, showing the file type by name and whether the file is
 * active.
 */
namespace Welmetro.Entities
{
    public class InformationFilesForAdmin
    {
        public int informationFilesId { get; set; }
        public string description { get; set; }
        public string fileName { get; set; }
        public string nameFileType { get; set; }
        public bool active { get; set; }
    }
}
