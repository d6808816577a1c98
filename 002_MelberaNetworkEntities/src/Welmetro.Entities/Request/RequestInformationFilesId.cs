/*
 * Wraps the id of a single information file record.
 */
namespace Welmetro.Entities.Request
{
    public class RequestInformationFilesId
    {
        public int informationFilesId { get; set; }
    }
}
