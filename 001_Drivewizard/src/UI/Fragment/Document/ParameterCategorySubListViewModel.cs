/*
 * Lists the reference documents of one parameter or monitor category for an inverter and opens
 * screen G3303 for the one tapped. Initialize lets the base class set up the screen and then
 * appends a list suffix to the header title. GetReferenceDocumentList and ItemTappedAction
 * override hooks of ReferenceDocumentListIndexViewModelBase; the first fills its Documents list
 * and the second navigates.
 */
using static DriveWizard.Application.ResourceDefine;
using DriveWizard.Model.Basic;
using DriveWizard.Model.Document;
using DriveWizard.UI.Fragment.Document.Base;
using DriveWizard.Utils;
using System;
using System.Collections.Generic;

namespace DriveWizard.UI.Fragment.Document
{
    /// <summary>
    /// パラメータカテゴリ一覧データを管理するクラスです。
    /// </summary>
    public class ParameterCategorySubListViewModel : ReferenceDocumentListIndexViewModelBase
    {
        /// <summary>
        /// 初期化処理を行う
        /// </summary>
        /// <param name="param">前画面からの引継ぎデータ</param>
        public override void Initialize(Dictionary<string, object> param)
        {
            // The base call runs first, so the suffix is appended to the title the base has
            // already set.
            base.Initialize(param);

            // ヘッダ部表示情報
            base.HeaderStyle.Title += ResourceUtil.GetString(Strings.title_list);
        }

        /// <summary>
        /// 参照文書一覧を取得する
        /// </summary>
        /// <param name="categoryData">カテゴリ情報</param>
        /// <param name="inverterItem">インバータ項目</param>
        protected override void GetReferenceDocumentList(DocumentCategoryData categoryData, InverterItem inverterItem)
        {
            using (var model = new DocumentModel())
            {
                // Documents are looked up by the inverter's SrgKey and the id of the category
                // chosen on the previous screen.
                ReferenceDocumentData itemData = model.GetDocumentParameterMonitorCategorySubList(inverterItem.SrgKey, categoryData.CategoryId);

                // Cleared first so that a reload replaces the rows instead of adding to them.
                Documents.Clear();
                foreach (ReferenceDocumentItem documentItem in itemData.ItemList)
                {
                    // Every row takes the category's document type, and the icon depends on
                    // whether the list name starts with U. The generic option slots carry the
                    // document's list-manager key, version key, document type and subcategory
                    // number.
                    DocumentListIndexData data = new DocumentListIndexData()
                    {
                        DocumentType = categoryData.DocumentType,
                        Image = documentItem.ListName.StartsWith("U") == true ? "ic_status_error.png" : "ic_status_alarm.png",
                        Text = documentItem.ListName,
                        Option = documentItem.ReferenceDocumentListManagerSrgKey,
                        SubOption = documentItem.ReferenceDocumentVersionSrgKey,
                        AccentOption = documentItem.ReferenceDocumentType,
                        StringOption = documentItem.SubcategoryNo,
                    };

                    Documents.Add(data);
                }
            }
        }

        /// <summary>
        /// 参照文書タップ時の処理
        /// </summary>
        /// <param name="data">押下された参照文書データ</param>
        protected override void ItemTappedAction(DocumentListIndexData data)
        {
            using (var model = new DocumentModel())
            {
                Dictionary<string, object> param = new Dictionary<string, object>();
                // G3303 receives the current inverter together with the whole tapped row,
                // including the keys stored in its option slots.
                param.Add("InverterItem", this.InverterItem);
                param.Add("DocumentListIndexData", data);

                GoNext("G3303", param);
            }
        }
    }
}
