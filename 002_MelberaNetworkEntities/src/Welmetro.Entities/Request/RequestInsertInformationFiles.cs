/*
 * Holds the values for inserting an information file record: description, file name, file type, an
 * active flag, and who created it and when.
 */
using System;

namespace Welmetro.Entities.Request
{
    public class RequestInsertInformationFiles
    {
        public string description { get; set; }
        public string fileName { get; set; }
        public int fileTypeId { get; set; }
        public bool active { get; set; }
        public DateTime creationTime { get; set; }
        public int creationUser { get; set; }
    }
}
