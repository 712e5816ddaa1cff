/*
 * Builds the item list for an alarm detail screen from an alarm record passed in the navigation
 * parameters. The list holds a title row, one row per alarm cause, and optional attention rows
 * taken from the first cause. Initialize must run before the list, header and tap command exist.
 * Tapping a cause that has a countermeasure navigates to screen G4902 with that row and the header
 * title. Disposing releases the list and the command.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using static DriveWizard.Application.ResourceDefine;
using DriveWizard.Base;
using DriveWizard.Component.Database;
using DriveWizard.Extension;
using DriveWizard.UI.Control;
using DriveWizard.UI.Fragment.Header;
using DriveWizard.Utils;
using Plugin.Connectivity;
using Prism.Commands;
using Prism.Navigation;
using Ixbeza.Xamarin.Framework.Base;
using Xamarin.Forms;
using static DriveWizard.Component.Database.DbAlarmDetailModel;

namespace DriveWizard.UI.Fragment.SmartOperator
{
    /// <summary>
    /// アラーム詳細一覧画面のビューモデル.
    /// </summary>
    internal class AlarmDetailListForSmartOperatorViewModel : FragmentViewModelBase
    {
        /// <summary>
        /// ログ出力用のタグ名.
        /// </summary>
        private static readonly string logTag = typeof(AlarmDetailListForSmartOperatorViewModel).Name;

        #region プロパティ

        /// <summary>
        /// パラメータ名.
        /// </summary>
        public string ParameterName { get; set; }

        /// <summary>
        /// 対策見出し.
        /// </summary>
        public string TroubleshootTitle { get; set; }

        /// <summary>
        /// アラーム詳細リスト.
        /// </summary>
        public ObservableCollection<Item> AlarmDetails { get; set; }

        /// <summary>
        /// 注意点見出し.
        /// </summary>
        public string NoteTitle { get; set; }

        /// <summary>
        /// 注意点内容.
        /// </summary>
        public string NoteText { get; set; }

        /// <summary>
        /// リストボックスのタップ時のコマンド.
        /// </summary>
        public DelegateCommand<object> ItemTappedCommand { get; set; }

        #endregion

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        public AlarmDetailListForSmartOperatorViewModel()
        {
            var style = new ContextMenuStyle();
            // The context menu holds a single help entry, shown through the header's overflow
            // icon.
            style.Add(new ContextMenuItem() { Id = "M0004", Text = ResourceUtil.GetString(Strings.option_menu_help), Action = () => this.ShowHelp() });
            this.ContextMenuStyle = style;
        }

        /// <summary>
        /// 初期化処理.
        /// </summary>
        /// <param name="param">画面間で受け渡すデータ</param>
        public override void Initialize(Dictionary<string, object> param)
        {
            // A missing key or a value of another type both yield null, which stops initialization
            // below.
            var alarmData = param.ContainsKey("AlarmData") ? param["AlarmData"] as DbAlarmDetailModel : null;
            // A missing key gives an empty title, but a present non-string value gives null.
            var alarmTitle = param.ContainsKey("Title") ? param["Title"] as string : string.Empty;

            // Returning here leaves the header, list and tap command as they were, which is null
            // on a fresh instance.
            if (alarmData == null)
            {
                return;
            }

            this.HeaderStyle = new ActionBarStyle()
            {
                NavigationIcon = "ic_menu_back.png",
                NavigationAction = () => this.GoBack(null),
                Title = alarmTitle,
                Function1Icon = "ic_menu_moreoverflow_normal_holo_dark.png",
                Function1Action = () => this.ShowContextMenu()
            };

            // The heading comes from the first cause only: a code of A1 with the name X gives
            // "[A1]X".
            this.ParameterName = "[" + alarmData.alarmDetailList[0].alarmCode + "]" + alarmData.alarmDetailList[0].alarmName;
            this.AlarmDetails = new ObservableCollection<Item>();
            this.AlarmDetails.Clear();
            // The section title is always the first row, ahead of every cause.
            this.AlarmDetails.Add(new Item() { DataType = DataTypeDefine.Title, Text = ResourceUtil.GetString(Strings.alarm_detail_title) });

            var i = 1;
            foreach (var data in alarmData.alarmDetailList)
            {
                // This flag decides whether tapping the row navigates, and a whitespace-only
                // countermeasure counts as none.
                if (string.IsNullOrWhiteSpace(data.countermeasure))
                {
                    data.isMeasure = false;
                }
                else
                {
                    data.isMeasure = true;
                }

                data.DataType = DataTypeDefine.Detail;
                data.Text = data.alarmCause;
                data.HtmlText = data.alarmCause.MakeHtmlText();
                // The counter starts at 1, so only the last row has no underline: with three
                // causes, rows 1 and 2 get one and row 3 (3 < 3 is false) does not.
                data.IsVisibleUnderLine = i < alarmData.alarmDetailList.Count;
                // The cause objects from alarmData are added themselves, so the flags set above
                // also change the passed record.
                this.AlarmDetails.Add(data);
                ++i;
            }

            if (alarmData.alarmDetailList.Count > 0)
            {
                var data = alarmData.alarmDetailList[0];

                // Attention rows come only from the first cause's note and are placed after all
                // causes.
                if (!string.IsNullOrWhiteSpace(data.alarmNote))
                {
                    this.AlarmDetails.Add(new Item() { DataType = DataTypeDefine.AttentionTitle, Text = ResourceUtil.GetString(Strings.alarm_detail_attention) });
                    this.AlarmDetails.Add(new Item() { DataType = DataTypeDefine.AttentionDetail, HtmlText = data.alarmNote.MakeHtmlText() });
                }
            }

            // 対策のタップ
            this.ItemTappedCommand = new DelegateCommand<object>(
                p =>
                {
                    var data = (p as ItemTappedEventArgs).Item as Item;
                    if (data != null)
                    {
                        this.ItemTappedAction(data);
                    }
                }
            );
        }

        /// <summary>
        /// リスト項目タップのアクション.
        /// </summary>
        public void ItemTappedAction(Item data)
        {
            // Title and attention rows never get isMeasure set here, so tapping them does nothing.
            if (data.isMeasure == true)
            {
                var param = new Dictionary<string, object>();
                param.Add("AlarmDetailData", data);

                var alarmTitle = string.Empty;
                // HeaderStyle is null only when Initialize returned early, and the title is then
                // sent empty.
                if (this.HeaderStyle != null)
                {
                    alarmTitle = this.HeaderStyle.Title;
                }

                param.Add("Title", alarmTitle);
                this.GoNext("G4902", param);
            }
        }

        /// <summary>
        /// Disposingされた時に呼ばれる.
        /// </summary>
        protected override void Disposing()
        {
            // The null check covers a view model whose Initialize returned before the list was
            // created.
            this.AlarmDetails?.Clear();
            this.AlarmDetails = null;
            this.ItemTappedCommand = null;

            base.Disposing();
        }
    }
}
