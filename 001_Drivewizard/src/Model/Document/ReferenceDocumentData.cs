/*
 * Result container for the reference-document queries. A query may fill any of the three lists,
 * and the others stay empty. Dispose clears and nulls all three, so the object must not be read or
 * disposed again afterwards.
 */
using System.Collections.Generic;

namespace DriveWizard.Model.Document
{
    public class ReferenceDocumentData
    {
        public ReferenceDocumentData()
        {
            // All three lists exist from construction, so readers can check Count without a null
            // check until Dispose runs.
            ItemList = new List<ReferenceDocumentItem>();
            ItemSubList = new List<ReferenceDocumentSubItem>();
            ItemSubInfoList = new List<ReferenceDocumentSubItemInfo>();
        }

        public List<ReferenceDocumentItem> ItemList { get; set; }

        public List<ReferenceDocumentSubItem> ItemSubList { get; set; }

        public List<ReferenceDocumentSubItemInfo> ItemSubInfoList { get; set; }

        public void Dispose()
        {
            ItemList.Clear();
            ItemList = null;
            ItemSubList.Clear();
            ItemSubList = null;
            ItemSubInfoList.Clear();
            ItemSubInfoList = null;
        }
    }
}
