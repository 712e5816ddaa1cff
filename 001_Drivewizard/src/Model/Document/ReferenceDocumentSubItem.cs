/*
 * One sub-list row: its name, its own key, a parameter number and an alarm note, as carried in
 * ReferenceDocumentData.ItemSubList.
 */
namespace DriveWizard.Model.Document
{
    public class ReferenceDocumentSubItem
    {
        public string ListName { get; set; }

        public int SrgKey { get; set; }

        public string ParameterNo { get; set; }

        public string AlarmNote { get; set; }
    }
}
