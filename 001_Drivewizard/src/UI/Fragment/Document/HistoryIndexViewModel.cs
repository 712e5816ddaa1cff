/*
 * Lists the documents previously viewed for one inverter and reopens them. Initialize turns the
 * menu item and inverter it receives into the DocumentType, InverterItem and DocumentCategoryData
 * parameters that the base list class takes. GetReferenceDocumentList rebuilds Documents from the
 * stored history, one row per entry. ItemTappedAction records the tapped entry in the history
 * again, then passes a page key chosen by document type to GoNext.
 */
using System.Collections.Generic;
using System.Linq;
using static DriveWizard.Application.ResourceDefine;
using DriveWizard.Model.Basic;
using DriveWizard.Model.Document;
using DriveWizard.UI.Fragment.Basic;
using DriveWizard.UI.Fragment.Document.Base;
using DriveWizard.Utils;

namespace DriveWizard.UI.Fragment.Document
{
    public class HistoryIndexViewModel : ReferenceDocumentListIndexViewModelBase
    {
        public override void Initialize(Dictionary<string, object> param)
        {
            BasicIndexMenuItem basicIndexMenuItem =
                param.ContainsKey("BasicIndexMenuItem") ? param["BasicIndexMenuItem"] as BasicIndexMenuItem : null;

            InverterItem inverterItem =
                param.ContainsKey("InverterItem") ? param["InverterItem"] as InverterItem : null;

            // If either input is missing, the parameters are left untouched and base.Initialize is
            // skipped.
            if (basicIndexMenuItem == null || inverterItem == null)
            {
                return;
            }

            // The caller's dictionary is cleared and refilled in place, so the caller also sees
            // the reshaped parameters afterwards.
            param.Clear();

            // The menu entry's Option becomes the document type and its Text becomes the category
            // name. No other category field is set.
            param.Add("DocumentType", basicIndexMenuItem.Option);
            param.Add("InverterItem", inverterItem);
            param.Add("DocumentCategoryData", new DocumentCategoryData()
            {
                CategoryName = basicIndexMenuItem.Text
            });

            base.Initialize(param);
        }

        protected override void GetReferenceDocumentList(DocumentCategoryData categoryData,
            InverterItem inverterItem)
        {
            using (DocumentModel model = new DocumentModel())
            {
                ReferenceDocumentHistoryData docData = model.GetReferenceDocumentHistory(inverterItem.SrgKey);

                // Clearing first makes each load replace the rows instead of appending to earlier
                // ones.
                Documents.Clear();

                foreach (var item in docData.ItemList)
                {
                    // Option and SubOption repeat the list and version keys, and AccentOption
                    // repeats the document type, so code that reads the generic fields sees the
                    // same values.
                    DocumentListIndexData indexData = new DocumentListIndexData()
                    {
                        Option = item.ReferenceDocumentListManagerSrgKey,
                        SubOption = item.ReferenceDocumentVersionSrgKey,
                        AccentOption = item.DocumentType,
                        StringOption = item.ParameterNo,
                        DocListManagerSrgKey = item.ReferenceDocumentListManagerSrgKey,
                        DocVersionManagerSrgKey = item.ReferenceDocumentVersionSrgKey,
                        DocSubListManagerSrgKey = item.ReferenceDocumentSubListManagerSrgKey,
                        DocumentType = item.DocumentType,
                        InverterManagerSrgKey = inverterItem.SrgKey
                    };

                    // Types 1 and 3 are titled by the list name and every other type by the
                    // sub-list name. This matches ItemTappedAction, where types 2 and 4 record
                    // their sub-list key and types 1 and 3 record 0.
                    if (item.DocumentType == 1 || item.DocumentType == 3)
                    {
                        indexData.Text = item.ListName;
                    }
                    else
                    {
                        indexData.Text = item.ListSubName;
                    }

                    Documents.Add(indexData);
                }
            }
        }

        protected override void ItemTappedAction(DocumentListIndexData docListIndexData)
        {
            // A type without a case, meaning any value other than 1 to 4, falls through without
            // recording history or going anywhere.
            switch (docListIndexData.DocumentType)
            {
                case 1:
                    // Type 1 records a list-level visit with sub-list key 0, then passes the row
                    // itself under page key "G3203".
                    using (DocumentModel model = new DocumentModel())
                    {
                        model.AddReferenceDocumentHistory(docListIndexData.InverterManagerSrgKey,
                            docListIndexData.DocVersionManagerSrgKey,
                            docListIndexData.DocListManagerSrgKey,
                            0);
                        
                        GoNext("G3203", new Dictionary<string, object>()
                        {
                            {"InverterItem", InverterItem},
                            {"DocumentListIndexData", docListIndexData}
                        });
                    }

                    break;
                case 2:
                    using (DocumentModel model = new DocumentModel())
                    {
                        model.AddReferenceDocumentHistory(docListIndexData.InverterManagerSrgKey,
                            docListIndexData.DocVersionManagerSrgKey,
                            docListIndexData.DocListManagerSrgKey,
                            docListIndexData.DocSubListManagerSrgKey);
                        
                        // StringOption carries the entry's parameter number, which is used with
                        // the inverter key to fetch the parameter's detail data.
                        var paramData = model.GetParameterSettingDetailList(docListIndexData.InverterManagerSrgKey,
                            docListIndexData.StringOption);

                        // A detail list that is null or empty selects "G3306" instead of "G3304";
                        // for example, a parameter with three detail entries goes to "G3304".
                        var pageName = paramData.ParameterDetailList != null &&
                                       paramData.ParameterDetailList.Any()
                            ? "G3304"
                            : "G3306";
                        
                        GoNext(pageName, new Dictionary<string, object>()
                        {
                            {"DocumentType", docListIndexData.DocumentType},
                            {"InverterItem", InverterItem},
                            {"ParameterDetailData", paramData}
                        });
                    }

                    break;
                case 4:
                    using (DocumentModel model = new DocumentModel())
                    {
                        model.AddReferenceDocumentHistory(docListIndexData.InverterManagerSrgKey,
                            docListIndexData.DocVersionManagerSrgKey,
                            docListIndexData.DocListManagerSrgKey,
                            docListIndexData.DocSubListManagerSrgKey);
                        
                        // Type 4 follows the type 2 flow but reads monitor parameter details
                        // instead of parameter setting details.
                        var paramData = model.GetMonitorParameterDetailInfo(docListIndexData.InverterManagerSrgKey,
                            docListIndexData.StringOption);
                        
                        var pageName = paramData.ParameterDetailList != null &&
                                       paramData.ParameterDetailList.Any()
                            ? "G3304"
                            : "G3306";
                        
                        GoNext(pageName, new Dictionary<string, object>()
                        {
                            {"DocumentType", docListIndexData.DocumentType},
                            {"InverterItem", InverterItem},
                            {"ParameterDetailData", paramData}
                        });
                    }

                    break;
                case 3:
                    // Type 3, like type 1, records with sub-list key 0 and passes the row on, here
                    // under "G3402".
                    using (DocumentModel model = new DocumentModel())
                    {
                        model.AddReferenceDocumentHistory(docListIndexData.InverterManagerSrgKey,
                            docListIndexData.DocVersionManagerSrgKey,
                            docListIndexData.DocListManagerSrgKey,
                            0);
                        
                        GoNext("G3402", new Dictionary<string, object>()
                        {
                            {"InverterItem", InverterItem},
                            {"DocumentListIndexData", docListIndexData}
                        });
                    }

                    break;
            }
        }
    }
}
