/*
 * Lists a reference document's parameter or monitor entries for one inverter. On a tap, it records
 * the choice in the reference history and opens the detail page. GetReferenceDocumentSubList
 * copies the model's sub-list into DocumentDetails and packs into each row the keys that
 * ItemTappedAction later reads back. Each method opens its own DocumentModel and disposes it
 * before returning.
 */
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using DriveWizard.Model.Document;
using DriveWizard.UI.Fragment.Document.Base;
using DriveWizard.Model.Basic;

namespace DriveWizard.UI.Fragment.Document
{
    public class ParameterListViewModel : ReferenceDocumentSubListIndexViewModelBase
    {
        #region ## Methods ##

        protected override void GetReferenceDocumentSubList(DocumentListIndexData docListIndexData, InverterItem inverterItem)
        {
            using (DocumentModel model = new DocumentModel())
            {
                var referenceDocumentData = model.GetReferenceDocumentParameterMonitorList(docListIndexData.DocumentType, inverterItem.SrgKey, docListIndexData.Option);

                DocumentDetails.Clear();

                foreach (var item in referenceDocumentData.ItemSubList)
                {
                    // Each row carries the item's ParameterNo as StringOption, which is the detail
                    // lookup key used on tap. It also carries the inverter, document version,
                    // document list and sub-list keys, which are passed together to the history
                    // record.
                    DocumentSubListIndexData subData = new DocumentSubListIndexData
                    {
                        DocumentType = docListIndexData.DocumentType,
                        Text = item.ListName,
                        AlarmNote = item.AlarmNote,
                        Option = item.SrgKey,
                        StringOption = item.ParameterNo,

                        InverterManagerSrgKey = inverterItem.SrgKey,
                        DocVersionManagerSrgKey = docListIndexData.SubOption,
                        DocListManagerSrgKey = docListIndexData.Option,
                        DocSubListManagerSrgKey = item.SrgKey
                    };

                    DocumentDetails.Add(subData);
                }
            }
        }

        protected override void ItemTappedAction(DocumentSubListIndexData data)
        {
            using (DocumentModel model = new DocumentModel())
            {
                // Only the Parameter and Monitor types do anything; any other type opens the model
                // and returns without navigating.
                if (data.DocumentType == DriveWizard.Application.ApplicationDefine.DocumentType.Parameter) // from parameter
                {
                    // The history entry is written before the detail query, so it is recorded even
                    // when the detail has no list.
                    model.AddReferenceDocumentHistory(data.InverterManagerSrgKey, data.DocVersionManagerSrgKey, data.DocListManagerSrgKey, data.DocSubListManagerSrgKey);

                    var parameterDetailData = model.GetParameterSettingDetailList(data.InverterManagerSrgKey, data.StringOption);

                    //리스트가 있는지 체크한다
                    string formName = parameterDetailData.ParameterDetailList != null && parameterDetailData.ParameterDetailList.Any() ? "G3304" : "G3306";

                    // The form is G3304 when the detail holds at least one list entry, and G3306
                    // when that list is null or empty. The target page receives the document type,
                    // the current inverter and the fetched detail under these keys.
                    GoNext(formName, new Dictionary<string, object>
                    {
                        { "DocumentType", data.DocumentType },
                        { "InverterItem", this.InverterItem },
                        { "ParameterDetailData", parameterDetailData }
                    });
                }
                else if (data.DocumentType == DriveWizard.Application.ApplicationDefine.DocumentType.Monitor) // from monitor
                {
                    model.AddReferenceDocumentHistory(data.InverterManagerSrgKey, data.DocVersionManagerSrgKey, data.DocListManagerSrgKey, data.DocSubListManagerSrgKey);

                    // This follows the parameter branch, but the detail comes from the monitor
                    // query.
                    var parameterDetailData = model.GetMonitorParameterDetailInfo(data.InverterManagerSrgKey, data.StringOption);

                    //리스트가 있는지 체크한다
                    string formName = parameterDetailData.ParameterDetailList != null && parameterDetailData.ParameterDetailList.Any() ? "G3304" : "G3306";

                    GoNext(formName, new Dictionary<string, object>
                    {
                        { "DocumentType", data.DocumentType },
                        { "InverterItem", this.InverterItem },
                        { "ParameterDetailData", parameterDetailData }
                    });
                }
            }
        }

        #endregion
    }
}
