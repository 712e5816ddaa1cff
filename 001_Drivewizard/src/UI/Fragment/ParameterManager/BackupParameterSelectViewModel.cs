/*
 * Runs the parameter manager's backup selection screen. It shows up to 100 backups passed in by
 * the caller, lets the user tick rows up to a limit set by the menu, and runs that menu's action
 * when the footer button is pressed. Initialize must run first: it reads MenuId and
 * BackupParameter, fills BackupParameters through UpdateBuckupParameter and sets mCheckNumber. The
 * tap command applies the limit by flipping IsChecked on the shared row objects. ReceiveNotify
 * marks filter mode by changing BackupCategoryName, which the tap command checks. The footer
 * action dispatches on mMenuId; the difference path builds rows with CreateDifferenceData and
 * opens G5204.
 */
namespace DriveWizard.UI.Fragment.ParameterManager
{
    using DriveWizard.Application;
    using static DriveWizard.Application.ApplicationEnum;
    using static DriveWizard.Application.ResourceDefine;
    using DriveWizard.Component.Database;
    using DriveWizard.Component.IO.WebControl;
    using DriveWizard.DependencyServices;
    using DriveWizard.IO.WebControl;
    using DriveWizard.Model.Parameter;
    using DriveWizard.UI.Control;
    using DriveWizard.UI.Fragment.Footer;
    using DriveWizard.UI.Fragment.Header;
    using DriveWizard.UI.Fragment.ParameterManager.Base;
    using DriveWizard.Utils;
    using Prism.Commands;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Threading.Tasks;
    using Xamarin.Forms;
    using Ixbeza.Xamarin.Framework.Base;

    /// <summary>
    /// パラメータバックアップ（選択モード）ViewModelクラス
    /// </summary>
    public class BackupParameterSelectViewModel : BackupParameterViewModelBase
    {
        /// <summary>選択可能数</summary>
        private readonly int MaxRows;

        /// <summary>チェック最大数</summary>
        private int mCheckNumber;

        /// <summary>メニューID</summary>
        private string mMenuId;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public BackupParameterSelectViewModel()
            : base()
        {
            // Caps the number of rows UpdateBuckupParameter shows. It is also the check limit for
            // multi-select menus, so with at most 100 rows that limit is never reached.
            this.MaxRows = 100;

            // 初期化
            this.BackupCategoryName = ResourceUtil.GetString(Strings.sub_title_backup_manager_select);
            // Holds the visible rows: backup rows plus a trailing spacer. The tap command, the
            // footer checks and every action read their IsChecked flags from here.
            this.BackupParameters = new ObservableCollection<BackupParameterData>();

            // OnTapCommandアクションバインド
            this.ItemTappedCommand = new DelegateCommand<object>(p =>
            {
                // The command parameter arrives as object. If it is not an ItemTappedEventArgs, or
                // its item is not a BackupParameterData, the null-conditional chain below makes
                // the tap do nothing.
                var args = p as ItemTappedEventArgs;

                var groupBackupData = args?.Item as BackupParameterData;

                // Only backup rows can be ticked; taps on header or spacer rows are ignored.
                if (groupBackupData?.DataType == BackupParameterData.RowDataType.BackupRarameterRow)
                {
                    // Counts ticks among visible rows before this tap changes anything; only the
                    // two-item limit below uses it.
                    var status = this.BackupParameters.Count(x => x.IsChecked);

                    // Unticking is always allowed, whatever the menu's limit.
                    if (groupBackupData.IsChecked)
                    {
                        // チェックが付いている場合は、はずす
                        groupBackupData.IsChecked = false;
                    }
                    else if (this.mCheckNumber == 1)
                    {
                        // 対象を決めて選択したリストから単一選択
                        foreach (var item in this.BackupParameters)
                        {
                            // Single-select mode behaves like a radio button: all visible ticks
                            // are cleared before the tapped row is ticked.
                            item.IsChecked = false;
                        }

                        // Filter mode is recognised only by the category title that ReceiveNotify
                        // sets. While filtering, ticks on backups hidden by the filter are cleared
                        // too, so no hidden selection survives.
                        if (this.BackupCategoryName.Equals(ResourceUtil.GetString(Strings.category_title_filtering)))
                        {
                            // フィルター時は、対象のリストから外してチェックを外す
                            foreach (var backup in this.OrgBackupParameterList)
                            {
                                backup.IsChecked = false;
                            }
                        }

                        // The row was unticked on entry (the first branch handles ticked rows), so
                        // after clearing this always ends with the row ticked.
                        groupBackupData.IsChecked = !groupBackupData.IsChecked;
                    }
                    else if (this.mCheckNumber == 2)
                    {
                        // Difference mode allows two ticks; a third tap on an unticked row is
                        // ignored. For example, with rows A and B ticked, tapping C returns here
                        // and leaves C unticked.
                        if (status >= 2)
                        {
                            return;
                        }

                        // While filtering, only ticks on backups outside the visible list are
                        // cleared. Visible ticks stay, so up to two can be kept.
                        if (this.BackupCategoryName.Equals(ResourceUtil.GetString(Strings.category_title_filtering)))
                        {
                            // フィルター時は、対象のリストから外してチェックを外す
                            foreach (var backup in this.OrgBackupParameterList)
                            {
                                // Finds a hidden backup by matching BackupNo against the visible
                                // rows.
                                var data = this.BackupParameters.FirstOrDefault(x => x.BackupNo == backup.BackupNo);
                                if (data == null)
                                {
                                    backup.IsChecked = false;
                                }
                            }
                        }

                        groupBackupData.IsChecked = !groupBackupData.IsChecked;
                    }
                    else
                    {
                        // Any other limit, MaxRows or an unset zero for an unlisted menu, toggles
                        // freely.
                        groupBackupData.IsChecked = !groupBackupData.IsChecked;
                    }
                }
            });
            
            // HeaderStyle初期化
            this.HeaderStyle = new ActionBarStyle
            {
                NavigationIcon = "ic_menu_back.png",
                NavigationAction = () =>
                {
                    // Going back with null returns no selection.
                    this.GoBack(null);
                },
                Title = $"{ResourceUtil.GetString(Strings.action_bar_title_parameter_manager)}\n{ResourceUtil.GetString(Strings.title_backup_manager)}",
                Function1Icon = "ic_menu_moreoverflow_normal_holo_dark.png",
                Function1Action = () =>
                {
                    // Opens the context menu built below, which holds only the help entry.
                    this.ShowContextMenu();
                },
                Function2Icon = "ic_menu_search_mtrl_alpha.png",
                Function2Action = () =>
                {
                    // Opens the filter bar. A filter string later arrives through ReceiveNotify as
                    // a "BackupFilter" notification.
                    this.ShowBackupFilterBar();
                }
            };

            // FooterStyle初期化
            this.FooterStyle = new OperationFooterStyle
            {
                IsNativeButtonStyle = true,
                Function1Name = ResourceUtil.GetString(Strings.action_panel_select),
                Function1Action = this.OperationFotterButtonAction,
                IsEnabledFunction1 = false
            };

            // ContextMenuStyle初期化
            var menu = new ContextMenuStyle();

            // Help is the only context menu entry on this screen.
            menu.Add(new ContextMenuItem
            {
                Id = "M0004",
                Text = ResourceUtil.GetString(Strings.option_menu_help),
                Action = () =>
                {
                    this.ShowHelp();
                }
            });

            this.ContextMenuStyle = menu;
        }

        /// <summary>
        /// 初期表示
        /// 生成直後に引数付きで振られる
        /// </summary>
        /// <param name="param">指定画面に渡すパラメータ</param>
        public override void Initialize(Dictionary<string, object> param)
        {
            // Without a MenuId the id is empty, the switch below matches no case, the list stays
            // empty and taps use the free-toggle branch.
            this.mMenuId = param.ContainsKey("MenuId") ? param["MenuId"].ToString() : string.Empty;
            
            // 設定済みオブジェクトのある場合
            this.OrgBackupParameterList = param.ContainsKey("BackupParameter") ? param["BackupParameter"] as List<BackupParameterData> : new List<BackupParameterData>();

            // メニューにバインドするロジックを記述
            switch (this.mMenuId)
            {
                // Both backup menus use single selection and return the chosen backup to the
                // previous screen.
                case "M0011": // バックアップ
                case "M0012": // バックアップ（最終バックアップ）
                    // The list must be loaded before the active backup is looked up below. The
                    // spacer row it adds reads FooterStyle, which the constructor has already
                    // built.
                    this.UpdateBuckupParameter();
                    this.mCheckNumber = 1;

                    // 現在選択中のD/Bファイルを選択状態にする
                    var paramKey = DependencyService.Get<IPreference>().GetActiveParamKey();
                    
                    // Pre-ticks the backup whose BackupNo equals the stored active parameter key.
                    // An empty key or no match leaves every row unticked, as UpdateBuckupParameter
                    // left them.
                    var activeBackup = this.BackupParameters.FirstOrDefault(x => x.BackupNo == paramKey);
                    if (string.IsNullOrEmpty(paramKey) == false && activeBackup != null)
                    {
                        activeBackup.IsChecked = true;
                    }

                    break;

                // Restore, delete, download and cloud delete take any number of rows. Every menu
                // except the backup ones relabels the footer button from "select" to "execute".
                case "M0021": // 復元
                    this.UpdateBuckupParameter();
                    this.mCheckNumber = MaxRows;
                    (this.FooterStyle as OperationFooterStyle).Function1Name = ResourceUtil.GetString(Strings.action_panel_execute);
                    break;

                case "M0022": // 削除
                    this.UpdateBuckupParameter();
                    this.mCheckNumber = MaxRows;
                    (this.FooterStyle as OperationFooterStyle).Function1Name = ResourceUtil.GetString(Strings.action_panel_execute);
                    break;

                case "M0023": // 差分表示
                    this.UpdateBuckupParameter();
                    // Difference needs exactly two ticks: the tap command stops at two and
                    // DifferenceBackup rejects fewer.
                    this.mCheckNumber = 2;
                    (this.FooterStyle as OperationFooterStyle).Function1Name = ResourceUtil.GetString(Strings.action_panel_execute);
                    break;

                case "M0025": // エクスポート
                    this.UpdateBuckupParameter();
                    // Export handles a single backup, so single selection matches ExportBackup,
                    // which uses only the first ticked row.
                    this.mCheckNumber = 1;
                    (this.FooterStyle as OperationFooterStyle).Function1Name = ResourceUtil.GetString(Strings.action_panel_execute);
                    break;

                case "M0031": // ダウンロード
                    this.UpdateBuckupParameter();
                    this.mCheckNumber = MaxRows;
                    (this.FooterStyle as OperationFooterStyle).Function1Name = ResourceUtil.GetString(Strings.action_panel_execute);
                    break;

                case "M0032": // 削除
                    this.UpdateBuckupParameter();
                    this.mCheckNumber = MaxRows;
                    (this.FooterStyle as OperationFooterStyle).Function1Name = ResourceUtil.GetString(Strings.action_panel_execute);
                    break;
            }
        }

        /// <summary>
        /// 通知受信
        /// </summary>
        /// <param name="notifyType">通知種別</param>
        /// <param name="message">通知本文</param>
        public override void ReceiveNotify(string notifyType, object message)
        {
            // A null message is ignored and leaves the list and title unchanged.
            if (notifyType == "BackupFilter")
            {
                // フィルターから戻ったタイミングでフィルター文字列を受け取る場合
                if (message != null)
                {
                    this.FilterBackupParameter(message.ToString(), GroupingType.None);
                    // Setting this title is what switches the tap command into filter mode.
                    this.BackupCategoryName = ResourceUtil.GetString(Strings.category_title_filtering);
                }
            }
            else if (notifyType == "HeaderClose")
            {
                // An empty filter string is passed with the header close, and the normal title is
                // restored, which ends filter mode for the tap command.
                this.FilterBackupParameter(string.Empty, GroupingType.None);
                this.BackupCategoryName = ResourceUtil.GetString(Strings.sub_title_backup_manager_select);
            }
        }

        /// <summary>
        /// フッターボタン処理
        /// </summary>
        protected virtual async void OperationFotterButtonAction()
        {
            // Checks only that the list has any rows, spacer included. Each action below checks
            // for ticked rows itself.
            if (this.BackupParameters.Any() == false)
            {
                await this.ShowErrorDialogAsync(Strings.dialog_error_no_checked);
                return;
            }

            switch (this.mMenuId)
            {
                case "M0011": // バックアップ
                case "M0012": // バックアップ（最終バックアップ）
                    // Takes the first ticked row in list order; single selection means at most one
                    // is ticked.
                    var backup = this.BackupParameters.FirstOrDefault(x => x.IsChecked == true);
                    if (backup != null)
                    {
                        // Hands the chosen backup back to the previous screen as the navigation
                        // result.
                        this.GoBack(backup);
                    }
                    else
                    {
                        await this.ShowErrorDialogAsync(Strings.dialog_error_no_checked);
                    }

                    break;

                case "M0021": // 復元
                    // The restore menu runs UploadBackup.
                    this.UploadBackup();
                    break;

                case "M0022": // 削除
                    this.RemoveBackup();
                    break;

                case "M0023": // 差分表示
                    this.DifferenceBackup();
                    break;

                case "M0025": // エクスポート
                    this.ExportBackup();
                    break;

                case "M0031": // ダウンロード
                    this.DownloadBackup();
                    break;

                case "M0032": // 削除
                    this.RemoveBackup();
                    break;
            }
        }

        // ----- foooter button method -----

        /// <summary>
        /// バックアップデータ更新
        /// </summary>
        private void UpdateBuckupParameter()
        {
            // Clearing the visible list does not change OrgBackupParameterList, which
            // ReceiveNotify's filtering and the tap command's filter branches still read.
            this.BackupParameters.Clear();

            IEnumerable<BackupParameterData> iList;
            // Example: with 250 backups only the first 100 are shown; with 40, all 40 are.
            if (this.OrgBackupParameterList.Count <= this.MaxRows)
            {
                iList = this.OrgBackupParameterList;
            }
            else
            {
                iList = this.OrgBackupParameterList.Take(this.MaxRows);
            }

            foreach (var backup in iList)
            {
                // The same row objects are shared with OrgBackupParameterList. Resetting IsChecked
                // here clears ticks left from earlier use, so every menu starts with nothing
                // ticked.
                backup.IsChecked = false;
                this.BackupParameters.Add(backup);
            }

            // The spacer is added only when there is at least one backup. An empty list stays
            // empty, which the footer's Any() check treats as nothing selected.
            if (this.BackupParameters.Any())
            {
                // The spacer row's height equals the footer's height.
                // BackupParameterTemplateSelector gives it the space template, and the tap command
                // ignores it.
                var multi = new BackupParameterData
                {
                    DataType = BackupParameterData.RowDataType.SpaceRow,
                    RowHeight = (this.FooterStyle as OperationFooterStyle).FooterHeight,
                };

                this.BackupParameters.Add(multi);
            }
        }

        /// <summary>
        /// バックアップフィルターを表示
        /// </summary>
        private void ShowBackupFilterBar()
        {
            this.ChangeBackupFilterBar();
        }

        /// <summary>
        /// リストア
        /// </summary>
        private async void RestoreBackup()
        {
            await this.ShowErrorDialogAsync("バックアップのリストア", "一所懸命実装中！", "OK");
        }

        /// <summary>
        /// バックアップアップロード
        /// </summary>
        private async void UploadBackup()
        {
            // Collects ticked rows in list order; the spacer row is never ticked by the tap
            // command.
            var checkList = new List<BackupParameterData>();

            foreach (var item in this.BackupParameters)
            {
                // アップロード対象のバックアップデータを抽出
                if (item.IsChecked == true)
                {
                    checkList.Add(item);
                }
            }

            // Shows the "nothing selected" error and stays on this screen.
            if (checkList.Count <= 0)
            {
                await this.ShowErrorDialogAsync(Strings.dialog_error_no_checked);
                return;
            }
            
            // 確認ダイアログを表示
            if (await this.ShowConfirmDialogAsync(Strings.dialog_confirm_upload) == false)
            {
                return;
            }

            // アップロード実行
            var result = await this.ExecuteBackupUploadAsync(checkList);

            // ステータスチェック
            if (result == ExecuteBackupResult.Cancel)
            {
                // キャンセルなら何もしない
                return;
            }

            // 前画面に戻る
            this.GoBack(null);
        }

        /// <summary>
        /// バックアップ削除
        /// </summary>
        private async void RemoveBackup()
        {
            // Collects the ticked rows to delete, the same way as UploadBackup.
            var checkList = new List<BackupParameterData>();

            foreach (var item in this.BackupParameters)
            {
                // 削除対象のバックアップデータを抽出
                if (item.IsChecked == true)
                {
                    checkList.Add(item);
                }
            }

            // 未選択
            if (checkList.Count <= 0)
            {
                await this.ShowErrorDialogAsync(Strings.dialog_error_no_checked);
                return;
            }
                
            // 確認ダイアログを表示
            if (await this.ShowConfirmDialogAsync(Strings.dialog_confirm_backup_parametaer_delete) == false)
            {
                return;
            }
            
            // Failed is the starting value. Only M0032 deletes in the cloud; the local delete menu
            // M0022 uses the local remover.
            var result = ExecuteBackupResult.Failed;
            if (this.mMenuId == "M0032")
            {
                // クラウド側の削除実行
                result = await this.ExecuteCloudBackupRemoveAsync(checkList);
            }
            else
            {
                // ローカルの削除実行
                result = this.ExecuteLocalBackupRemoveAsync(checkList);
            }

            // ステータスチェック
            if (result == ExecuteBackupResult.Success)
            {
                // 正常に削除できました
                await this.ShowInformationDialogAsync(Strings.dialog_information_backup_parametaer_delete);
            }
            else if (result == ExecuteBackupResult.Failed)
            {
                // 削除できませんでした
                await this.ShowErrorDialogAsync(Strings.dialog_error_delete);
            }

            // 前画面に戻る
            this.GoBack(null);
        }

        /// <summary>
        /// バックアップをクラウド側から削除
        /// </summary>
        /// <param name="removeList">削除対象リスト</param>
        private async Task<bool> RemoveBackupCloud(List<BackupParameterData> removeList)
        {
            var isSuccess = false;
            var errorCode = string.Empty;
            
            // ログインチェック
            if (await this.AutoLoginAsync(null) == false)
            {
                return isSuccess;
            }

            this.ShowProgressDialogNoneCancel(ResourceUtil.GetString(Strings.option_menu_remove_backup), string.Empty);
            var web = new WebControlInterface();
            foreach (var target in removeList)
            {
                isSuccess = false;
                var result = await web.DeleteBackup(target.BackupItemDtail.cloudbackup_id);

                // 内容を確認
                switch (int.Parse(result.result))
                {
                    case 0: // 成功
                        isSuccess = true;
                        this.BackupParameters.Remove(target);
                        break;
                    case 101: // 不正なアクセスです。
                        errorCode = Strings.dialog_error_cloud_access_violation_message;
                        break;
                    case 100: // 要求に誤りがあります。
                        errorCode = Strings.dialog_error_cloud_request_error_message;
                        break;
                    case 200: // サーバ内でエラーが発生しました。
                        errorCode = Strings.dialog_error_cloud_server_error_message;
                        break;

                        // JAVA側のExceptionが原因でタイムアウトになった場合
                    case 21:
                    case 23:
                        errorCode = Strings.dialog_error_timeout;
                        break;

                    default:
                        errorCode = string.Empty;
                        break;
                }

                // 失敗
                if (isSuccess == false)
                {
                    // ダイアログを消す
                    this.CloseDialog(null);

                    // 想定外のエラーを表示
                    if (string.IsNullOrWhiteSpace(errorCode) == false)
                    {
                        await this.ShowErrorDialogAsync(errorCode);
                    }

                    // 前画面に戻る
                    this.GoBack(null);
                    break;
                }
            }

            // ダイアログを消す
            this.CloseDialog(null);

            return isSuccess;
        }

        /// <summary>
        /// バックアップ差分
        /// </summary>
        private async void DifferenceBackup()
        {
            // At least two rows must be ticked. With the tap command's limit this means exactly
            // two.
            if (this.BackupParameters.Count(x => x.IsChecked) < 2)
            {
                await this.ShowErrorDialogAsync(Strings.dialog_error_no_checked_diff_num);
                return;
            }

            // This is a deferred query, so the foreach below and First and Last each run it again
            // over the ticked rows.
            var backupParameterItemList = this.BackupParameters
                .Where(x => x.IsChecked)
                .Select(x => x.BackupItemDtail);

            foreach (var item in backupParameterItemList)
            {
                // パラメータ情報（バックアップに含まれる情報）を参照
                var backupParameterInfo = DbBackupParameterInfo.GetBackupParameterInfo(item.appbackup_id, false);
                if (backupParameterInfo == null)
                {
                    await this.ShowErrorDialogAsync(Strings.dialog_error_diff);
                    return;
                }

                item.backupParameterList = backupParameterInfo.backupParameterList;
            }

            // The upper ticked row in list order becomes the source and the lower one the
            // destination.
            var sourceBackupParameterItem = backupParameterItemList.First();
            var destinationBackupParameterItem = backupParameterItemList.Last();

            var backupDifferenceDataList = this.CreateDifferenceData(sourceBackupParameterItem, destinationBackupParameterItem);
            // Null means the two backups hold the same data, so an information dialog is shown
            // instead of going to the comparison screen.
            if (backupDifferenceDataList == null)
            {
                await this.ShowInformationDialogAsync(Strings.dialog_information_verify_same_data_message);
            }
            else
            {
                // 差分情報の設定
                var dict = new Dictionary<string, object>
                {
                    ["SubTitle"] = ResourceUtil.GetString(Strings.sub_title_backup_manager_diff),
                    ["BackupDifferenceData"] = backupDifferenceDataList
                };

                // 差分確認
                this.GoNext("G5204", dict);
            }
        }

        /// <summary>
        /// バックアップ差分データを作成
        /// </summary>
        /// <param name="src">比較対象（データベースから取得したバックアップデータ）</param>
        /// <param name="dst">比較対象（データベースから取得したバックアップデータ）</param>
        /// <returns>差分ありの差分データリスト（差分なしの場合はnull）</returns>
        private List<BackupDifferenceData> CreateDifferenceData(BackupParameterItem src, BackupParameterItem dst)
        {
            // Builds one row per parameter number found in either backup. Each row shows display
            // values but sets IsDifference by comparing raw values.
            var backupDifferenceDataList = new List<BackupDifferenceData>();

            foreach (var backup in src.backupParameterList)
            {
                // Parameter numbers match case-insensitively, so "A1-01" in src pairs with "a1-01"
                // in dst.
                var dstBackup = dst.backupParameterList.FirstOrDefault(x => x.parameterNo.ToLower().Equals(backup.parameterNo.ToLower()));

                var diffData = new BackupDifferenceData
                {
                    ParameterNo = backup.parameterNo,
                    ParameterName = backup.parameterName,
                    SourceValue = backup.parameterDisplayValue,
                };
                if (dstBackup != null)
                {
                    diffData.DestinationValue = dstBackup.parameterDisplayValue;
                    // Example: raw values "10" and "10" give false even if their display texts
                    // differ; "10" and "12" give true.
                    diffData.IsDifference = !backup.parameterValue.Equals(dstBackup.parameterValue);
                }
                else
                {
                    // A parameter found only in src shows an empty destination. It counts as a
                    // difference unless its raw src value is itself empty.
                    diffData.DestinationValue = string.Empty;
                    diffData.IsDifference = !backup.parameterValue.Equals(string.Empty);
                }

                backupDifferenceDataList.Add(diffData);
            }

            // 一方にだけにあるパラメータ番号の確認
            foreach (var backup in dst.backupParameterList)
            {
                // Skips numbers already added from src, again case-insensitively, so only dst-only
                // parameters are added.
                var dataTemp = backupDifferenceDataList.FirstOrDefault(x => x.ParameterNo.ToLower().Equals(backup.parameterNo.ToLower()));
                if (dataTemp == null)
                {
                    var diffData = new BackupDifferenceData
                    {
                        ParameterNo = backup.parameterNo,
                        ParameterName = backup.parameterName,
                        SourceValue = string.Empty,
                        DestinationValue = backup.parameterDisplayValue,
                    };
                    // For a dst-only row this compares the display value with the empty source, so
                    // it is a difference unless the display value is empty.
                    diffData.IsDifference = !diffData.SourceValue.Equals(diffData.DestinationValue);

                    backupDifferenceDataList.Add(diffData);
                }
            }

            var isDiff = false;
            var isDataChage = false;
            // Different EZ data strings always count as a difference, and the per-row flags are
            // then not checked.
            if (src.dwezBackupData.Equals(dst.dwezBackupData) == false) // EZ設定データ
            {
                isDiff = true;
                isDataChage = true;
            }
            else
            {
                foreach (var diffData in backupDifferenceDataList)
                {
                    if (diffData.IsDifference)
                    {
                        isDiff = true;
                        break;
                    }
                }
            }

            // Only when a difference exists are the rows sorted by parameter number and the EZ
            // summary row added.
            if (isDiff)
            {
                var comparer = new BackupDiffParamNoComparer();
                backupDifferenceDataList.Sort(comparer);

                // The EZ row is added after sorting, so it always comes last.
                var ez = new BackupDifferenceData
                {
                    ParameterName = ResourceUtil.GetString(Strings.bakuup_diffl_label_ezparam),
                    IsEzData = true
                };
                if (string.IsNullOrWhiteSpace(src.dwezBackupData) == false)
                {
                    ez.SourceValue = ResourceUtil.GetString(Strings.bakuup_detail_exist_ezparam);
                }
                else
                {
                    ez.SourceValue = ResourceUtil.GetString(Strings.bakuup_detail_not_exist_ezparam);
                }

                if (string.IsNullOrWhiteSpace(dst.dwezBackupData) == false)
                {
                    ez.DestinationValue = ResourceUtil.GetString(Strings.bakuup_detail_exist_ezparam);
                }
                else
                {
                    ez.DestinationValue = ResourceUtil.GetString(Strings.bakuup_detail_not_exist_ezparam);
                }

                // Example: both backups hold EZ data but with different contents. Both show
                // "exist", so the row is flagged only because isDataChage is true. "Exist" against
                // "not exist" is always flagged.
                if (ez.SourceValue.Equals(ez.DestinationValue))
                {
                    if (isDataChage)
                    {
                        ez.IsDifference = true;
                    }
                }
                else
                {
                    ez.IsDifference = true;
                }

                backupDifferenceDataList.Add(ez);
            }
            else
            {
                // Null, not an empty list, tells DifferenceBackup that nothing differs.
                backupDifferenceDataList = null;
            }

            return backupDifferenceDataList;
        }

        /// <summary>
        /// バックアップエクスポート
        /// </summary>
        private async void ExportBackup()
        {
            var checkList = new List<BackupParameterData>();

            foreach (var item in this.BackupParameters)
            {
                // エクスポート対象のバックアップデータを抽出
                if (item.IsChecked == true)
                {
                    checkList.Add(item);
                }
            }

            if (checkList.Count <= 0)
            {
                await this.ShowErrorDialogAsync(Strings.dialog_error_no_checked);
                return;
            }

            // シングル
            var target = checkList[0];
            await this.ExecuteBackupExportAsync(target);
        }

        /// <summary>
        /// ダウンロード
        /// </summary>
        private async void DownloadBackup()
        {
            var checkList = new List<BackupParameterData>();

            foreach (var item in this.BackupParameters)
            {
                // ダウンロード対象のバックアップデータを抽出
                if (item.IsChecked == true)
                {
                    checkList.Add(item);
                }
            }

            if (checkList.Count <= 0)
            {
                await this.ShowErrorDialogAsync(Strings.dialog_error_no_checked);
                return;
            }

            // 確認ダイアログを表示
            if (await this.ShowConfirmDialogAsync(Strings.dialog_confirm_download) == false)
            {
                return;
            }

            // Download runs only after the user confirms. Cancel stays on this screen; Success and
            // Failed each show their own dialog and then go back.
            var result = await this.ExecuteBackupDownload(checkList);
            if (result == ExecuteBackupResult.Cancel)
            {
                // キャンセルなら何もしない
                return;
            }
            else if (result == ExecuteBackupResult.Success)
            {
                // ダウンロードに成功しました
                await this.ShowInformationDialogAsync(Strings.dialog_infomation_download);

                // 前画面に戻る
                this.GoBack(null);
            }
            else if (result == ExecuteBackupResult.Failed)
            {
                // ダウンロードに失敗しました。
                await this.ShowErrorDialogAsync(Strings.dialog_error_download_failed);

                // 前画面に戻る
                this.GoBack(null);
            }
        }

        // --- other method ----

        /// <summary>
        /// 製品登録画面へ遷移を行う
        /// </summary>
        /// <param name="serialNo">シリアルNO</param>
        private async void TransRegistProductInfo(string serialNo)
        {
            await this.AutoLoginAsync(() =>
            {
                var token = DependencyService.Get<IPreference>().GetTicket();
                var language = LocaleUtil.GetLanguageSetting();
                
                var url = string.Format(WebControlDefine.IxbezaCloudProductRegistrationUrlHost, serialNo, language, token);

                var dict = new Dictionary<string, object>
                {
                    ["Kind"] = WebAccessKind.ProductRegist,
                    ["Url"] = url
                };
                this.GoNext("G0601", dict);
            });
        }
    }
}
