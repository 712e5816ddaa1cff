/*
 * Shows the inverters from the application-wide inverter list. When one is tapped, it looks up the
 * troubleshoot download status for that inverter and either opens screen G3102 with local data or
 * offers a download first. Initialize fills the list and creates ItemTappedCommand, so it must run
 * before any tap is handled. A confirmed download goes through AutoLoginAsync into
 * DownloadTroubleshoot, which shows a cancelable progress dialog. On success it rebuilds the list
 * from the refreshed inverter list, navigates, and may clear the stored update flag. Dispose
 * empties the list and drops the command.
 */
using DriveWizard.Application;
using static DriveWizard.Application.ResourceDefine;
using DriveWizard.Base;
using DriveWizard.Component.Database;
using DriveWizard.Model.Basic;
using DriveWizard.Model.Document;
using DriveWizard.UI.Control;
using DriveWizard.UI.Fragment.Header;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Ixbeza.Xamarin.Framework.Base;
using DriveWizard.Utils;

namespace DriveWizard.UI.Fragment.Document
{
    public class InverterModelSelectIndexViewModel : FragmentViewModelBase
    {
        /// <summary>
        /// Bound list of inverters. Initialize fills it, a successful download clears and refills
        /// it, and Dispose sets it to null.
        /// </summary>
        public ObservableCollection<InverterItem> InverterItems { get; set; }

        /// <summary>
        /// Stays null until Initialize assigns it; its parameter is expected to be the
        /// ItemTappedEventArgs of the list tap.
        /// </summary>
        public DelegateCommand<Object> ItemTappedCommand { get; set; }

        public InverterModelSelectIndexViewModel()
        {
            InverterItems = new ObservableCollection<InverterItem>();

            // The overflow menu holds a single help entry, which opens from the header's Function1
            // button set in Initialize.
            ContextMenuStyle = new ContextMenuStyle()
            {
                new ContextMenuItem()
                {
                    Id = "M0004",
                    Text = ResourceUtil.GetString(DriveWizard.Application.ResourceDefine.Strings.option_menu_help),
                    Action = () => { ShowHelp(); }
                },
            };
        }

        public override void Initialize(Dictionary<string, object> param)
        {
            using (var model = new InverterModel())
            {
                // Items are appended in the order the shared inverter list holds them, without
                // clearing the collection first.
                foreach (var item in ApplicationInformation.GetInstance().GetInverterList().InverterList)
                {
                    InverterItems.Add(item);
                }
            }

            // NEWマークから削除
            PreferenceUtil.PutDisplayNewIconFlag(false);

            // ヘッダ部表示情報
            HeaderStyle = new ActionBarStyle()
            {
                NavigationIcon = "ic_menu_back.png",
                Title = string.Format(
                            ResourceUtil.GetString(Strings.mechselectindex_main_title)
                            + "\n"
                            + ResourceUtil.GetString(Strings.mechselectindex_title)),
                Function1Icon = "ic_menu_moreoverflow_normal_holo_dark.png",
                Function1Action = () => { ShowContextMenu(); }
            };

            // Navigation starts only when the tapped item is an InverterItem; a tap on any other
            // kind of item does nothing.
            ItemTappedCommand = new DelegateCommand<Object>((p) =>
            {
                var item = (p as ItemTappedEventArgs).Item as InverterItem;
                // The document type sent to the status lookup is fixed at 1 here, while
                // CheckInverterVersion sends -1.
                int docType = 1;
                if (item != null) { NavigateDocumentIndex(docType, item); }
            });
        }

        protected override void Dispose(bool disposing)
        {
            // Only a managed dispose empties and releases the list and the command; the base class
            // is called afterwards in either case.
            if (disposing)
            {
                InverterItems.Clear();
                InverterItems = null;
                ItemTappedCommand = null;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// ドキュメントインデックス画面へ遷移する処理
        /// </summary>
        /// <param name="docType">ユーザコードから変換したドキュメントタイプ</param>
        /// <param name="item">選択したインバータの情報</param>
        private async void NavigateDocumentIndex(int docType, InverterItem item)
        {
            // Being async void, this method runs on its own after the command fires it, so the tap
            // handler returns before the user answers any dialog.
            using (new DocumentModel())
            {
                // The status picks the branch: -1 does nothing; 1 opens local data at once; 0 asks
                // to download and does nothing on cancel; 2 and 3 ask to download and fall back to
                // local data on cancel. Any other value does nothing.
                int downloadStatus = DbApi.GetTroubleshootDownloadStatus(docType, item.SrgKey);

                switch (downloadStatus)
                {
                    case -1:
                        // ドキュメント情報が存在しない機種コードの場合
                        // 処理なし
                        break;
                    case 0:
                        // 未ダウンロード状態の場合
                        if (await ShowConfirmDialogAsync(
                            ResourceUtil.GetString(Strings.dialog_download_troubleshoot_title),
                            ResourceUtil.GetString(Strings.dialog_download_troubleshoot_message),
                            ResourceUtil.GetString(Strings.dialog_download_troubleshoot_positive),
                            ResourceUtil.GetString(Strings.dialog_button_cancel)))
                        {
                            // リモートアクセス処理の自動ログインからデータダウンロード
                            await AutoLoginAsync(() => { DownloadTroubleshoot(item); });
                        }

                        break;
                    // Uses the same dialog texts as status 0, but declining still opens the stored
                    // documents instead of staying on this screen.
                    case 3:
                        // ダウンロード未完了かつQR地域設定変更の場合
                        if (await ShowConfirmDialogAsync(
                            ResourceUtil.GetString(Strings.dialog_download_troubleshoot_title),
                            ResourceUtil.GetString(Strings.dialog_download_troubleshoot_message),
                            ResourceUtil.GetString(Strings.dialog_download_troubleshoot_positive),
                            ResourceUtil.GetString(Strings.dialog_button_cancel)))
                        {
                            // リモートアクセス処理の自動ログインからデータダウンロード
                            await AutoLoginAsync(() => { DownloadTroubleshoot(item); });
                        }
                        else
                        {
                            // ローカルデータから表示（リモート名取得は取得済みと判断）
                            Dictionary<string, object> param = new Dictionary<string, object>();
                            // Every path to G3102 hands the tapped item over under the key
                            // "InverterItem".
                            param.Add("InverterItem", item);

                            GoNext("G3102", param);
                        }

                        break;
                    case 1:
                        // ダウンロード済み（検索文書あり）、リモート名なし
                        // ローカルデータから表示
                        Dictionary<string, object> paramDocumentIndex = new Dictionary<string, object>();
                        paramDocumentIndex.Add("InverterItem", item);
                        GoNext("G3102", paramDocumentIndex);

                        break;
                    // Uses the locale-change title and message instead of the download ones, with
                    // the same download button text.
                    case 2:
                        // ダウンロード済み（検索文書あり）、リモート名あり
                        if (await ShowConfirmDialogAsync(
                            ResourceUtil.GetString(Strings.dialog_change_troubleshoot_locale_title),
                            ResourceUtil.GetString(Strings.dialog_change_troubleshoot_locale_message),
                            ResourceUtil.GetString(Strings.dialog_download_troubleshoot_positive),
                            ResourceUtil.GetString(Strings.dialog_button_cancel)))
                        {
                            // リモートアクセス処理の自動ログインからデータダウンロード
                            await AutoLoginAsync(() => { DownloadTroubleshoot(item); });
                        }
                        else
                        {
                            // ローカルデータから表示
                            Dictionary<string, object> paramDocumentList = new Dictionary<string, object>();
                            paramDocumentList.Add("InverterItem", item);

                            GoNext("G3102", paramDocumentList);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// トラブルシューティング情報のダウンロード処理
        /// </summary>
        /// <param name="item">選択したインバータの情報</param>
        private async void DownloadTroubleshoot(InverterItem item)
        {
            // The model stays alive for the whole download so the progress dialog's cancel
            // callback can reach it.
            using (var model = new DocumentModel())
            {
                var title = ResourceUtil.GetString(Strings.dialog_download_troubleshoot_title);
                var text = ResourceUtil.GetString(Strings.dialog_progress_download_message);
                // The callback cancels only when it receives a boolean false; a null or true
                // result leaves the download running.
                ShowProgressDialog(title, text, (res) =>
                {
                    if (res != null && (bool)res == false)
                    {
                        model.CancelDownloadTroubleshoot();
                    }
                });

                // トラブルシューティング情報のダウンロード処理
                List<string> errorModel = new List<string>();
                errorModel.Add(item.ProductModel);

                // The download is keyed by the item's SrgKey and returns a status code, which the
                // switch below maps to a message.
                int result = await model.DownloadTroubleshootInfoAsync(item.SrgKey);

                // The progress dialog is closed as soon as the download returns, before any
                // success or error message is shown.
                CloseDialog();

                switch (result)
                {
                    case 0:
                        // ダウンロード成功の場合、結果メッセージ表示して、ドキュメント情報のデータに更新
                        ToastUtil.ShowToast(Strings.dialog_information_success_troubleshoot);

                        // The inverter list is fetched again after the download. The item is
                        // swapped for the fresh entry with the same SrgKey, and the old item is
                        // kept if none matches.
                        var inverters = ApplicationInformation.GetInstance().GetInverterList();
                        int inverterSrgKey = item.SrgKey;
                        InverterItems.Clear();
                        foreach (var inverter in inverters.InverterList)
                        {
                            InverterItems.Add(inverter);
                            if (inverter.SrgKey == inverterSrgKey)
                            {
                                item = inverter;
                            }
                        }

                        // G3102に遷移
                        Dictionary<string, object> param = new Dictionary<string, object>();
                        param.Add("InverterItem", item);

                        // Navigation is requested before the update flag is checked, so the flag
                        // work below runs after GoNext returns.
                        GoNext("G3102", param);

                        // 最新情報の更新フラグをOFFにする
                        if (DbUpdateStatus.Load())
                        {
                            // The flag is left set while any inverter still reports status 0 or 3.
                            // For example, statuses 1, 2, 0 stop the loop at the third inverter
                            // and keep the flag, while statuses 1, 1 lead to save(false).
                            bool isUpdateLinearDrive = false;
                            foreach (var inverter in inverters.InverterList)
                            {
                                // Each inverter id is turned into its key before the status check,
                                // and CheckInverterVersion may replace that key.
                                var db = DbUtil.GetInverterSrgKey(inverter.InverterId);
                                int checkVersion = CheckInverterVersion(db);
                                if (checkVersion == 0 || checkVersion == 3)
                                {
                                    isUpdateLinearDrive = true;
                                    break;
                                }
                            }

                            if (isUpdateLinearDrive == false)
                            {
                                DbUpdateStatus.save(false);
                            }
                        }

                        break;
                    // Codes 21, 25 and 26 each show their own message. Codes 27, 28 and any
                    // unlisted code share the troubleshoot-failure message, and code 29 shows
                    // nothing.
                    case 21:
                        await ShowErrorDialogAsync(Strings.dialog_error_timeout);
                        break;
                    case 25:
                        await ShowErrorDialogAsync(Strings.dialog_error_qr_troubleshoot_failed);
                        break;
                    case 26:
                        await ShowErrorDialogAsync(Strings.dialog_error_not_use_model_info);
                        break;
                    case 27:
                        await ShowErrorDialogAsync(Strings.dialog_error_get_troubleshoot);
                        break;
                    case 28:
                        await ShowErrorDialogAsync(Strings.dialog_error_get_troubleshoot);
                        break;
                    case 29:
                        break;
                    default:
                        await ShowErrorDialogAsync(Strings.dialog_error_get_troubleshoot);
                        break;
                }
            }
        }

        /// <summary>
        /// バージョンチェック処理
        /// </summary>
        /// <param name="inverterManagerId">選択インバータID</param>
        /// <returns>ダウンロード状態</returns>
        public int CheckInverterVersion(int inverterManagerId)
        {
            // When DebugUtil.GetCheckInverterId returns false, the passed id is ignored and the
            // key looked up for "0A70" is used instead, so every call checks that same key.
            if (!DebugUtil.GetCheckInverterId())
            {
                inverterManagerId = DbUtil.GetInverterSrgKey("0A70");
            }
            // Sends -1 as the document type, unlike the value 1 used when an inverter is tapped.
            int downloadStatus = DbApi.GetTroubleshootDownloadStatus(-1, inverterManagerId);

            return downloadStatus;
        }
    }
}
