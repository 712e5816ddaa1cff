/*
 * Builds the alarm category list screen for one inverter. Initialize sets up an action bar with
 * back, overflow-menu and search actions, and a context menu that holds only a help entry.
 * GetDocumentCategoryList fills Categories from DocumentModel's alarm category data.
 * ItemTappedAction opens screen "G3202" for the tapped category.
 */
namespace DriveWizard.UI.Fragment.Document
{
    using DriveWizard.Model.Basic;
    using DriveWizard.Model.Document;
    using DriveWizard.UI.Control;
    using DriveWizard.UI.Fragment.Basic;
    using DriveWizard.UI.Fragment.Document.Base;
    using DriveWizard.UI.Fragment.Header;
    using DriveWizard.Utils;
    using System;
    using System.Collections.Generic;
    using Ixbeza.Xamarin.Framework.Base;
    /// <summary>
    /// AlarmCategoryListViewModel
    /// </summary>
    public class AlarmCategoryListViewModel : ReferenceDocumentCategoryListViewModelBase
    {
        #region Override Method
        /// <summary>
        /// Method Initialize
        /// </summary>
        /// <param name="param"></param>
        public override void Initialize(Dictionary<string, object> param)
        {
            // The base initialization runs first; the lines below then overwrite both
            // ContextMenuStyle and HeaderStyle.
            base.Initialize(param);

            // ContextMenu
            this.ContextMenuStyle = null;

            // ActionBar
            ActionBarStyle actionBarStyle = new ActionBarStyle();
            actionBarStyle.NavigationIcon = "ic_menu_back.png";
            // The title spans two lines, e.g. Title "A1000", Performance "200V" and menu text
            // "Alarm" give "A1000(200V)" over "Alarm".
            actionBarStyle.Title = this.InverterItem.Title + "(" + this.InverterItem.Performance + ")\n" + this.MenuItem.Text;
            actionBarStyle.Function1Icon = "ic_menu_moreoverflow_normal_holo_dark.png";
            // The overflow button shows the context menu that is assigned at the end of this
            // method.
            actionBarStyle.Function1Action = () =>
            {
                this.ShowContextMenu();
            };
            actionBarStyle.Function2Icon = "ic_menu_search_mtrl_alpha.png";
            actionBarStyle.Function2Action = () =>
            {
                this.ChangeSearchBar(this.InverterItem);
            };
            this.HeaderStyle = actionBarStyle;

            // ContextMenu（Help）
            ContextMenuStyle contextMenuStyleHelp = new ContextMenuStyle();
            {
                // This is the menu's only entry, with id M0004, and it opens help.
                contextMenuStyleHelp.Add(new ContextMenuItem() { Id = "M0004", Text = ResourceUtil.GetString(DriveWizard.Application.ResourceDefine.Strings.option_menu_help), Action = () => { this.ShowHelp(); } });
            }
            this.ContextMenuStyle = contextMenuStyleHelp;
        }
        #endregion

        #region Protected Method

        /// <summary>
        /// 一覧画面用データ作成
        /// </summary>
        protected override void GetDocumentCategoryList(BasicIndexMenuItem menuItem, InverterItem inverterItem)
        {
            using (DocumentModel model = new DocumentModel())
            {
                ReferenceDocumentCategoryData referenceDocumentCategoryData = model.GetDocumentAlarmCategoryList(inverterItem);
                // The list is emptied before refilling, so calling this again replaces the entries
                // rather than appending duplicates.
                this.Categories.Clear();
                foreach (ReferenceDocumentCategoryItem referenceDocumentCategoryItem in referenceDocumentCategoryData.categoryList)
                {
                    // A categoryId of exactly "fault" gets the error icon, and every other id gets
                    // the alarm icon. DocumentType is copied from the menu item's Option.
                    DocumentCategoryData data = new DocumentCategoryData()
                    {
                        DocumentType = this.MenuItem.Option,
                        Image = referenceDocumentCategoryItem.categoryId == "fault" ? "ic_status_error.png" : "ic_status_alarm.png",
                        CategoryId = referenceDocumentCategoryItem.categoryId,
                        CategoryName = referenceDocumentCategoryItem.categoryName,
                    };
                    this.Categories.Add(data);
                }
            }
        }

        /// <summary>
        /// アイテムタップ時の動作
        /// </summary>
        /// <param name="data">アイテムデータ</param>
        protected override void ItemTappedAction(DocumentCategoryData data)
        {
            using (DocumentModel model = new DocumentModel())
            {
                // The next screen receives the current inverter and the tapped category under the
                // keys "InverterItem" and "DocumentCategoryData".
                this.GoNext("G3202", new Dictionary<String, Object>() { { "InverterItem", this.InverterItem }, { "DocumentCategoryData", data } });
            }
        }
        #endregion
    }
}
