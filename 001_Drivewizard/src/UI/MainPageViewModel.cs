/*
 * Drives the main page: it starts the app and picks the first fragment, handles string-typed
 * notifications from fragments, and keeps the header, operation panel, context menu and help
 * dialog in step with the current content. OnStart sets up the database and preferences, then
 * routes by terms agreement, tutorial and first-login flags. ReciveNotify dispatches on the notify
 * type to header changes, search or filter runs on the content's view model, panel visibility and
 * dialogs. ChangedFragment and PreProcessBackFragment set screen rotation from ScreenRotateList,
 * and ChangedFragment also rebuilds the context menu. InitializePanel sets isExceptionArea and
 * mIsExpandPanel, which later panel notifications read.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using DriveWizard.Application;
using static DriveWizard.Application.ResourceDefine;
using DriveWizard.Base;
using DriveWizard.Component.Database;
using DriveWizard.DependencyServices;
using DriveWizard.Model.Basic;
using DriveWizard.UI.Fragment.Basic;
using DriveWizard.UI.Fragment.Header;
using DriveWizard.UI.Fragment.Panel;
using DriveWizard.UI.Fragment.SmartOperator;
using DriveWizard.Utils;
using Drivewizard.Application;

using Prism.Commands;
using Prism.Services;

using Xamarin.Forms;
using DependencyService = Xamarin.Forms.DependencyService;

using Ixbeza.Xamarin.Framework.Base;

namespace DriveWizard.UI
{
    public class MainPageViewModel : MainPageViewModelBase
    {
        /// <summary>
        /// A model whose inverter entry has a UserRegion equal to one of these codes counts as an
        /// exception area in InitializePanel. The list is static and read-only.
        /// </summary>
        public static readonly ReadOnlyCollection<string> ExceptionAreaList = Array.AsReadOnly(new []{ "Y012" });

        /// <summary>
        /// Snapshot of the expand-button visibility at the end of InitializePanel, so
        /// OperationPanelRedisplay can restore the button after OperationPanelHide cleared it.
        /// </summary>
        private bool mIsExpandPanel = false;

        /// <summary>
        /// InitializePanel writes this field directly, with no change notice.
        /// OperationPanelRedisplay reads it to keep the panel hidden.
        /// </summary>
        private bool isExceptionArea = false;
        public bool IsExceptionArea
        {
            get { return isExceptionArea; }
            set { SetProperty(ref isExceptionArea, value); }
        }

        private bool isVisibleExpandPanelButton = false;
        public bool IsVisibleExpandPanelButton
        {
            get { return isVisibleExpandPanelButton; }
            set { SetProperty(ref isVisibleExpandPanelButton, value); }
        }

        private bool isVisiblePanel = false;
        public bool IsVisiblePanel
        {
            get { return isVisiblePanel; }
            set { SetProperty(ref isVisiblePanel, value); }
        }

        private bool isVisibleContextMenu = false;
        public bool IsVisibleContextMenu
        {
            get { return isVisibleContextMenu; }
            set { SetProperty(ref isVisibleContextMenu, value); }
        }

        /// <summary>
        /// Bound menu items: ChangedFragment rebuilds them, and ContextMenuShow syncs them with the
        /// visible items of the current content's ContextMenuStyle.
        /// </summary>
        public ObservableCollection<ContextMenuItem> ContextMenus { get; set; }
        public DelegateCommand<Object> ItemTappedCommand { get; set; }
        /// <summary>
        /// InitializePanel calls this with the expanded panel height, or 0 when the style does not
        /// expand. It is never called for an exception area or a non-OperationPanelStyle style.
        /// </summary>
        public Action<double> ExpandPanelInitializeAction;


        /// <summary>
        /// Maps a fragment id to the help html file used by HelpShow; this class only reads it.
        /// </summary>
        internal Dictionary<string, string> HelpMap = new Dictionary<string, string>();

        /// <summary>
        /// Fragment ids that allow screen rotation. Any other fragment, or content whose view model
        /// is not a FragmentViewModelBase, turns rotation off.
        /// </summary>
        internal List<string> ScreenRotateList = new List<string>();

        public MainPageViewModel(IPageDialogService pageDialogService) 
            : base(pageDialogService)
        {
            ResourceUtil.Init();
            ContextMenus = new ObservableCollection<ContextMenuItem>();
            ItemTappedCommand = new DelegateCommand<Object>(param =>
            {
                ContextMenuAction(param);
            });
        }

        /// <summary>
        /// Returns false only when DbApi.Setup fails, and then no preference or navigation work
        /// runs.
        /// </summary>
        protected override bool OnStart()
        {
            if (!DbApi.Setup())
                return false;

            DebugUtil.SetDebugSetting(false);

            var preference = DependencyService.Get<IPreference>();
            // Both update-notify flags are set to true on every start.
            preference.SetUpdateNotifyHome(true);
            preference.SetUpdateNotify(true);

            // 起動時初期化
            bool bAutoLogout = preference.GetAutoLogout();
            String ticket = preference.GetTicket();
            // With auto logout on, the stored ticket is replaced by null on every start.
            if (bAutoLogout)
            {
                preference.PutTicket(null);
            }

            // 利用規約の同意状態
            if (!preference.GetAgreeState())
            {
                // 利用規約画面へ遷移
                base.ShowDialog("D0501", null, param =>
                {
                    // Any result other than the string "1", including a null result, leaves the
                    // agree state unset, so the dialog appears again on the next start.
                    if (param?.ToString() != "1")
                        return;

                    preference.PutAgreeState(true);

                    if (!preference.GetTutorialViewAlready())
                    {
                        ChangeNextFragment("G0201", null);
                    }
                    else
                    {

                        // GetFirstLogin false leads to G0301 through ChangeNextFragment; true
                        // leads to G0401 through GoNextFragment with true. The same routing is
                        // repeated below for the already-agreed path, so keep the two copies in
                        // step.
                        if (!preference.GetFirstLogin())
                        {
                            ChangeNextFragment("G0301", new Dictionary<string, object>());
                        }
                        else
                        {
                            GoNextFragment("G0401", new Dictionary<string, object>(), true);
                        }
                    }
                });
            }
            else
            {
                if (!preference.GetTutorialViewAlready())
                {
                    ChangeNextFragment("G0201", null);
                }
                else
                {

                    if (!preference.GetFirstLogin())
                    {
                        ChangeNextFragment("G0301", new Dictionary<string, object>());
                    }
                    else
                    {
                        GoNextFragment("G0401", new Dictionary<string, object>(), true);
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Initialize Error
        /// </summary>
        protected override async void InitialError()
        {
            // Because the method is async void, the base caller continues at this await without
            // waiting for the dialog to close.
            await ShowErrorDialogtAsync(
                    ResourceUtil.GetString(Strings.dialog_error),
                    ResourceUtil.GetString(Strings.dialog_error_fatal),
                    ResourceUtil.GetString(Strings.dialog_button_ok));
        }

        protected override async void ReciveNotify(string notifyType, object param)
        {
            // Unknown notify types fall through the switch and do nothing.
            switch (notifyType)
            {
                // レスポンスデータ取得
                case "HomeBack":
                    var paramDic = param as Dictionary<string, object>;
                    // If IsNavigation reports G5101, it is the return target; otherwise G0401 is.
                    // Response is passed on only when param is a dictionary holding that key, and
                    // null otherwise. ChangedFragment runs after the await so rotation and menus
                    // match the restored content.
                    var fragment = IsNavigation("G5101") ? "G5101" : "G0401";
                    var response = (paramDic != null && paramDic.ContainsKey("Response")) ? paramDic["Response"] : null;

                    await base.GoBackPageAsync(fragment, response);
                    ChangedFragment();
                    break;

                // 検索バー表示
                case "SearchBarShow":
                    paramDic = param as Dictionary<string, object>;
                    // param must be a non-null dictionary without a ContextMenuStyle key;
                    // otherwise the cast result is null or Dictionary.Add throws.
                    paramDic.Add("ContextMenuStyle", base.Content.GetViewModel().ContextMenuStyle);
                    base.ChangeHeader("G3602", paramDic);
                    break;

                // 取扱説明書検索
                case "Search":
                    // If the current content is not a search result, GetActiveContent is tried
                    // instead. When that is a SearchResult, the search runs first and that content
                    // then becomes Content. If neither applies, nothing is searched.
                    var viewModel = base.Content.GetViewModel() as SearchResultViewModel;
                    if (viewModel == null)
                    {
                        var content = base.GetActiveContent() as SearchResult;
                        if (content != null)
                        {
                            viewModel = content.GetViewModel() as SearchResultViewModel;
                            await viewModel.SearchReferenceDocument(param?.ToString());
                            base.Content = content;
                        }
                    }
                    else
                    {
                        await viewModel.SearchReferenceDocument(param?.ToString());
                    }

                    // IsSearched is set only when the header is a SearchBarViewModel, even when no
                    // search ran above.
                    var parentViewModel = base.Header.GetViewModel() as SearchBarViewModel;
                    if (parentViewModel == null)
                        break;
                    parentViewModel.IsSearched = true;
                    break;

                // 取扱説明書検索画面戻る
                case "SearchBarClose":
                    // Closing acts only when the search bar is the header and param is a
                    // dictionary with a FragmentId entry.
                    if (!(base.Header.GetViewModel() is SearchBarViewModel))
                        break;
                    var dic = param as Dictionary<string, object>;
                    if (dic == null || !dic.ContainsKey("FragmentId"))
                        break;

                    var targetId = dic["FragmentId"].ToString();

                    RemoveHeaderWithTargetId(targetId);
                    break;

                // フィルター表示
                case "FilterBarShow":
                    paramDic = param as Dictionary<string, object>;
                    // Same precondition as SearchBarShow. In addition, HeaderTitle must be present
                    // and ChangeHeader must leave a FilterBarViewModel as the header, or the title
                    // line throws.
                    paramDic.Add("ContextMenuStyle", base.Content.GetViewModel().ContextMenuStyle);
                    base.ChangeHeader("G4602", paramDic);
                    // ヘッダータイトルを更新
                    (base.Header.GetViewModel() as FilterBarViewModel).SetTitle(paramDic["HeaderTitle"].ToString());
                    break;

                // フィルター
                case "Filter":
                    var filterString = param?.ToString();
                    // Same fallback as Search, without the header update. If no FilterResult is
                    // active, the filter is skipped.
                    var isFilter = base.Content.GetViewModel() as FilterResultViewModel;
                    if (isFilter == null)
                    {
                        var content = base.GetActiveContent() as FilterResult;
                        if (content == null)
                            break;

                        isFilter = content.GetViewModel() as FilterResultViewModel;
                        isFilter.ExecuteFilter(filterString);
                        base.Content = content;
                    }
                    else
                    {
                        isFilter.ExecuteFilter(filterString);
                    }
                    break;

                // フィルターバー戻る
                case "FilterBarClose":
                    if (!(base.Header.GetViewModel() is FilterBarViewModel))
                        break;
                    var mdic = param as Dictionary<string, object>;
                    if (mdic == null || !mdic.ContainsKey("FragmentId"))
                        break;

                    var mtargetId = mdic["FragmentId"].ToString();

                    RemoveHeaderWithTargetId(mtargetId);
                    break;

                // These three cases pass param unchanged to the current content's view model.
                case "FavoriteFilter":
                    base.Content.GetViewModel().ReceiveNotify("FavoriteFilter", param);
                    break;

                case "BackupFilter":
                    base.Content.GetViewModel().ReceiveNotify("BackupFilter", param);
                    break;

                case "ReplaceFilter":
                    base.Content.GetViewModel().ReceiveNotify("ReplaceFilter", param);
                    break;

                // オペレーションパネルの終了イベント
                case "ExpandPanelClose":
                    // Unlike OperationPanelHide, this leaves IsVisiblePanel alone and closes the
                    // panel through the base class.
                    IsVisibleExpandPanelButton = false;
                    base.ClosePanel();
                    break;

                // オペレーションパネルの非表示
                case "OperationPanelHide":
                    // mIsExpandPanel is left as it is, so a later redisplay can bring back the
                    // expand button.
                    IsVisibleExpandPanelButton = false;

                    IsVisiblePanel = false;
                    break;

                // オペレーションパネルの再表示
                case "OperationPanelRedisplay":
                    // In an exception area the panel stays hidden. Otherwise the button returns to
                    // its state at the last InitializePanel.
                    if (isExceptionArea)
                        break;

                    IsVisibleExpandPanelButton = mIsExpandPanel;

                    IsVisiblePanel = true;
                    break;

                // コンテキストメニュー表示
                case "ContextMenuShow":
                    // When the visible count differs from the bound count, the bound list is
                    // cleared and every visible item is added. When the counts match, items are
                    // matched by Id: matches get their IsEnabledMenu refreshed and missing ones
                    // are added. Example: 3 visible and 3 bound with the same Ids gives flag
                    // updates only; 2 visible and 3 bound clears the list and adds 2.
                    var contextMenuStyle = base.Content.GetViewModel().ContextMenuStyle;
                    if (contextMenuStyle == null)
                        break;

                    var viewItems = contextMenuStyle.Where(x => x.IsVisibleMenu);
                    if (this.ContextMenus.Count != viewItems.Count())
                    {
                        this.ContextMenus.Clear();
                    }

                    foreach (var item in viewItems)
                    {
                        var bindItem = this.ContextMenus.FirstOrDefault(x => x.Id == item.Id);
                        if (bindItem == null)
                        {
                            this.ContextMenus.Add(item);
                        }
                        else
                        {
                            bindItem.IsEnabledMenu = item.IsEnabledMenu;
                        }
                    }

                    // 表示
                    IsVisibleContextMenu = true;
                    break;

                // ヘルプ表示
                case "HelpShow":
                    // The file comes from HelpMap for the fragment id, or is empty. G0601 with
                    // param 1 overrides it, and G4602 overrides it with the file for its ParentId.
                    // Whitespace or empty shows nothing. The (int) cast needs param to be a boxed
                    // int.
                    var fragmentViewModel = base.Content.GetViewModel() as FragmentViewModelBase;
                    var html = fragmentViewModel != null && HelpMap.ContainsKey(fragmentViewModel.FragmentId)
                                  ? HelpMap[fragmentViewModel.FragmentId]
                                  : string.Empty;

                    if ((param != null && fragmentViewModel != null)
                        && (fragmentViewModel.FragmentId.Equals("G0601") && (int)param == 1))
                    {
                        html = "help_d54_manual.html";
                    }

                    if (fragmentViewModel != null && fragmentViewModel.FragmentId.Equals("G4602"))
                    {
                        html = SetHelpHtml(fragmentViewModel.ParentId);
                    }

                    if (string.IsNullOrWhiteSpace(html))
                        break;

                    paramDic = new Dictionary<string, object>();
                    paramDic.Add("html", html);
                    base.ShowDialog("D0142", paramDic, null);
                    break;

                // ヘルプファイル表示
                case "HelpFileShow":
                    // Only a non-blank string param opens the help dialog; any other param is
                    // ignored.
                    var fileName = param as string;
                    
                    if (!string.IsNullOrWhiteSpace(fileName)) 
                    {
                        paramDic = new Dictionary<string, object>();
                        paramDic.Add("html", fileName);
                        base.ShowDialog("D0142", paramDic, null);
                    }

                    break;
            }
        }


        // 該当パネル[中段メニュー]のヘルプファイル名設定
        private string SetHelpHtml(string parentId)
        {
            // Each case in the switch below assigns html, and the default branch also assigns it,
            // so it is always set before return.
            string html;

            switch (parentId)
            {
                case "G4101":
                    html = "help_d17_monitor.html";
                    break;
                case "G4102":
                    html = "help_d18_parameter_setting.html";
                    break;
                case "G4103":
                    html = "help_d52_parameter_star.html";
                    break;
                case "G4301":
                    html = "help_d19_verify.html";
                    break;
                case "G4401":
                    html = "help_d20_operation_history.html";
                    break;
                case "G450101":
                case "G450102":
                case "G4502":
                    html = "help_d22_tools.html";
                    break;
                // Any unlisted parent id, including null, falls back to the monitor help file.
                default:
                    html = "help_d17_monitor.html";
                    break;
            }
            
            return html;
        }

        private void ContextMenuAction(Object param)
        {
            // param must be ItemTappedEventArgs. A null or non-ContextMenuItem Item, or a null
            // Action, skips the action, but the menu still closes.
            var item = (param as ItemTappedEventArgs).Item as ContextMenuItem;

            if (item != null && item.Action != null)
            {
                item.Action.Invoke();
            }
            IsVisibleContextMenu = false;
        }

        protected override void PreProcessBackFragment()
        {
            var fragmentViewModel = base.Content.GetViewModel() as FragmentViewModelBase;
            // Rotation is true only when the current fragment id is listed in ScreenRotateList.
            // ChangedFragment repeats this check.
            var isRotate = fragmentViewModel == null || !ScreenRotateList.Contains(fragmentViewModel.FragmentId)
                               ? false
                               : true;
            ScreenUtil.SetScreenRotate(isRotate);
        }

        protected override void ChangedFragment()
        {
            var fragmentViewModel = base.Content.GetViewModel() as FragmentViewModelBase;
            var isRotate = fragmentViewModel == null || !ScreenRotateList.Contains(fragmentViewModel.FragmentId)
                               ? false
                               : true;
            ScreenUtil.SetScreenRotate(isRotate);

            IsVisibleContextMenu = false;

            // Every ContextMenuStyle item is added, including hidden ones. When some are hidden,
            // the next ContextMenuShow sees a count mismatch and rebuilds the list with the
            // visible items only.
            ContextMenus.Clear();

            var style = base.Content.GetViewModel() as FragmentViewModelBase;
            if (style != null && style.ContextMenuStyle != null)
            {
                foreach (var item in style.ContextMenuStyle)
                {
                    this.ContextMenus.Add(item);
                }
            }
        }

        protected override void InitializePanel(PanelStyleBase style)
        {
            // The current model number is compared with each Title in the inverter list. Every
            // matching entry with an exception-area UserRegion hides the panel.
            string modelNo = InverterInformation.GetInstance().GetInverterInfo().GetModelNo();
            List<InverterItem> inverterList = ApplicationInformation.GetInstance().GetInverterList().InverterList;

            double height = 0;
            // The field is reset here without a change notice. IsVisiblePanel is set true first
            // and set false again only on a match.
            isExceptionArea = false;

            IsVisibleExpandPanelButton = false;
            IsVisiblePanel = true;

            OperationPanelStyle t = style as OperationPanelStyle;
            foreach (InverterItem inverter in inverterList)
            {
                if (inverter.Title.Equals(modelNo))
                {
                    foreach (var item in ExceptionAreaList)
                    {
                        if (inverter.UserRegion == item)
                        {
                            isExceptionArea = true;
                            // Assigns the property, so a change notice is raised here and the
                            // view hides the panel that was set visible just above.
                            // Later notifications may show or hide the panel again.
                            IsVisiblePanel = false;
                        }
                    }
                }
            }

            // Only a non-exception OperationPanelStyle gets the callback. Example:
            // IsExpandOperationPanel true with height 120 calls back with 120 and shows the
            // button; false calls back with 0.
            if (t != null && !isExceptionArea)
            {
                if (t.IsExpandOperationPanel)
                {
                    height = t.OperationPanelHeight;
                    IsVisibleExpandPanelButton = true;
                }

                if (ExpandPanelInitializeAction != null)
                {
                    ExpandPanelInitializeAction(height);
                }
            }
            // The snapshot is taken after all branches, so it is false for an exception area or a
            // non-expanding style.
            mIsExpandPanel = IsVisibleExpandPanelButton;
        }

        public void PalenUpDown(bool isUp)
        {
            // Forwards the up/down request to the current content's view model.
            base.Content.GetViewModel().PanelUpDown(isUp);
        }
    }
}
