/*
 * Shows the alarm documents of one category. Initialize appends a list suffix to the title.
 * GetReferenceDocumentList loads the category's alarm items for the inverter and maps each one to
 * a DocumentListIndexData row. A tap records a history entry and then opens screen "G3203" with
 * the inverter and the tapped row.
 */
namespace DriveWizard.UI.Fragment.Document
{
    using DriveWizard.Model.Document;
    using DriveWizard.UI.Fragment.Document.Base;
    using DriveWizard.Utils;
    using System;
    using System.Collections.Generic;
    using Ixbeza.Xamarin.Framework.Base;
    /// <summary>
    /// AlarmListIndexViewModel
    /// </summary>

    public class ArarmListIndexViewModel : ReferenceDocumentListIndexViewModelBase
    {
        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="param">パラメータ</param>
        public override void Initialize(Dictionary<string, object> param)
        {
            base.Initialize(param);

            // This appends to the title that the base set up, so HeaderStyle must already exist
            // after base.Initialize.
            this.HeaderStyle.Title += ResourceUtil.GetString(DriveWizard.Application.ResourceDefine.Strings.title_list);
        }

        #region Protected Method
        /// <summary>
        /// 一覧画面用データ作成
        /// </summary>
        protected override void GetReferenceDocumentList(DocumentCategoryData categoryData, DriveWizard.Model.Basic.InverterItem inverterItem)
        {
            using (DocumentModel model = new DocumentModel())
            {
                ReferenceDocumentData resources = model.GetReferenceDocumentAlarmList(inverterItem, categoryData.CategoryId);
                // The list is emptied before refilling, so repeated loads do not duplicate rows.
                this.Documents.Clear();
                foreach (ReferenceDocumentItem item in resources.ItemList)
                {
                    // An AlarmType of "fault" picks the error icon, and any other value picks the
                    // alarm icon. The list-manager key fills both Option and DocListManagerSrgKey.
                    // The version key fills both SubOption and DocVersionManagerSrgKey. The
                    // sub-list key is 0, matching the 0 passed when history is recorded on tap.
                    DocumentListIndexData data = new DocumentListIndexData()
                    {
                        DocumentType = categoryData.DocumentType,
                        Image = item.AlarmType == "fault" ? "ic_status_error.png" : "ic_status_alarm.png",
                        Text = item.ListName,
                        Option = item.ReferenceDocumentListManagerSrgKey,
                        SubOption = item.ReferenceDocumentVersionSrgKey,
                        AccentOption = item.ReferenceDocumentType,
                        StringOption = item.AlarmInfo,
                        InverterManagerSrgKey = inverterItem.SrgKey,
                        DocVersionManagerSrgKey = item.ReferenceDocumentVersionSrgKey,
                        DocListManagerSrgKey = item.ReferenceDocumentListManagerSrgKey,
                        DocSubListManagerSrgKey = 0
                    };
                    this.Documents.Add(data);
                }
            }
        }

        /// <summary>
        /// アイテムタップ時の動作
        /// </summary>
        /// <param name="data">アイテムデータ</param>
        protected override void ItemTappedAction(DocumentListIndexData data)
        {
            using (DocumentModel model = new DocumentModel())
            {
                // History is written from the row's stored keys before navigating, with a sub-list
                // key of 0.
                model.AddReferenceDocumentHistory(data.InverterManagerSrgKey, data.DocVersionManagerSrgKey, data.DocListManagerSrgKey, 0);
                this.GoNext("G3203", new Dictionary<String, Object>() { { "InverterItem", this.InverterItem }, { "DocumentListIndexData", data } });
            }
        }
        #endregion
    }
}
