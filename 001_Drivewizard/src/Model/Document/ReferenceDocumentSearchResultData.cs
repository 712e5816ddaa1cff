/*
 * Groups SearchReferenceDocument results into alarm, trouble and parameter lists, each starting
 * empty, with a count per group and a total. The counts are plain fields set by whoever fills the
 * object, and nothing here keeps them in step with the list lengths.
 */
using System.Collections.Generic;

namespace DriveWizard.Model.Document
{
    public class ReferenceDocumentSearchResultData
    {
        public int TotalHitCount;

        public int AlarmHitCount;

        public int TroubleHitCount;

        public int ParamHitCount;

        public List<ReferenceDocumentOrderData> Alarm = new List<ReferenceDocumentOrderData>();

        public List<ReferenceDocumentOrderData> Trouble = new List<ReferenceDocumentOrderData>();

        public List<ReferenceDocumentOrderData> Param = new List<ReferenceDocumentOrderData>();
    }
}
