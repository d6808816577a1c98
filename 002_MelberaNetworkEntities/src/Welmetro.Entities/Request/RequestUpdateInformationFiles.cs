/*
 * Carries the edited fields of an information file record, given by id, with the modifying user
 * and time in place of creation data.
 */
using System;

namespace Welmetro.Entities.Request
{
    public class RequestUpdateInformationFiles
    {
        public int informationFilesId { get; set; }
        public string description { get; set; }
        public string fileName { get; set; }
        public int fileTypeId { get; set; }
        public bool active { get; set; }
        public DateTime lastModifierTime { get; set; }
        public int lastModifierUser { get; set; }
    }
}
