/*
 * Holds the two texts Confirmation and Deal for one sub-list entry, as carried in
 * ReferenceDocumentData.ItemSubInfoList.
 */
namespace DriveWizard.Model.Document
{
    public class ReferenceDocumentSubItemInfo
    {
        public string Confirmation { get; set; }

        public string Deal { get; set; }
    }
}
