/*
 * Builds the category list of parameter and monitor documents for one inverter and, when a
 * category is tapped, opens screen G3302 with that inverter and category. Both methods override
 * hooks of ReferenceDocumentCategoryListViewModelBase and work on its Categories list and
 * InverterItem property.
 */
using DriveWizard.Application;
using DriveWizard.Component.Database;
using DriveWizard.Model.Basic;
using DriveWizard.Model.Document;
using DriveWizard.UI.Fragment.Basic;
using DriveWizard.UI.Fragment.Document.Base;
using System;
using System.Collections.Generic;

namespace DriveWizard.UI.Fragment.Document
{
    /// <summary>
    /// パラメータカテゴリ一覧データを管理するクラスです。
    /// </summary>
    public class ParameterCategoryListViewModel : ReferenceDocumentCategoryListViewModelBase
    {
        /// <summary>
        /// カテゴリ一覧を取得する
        /// </summary>
        /// <param name="menuItem">メニュー項目</param>
        /// <param name="inverterItem">インバータ項目</param>
        protected override void GetDocumentCategoryList(BasicIndexMenuItem menuItem, InverterItem inverterItem)
        {
            using (var model = new DocumentModel())
            {
                ReferenceDocumentCategoryData categoryData = model.GetDocumentParameterMonitorCategoryList(inverterItem);

                // Clearing first makes each call replace the list rather than add to it.
                Categories.Clear();
                foreach (ReferenceDocumentCategoryItem categoryItem in categoryData.categoryList)
                {
                    // A category id that starts with an upper-case U becomes a Monitor entry and
                    // anything else a Parameter entry; for example "U1" gives Monitor and "A1"
                    // gives Parameter.
                    DocumentCategoryData data = new DocumentCategoryData()
                    {
                        DocumentType = categoryItem.categoryId.StartsWith("U") == true ? ApplicationDefine.DocumentType.Monitor : ApplicationDefine.DocumentType.Parameter,
                        CategoryId = categoryItem.categoryId,
                        CategoryName = categoryItem.categoryName,
                    };

                    Categories.Add(data);
                }
            }
        }

        /// <summary>
        /// カテゴリタップ時の処理
        /// </summary>
        /// <param name="data">押下されたカテゴリデータ</param>
        protected override void ItemTappedAction(DocumentCategoryData data)
        {
            using (var model = new DocumentModel())
            {
                Dictionary<string, object> param = new Dictionary<string, object>();
                // The inverter comes from the base class property, not from the tapped row, so
                // G3302 gets the inverter this list was built for.
                param.Add("InverterItem", this.InverterItem);
                param.Add("DocumentCategoryData", data);

                GoNext("G3302", param);
            }
        }
    }
}
