/*
 * Pages information files, filtered by file type id and description text.
 */
namespace Welmetro.Entities.Request
{
    public class RequestInformationFiles
    {
        public int number { get; set; }
        public int size { get; set; }
        public int typeFileId { get; set; }
        public string description { get; set; }
    }
}
