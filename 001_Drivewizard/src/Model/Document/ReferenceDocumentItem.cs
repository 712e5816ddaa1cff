/*
 * One entry of a reference-document list, with its version, inverter and list-manager keys, its
 * document type, and alarm info and type. Its key fields match the ...SrgKey arguments taken by
 * DocumentModel's sub-list and history methods.
 */
namespace DriveWizard.Model.Document
{
    public class ReferenceDocumentItem
    {
        public string ListName { get; set; }

        public int ReferenceDocumentVersionSrgKey { get; set; }

        public int MasterInverterManagerSrgKey { get; set; }

        public int ReferenceDocumentListManagerSrgKey { get; set; }

        public string InverterName { get; set; }

        public int ReferenceDocumentType { get; set; }

        public string AlarmInfo { get; set; }

        public string AlarmType { get; set; }

        public string SubcategoryNo { get; set; }
    }
}
