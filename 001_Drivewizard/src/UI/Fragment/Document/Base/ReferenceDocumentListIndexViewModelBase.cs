/*
 * Backs a reference-document index screen. The constructor prepares an empty row collection and a
 * help-only context menu. Initialize is then called with the navigation parameters: it reads the
 * inverter and document category, builds the header, loads the rows and wires the tap command.
 * Rows come from DocumentModel keyed by the inverter's SrgKey, with each database item becoming
 * one DocumentListIndexData row. Taps go to the virtual ItemTappedAction, which does nothing here
 * and is left for derived screens, and Dispose empties and drops the collection and command.
 */
using static DriveWizard.Application.ResourceDefine;
using DriveWizard.Base;
using DriveWizard.Model.Basic;
using DriveWizard.Model.Document;
using DriveWizard.UI.Control;
using DriveWizard.UI.Fragment.Header;
using DriveWizard.Utils;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Ixbeza.Xamarin.Framework.Base;

namespace DriveWizard.UI.Fragment.Document.Base
{
    /// <summary>
    /// 参照資料一覧画面のインデックス画面のViewModelベースクラス
    /// </summary>
    public class ReferenceDocumentListIndexViewModelBase : FragmentViewModelBase
    {
        #region ===プロパティ===
        /// <summary>
        /// 資料カテゴリ情報
        /// </summary>
        protected DocumentCategoryData DocCategoryData { get; set; }

        /// <summary>
        /// インバータ情報
        /// </summary>
        protected InverterItem InverterItem { get; set; }

        /// <summary>
        /// インディケータ一覧
        /// </summary>
        public ObservableCollection<DocumentListIndexData> Documents { get; set; }

        /// <summary>
        /// 行タップコマンド
        /// </summary>
        public DelegateCommand<object> ItemTappedCommand { get; set; }
        #endregion


        #region ===コンストラクタ===
        /// <summary>
        /// ViewModel基底クラス初期化
        /// </summary>
        public ReferenceDocumentListIndexViewModelBase() : base()
        {
            //データ初期化
            this.Documents = new ObservableCollection<DocumentListIndexData>();

            //コンテキストメニュースタイル作成
            base.ContextMenuStyle = new ContextMenuStyle()
            {
                new ContextMenuItem()
                {
                    // The context menu holds only this one help entry, which calls the base
                    // ShowHelp.
                    Id = "M0004",
                    Text = ResourceUtil.GetString(Strings.option_menu_help),
                    Action = () => this.ShowHelp(),
                },
            };
        }
        #endregion


        #region ===メソッド===
        /// <summary>
        /// ViewModel初期処理
        /// </summary>
        /// <param name="param">遷移先で受け取るパラメータ</param>
        public override void Initialize(Dictionary<string, object> param)
        {
            //遷移元で取得したパラメータを変数に格納
            this.InverterItem = param.ContainsKey("InverterItem") ? param["InverterItem"] as InverterItem: null;
            // The as casts make a value of the wrong type behave like a missing key; both leave
            // the property null.
            this.DocCategoryData = param.ContainsKey("DocumentCategoryData") ? param["DocumentCategoryData"] as DocumentCategoryData: null;
            // If either parameter is absent, no header, rows or ItemTappedCommand are created, so
            // the command stays null. Otherwise the header title is built so that, for example,
            // Title "X", Performance "Y" and CategoryName "Z" give "X(Y)" with "Z" on a second
            // line.
            if (this.DocCategoryData == null || this.InverterItem == null)
            {
                return;
            }

            //ヘッダスタイル作成
            base.HeaderStyle = new ActionBarStyle()
            {
                NavigationIcon = "ic_menu_back.png",
                Title = string.Format("{0}({1})\n{2}", this.InverterItem.Title, this.InverterItem.Performance, this.DocCategoryData.CategoryName),
                Function1Icon = "ic_menu_moreoverflow_normal_holo_dark.png",
                Function1Action = () => this.ShowContextMenu(),
                Function2Icon = "ic_menu_search_mtrl_alpha.png",
                Function2Action = () => this.ChangeSearchBar(this.InverterItem),
            };

            //参照資料一覧リストを作成する
            GetReferenceDocumentList(this.DocCategoryData, this.InverterItem);

            //行タップ処理
            this.ItemTappedCommand = new DelegateCommand<object>((p) => {
                //引数の型がItemTappedEventArgsかどうかをチェック
                var data = (p as ItemTappedEventArgs).Item as DocumentListIndexData;
                // A tapped item that is not a DocumentListIndexData casts to null and is ignored,
                // so ItemTappedAction only receives rows of this list.
                if (data != null) ItemTappedAction(data);
            });

        }

        /// <summary>
        /// 参照資料一覧リスト作成
        /// </summary>
        /// <param name="categoryData">資料カテゴリ情報</param>
        /// <param name="inverterItem">インバータ情報</param>
        protected virtual void GetReferenceDocumentList(DocumentCategoryData categoryData, InverterItem inverterItem)
        {
            // The model is disposed when this block ends, after every returned item has been
            // turned into a row.
            using (var model = new DocumentModel())
            {
                //DBから参照資料情報を取得する
                var refDocItems = model.GetReferenceDocumentStateList(inverterItem.SrgKey);

                //リストを初期化する
                this.Documents.Clear();

                //取得した参照資料情報からインディケータ情報を作成し、インディケータ一覧リストに追加する
                foreach (var item in refDocItems.ItemList)
                {
                    // Each row takes its document type from the category. Its icon is the error
                    // image when ListName starts with "U" (e.g. "U1") and the alarm image
                    // otherwise. Option and SubOption repeat the list and version keys that are
                    // also stored in the named key properties, and the sub-list key is set to 0 at
                    // this level.
                    var docInd = new DocumentListIndexData()
                    {
                        DocumentType = categoryData.DocumentType,

                        Image = item.ListName.StartsWith("U") ? "ic_status_error.png" : "ic_status_alarm.png",

                        Text = item.ListName,

                        Option = item.ReferenceDocumentListManagerSrgKey,

                        SubOption = item.ReferenceDocumentVersionSrgKey,

                        AccentOption = item.ReferenceDocumentType,

                        StringOption = item.AlarmInfo,

                        //インバータ管理テーブル SRG_KEY
                        InverterManagerSrgKey = inverterItem.SrgKey,

                        //参考文書ﾊﾞｰｼﾞｮﾝ管理ﾃｰﾌﾞﾙ SRG_KEY
                        DocVersionManagerSrgKey = item.ReferenceDocumentVersionSrgKey,

                        //参考文書一覧管理テーブル SRG_KEY
                        DocListManagerSrgKey = item.ReferenceDocumentListManagerSrgKey,

                        //参考文書詳細一覧管理テーブル SRG_KEY
                        DocSubListManagerSrgKey = 0,
                    };
                    // Because Documents is cleared before the loop, calling this method again
                    // replaces the rows rather than appending to them.
                    this.Documents.Add(docInd);
                }
            }
        }

        /// <summary>
        /// 行タップ処理
        /// </summary>
        /// <param name="data">タップされた行のデータ</param>
        protected virtual void ItemTappedAction(DocumentListIndexData data)
        {
            //派生クラスで実装
        }

        /// <summary>
        /// Documents is cleared before being dropped, so bound views see an empty list. Afterwards
        /// it is null, so neither Initialize nor GetReferenceDocumentList may run on a disposed
        /// instance. The base Dispose runs whether or not disposing is true.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.Documents.Clear();
                this.Documents = null;

                this.ItemTappedCommand = null;
            }
            base.Dispose(disposing);
        }
        #endregion

    }
}
