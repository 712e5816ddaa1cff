/*
 * Describes one row of a document sub-list, with DataType selecting the row kind. It holds HTML
 * text, an alarm note and a web view source for rendering notes. It also holds an underline flag
 * and the keys that identify the inverter, version, list and sub-list.
 */
using Xamarin.Forms;

namespace DriveWizard.UI.Fragment.Document
{
    public class DocumentSubListIndexData
    {
        public int DataType { get; set; }
        public int DocumentType { get; set; }
        public string Text { get; set; }
        public string HtmlText { get; set; }
        public string AlarmNote { get; set; }
        public HtmlWebViewSource AlarmSource { get; set; }
        public bool IsVisibleUnderLine { get; set; }
        public int Option { get; set; }
        public string StringOption { get; set; }
        public int InverterManagerSrgKey { get; set; }
        public int DocVersionManagerSrgKey { get; set; }
        public int DocListManagerSrgKey { get; set; }
        public int DocSubListManagerSrgKey { get; set; }
    }
}
