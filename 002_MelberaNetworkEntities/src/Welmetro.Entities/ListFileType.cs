/*
 * Gives one file type option, its id and name, for setting an information file's type.
 */
namespace Welmetro.Entities
{
    public class ListFileType
    {
        public int fileTypeId { get; set; }
        public string nameFileType { get; set; }
    }
}
