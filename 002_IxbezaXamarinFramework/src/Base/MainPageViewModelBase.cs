/*
 * Holds the header, content, footer, panel, flick menu and three dialog layers (main, sub and
 * progress) that the main page binds to, and drives fragment navigation through the
 * NavigationManager singleton. Child view models never navigate by themselves. BindingPage,
 * BindingPanel, BindingFlickMenu and the dialog setup wire their callbacks to ReciveNotifyToMain,
 * which turns string notification types into calls to the navigation, header, panel, flick menu
 * and dialog methods below. The private fragmentId records which fragment is current: each
 * navigation asks the manager for a NavigationItem based on it, binds that item, then stores the
 * item's Id. The dialog show flags and the cover flags are chained through property setters, so
 * the order in which they are assigned decides the final cover state.
 */
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Ixbeza.Xamarin.Framework.DependencyServices;
using Ixbeza.Xamarin.Framework.Manager;

namespace Ixbeza.Xamarin.Framework.Base
{
    /// <summary>
    /// メインページのベースViewModelクラス
    /// </summary>
    public abstract class MainPageViewModelBase : BindableBase, INavigationAware, IDestructible
    {
        /// <summary>
        /// 現在の表示フラグメントのIDを管理するフィールド
        /// </summary>
        private string fragmentId;

        /// <summary>
        /// 初回起動のステータスを管理するフィールド
        /// </summary>
        private bool isInitial = false;

        /// <summary>
        /// すべてのDialog表示時に通知する処理
        /// </summary>
        private Action contentViewModelCallback;

        /// <summary>
        /// ページWidth
        /// </summary>
        public double PageWidth { get; set; }

        /// <summary>
        /// ページHeight
        /// </summary>
        public double PageHeight { get; set; }

        /// <summary>
        /// Flickメニュー用ビューモデル
        /// </summary>
        internal FlickMenuPageViewModelBase FlickMenuPageViewModel { get; set; }

        /// <summary>
        /// ヘッダー
        /// </summary>
        private HeaderBase header = null;
        /// <summary>
        /// BindingPage replaces this on every navigation, even with null. Both ChangeHeader
        /// overloads swap it without replacing Content or Footer.
        /// </summary>
        public HeaderBase Header
        {
            get { return header; }
            set { SetProperty(ref header, value); }
        }

        /// <summary>
        /// 表示コンテンツ
        /// </summary>
        private ContentBase content = null;
        /// <summary>
        /// Most navigation paths call Content.GetViewModel() right after binding without a null
        /// check, so a bound page is expected to supply content.
        /// </summary>
        public ContentBase Content
        {
            get { return content; }
            set { SetProperty(ref content, value); }
        }

        /// <summary>
        /// フッター
        /// </summary>
        private FooterBase footer = null;
        public FooterBase Footer
        {
            get { return footer; }
            set { SetProperty(ref footer, value); }
        }
        
        /// <summary>
        /// パネル
        /// </summary>
        private PanelBase panel = null;
        public PanelBase Panel
        {
            get { return panel; }
            set { SetProperty(ref panel, value); }
        }
        
        /// <summary>
        /// フリックメニュー
        /// </summary>
        private FlickMenuBase flickMenu = null;
        public FlickMenuBase FlickMenu
        {
            get { return flickMenu; }
            set {
                SetProperty(ref flickMenu, value);
                // FlickMenuPageViewModel is attached in MasterDetailPageBase.OnParentSet. Until
                // then a new menu, including null, is only stored here; afterwards it is also
                // pushed to the master view model.
                if (FlickMenuPageViewModel != null)
                {
                    FlickMenuPageViewModel.FlickMenu = value;
                }
            }
        }

        /// <summary>
        /// ダイアログ
        /// </summary>
        private DialogBase dialog = null;
        public DialogBase Dialog
        {
            get { return dialog; }
            set { SetProperty(ref dialog, value); }
        }

        /// <summary>
        /// ダイアログ表示ステータス
        /// </summary>
        private bool isShowDialog = false;
        public bool IsShowDialog
        {
            get { return isShowDialog; }
            set
            {
                SetProperty(ref isShowDialog, value);
                // The cover is shown only for a dialog that is not full size. For example, a
                // dialog with FullSize true gives IsShowDialog true and IsShowDialogCaver false.
                // Dialog must already be assigned when this flag is set, or the check reads the
                // old dialog.
                IsShowDialogCaver = value && Dialog != null && !Dialog.FullSize;
            }
        }

        /// <summary>
        /// ダイアログカバー表示ステータス
        /// </summary>
        private bool isShowDialogCaver = false;
        public bool IsShowDialogCaver
        {
            get { return isShowDialogCaver; }
            set
            {
                SetProperty(ref isShowDialogCaver, value);
            }
        }

        /// <summary>
        /// サブダイアログ
        /// </summary>
        private DialogBase subDialog = null;
        public DialogBase SubDialog
        {
            get { return subDialog; }
            set { SetProperty(ref subDialog, value); }
        }

        /// <summary>
        /// サブダイアログ表示ステータス
        /// </summary>
        private bool isShowSubDialog = false;
        public bool IsShowSubDialog
        {
            get { return isShowSubDialog; }
            set
            {
                SetProperty(ref isShowSubDialog, value);
                // This applies the same rule as the main dialog: the sub cover goes up only for a
                // non-full-size SubDialog, which must be assigned before this flag.
                IsShowSubDialogCaver = value && SubDialog != null && !SubDialog.FullSize;
            }
        }

        /// <summary>
        /// サブダイアログカバー表示ステータス
        /// </summary>
        private bool isShowSubDialogCaver = false;
        public bool IsShowSubDialogCaver
        {
            get { return isShowSubDialogCaver; }
            set
            {
                SetProperty(ref isShowSubDialogCaver, value);
                // This keeps the two covers exclusive. Setting true lowers IsShowDialogCaver, and
                // setting false always raises it.
                IsShowDialogCaver = !value;
            }
        }

        /// <summary>
        /// プログレスダイアログ
        /// </summary>
        private DialogBase progressDialog = null;
        public DialogBase ProgressDialog
        {
            get { return progressDialog; }
            set { SetProperty(ref progressDialog, value); }
        }

        /// <summary>
        /// プログレスダイアログ表示ステータス
        /// </summary>
        private bool isShowProgressDialog = false;
        public bool IsShowProgressDialog
        {
            get { return isShowProgressDialog; }
            set
            {
                SetProperty(ref isShowProgressDialog, value);
                // The progress dialog always gets the shared main cover, whatever its size.
                // Clearing this flag lowers that cover too, so the close methods raise it again
                // when a dialog is still open.
                IsShowDialogCaver = value;
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="pageDialogService">画面でダイアログを表示する場合はこのサービスを使用する</param>
        public MainPageViewModelBase(IPageDialogService pageDialogService)
        {
            // The service is stored on the NavigationManager singleton, and ShowErrorDialogtAsync
            // reads it back from there. A later instance of this view model overwrites it.
            NavigationManager.GetInstance().DialogService = pageDialogService;
        }

        /// <summary>
        /// ナビゲーションFrom実装
        /// </summary>
        /// <param name="parameters"></param>
        public void OnNavigatedFrom(NavigationParameters parameters)
        {

        }

        /// <summary>
        /// ナビゲーション開始実装
        /// </summary>
        /// <param name="parameters"></param>
        public void OnNavigatingTo(NavigationParameters parameters)
        {

        }

        /// <summary>
        /// ナビゲーションTo実装
        /// </summary>
        /// <param name="parameters"></param>
        public void OnNavigatedTo(NavigationParameters parameters)
        {
            // The result of OnStart is only stored here. InitialCheck reads it later and calls
            // InitialError when it was false.
            isInitial = OnStart();
        }

        /// <summary>
        /// 起動処理
        /// </summary>
        /// <returns>true:起動処理続行 , false:起動処理中止</returns>
        protected abstract bool OnStart();

        /// <summary>
        /// 起動処理エラー
        /// </summary>
        protected abstract void InitialError();

        /// <summary>
        /// 次のページに遷移
        /// </summary>
        /// <param name="nextFragmentId">遷移先のフラグメントID</param>
        /// <param name="param">遷移先に渡すパラメータ</param>
        /// <param name="isManagement">Naviゲーション管理するかどうか(History管理するかどうか)</param>
        protected void GoNextFragment(string nextFragmentId, Dictionary<string, object> param, bool isManagement)
        {
            try
            {
                // 現在表示しているフラグメントIDと引数で指定されたフラグメントIDが同じ場合は何もしない
                if (this.fragmentId == nextFragmentId)
                {
                    // Asking for the fragment that is already shown is a no-op. GoNext is not
                    // called and nothing is rebound.
                    return;
                }

                // 次の表示ページを用意する
                NavigationItem showingpage = NavigationManager.GetInstance().GoNext(this.fragmentId, nextFragmentId, param, isManagement);

                // 表示ページを切り替える
                BindingPage(showingpage);

                // 次のフラグメントをメインページViewModelに通知
                this.fragmentId = showingpage.Id;

                // パネル表示切り替え
                var panelStyle = Content.GetViewModel().PanelStyle;
                // Panel and flick menu styles are read from the newly bound Content. They must
                // come after BindingPage, or they would be taken from the previous fragment.
                BindingPanel(panelStyle);

                // Flickメニュー表示切り替え
                var flickMenuStyle = Content.GetViewModel().FlickMenuStyle;
                BindingFlickMenu(flickMenuStyle);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 次のページに遷移(元いたFragmentから削除して遷移する)
        /// </summary>
        /// <param name="nextFragmentId">遷移先のフラグメントID</param>
        /// <param name="param">遷移先に渡すパラメータ</param>
        protected void ChangeNextFragment(string nextFragmentId, Dictionary<string, object> param)
        {

            // This is the same early exit as in GoNextFragment, but it compares against the bound
            // content's FragmentId instead of the stored fragmentId.
            if (Content != null && Content.GetViewModel().FragmentId == nextFragmentId)
            {
                return;
            }

            bool isNavigationTarget = true;
            // The main page and contents marked IsKeepInstance stay in navigation. Any other
            // current fragment is removed from the manager, so the next fragment takes its place.
            if (Content != null && !Content.GetViewModel().IsMainPage && !Content.GetViewModel().IsKeepInstance)
            {
                isNavigationTarget = NavigationManager.GetInstance().RemoveNavigation(Content.GetViewModel().FragmentId);

            }

            // isNavigationTarget stays true unless RemoveNavigation returned false, and only then
            // are the old header, footer and content disposed. A kept main page or IsKeepInstance
            // content is never disposed here.
            if (!isNavigationTarget)
            {
                Header?.Dispose();
                Footer?.Dispose();
                Content.Dispose();
            }

            // Passing isManagement as true has the NavigationManager manage the new fragment.
            GoNextFragment(nextFragmentId, param, true);
        }

        protected bool IsNavigation(string fragmentId)
        {
            return NavigationManager.GetInstance().IsNavigation(fragmentId);
        }

        /// <summary>
        /// パネルの表示を行う
        /// </summary>
        /// <param name="style"></param>
        private void BindingPanel(PanelStyleBase style)
        {
            // A panel is created only when none exists. Later navigations refresh the existing
            // panel with the new style, and a null style leaves it untouched. A null result from
            // CreatePanel leaves Panel null, so the next navigation tries again.
            if (Panel == null)
            {
                Panel = NavigationManager.GetInstance().CreatePanel(style);
                if (Panel != null)
                {
                    // The width is copied from PageWidth only at creation. ResizeDialog does not
                    // update it.
                    Panel.WidthRequest = PageWidth;
                    // メインページにReceiveNotify(...)を通知する
                    Panel.GetViewModel().NotifyAction = ReciveNotifyToMain;
                    // パネル作成時の追加処理
                    InitializePanel(style);
                }

                return;
            }
            else if (Panel != null && style != null)
            {
                Panel.GetViewModel().RefreshPanelStyle(style);
                return;

            }
        }

        /// <summary>
        /// Flickメニューの表示を行う
        /// </summary>
        /// <param name="style"></param>
        private void BindingFlickMenu(FlickMenuStyleBase style)
        {
            // Flickメニュー開閉ステータスをリセットする
            if (FlickMenuPageViewModel != null)
            {
                // The menu is closed on every navigation before its content is chosen, so an open
                // menu never carries over to the next fragment.
                FlickMenuPageViewModel.IsOpenFlickMenu = false;
            }

            // スタイルがnullの場合はmasterPageをクリアして抜ける
            if (style == null)
            {
                // A fragment without a flick menu style disposes the current menu. Assigning null
                // also clears the master's menu through the FlickMenu setter.
                if (FlickMenu != null)
                {
                    FlickMenu.Dispose();
                    FlickMenu = null;
                }
                return;
            }

            // FragmentIDが異なる場合は再作成を行う
            if (FlickMenu == null || FlickMenu.GetViewModel().FragmentId != style.Id)
            {
                // かわりのFlickメニューをあてる
                FlickMenu?.Dispose();
                // The menu is cleared before creation so that, if CreateFlickMenu throws, neither
                // this view model nor the master keeps the disposed menu.
                FlickMenu = null;
                FlickMenu = NavigationManager.GetInstance().CreateFlickMenu(style);

                // メインページにReceiveNotify(...)を通知する
                if (FlickMenu != null)
                {
                    FlickMenu.GetViewModel().NotifyAction = ReciveNotifyToMain;
                }
                return;

            }
            // スタイル情報に差分がある場合は、アイコンとメッセージの情報のみ更新する
            else
            {
                // When the menu's FragmentId equals style.Id, the menu is kept and only refreshed.
                // For example, a menu for "A" with a style for "A" is refreshed, while a style for
                // "B" disposes it and creates a new one.
                FlickMenu.GetViewModel().RefreshFlickMenuStyle(style);
            }


        }

        /// <summary>
        /// パネル作成時の追加処理
        /// </summary>
        /// <param name="style"></param>
        protected virtual void InitializePanel(PanelStyleBase style)
        {
        }

        /// <summary>
        /// 前のページに戻る
        /// </summary>
        /// <param name="response">前のページに渡す結果</param>
        protected async Task GoBackPageAsync(object response)
        {
            // historyの最新のNaviItemを取得する
            var page = NavigationManager.GetInstance().GoBack(fragmentId);            
            // On a null result from GoBack nothing is rebound and fragmentId is unchanged. This
            // overload never disposes the parts it leaves.
            if (page != null)
            {
                // ヘッダーを表示する
                SetFragmentEnabled(page, false);
                // The target's header, content and footer stay disabled while the page is rebound
                // and activated. They are re-enabled only after the 300 ms delay, so input during
                // the transition is ignored.
                BindingPage(page);
                fragmentId = page.Id;

                var panelStyle = Content.GetViewModel().PanelStyle;
                BindingPanel(panelStyle);

                // Styles are read from page.Content, which BindingPage has just assigned to
                // Content, so this matches the panel lookup above.
                var flickMenuStyle = page.Content.GetViewModel().FlickMenuStyle;
                BindingFlickMenu(flickMenuStyle);

                // Activation runs in order: UpdateActiveViewModel, then Active with the response,
                // then ActiveAsync awaited, then the PreProcessBackFragment hook. The hook
                // therefore sees fully activated content.
                page.Content.GetViewModel().UpdateActiveViewModel();
                page.Content.GetViewModel().Active(response);
                await page.Content.GetViewModel().ActiveAsync(response);
                PreProcessBackFragment();

                await Task.Delay(300);
                SetFragmentEnabled(page, true);
            }
        }

        /// <summary>
        /// RemoveLatestTargetFragment supplies the history entry to rebind. IsNavigation is checked
        /// after that removal, and the current header is disposed only when id is no longer a
        /// navigation target. Panel and flick menu are left as they are, and the page is re-enabled
        /// right away without activation.
        /// </summary>
        protected void RemoveHeaderWithTargetId(string id)
        {
            // 引数で指定されたフラグメントIDのHistory最終データを取得する
            var page = NavigationManager.GetInstance().RemoveLatestTargetFragment(id);
            bool isNavigationTarget = NavigationManager.GetInstance().IsNavigation(id);
            if (page != null)
            {
                if (!isNavigationTarget)
                {
                    Header?.Dispose();
                }

                // ヘッダーを表示する
                SetFragmentEnabled(page, false);
                BindingPage(page);
                fragmentId = page.Id;
                SetFragmentEnabled(page, true);
            }
        }

        /// <summary>
        /// 指定されたフラグメントIdの画面まで戻る
        /// </summary>
        /// <param name="id">遷移先のフラグメントId</param>
        /// <param name="response">遷移先に渡す結果</param>
        /// <returns></returns>
        protected async Task GoBackPageAsync(string id, object response)
        {
            // IsNavigation is checked before GoBackToTargetFragment changes the history. If id was
            // not a navigation target, the currently bound header, footer and content are disposed
            // before the returned page is bound.
            var isNavigationTarget = NavigationManager.GetInstance().IsNavigation(id);

            // historyの最新のNaviItemを取得する
            var page = NavigationManager.GetInstance().GoBackToTargetFragment(id);
            if (page != null)
            {
                if (!isNavigationTarget)
                {
                    Header?.Dispose();
                    Footer?.Dispose();
                    Content.Dispose();
                }

                // ヘッダーを表示する
                SetFragmentEnabled(page, false);
                BindingPage(page);
                fragmentId = page.Id;

                var panelStyle = Content.GetViewModel().PanelStyle;
                BindingPanel(panelStyle);

                var flickMenuStyle = page.Content.GetViewModel().FlickMenuStyle;
                BindingFlickMenu(flickMenuStyle);
                page.Content.GetViewModel().UpdateActiveViewModel();
                page.Content.GetViewModel().Active(response);
                await page.Content.GetViewModel().ActiveAsync(response);
                // Unlike the one-argument overload, there is no delay before re-enabling and no
                // PreProcessBackFragment call.
                SetFragmentEnabled(page, true);
            }
        }

        /// <summary>
        /// フラグメント画面の遷移出来る状態を切り替える
        /// </summary>
        /// <param name="item"></param>
        /// <param name="isEnabled"></param>
        private void SetFragmentEnabled(NavigationItem item, bool isEnabled)
        {
            // Null parts are skipped, so items that carry only some parts are handled.
            if (item.Header != null)
            {
                item.Header.IsEnabled = isEnabled;
            }
            if (item.Content != null)
            {
                item.Content.IsEnabled = isEnabled;
            }
            if (item.Footer != null)
            {
                item.Footer.IsEnabled = isEnabled;
            }
        }

        /// <summary>
        /// ヘッダーの変更を行う
        /// </summary>
        /// <param name="nextFragmentId"></param>
        /// <param name="param"></param>
        protected void ChangeHeader(string nextFragmentId, Dictionary<string, object> param)
        {
            try
            {
                // Only the next item's header is bound, so Content and Footer stay on the current
                // fragment while fragmentId moves to the new Id. GetActiveHeader, GetActiveContent
                // and GetActiveFooter then look up that new id.
                var navigateManager = NavigationManager.GetInstance();
                // FlickMenuを持っている場合
                if (navigateManager.AnyNavigationMap())
                {
                    // When the manager has any navigation map entry, the currently bound header,
                    // content and footer are registered under the content's own FragmentId before
                    // GoNext runs.
                    string idBackup = Content.GetViewModel().FragmentId;
                    navigateManager.RegisteringNavigationMap(idBackup, Header, Content, Footer);
                }

                // 次の表示ページを用意する
                NavigationItem showingpage = navigateManager.GoNext(this.fragmentId, nextFragmentId, param, true);

                // 表示ページを切り替える
                BindingPage(showingpage, true);

                // 次のフラグメントをメインページViewModelに通知
                this.fragmentId = showingpage.Id;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 現在有効なヘッダーを取得する
        /// </summary>
        /// <returns></returns>
        protected HeaderBase GetActiveHeader()
        {
            // The lookup uses the stored fragmentId, which can differ from the bound Content after
            // a header-only change. CloseHeader relies on this to restore the header.
            return NavigationManager.GetInstance().GetHeader(this.fragmentId);
        }

        /// <summary>
        /// 現在有効なコンテンツを取得する
        /// </summary>
        /// <returns></returns>
        protected ContentBase GetActiveContent()
        {
            return NavigationManager.GetInstance().GetContent(this.fragmentId);
        }

        /// <summary>
        /// 現在有効なフッターを取得する
        /// </summary>
        /// <returns></returns>
        protected FooterBase GetActiveFooter()
        {
            return NavigationManager.GetInstance().GetFooter(this.fragmentId);
        }

        /// <summary>
        /// ヘッダーの変更を行う
        /// </summary>
        /// <param name="headerStyle"></param>
        /// <param name="menuStyle"></param>
        protected void ChangeHeader(HeaderStyleBase headerStyle, ContextMenuStyleBase menuStyle)
        {
            try
            {
                // The header is built outside the navigation history. fragmentId is not changed,
                // and header-only binding leaves Content and Footer as they are.
                HeaderBase header = NavigationManager.GetInstance().CreateHeader(headerStyle, menuStyle);

                NavigationItem newNav = new NavigationItem()
                {
                    Header = header
                };

                BindingPage(newNav, true);
            }
            catch (Exception)
            {
                throw;
            }
        }

        protected void CloseHeader()
        {
            // This requires Header and Content to be set. The shown header is disposed, then the
            // manager's header for the current fragmentId is bound, and the content is told with a
            // HeaderClose notification.
            Header.Dispose();
            Header = GetActiveHeader();
            Content.GetViewModel().ReceiveNotify("HeaderClose", null);
        }

        protected void ClosePanel()
        {
            // パネルの破棄を行う
            Panel?.Dispose();

            // Setting Panel to null makes the next BindingPanel create a new panel instead of
            // refreshing one.
            Panel = null;
        }

        /// <summary>
        /// ダイアログを開く
        /// </summary>
        /// <param name="dialogId"></param>
        /// <param name="param"></param>
        protected void ShowDialog(string dialogId, Dictionary<string, object> param, Action<object> completedAction)
        {
            // 既にダイアログが表示されている場合は強制クローズする
            if (Dialog != null)
            {
                // Only one main dialog exists at a time. An open one is disposed directly rather
                // than through CloseDialog, so the CompletedAction that CloseDialog would call is
                // not called.
                Dialog.Dispose();
                Dialog = null;
            }

            Dialog = DialogManager.GetInstance().CreateDialog(dialogId, param, completedAction);
            if (Dialog != null)
            {
                // The dialog reports back through ReciveNotifyToMain, which is where its
                // DialogClose and other notifications arrive.
                Dialog.GetViewModel().NotifyToMainViewModelAction = ReciveNotifyToMain;
                ResizeDialog();
                // Dialog is assigned before this flag, so the setter's cover check reads the new
                // dialog's FullSize.
                IsShowDialog = true;
            }
        }

        /// <summary>
        /// ダイアログを閉じる
        /// </summary>
        /// <param name="response"></param>
        public void CloseDialog(object response = null)
        {
            
            // With neither dialog present, only the flags are reset. Otherwise the progress dialog
            // is handled first and then the main dialog: each show flag is cleared before its
            // CompletedAction receives response, and disposal follows afterwards.
            if (Dialog == null && ProgressDialog == null)
            {
                IsShowDialog = false;
                IsShowProgressDialog = false;
                return;
            }
            else
            {
                if (ProgressDialog != null)
                {
                    IsShowProgressDialog = false;
                    var vm = ProgressDialog.GetViewModel();
                    if (vm.CompletedAction != null)
                    {
                        vm.CompletedAction.Invoke(response);
                    }
                }

                if (Dialog != null)
                {
                    IsShowDialog = false;
                    var vm = Dialog.GetViewModel();
                    if (vm.CompletedAction != null)
                    {
                        vm.CompletedAction.Invoke(response);
                    }

                }
            }

            // A dialog is kept only if its show flag is true again here, which happens when a
            // CompletedAction above opened a new one. The final check then raises the cover for
            // whatever remains.
            if (!IsShowDialog && Dialog != null)
            {
                Dialog.Dispose();
                Dialog = null;
            }

            if (!IsShowProgressDialog && ProgressDialog != null)
            {
                ProgressDialog.Dispose();
                ProgressDialog = null;
            }

            if(Dialog != null || ProgressDialog != null)
            {
                // メインをマスク処理する
                IsShowDialogCaver = true;
            }
        }

        /// <summary>
        /// サブダイアログを開く
        /// </summary>
        /// <param name="dialogId"></param>
        /// <param name="param"></param>
        /// <param name="completedAction"></param>
        protected void ShowSubDialog(string dialogId, Dictionary<string, object> param, Action<object> completedAction)
        {
            // The main Dialog stays open beneath the sub-dialog. The IsShowSubDialogCaver setter
            // swaps the main cover for the sub cover.
            SubDialog = DialogManager.GetInstance().CreateDialog(dialogId, param, completedAction);
            // Only a sub-dialog that has a view model is wired and shown. Otherwise SubDialog is
            // stored but its flag is not set.
            if (SubDialog != null && SubDialog.GetViewModel() != null)
            {
                SubDialog.GetViewModel().NotifyToMainViewModelAction = ReciveNotifyToMain;
                ResizeDialog();
                IsShowSubDialog = true;
            }
        }

        /// <summary>
        /// サブダイアログを閉じる
        /// </summary>
        /// <param name="response"></param>
        public void CloseSubDialog(object response = null)
        {
            if (SubDialog == null )
            {
                IsShowSubDialog = false;
                return;
            }

            if (SubDialog != null)
            {
                // The flag is cleared before the CompletedAction runs, and disposal follows
                // afterwards.
                IsShowSubDialog = false;
                var vm = SubDialog.GetViewModel();
                if (vm.CompletedAction != null)
                {
                    vm.CompletedAction.Invoke(response);
                }

            }

            if (!IsShowSubDialog && SubDialog != null)
            {
                SubDialog.Dispose();
                SubDialog = null;
            }

            // Lowering the sub cover raises the main dialog cover again through its setter.
            IsShowSubDialogCaver = false;
            // A main Dialog is expected to be open under the sub-dialog. It receives the
            // sub-dialog's response through Active.
            Dialog.GetViewModel().Active(response);
        }

        protected void ShowProgressDialog(string dialogId, Dictionary<string, object> param, Action<object> completedAction)
        {
            // As in ShowDialog, an existing progress dialog is disposed directly before a new one
            // is created.
            if (ProgressDialog != null)
            {
                ProgressDialog.Dispose();
                ProgressDialog = null;
            }

            ProgressDialog = DialogManager.GetInstance().CreateDialog(dialogId, param, completedAction);
            if (ProgressDialog != null)
            {
                ProgressDialog.GetViewModel().NotifyToMainViewModelAction = ReciveNotifyToMain;
                ResizeDialog();
                IsShowProgressDialog = true;
            }
        }

        /// <summary>
        /// プログレスダイアログを閉じる
        /// </summary>
        /// <param name="response"></param>
        public void CloseProgressDialog(object response = null)
        {
            if (ProgressDialog == null)
            {
                IsShowProgressDialog = false;
                return;
            }
            else
            {
                IsShowProgressDialog = false;
                var vm = ProgressDialog.GetViewModel();
                if (vm.CompletedAction != null)
                {
                    vm.CompletedAction.Invoke(response);
                }
            }

            if (ProgressDialog != null)
            {
                ProgressDialog.Dispose();
                ProgressDialog = null;
            }

            // Clearing IsShowProgressDialog above also lowered the shared cover. It is raised
            // again when a main dialog is still open, whatever its FullSize.
            if (Dialog != null || ProgressDialog != null)
            {
                // メインをマスク処理する
                IsShowDialogCaver = true;
            }

        }

        /// <summary>
        /// ダイアログのサイズを変更する
        /// </summary>
        public void ResizeDialog()
        {
            // While either stored size is still zero, nothing is resized. Sizes are stored only by
            // the two-argument overload.
            if (PageWidth == 0 || PageHeight == 0)
            {
                return;
            }

            ResizeDialog(PageWidth, PageHeight);
        }

        public void ResizeDialog(double width, double height)
        {
            PageWidth = width;
            PageHeight = height;

            // The new size is stored first so later dialogs use it. Only the top dialog is then
            // sized: the sub-dialog while IsShowSubDialog is true, otherwise the main dialog while
            // IsShowDialog is true, otherwise none.
            var target = IsShowSubDialog ? SubDialog : ( IsShowDialog ? Dialog : null );

            if (target != null)
            {
                if (target.FullSize)
                {
                    target.WidthRequest = PageWidth;
                    int nonSafeAreaHeight = new Prism.Services.DependencyService().Get<IScreen>().GetNonSafeAreaHeight();
                    // Full-size dialogs take the whole width, and their height is the page height
                    // minus the non-safe-area height. For example, PageHeight 800 with 44 gives
                    // 756. When that value is 0 or less, iOS uses 800 - 20 = 780 and other
                    // platforms use 800.
                    if (nonSafeAreaHeight > 0)
                    {
                        target.HeightRequest = PageHeight - nonSafeAreaHeight;
                    }
                    else
                    {
                        target.HeightRequest = Device.RuntimePlatform == "iOS" ? PageHeight - 20 : PageHeight;
                    }
                }
                else
                {
                    // Phoneの場合のサイズ 
                    if (Device.Idiom == TargetIdiom.Phone)
                    {
                        // Other dialogs get only a width, scaled by WidthOffset and by a further
                        // 0.6 when not on a phone. PageWidth 1000 with WidthOffset 0.9 gives 900
                        // on a phone and 540 otherwise, and HeightRequest stays as it was.
                        target.WidthRequest = PageWidth * target.WidthOffset;
                    }
                    else
                    {
                        target.WidthRequest = PageWidth * target.WidthOffset * 0.6;
                    }
                }

                // OnLotate receives the final requested size for both kinds of dialog.
                target.OnLotate(target.WidthRequest, target.HeightRequest);

            }

            // The progress dialog is sized separately from the target above, with 0.46 instead of
            // 0.6 when not on a phone. PageWidth 1000 with WidthOffset 0.5 gives 500 on a phone
            // and 230 otherwise.
            if (IsShowProgressDialog)
            {
                if (ProgressDialog != null)
                {
                    if (Device.Idiom == TargetIdiom.Phone)
                    {
                        ProgressDialog.WidthRequest = PageWidth * ProgressDialog.WidthOffset;
                    }
                    else
                    {
                        ProgressDialog.WidthRequest = PageWidth * ProgressDialog.WidthOffset * 0.46;
                    }
                }
            }
        }

        /// <summary>
        /// エラーダイアログを表示する
        /// </summary>
        /// <param name="title"></param>
        /// <param name="message"></param>
        /// <param name="buttonText"></param>
        public async Task ShowErrorDialogtAsync(string title, string message, string buttonText)
        {
            // Nothing is shown when no dialog service is stored on the manager.
            if (NavigationManager.GetInstance().DialogService != null)
            {
                await NavigationManager.GetInstance().DialogService.DisplayAlertAsync(title, message, buttonText);
            }
        }

       
        /// <summary>
        /// 起動処理チェック
        /// 初回起動チェックに失敗した場合は、起動処理エラーを呼出す。
        /// </summary>
        internal void InitialCheck()
        {
            // isInitial stays false until OnNavigatedTo has run and OnStart returned true, so
            // calling this earlier also reports an error.
            if (!isInitial)
            {
                InitialError();
            }
        }

        /// <summary>
        ///  MainViewModelでメッセージ受信する
        /// </summary>
        /// <param name="notifyType"></param>
        /// <param name="param"></param>
        protected virtual void ReciveNotify(string notifyType, object param)
        {

        }

        /// <summary>
        /// バックキー押し込み処理
        /// </summary>
        public void OnBackKey()
        {
            // プログレスダイアログ表示中
            if (IsShowProgressDialog)
            {
                // The back key acts only on the topmost layer, in this priority: progress dialog,
                // sub-dialog, main dialog, open flick menu, then the header. For a dialog, its
                // NegativeCommand runs if there is one, and the key stops there either way.
                if (ProgressDialog.GetViewModel().NegativeCommand != null)
                {
                    ProgressDialog.GetViewModel().NegativeCommand.Execute();
                }
                return;
            }
            // サブダイアログ表示中
            if (IsShowSubDialog)
            {
                if (SubDialog.GetViewModel().NegativeCommand != null)
                {
                    SubDialog.GetViewModel().NegativeCommand.Execute();
                }
                return;
            }
            if (IsShowDialog)
            {
                if (Dialog.GetViewModel().NegativeCommand != null)
                {
                    Dialog.GetViewModel().NegativeCommand.Execute();
                }
                return;
            }
            // フリックメニュー表示中
            if (FlickMenuPageViewModel.IsOpenFlickMenu)
            {
                // Closing the open menu consumes the key. FlickMenuPageViewModel is expected to be
                // attached by now.
                FlickMenuPageViewModel.IsOpenFlickMenu = false;
                return;
            }

            if (Content != null && Header != null)
            {

                // ナビゲーションできる時戻る
                if (Header.GetViewModel().IsBackKeyForAndroid)
                {
                    // IsBackKeyForAndroid wins over IsBackKeyForAppFinishAndroid. With neither
                    // set, the key does nothing.
                    Header.GetViewModel().NavigationCommand?.Execute();
                    return;
                }

                // 最終画面のアプリ終了
                if (Header.GetViewModel().IsBackKeyForAppFinishAndroid)
                {
                    var app = new Prism.Services.DependencyService().Get<IApplication>();
                    // The app is ended through the IApplication service resolved from the
                    // dependency service.
                    app.Finish();
                }
            }
        }

        /// <summary>
        /// Content・DialogからのNotifyを受信する
        /// </summary>
        /// <param name="notifyType"></param>
        /// <param name="param"></param>
        private async void ReciveNotifyToMain(string notifyType, object param)
        {
            // This is declared async void to fit the Action<string, object> callbacks, so the
            // sender's call can return at the first await of a back navigation, before it
            // finishes. Next, ChangeNext, Back and BackToTargetFragment call ChangedFragment after
            // navigating, while Main does not.
            switch (notifyType)
            {
                case "Main":
                    // The navigation goes to "MainPage". When param is not a dictionary, the
                    // parameters are null.
                    GoNextFragment("MainPage", param as Dictionary<string, object>, true);
                    break;

                case "Next":
                    var p = param as Dictionary<string, object>;
                    if (p == null) break;
                    // Next and ChangeNext expect the keys FragmentId and Parameter. A missing key
                    // throws KeyNotFoundException, while a Parameter that is not a dictionary
                    // becomes null.
                    GoNextFragment(p["FragmentId"].ToString(), p["Parameter"] as Dictionary<string, object>, true);
                    ChangedFragment();
                    break;

                case "ChangeNext":
                    var c = param as Dictionary<string, object>;
                    if (c == null) break;
                    ChangeNextFragment(c["FragmentId"].ToString(), c["Parameter"] as Dictionary<string, object>);
                    ChangedFragment();
                    break;

                case "Back":
                    var q = (param as Dictionary<string, object>);
                    // Back accepts a null param or one without the key, and then passes a null
                    // response.
                    object response = (q != null && q.ContainsKey("Response")) ? q["Response"] : null;
                    await GoBackPageAsync(response);
                    ChangedFragment();
                    break;

                case "BackToTargetFragment":
                    var b = param as Dictionary<string, object>;
                    // A param without a FragmentId key is ignored, and Response is optional.
                    if (b == null || !b.ContainsKey("FragmentId")) break;
                    string target = b["FragmentId"].ToString();
                    object backResponse = b.ContainsKey("Response") ? b["Response"] : null;
                    await GoBackPageAsync(target, backResponse);
                    ChangedFragment();
                    break;

                case "HeaderStyleRefresh":
                    // Each style refresh is skipped when param or the target part is null. A param
                    // of another type reaches the refresh method as null through the as-cast.
                    if (param == null || Header == null) break;
                    Header.GetViewModel().RefreshHeaderStyle(param as HeaderStyleBase);
                    break;

                case "FooterStyleRefresh":
                    if (param == null || Footer == null) break;
                    Footer.GetViewModel().RefreshFooterStyle(param as FooterStyleBase);
                    break;

                case "PanelStyleRefresh":
                    if (param == null || Panel == null) break;
                    Panel.GetViewModel().RefreshPanelStyle(param as PanelStyleBase);
                    break;

                case "PanelClose":
                    ClosePanel();
                    break;

                case "FlickMenuOpen":
                    // The flick menu cases need FlickMenuPageViewModel to be attached.
                    FlickMenuPageViewModel.IsOpenFlickMenu = true;
                    break;

                case "FlickMenuClose":
                    FlickMenuPageViewModel.IsOpenFlickMenu = false;
                    break;

                case "FlickMenuEnable":
                    FlickMenuPageViewModel.IsEnabledFlickMenu = true;
                    break;

                case "FlickMenuDisable":
                    FlickMenuPageViewModel.IsEnabledFlickMenu = false;
                    break;

                case "DialogShow":
                    // The callback is kept until a DialogClose that is not for a sub-dialog, or a
                    // ProgressDialogClose. A later DialogShow or ProgressDialogShow replaces it,
                    // while SubDialogShow leaves it alone.
                    DialogNotifyMessage message = param as DialogNotifyMessage;

                    // 常駐処理を用意
                    contentViewModelCallback = message.ContentViewModelCallbackAction;

                    ShowDialog(message.DialogId, message.Parameter, message.CompletedAction);
                    break;

                case "SubDialogShow":
                    DialogNotifyMessage subMessage = param as DialogNotifyMessage;
                    ShowSubDialog(subMessage.DialogId, subMessage.Parameter, subMessage.CompletedAction);
                    break;

                case "DialogClose":
                    // When a sub-dialog is showing, only it is closed and the stored callback is
                    // kept. Otherwise CloseDialog closes both the main and progress dialogs, and
                    // the callback runs once before being cleared.
                    if (IsShowSubDialog)
                    {
                        CloseSubDialog(param);
                        break;
                    }
                    else
                    {
                        CloseDialog(param);

                        if (contentViewModelCallback == null) break;
                        contentViewModelCallback.Invoke();
                        contentViewModelCallback = null;
                    }
                    break;

                case "ProgressDialogShow":
                    DialogNotifyMessage progMessage = param as DialogNotifyMessage;

                    // 常駐処理を用意
                    contentViewModelCallback = progMessage.ContentViewModelCallbackAction;
                    ShowProgressDialog(progMessage.DialogId, progMessage.Parameter, progMessage.CompletedAction);
                    break;

                case "ProgressDialogClose":
                    CloseProgressDialog(param);

                    // The callback runs after the progress dialog is closed and disposed. It is
                    // then cleared so it runs only once.
                    if (contentViewModelCallback == null) break;
                    contentViewModelCallback.Invoke();
                    contentViewModelCallback = null;
                    break;

                case "ViewModelToView":
                    // The param goes to the content view itself, not to its view model.
                    Content.ReciveMessage(param);
                    break;

                case "ViewModelToDialog":
                    if (Dialog == null) break;
                    // The param reaches only the main dialog's view model, never a sub-dialog's.
                    Dialog.GetViewModel().ReciveNotifyFronContentViewModel(param);
                    break;

                case "HeaderChange":
                    var item = param as Dictionary<string, object>;
                    if (item == null) break;
                    // The HeaderStyle and ContextMenuStyle entries are optional. Missing ones
                    // reach CreateHeader as null.
                    var headerStyle = item.ContainsKey("HeaderStyle") ? item["HeaderStyle"] as HeaderStyleBase : null;
                    var contextMenuStyle = item.ContainsKey("ContextMenuStyle") ? item["ContextMenuStyle"] as ContextMenuStyleBase : null;
                    ChangeHeader(headerStyle, contextMenuStyle);
                    break;

                case "HeaderClose":
                    CloseHeader();
                    break;

                default:
                    // Every other type goes to the overridable ReciveNotify, so subclasses can
                    // handle their own notification types.
                    ReciveNotify(notifyType, param);
                    break;
            }
        }

        /// <summary>
        /// GoBackPageAsync()Methodの中で実行される処理を記載する
        /// </summary>
        protected virtual void PreProcessBackFragment()
        {

        }
        /// <summary>
        /// ChangeNextFragment()Methodの実行後に実行される処理を記載する
        /// </summary>
        protected virtual void ChangedFragment()
        {

        }

        /// <summary>
        /// 破棄処理
        /// </summary>
        public void Destroy()
        {
        }

        /// <summary>
        /// 各部品にバインディングソースを設定する共通メソッド
        /// </summary>
        /// <param name="page"></param>
        /// <param name="isBindingHeaderOnly"></param>
        private void BindingPage(NavigationItem page, bool isBindingHeaderOnly = false)
        {
            // Each part's NotifyAction is wired to ReciveNotifyToMain before the part is assigned.
            // In header-only mode the content and footer are still rewired, but Content and Footer
            // are not replaced.
            if (page.Header != null)
            {
                // メインページにReceiveNotify(...)を通知する
                page.Header.GetViewModel().NotifyAction =ReciveNotifyToMain;
            }
            Header = page.Header;

            if (page.Content != null)
            {
                // メインページにReceiveNotify(...)を通知する
                page.Content.GetViewModel().NotifyAction =ReciveNotifyToMain;
            }
            if (!isBindingHeaderOnly)
                Content = page.Content;
 
            if (page.Footer != null)
            {
                // The footer width follows PageWidth at bind time.
                page.Footer.WidthRequest = PageWidth;

                // メインページにReceiveNotify(...)を通知する
                page.Footer.GetViewModel().NotifyAction = ReciveNotifyToMain;
            }
            if (!isBindingHeaderOnly)
                Footer = page.Footer;
        }

    }
}
