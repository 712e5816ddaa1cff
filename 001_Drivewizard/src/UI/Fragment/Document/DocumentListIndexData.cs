/*
 * Describes one row of a document list. It holds display text and image, the document type and
 * generic option values. It also holds the keys of the inverter, document version, list and
 * sub-list the row refers to.
 */
namespace DriveWizard.UI.Fragment.Document
{
    public class DocumentListIndexData
    {
        public int DocumentType { get; set; }
        public string Image { get; set; }
        public string Text { get; set; }
        public int Option { get; set; }
        public int SubOption { get; set; }
        public int AccentOption { get; set; }
        public string StringOption { get; set; }
        public int InverterManagerSrgKey { get; set; }
        public int DocVersionManagerSrgKey { get; set; }
        public int DocListManagerSrgKey { get; set; }
        public int DocSubListManagerSrgKey { get; set; }
    }
}
