/*
 * One search hit: model name, manual link, document type and the keys for the inverter, version,
 * list and sub-list entry, plus display names and region. ReferenceDocumentSearchResultData groups
 * these into alarm, trouble and parameter lists.
 */
namespace DriveWizard.Model.Document
{
    public class ReferenceDocumentOrderData
    {
        public string InverterModelName;
        public string ManualUrl;
        public int DocumentType;
        public int MasterInverterManagerSrgKey;
        public int ReferenceDocumentVersionSrgKey;
        public int ReferenceDocumentListSrgKey;
        public int ReferenceDocumentListSubSrgKey;
        public string ListName;
        public string ListSubName;
        public string Label;
        public string ProductModel;
        public string UserRegion;
    }
}
