/*
 * The top-level fields form one history row, which DocumentModel.AddReferenceDocumentHistory fills
 * and stores. ItemList holds ReferenceDocumentHistoryItem entries that carry the same keys plus
 * product, list and sub-list names, document type, bit position, time and parameter number.
 */
using System.Collections.Generic;

namespace DriveWizard.Model.Document
{
    public class ReferenceDocumentHistoryData
    {
        public int MasterInverterManagerSrgKey;

        public string OperationHistoryTime;

        public int SelectReferenceDocumentVersionSrgKey;

        public int SelectReferenceDocumentListItemSrgKey;

        public int SelectReferenceDocumentSubListItemSrgKey;

        public string PageItemLineName;

        /// <summary>
        /// ItemList starts empty, so a history with no entries still gives a usable list.
        /// </summary>
        public List<ReferenceDocumentHistoryItem> ItemList = new List<ReferenceDocumentHistoryItem>();
    }

    public class ReferenceDocumentHistoryItem
    {
        public string ProductName;

        public int DocumentType;

        public string ListName;

        public string ListSubName;

        public int MasterInverterManagerSrgKey;

        public int ReferenceDocumentVersionSrgKey;

        public int ReferenceDocumentListManagerSrgKey;

        public int ReferenceDocumentSubListManagerSrgKey;

        public int BitPosition;

        public string OperationHistoryTime;

        public string ParameterNo;
    }
}
