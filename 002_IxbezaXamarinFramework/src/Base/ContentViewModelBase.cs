/*
 * Base view model for content views. Navigation, header, footer, panel and flick-menu control, and
 * dialog requests are each sent as a SendNotify call with a string key and a payload, so the view
 * model never touches the view directly. The dialog methods first disable the flick menu and pass
 * a callback that re-enables it when the dialog closes. ShowDialogAsync makes the callback-based
 * dialog awaitable by polling a flag. The alert, confirm and action-sheet helpers use Prism's
 * IPageDialogService, held in DialogService.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Prism.Services;
using Ixbeza.Xamarin.Framework;

namespace Ixbeza.Xamarin.Framework.Base
{
    public class ContentViewModelBase : ViewModelBase
    {
        /// <summary>
        /// Internal, so it can only be assigned from inside this assembly. While it is null, the
        /// Prism dialog helpers below show nothing and return their defaults.
        /// </summary>
        internal IPageDialogService DialogService;
        public bool IsMainPage { get; set; }
        public bool IsKeepInstance { get; set; }

        /// <summary>
        /// Dialog close callbacks compare this with Equals, so it must be non-null before any
        /// dialog is shown.
        /// </summary>
        public string FragmentId { get; set; }
        public string ParentId { get; set; }

        /// <summary>
        /// All styles default to null, and the Refresh methods send whatever value is current,
        /// including null.
        /// </summary>
        public HeaderStyleBase HeaderStyle { get; set; } = null;
        public FooterStyleBase FooterStyle { get; set; } = null;
        public PanelStyleBase PanelStyle { get; set; } = null;
        public FlickMenuStyleBase FlickMenuStyle { get; set; } = null;

        public ContextMenuStyleBase ContextMenuStyle { get; set; } = null;

        public bool IsNaviMenu { get; set; } = false;

        #region ContentView遷移

        /// <summary>
        /// ContentViewの遷移。
        /// </summary>
        public virtual void GoNext(string fragmentId, object param = null)
        {
            // The payload carries the target id and a parameter. A null param becomes an empty
            // dictionary, so the receiver always gets a non-null Parameter.
            var par = new Dictionary<string, object>
            {
                { "FragmentId", fragmentId },
                { "Parameter", param ?? new Dictionary<string, object>() },
            };
            SendNotify("Next", par);
        }

        /// <summary>
        /// Same payload shape as GoNext but sent under the "ChangeNext" key. Unlike GoNext, it is
        /// not virtual, so subclasses cannot redirect it.
        /// </summary>
        protected void ChangeNext(string fragmentId, object param = null)
        {
            var par = new Dictionary<string, object>
            {
                { "FragmentId", fragmentId },
                { "Parameter", param ?? new Dictionary<string, object>() },
            };
            SendNotify("ChangeNext", par);
        }





        /// <summary>
        /// 前のContentViewに戻る。
        /// </summary>
        public void GoBack(object response = null)
        {
            // A null response is sent as is under "Response".
            var par = new Dictionary<string, object>
            {
                { "Response", response }
            };
            SendNotify("Back", par);
        }

        /// <summary>
        /// ContentView表示時に呼び出される処理。
        /// </summary>
        /// <param name="responce">小タスク実行時のRespnse</param>
        public virtual void Active(object responce) { }

        /// <summary>
        /// The default implementation awaits a 1 ms delay, so it completes asynchronously even when
        /// not overridden.
        /// </summary>
        public virtual async Task ActiveAsync(object responce)
        {
            await Task.Delay(1);
        }
        internal void UpdateActiveViewModel()
        {
            // Internal entry point that passes this instance to the protected ActiveViewModel
            // hook.
            ActiveViewModel(this);
        }
        protected virtual void ActiveViewModel(ContentViewModelBase vm) { }
        #endregion

        #region ヘッダーフッター制御

        /// <summary>
        /// ヘッダースタイルを通知
        /// </summary>
        protected void RefreshHeaderStyle()
        {
            SendNotify("HeaderStyleRefresh", HeaderStyle);
        }

        /// <summary>
        /// フッタースタイルを通知
        /// </summary>
        protected void RefreshFooterStyle()
        {
            SendNotify("FooterStyleRefresh", FooterStyle);
        }

        /// <summary>
        /// パネルを閉じる
        /// </summary>
        protected void ClosePanel()
        {
            SendNotify("PanelClose", null);
        }

        /// <summary>
        /// パネルスタイルを通知 
        /// </summary>
        protected void RefreshPanelStyle()
        {
            SendNotify("PanelStyleRefresh", PanelStyle);
        }

        /// <summary>
        /// フリックメニューを開く
        /// </summary>
        protected void OpenFlickMenu()
        {
            SendNotify("FlickMenuOpen", null);
        }

        /// <summary>
        /// フリックメニューを閉じる
        /// </summary>
        protected void CloseFlickMenu()
        {
            SendNotify("FlickMenuClose", null);
        }

        /// <summary>
        /// フリックメニューを使用可能にする
        /// </summary>
        protected void EnableFlickMenu()
        {
            SendNotify("FlickMenuEnable", null);
        }

        /// <summary>
        /// フリックメニューを使用不可にする
        /// </summary>
        protected void DisableFlickMenu()
        {
            SendNotify("FlickMenuDisable", null);
        }

        public virtual void RefreshFlickMenuStyle(FlickMenuStyleBase style) { }
        #endregion

        #region ダイアログ関連

        public async Task<object> ShowDialogAsync(string dialogId, Dictionary<string, object> param = null)
        {
            // The flick menu stays disabled until the dialog's completion callback re-enables it.
            DisableFlickMenu();

            object response = null;
            // Both locals are captured by the completion lambda. The lambda writes the result and
            // sets the flag that the loop below waits on.
            var isClosed = false;
            var dialogMessage = new DialogNotifyMessage
            {
                DialogId = dialogId,
                Parameter = param,
                CompletedAction = (res) =>
                {
                    // The flick menu is re-enabled only when a FlickMenuStyle is set or FragmentId
                    // equals this fixed id; otherwise it stays disabled after the dialog closes.
                    if (this.FlickMenuStyle != null || FragmentId.Equals("M0002")) { EnableFlickMenu(); }
                    response = res;
                    isClosed = true;
                },
            };
            SendNotify("DialogShow", dialogMessage);
            //閉じられるのを待つ
            while (!isClosed)
            {
                // Polls every 1 ms. If the dialog side never invokes CompletedAction, this task
                // never completes.
                await Task.Delay(1);
            }

            return response;
        }

        public void ShowDialog(string dialogId, Dictionary<string, object> param = null, Action<object> completedAction = null)
        {
            DisableFlickMenu();

            // Does not wait for the dialog. The caller's completedAction and the flick-menu
            // restore callback travel as separate fields, so the restore happens whether or not
            // the caller passes an action.
            var dialogMessage = new DialogNotifyMessage
            {
                DialogId = dialogId,
                Parameter = param,
                CompletedAction = completedAction,
                ContentViewModelCallbackAction = () => { if (this.FlickMenuStyle != null || FragmentId.Equals("M0002")) { EnableFlickMenu(); } },
            };
            SendNotify("DialogShow", dialogMessage);
        }

        /// <summary>
        /// Same as ShowDialog, but sent under "ProgressDialogShow", and param and completedAction
        /// have no defaults.
        /// </summary>
        public void ShowProgressDialog(string dialogId, Dictionary<string, object> param, Action<object> completedAction)
        {
            DisableFlickMenu();

            var dialogMessage = new DialogNotifyMessage
            {
                DialogId = dialogId,
                Parameter = param,
                CompletedAction = completedAction,
                ContentViewModelCallbackAction = () => { if (this.FlickMenuStyle != null || FragmentId.Equals("M0002")) { EnableFlickMenu(); } },
            };
            SendNotify("ProgressDialogShow", dialogMessage);
        }

        public void CloseDialog(object response = null)
        {
            // Dispose also calls this with null.
            SendNotify("DialogClose", response);
        }
        #endregion

        #region Prism標準ダイアログ機能

        /// <summary>
        /// 情報ダイアログを表示する。
        /// </summary>
        protected async Task ShowInformationDialogAsync(string title, string message, string buttonText)
        {
            if (DialogService != null)
            {
                await DialogService.DisplayAlertAsync(title, message, buttonText);
            }
        }

        /// <summary>
        /// 確認ダイアログを表示する。
        /// </summary>
        protected async Task<bool> ShowConfirmDialogAsync(string title, string message, string acceptButtonText, string cancelButtonText)
        {
            // Starts as false, so a missing DialogService reads the same as the user pressing
            // cancel.
            var result = false;
            if (DialogService != null)
            {
                result = await DialogService.DisplayAlertAsync(title, message, acceptButtonText, cancelButtonText);
            }
            return result;
        }

        /// <summary>
        /// エラーダイアログを表示する。
        /// </summary>
        protected async Task ShowErrorDialogAsync(string title, string message, string buttonText)
        {
            if (DialogService != null)
            {
                await DialogService.DisplayAlertAsync(title, message, buttonText);
            }
        }

        /// <summary>
        /// 選択ダイアログを表示する。
        /// </summary>
        protected async Task<string> ShowSelectDialogAsync(string title, string cancel, string[] sheets)
        {
            if (DialogService != null)
            {
                // Each button's action writes its own text into result. Example: cancel "Cancel"
                // with sheets {"A","B"} gives three buttons, and tapping "B" returns "B". If no
                // button action runs, the empty string is returned.
                var result = string.Empty;
                var buttons = new List<IActionSheetButton>();
                // The cancel button is added only when its text is not null, empty or whitespace.
                if (!string.IsNullOrWhiteSpace(cancel))
                {
                    buttons.Add(ActionSheetButton.CreateCancelButton(cancel, () => result = cancel));

                }
                foreach (var sheet in sheets)
                {
                    buttons.Add(ActionSheetButton.CreateButton(sheet, () => result = sheet));
                }

                await DialogService.DisplayActionSheetAsync(title, buttons.ToArray());

                return result;
            }
            // Null means there is no dialog service, which is kept separate from the empty string
            // meaning no button action ran.
            return null;
        }

        #endregion

        /// <summary>
        /// Calls NotifyAction directly with the "ViewModelToView" key. Nothing is sent while
        /// NotifyAction is null.
        /// </summary>
        protected void SendMessage(object message)
        {
            if (NotifyAction != null)
            {
                NotifyAction.Invoke("ViewModelToView", message);
            }
        }

        /// <summary>
        /// Sends under the "ViewModelToDialog" key. Nothing is sent while NotifyAction is null.
        /// </summary>
        protected void SendNotifyToDialog(object param)
        {
            if (NotifyAction != null)
            {
                NotifyAction.Invoke("ViewModelToDialog", param);
            }
        }

        public virtual void OnResume() { }

        public virtual void OnSleep() { }

        #region Disppose


        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // CloseDialog and the Disposing hook run before NotifyAction, the styles and
                // DialogService are cleared, so overrides of Disposing can still use them.
                CloseDialog(null);
                Disposing();
                NotifyAction = null;
                HeaderStyle = null;
                FooterStyle = null;
                // Clear empties the list instance itself, so any other holder of this same
                // ContextMenuStyleBase also sees it emptied.
                ContextMenuStyle?.Clear();
                ContextMenuStyle = null;
                DialogService = null;
            }
            base.Dispose(disposing);
        }

        protected virtual void Disposing() { }

        public virtual void PanelUpDown(bool isUp) { }


        #endregion

    }
}
