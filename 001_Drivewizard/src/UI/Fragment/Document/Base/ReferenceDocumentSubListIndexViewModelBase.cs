/*
 * Backs the detail screen reached from a reference-document index row. Initialize reads the
 * inverter and the chosen DocumentListIndexData from the navigation parameters and builds a header
 * titled with that row's text. It then asks the virtual GetReferenceDocumentSubList to fill
 * DocumentDetails and wires the tap command. Both list filling and tap handling are empty here, so
 * DocumentDetails stays empty and taps do nothing unless a derived class overrides them. Dispose
 * clears and releases the collection and the command.
 */
using static DriveWizard.Application.ResourceDefine;
using DriveWizard.Base;
using DriveWizard.Model.Basic;
using DriveWizard.UI.Control;
using DriveWizard.UI.Fragment.Header;
using DriveWizard.Utils;
using Prism.Commands;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Ixbeza.Xamarin.Framework.Base;

namespace DriveWizard.UI.Fragment.Document.Base
{
    /// <summary>
    /// 参照資料一覧画面の詳細画面のViewModelベースクラス
    /// </summary>
    public class ReferenceDocumentSubListIndexViewModelBase : FragmentViewModelBase
    {
        #region ===フィールド変数===
        /// <summary>
        /// 参照資料一覧情報
        /// </summary>
        protected DocumentListIndexData DocListIndexData;

        /// <summary>
        /// インバータ情報
        /// </summary>
        protected InverterItem InverterItem;
        #endregion


        #region ===プロパティ===
        /// <summary>
        /// インディケータ一覧
        /// </summary>
        public ObservableCollection<DocumentSubListIndexData> DocumentDetails { get; set; }

        /// <summary>
        /// 行タップコマンド
        /// </summary>
        public DelegateCommand<object> ItemTappedCommand { get; set; }
        #endregion


        #region ===コンストラクタ===
        /// <summary>
        /// ViewModel基底クラス初期化
        /// </summary>
        public ReferenceDocumentSubListIndexViewModelBase() : base()
        {
            //データ初期化
            this.DocumentDetails = new ObservableCollection<DocumentSubListIndexData>();

            //コンテキストメニュースタイル作成
            base.ContextMenuStyle = new ContextMenuStyle()
            {
                new ContextMenuItem()
                {
                    // This screen's context menu offers only a help entry, which calls the base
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
            this.InverterItem = param.ContainsKey("InverterItem") ? param["InverterItem"] as InverterItem : null;
            this.DocListIndexData = param.ContainsKey("DocumentListIndexData") ? param["DocumentListIndexData"] as DocumentListIndexData : null;
            // A missing key or a value of another type leaves the field null, and Initialize then
            // stops before creating the header, the list or ItemTappedCommand. Otherwise, Title
            // "X", Performance "Y" and a row text "Z" give the header title "X(Y)" with "Z" on a
            // second line.
            if (this.DocListIndexData == null || this.InverterItem == null)
            {
                return;
            }

            //ヘッダスタイル作成
            base.HeaderStyle = new ActionBarStyle()
            {
                NavigationIcon = "ic_menu_back.png",
                Title = string.Format("{0}({1})\n{2}", this.InverterItem.Title, this.InverterItem.Performance, this.DocListIndexData.Text),
                Function1Icon = "ic_menu_moreoverflow_normal_holo_dark.png",
                Function1Action = () => this.ShowContextMenu(),
                Function2Icon = "ic_menu_search_mtrl_alpha.png",
                Function2Action = () => this.ChangeSearchBar(this.InverterItem),
            };

            //参照資料詳細リストを作成する
            GetReferenceDocumentSubList(this.DocListIndexData, this.InverterItem);

            //行タップ処理
            this.ItemTappedCommand = new DelegateCommand<object>((p) => {
                //引数の型がItemTappedEventArgsかどうかをチェック
                var data = (p as ItemTappedEventArgs).Item as DocumentSubListIndexData;
                // Only DocumentSubListIndexData items reach ItemTappedAction; any other tapped
                // item casts to null and is skipped.
                if (data != null) ItemTappedAction(data);
            });

        }
        #region メソッド(Virtual)
        /// <summary>
        /// 参照資料一覧リスト作成
        /// </summary>
        /// <param name="docListIndexData">参照資料一覧情報</param>
        /// <param name="inverterItem">インバータ情報</param>
        protected virtual void GetReferenceDocumentSubList(DocumentListIndexData docListIndexData, InverterItem inverterItem)
        {
            //派生クラスで実装
        }

        /// <summary>
        /// 行タップ処理
        /// </summary>
        /// <param name="data">タップされた行のデータ</param>
        protected virtual void ItemTappedAction(DocumentSubListIndexData data)
        {
            //派生クラスで実装
        }

        /// <summary>
        /// Clearing DocumentDetails first lets bound views see an empty list before the reference
        /// is dropped. After disposal it is null, so neither Initialize nor a derived
        /// GetReferenceDocumentSubList may run again on this instance. The base Dispose is always
        /// called last.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.DocumentDetails.Clear();
                this.DocumentDetails = null;

                this.ItemTappedCommand = null;
            }
            base.Dispose(disposing);
        }
        #endregion
        #endregion

    }
}
