/*
 * Runs a keyword search over reference documents and shows the hits as a grouped list whose groups
 * can be opened and closed. SearchReferenceDocument queries DocumentModel on a worker thread and
 * builds originalSearchResults, a flat list with three category header rows (types 1, 3 and 2 in
 * that order), each followed by its hit rows. Only the headers are put into the visible
 * SearchResults. Tapping a header flips its IsExpand and splices that group's rows in or out of
 * SearchResults, while tapping a hit records history and navigates according to DocumentType.
 * Initialize must supply an InverterItem before a search, since the search reads
 * inverterItem.SrgKey.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Ixbeza.Xamarin.Framework.Base;
using DriveWizard.Base;
using DriveWizard.UI.Control;
using Prism.Commands;
using System.Collections.ObjectModel;
using Prism.Mvvm;
using DriveWizard.Model.Basic;
using Prism.Unity;
using DriveWizard.Utils;
using DriveWizard.Application;
using DriveWizard.Model.Document;
using DriveWizard.UI.Fragment.Document;
using Strings = DriveWizard.Application.ResourceDefine.Strings;

namespace DriveWizard.UI.Fragment.Basic
{
    /// <summary>
    /// One row of the result list, either a category header (IsCategory) or a single hit. Hits of
    /// DocumentType 4 are shown under the header of type 2, so the type of a row and the type of
    /// its header can differ.
    /// </summary>
    public class SearchResultData : BindableBase
    {
        public bool IsCategory { get; set; }

        public int DocumentType { get; set; }

        public int InverterManagerSrgKey { get; set; }

        public int DocVersionManagerSrgKey { get; set; }

        public int DocListManagerSrgKey { get; set; }

        public int DocSubListManagerSrgKey { get; set; }

        public string ListName { get; set; }

        public string ListSubName { get; set; }

        private bool isExpand;
        /// <summary>
        /// The setter always recomputes ExpandIcon, so the icon stays in step with the state: true
        /// gives ic_group_close.png and false gives ic_group_open.png.
        /// </summary>
        public bool IsExpand
        {
            get
            {
                return this.isExpand;
            }
            set
            {
                this.SetProperty(ref this.isExpand, value);

                // 展開状態によってアイコンを変更
                this.ExpandIcon = value ? "ic_group_close.png" : "ic_group_open.png";
            }
        }

        private string expandIcon;
        public string ExpandIcon
        {
            get
            {
                return this.expandIcon;
            }
            set
            {
                this.SetProperty(ref this.expandIcon, value);
            }
        }

        /// <summary>
        /// Sets IsExpand to true so that ExpandIcon is non-null from construction. Object
        /// initializers run after this, so the headers built in the search that set IsExpand =
        /// false end up closed with the open icon.
        /// </summary>
        public SearchResultData()
        {
            // 初期状態は展開
            this.IsExpand = true;
        }

    }

    public class SearchResultTemplateSelector : DataTemplateSelector
    {
        public DataTemplate CategoryTemplate { get; set; }
        public DataTemplate SearchResultTemplate { get; set; }

        /// <summary>
        /// Picks the header layout or the hit layout from IsCategory, and returns null for any item
        /// that is not a SearchResultData.
        /// </summary>
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            var searchResult = item as SearchResultData;
            if (searchResult == null)
                return null;

            return searchResult.IsCategory ? this.CategoryTemplate : this.SearchResultTemplate;
        }
    }

    public class SearchResultViewModel : FragmentViewModelBase
    {
        InverterItem inverterItem;
        /// <summary>
        /// Full result set from the last search, headers and hits in display order.
        /// ExpandSearchResult reads from it to decide which rows to insert into or remove from the
        /// visible SearchResults, and it is replaced on every search.
        /// </summary>
        List<SearchResultData> originalSearchResults;
        string searchResultMessage;
        public string SearchResultMessage
        {
            get
            {
                return this.searchResultMessage;
            }
            set
            {
                this.SetProperty(ref this.searchResultMessage, value);
            }
        }

        public ObservableCollection<SearchResultData> SearchResults { get; set; }

        public DelegateCommand<object> ItemTappedCommand { get; set; }


        public SearchResultViewModel()
        {
            this.SearchResults = new ObservableCollection<SearchResultData>();

            // Expects the ItemTappedEventArgs of a list tap, whose Item is a SearchResultData. The
            // header's state is flipped before ExpandSearchResult runs, because that method reads
            // the new IsExpand to decide whether to insert or remove rows.
            this.ItemTappedCommand = new DelegateCommand<object>((p) =>
            {
                var arg = p as ItemTappedEventArgs;
                var data = arg.Item as SearchResultData;

                if (data.IsCategory)
                {
                    data.IsExpand = !data.IsExpand;
                    this.ExpandSearchResult(data);
                }
                else
                {
                    this.ShowReferenceDocument(data);
                }
            });

            // Uses the search bar variant of the screen header.
            this.HeaderStyle = new Header.SearchBarStyle();
        }

        /// <summary>
        /// Missing or wrongly typed parameters leave inverterItem null and add no context menu
        /// items.
        /// </summary>
        public override void Initialize(Dictionary<string, object> param)
        {
            // インバータ情報
            this.inverterItem = param != null && param.ContainsKey("InverterItem") ? param["InverterItem"] as InverterItem : null;

            // コンテキストメニューのスタイル情報
            ContextMenuStyle contextMenuStyle = param != null && param.ContainsKey("ContextMenuStyle") ? param["ContextMenuStyle"] as ContextMenuStyle : null;

            // A new ContextMenuStyleBase is always created, and the passed items are copied into
            // it rather than the passed object being kept.
            this.ContextMenuStyle = new ContextMenuStyleBase();

            if (contextMenuStyle != null)
            {
                foreach (var item in contextMenuStyle)
                {
                    this.ContextMenuStyle.Add(item);
                }
            }
        }

        /// <summary>
        /// Empties and drops the visible list and the command on an explicit dispose, then lets the
        /// base class release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.SearchResults.Clear();
                this.SearchResults = null;
                this.ItemTappedCommand = null;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// 取扱説明書の検索
        /// </summary>
        /// <param name="keyword">キーワード</param>
        /// <returns></returns>
        public async Task SearchReferenceDocument(string keyword)
        {
            // インジケータ表示
            this.ShowProgressDialogNoneCancel(ResourceUtil.GetString(Strings.search_searching), string.Empty, null);

            // DB検索を非同期実行するためちょっと待つ
            await Task.Delay(ApplicationDefine.DialgDelay);

            // The database query runs off the calling thread; the visible list is rebuilt on the
            // UI thread. The progress dialog stays up until this task finishes.
            await Task.Run(() =>
            {
                // The model is disposed when this block ends, after the result lists and message
                // have been built.
                using (DocumentModel docModel = new DocumentModel())
                {
                    // 検索を実施
                    var result = docModel.SearchReferenceDocument(this.inverterItem.SrgKey, keyword);

                    // Replacing the list discards any hits from an earlier search before new rows
                    // are added.
                    this.originalSearchResults = new List<SearchResultData>();

                    #region アラーム

                    // Headers start closed. Their label appends the hit count from the search
                    // result, so for example 3 alarm hits give the alarm label followed by "(3)".
                    SearchResultData category = new SearchResultData()
                    {
                        IsCategory = true,
                        IsExpand = false,
                        DocumentType = 1,   // 通番は1
                        ListName = $"{ResourceUtil.GetString(Strings.apphome_alarm)}({result.AlarmHitCount})"
                    };
                    this.originalSearchResults.Add(category);

                    foreach (var alarm in result.Alarm)
                    {
                        SearchResultData data = new SearchResultData()
                        {
                            IsCategory = false,
                            DocumentType = 1,   // 通番は1
                            DocVersionManagerSrgKey = alarm.ReferenceDocumentVersionSrgKey,
                            DocListManagerSrgKey = alarm.ReferenceDocumentListSrgKey,
                            DocSubListManagerSrgKey = alarm.ReferenceDocumentListSubSrgKey,
                            ListName = alarm.ListName,
                        };
                        this.originalSearchResults.Add(data);
                    }

                    #endregion

                    #region 状態

                    // The status group is added between alarms and parameters, so the display
                    // order is type 1, then 3, then 2.
                    SearchResultData category3 = new SearchResultData()
                    {
                        IsCategory = true,
                        IsExpand = false,
                        DocumentType = 3,   // 通番は3
                        ListName = $"{ResourceUtil.GetString(Strings.apphome_status)}({result.TroubleHitCount})"
                    };
                    this.originalSearchResults.Add(category3);

                    foreach (var trouble in result.Trouble)
                    {
                        SearchResultData data = new SearchResultData()
                        {
                            IsCategory = false,
                            DocumentType = 3,   // 通番は3
                            DocVersionManagerSrgKey = trouble.ReferenceDocumentVersionSrgKey,
                            DocListManagerSrgKey = trouble.ReferenceDocumentListSrgKey,
                            DocSubListManagerSrgKey = trouble.ReferenceDocumentListSubSrgKey,
                            ListName = trouble.ListName,
                        };
                        this.originalSearchResults.Add(data);
                    }

                    #endregion

                    #region パラメータ/モニタ

                    SearchResultData category2 = new SearchResultData()
                    {
                        IsCategory = true,
                        IsExpand = false,
                        DocumentType = 2,   // 通番は2
                        ListName = $"{ResourceUtil.GetString(Strings.apphome_parameter)}({result.ParamHitCount})"
                    };
                    this.originalSearchResults.Add(category2);

                    foreach (var param in result.Param)
                    {
                        SearchResultData data = new SearchResultData()
                        {
                            IsCategory = false,
                            // パラメータ番号がUから始まる場合はモニタなので通番4
                            DocumentType = param.ListName.StartsWith("U") || param.ListName.StartsWith("u") ? 4 : 2,
                            InverterManagerSrgKey = param.MasterInverterManagerSrgKey,
                            DocVersionManagerSrgKey = param.ReferenceDocumentVersionSrgKey,
                            DocListManagerSrgKey = param.ReferenceDocumentListSrgKey,
                            DocSubListManagerSrgKey = param.ReferenceDocumentListSubSrgKey,
                            ListName = param.ListName
                        };
                        this.originalSearchResults.Add(data);
                    }

                    #endregion

                    // The header list is built on the worker thread and handed to the UI thread as
                    // a fixed copy. SearchResults is only changed inside the main thread callback,
                    // and all headers are shown closed with no hits visible.
                    var categories = this.originalSearchResults.Where(x => x.IsCategory).ToList();
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        this.SearchResults.Clear();

                        foreach (var data in categories)
                        {
                            this.SearchResults.Add(data);
                        }
                    });

                    // The title is the inverter title followed by its performance in parentheses,
                    // for example Title "A" and Performance "B" give "A(B)". It is empty when
                    // there is no inverter.
                    var title = this.inverterItem != null ? string.Format($"{this.inverterItem.Title}({this.inverterItem.Performance})") : string.Empty;
                    var resultMessage = ResourceUtil.GetString(Strings.search_result);
                    // Fills the resource placeholders: "%1$s" becomes the keyword and "%1$d"
                    // becomes the total hit count. Two space strings separate the two parts on the
                    // second line.
                    resultMessage = resultMessage.Replace("%1$s", keyword);
                    var resultTotal = ResourceUtil.GetString(Strings.search_result_total);
                    resultTotal = resultTotal.Replace("%1$d", result.TotalHitCount.ToString());
                    var space = ResourceUtil.GetString(Strings.space);
                    this.SearchResultMessage = $"{title}\n{resultMessage}{space}{space}{resultTotal}";
                }
            });

            // インジケータ非表示
            this.CloseDialog(null);
        }

        /// <summary>
        /// 検索結果の展開
        /// </summary>
        /// <param name="data"></param>
        private void ExpandSearchResult(SearchResultData data)
        {
            // Looks up the visible header of the tapped group. If none is shown, there is nothing
            // to expand or collapse.
            var category = this.SearchResults.FirstOrDefault(x => x.IsCategory && x.DocumentType == data.DocumentType);
            if (category == null)
                return;

            var documentTypes = new List<int>() { data.DocumentType };

            // Monitor hits (type 4) are listed under the parameter header, so they are opened and
            // closed together with it.
            if (data.DocumentType == 2)
            {
                // パラメータの場合はモニタのデータも対象
                documentTypes.Add(4);
            }

            if (data.IsExpand)
            {
                // アラーム種別を閉じているアクションの場合は、最新の表示データを取得
                var index = this.SearchResults.IndexOf(category) + 1;

                // 選択したアラーム種別をもとに表示
                foreach (var filterResult in this.originalSearchResults.Where(x => !x.IsCategory && documentTypes.Contains(x.DocumentType)))
                {
                    this.SearchResults.Insert(index, filterResult);
                    index = index + 1;
                }
            }
            else
            {
                // アラーム種別を開いているアクションの場合は、消す
                // 選択したアラーム種別をもとに表示
                foreach (var filterResult in this.originalSearchResults.Where(x => !x.IsCategory && documentTypes.Contains(x.DocumentType)))
                {
                    // Rows are removed by reference. That works because the visible rows are the
                    // same objects as those in originalSearchResults, and rows that are not
                    // present are ignored.
                    this.SearchResults.Remove(filterResult);
                }
            }
        }

        /// <summary>
        /// 説明書の表示
        /// </summary>
        /// <param name="data"></param>
        private void ShowReferenceDocument(SearchResultData data)
        {
            // Types other than 1 to 4 match no case, so tapping such a row does nothing.
            switch (data.DocumentType)
            {
                case 1: // 通番1:アラーム
                    using (DocumentModel docModel = new DocumentModel())
                    {
                        // 最近見た履歴に追加
                        docModel.AddReferenceDocumentHistory(data.InverterManagerSrgKey, data.DocVersionManagerSrgKey, data.DocListManagerSrgKey, 0);

                        // Identifies the alarm entry for the next screen, with Option carrying the
                        // document list key.
                        var newValue = new DocumentListIndexData()
                        {
                            DocumentType = data.DocumentType,
                            Text = data.ListName,
                            Option = data.DocListManagerSrgKey,
                        };

                        var param = new Dictionary<string, object>()
                        {
                            { "InverterItem", this.inverterItem },          // インバータ情報
                            { "DocumentListIndexData", newValue },          // マニュアルエラーリスト対象情報
                        };

                        // Alarm hits open the G3203 screen with the inverter and the selected
                        // entry.
                        this.GoNext("G3203", param);
                    }
                    break;
                case 2: // 通番2:パラメータ or 通番4:モニタ
                    using (DocumentModel docModel = new DocumentModel())
                    {
                        // 最近見た履歴に追加
                        docModel.AddReferenceDocumentHistory(data.InverterManagerSrgKey, data.DocVersionManagerSrgKey, data.DocListManagerSrgKey, data.DocSubListManagerSrgKey);

                        // The parameter number is the text before the first occurrence of the
                        // first character of the colon resource string. A name without that
                        // character is used whole.
                        char[] colon = ResourceUtil.GetString(Strings.colon).ToCharArray();
                        var paramNo = data.ListName.Split(colon[0])[0];
                        ParameterDetailData detailData = docModel.GetParameterSettingDetailList(data.InverterManagerSrgKey, paramNo);

                        // Defaults to G3306 and switches to G3304 only when the detail lookup
                        // returns a non-empty ParameterDetailList. This expects
                        // GetParameterSettingDetailList to return a non-null object.
                        var pageIndex = "G3306";
                        if (detailData.ParameterDetailList != null && detailData.ParameterDetailList.Any())
                        {
                            // 通番2又は通番4の場合、パラメータ番号や、Nに拘らず、「あ」は存在する
                            pageIndex = "G3304";
                        }

                        var param = new Dictionary<string, object>()
                        {
                            { "DocumentType", data.DocumentType },          // ドキュメント種別
                            { "InverterItem", this.inverterItem },          // インバータ情報
                            { "ParameterDetailData", detailData },          // パラメータ詳細情報も
                        };

                        this.GoNext(pageIndex, param);
                    }
                    break;
                // Same flow as type 2, except that the details come from
                // GetMonitorParameterDetailInfo, and DocumentType 4 is passed on so the next
                // screen knows it is a monitor.
                case 4: // 通番2:パラメータ or 通番4:モニタ
                    using (DocumentModel docModel = new DocumentModel())
                    {
                        // 最近見た履歴に追加
                        docModel.AddReferenceDocumentHistory(data.InverterManagerSrgKey, data.DocVersionManagerSrgKey, data.DocListManagerSrgKey, data.DocSubListManagerSrgKey);

                        char[] colon = ResourceUtil.GetString(Strings.colon).ToCharArray();
                        var paramNo = data.ListName.Split(colon[0])[0];
                        ParameterDetailData detailData = docModel.GetMonitorParameterDetailInfo(data.InverterManagerSrgKey, paramNo);

                        var pageIndex = "G3306";
                        if (detailData.ParameterDetailList != null && detailData.ParameterDetailList.Any())
                        {
                            // 通番2又は通番4の場合、パラメータ番号や、Nに拘らず、「あ」は存在する
                            pageIndex = "G3304";
                        }

                        var param = new Dictionary<string, object>()
                        {
                            { "DocumentType", data.DocumentType },          // ドキュメント種別
                            { "InverterItem", this.inverterItem },          // インバータ情報
                            { "ParameterDetailData", detailData },          // パラメータ詳細情報も
                        };

                        this.GoNext(pageIndex, param);
                    }
                    break;
                // Status hits use the same entry data as alarms, but open the G3402 screen.
                case 3: // 通番3:保護機能(トラブル診断)
                    using (DocumentModel docModel = new DocumentModel())
                    {
                        // 最近見た履歴に追加
                        docModel.AddReferenceDocumentHistory(data.InverterManagerSrgKey, data.DocVersionManagerSrgKey, data.DocListManagerSrgKey, 0);

                        var newValue = new DocumentListIndexData()
                        {
                            DocumentType = data.DocumentType,
                            Text = data.ListName,
                            Option = data.DocListManagerSrgKey,
                        };

                        var param = new Dictionary<string, object>()
                        {
                            { "InverterItem", this.inverterItem },          // インバータ情報
                            { "DocumentListIndexData", newValue },          // マニュアルエラーリスト対象情報
                        };

                        this.GoNext("G3402", param);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// チュートリアル
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Tutorial : ContentBase
    {
        /// <summary>
        /// Builds the tutorial content from its compiled XAML layout.
        /// </summary>
        public Tutorial()
        {
            InitializeComponent();
        }
    }
}
