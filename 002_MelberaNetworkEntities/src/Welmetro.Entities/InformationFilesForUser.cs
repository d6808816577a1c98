/*
 * Describes one information file for users: id, description, file name and file type name.
 */
namespace Welmetro.Entities
{
    public class InformationFilesForUser
    {
        public int informationFilesId { get; set; }
        public string description { get; set; }
        public string fileName { get; set; }
        public string nameFileType { get; set; }
    }
}
