/*
 * Drives a screen that backs up, verifies and restores inverter parameters against backups kept in
 * the local database. Each command first settles login, then stores a follow-up in
 * mInverterConnectedAction, and for verify and restore also in mBackupSelectedAction. That
 * follow-up runs at once if an inverter is connected; otherwise it runs after the connection flow.
 * Active is the re-entry point: a successful connection result runs the stored follow-up, and any
 * other non-null result is handed to the stored selection handler. Restore can take a backup first
 * and rolls the inverter back when the post-restore verify fails, while verify builds a row-by-row
 * difference list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DriveWizard.Component.Database;
using DriveWizard.Component.IO.InverterControl;
using DriveWizard.Component.IO.InverterControl.Data;
using DriveWizard.DependencyServices;
using DriveWizard.Model.Parameter;
using DriveWizard.UI.FlickMenu;
using DriveWizard.UI.Fragment.Basic.Base;
using DriveWizard.UI.Fragment.Header;
using DriveWizard.UI.Control;
using DriveWizard.UI.Dialog;
using DriveWizard.Utils;
using static DriveWizard.Application.ApplicationEnum;
using static DriveWizard.Application.ResourceDefine;
using DriveWizard.Application;
using Drivewizard.Application;
using Prism.Commands;
using static DriveWizard.Application.InverterEnum;
using DriveWizard.Component.Memobus.Data;
using Xamarin.Forms;

namespace DriveWizard.UI.Fragment.ParameterManager
{
    /// <summary>
    /// The pending-action fields are written before leaving for another screen and read in Active
    /// on return, so their values have to outlive that navigation. Most cancel and failure paths
    /// end with EnableFlickMenu followed by IsRunAnimation = true, which undoes the
    /// DisableFlickMenu done at the start of each command.
    /// </summary>
    public class YstickViewModel : InverterConnectionViewModelBase
    {

        /// <summary> ログ用TAG名 </summary>
        private readonly string mLogTag;

        /// <summary> 何もディスク内に存在しない時の値 </summary>
        private readonly string mNoneDataMessage;

        /// <summary> 有効パラメータのキー格納変数 </summary>
        private string mActiveParamKey;

        /// <summary> バックアップされたパラメータの格納用 </summary>
        private List<BackupParameterItem> mBackupParameterList;

        /// <summary> 最後に使用したパラメータのユーザーコメント </summary>
        private string mUserComment;

        /// <summary> インバータの接続完了時の処理 </summary>
        private Action mInverterConnectedAction;

        /// <summary> バックアップパラメータ選択時の処理 </summary>
        private Action<object> mBackupSelectedAction;

        /// <summary>矢棒アニメーション動作状態</summary>
        private bool isRunAnimation;

        /// <summary>矢棒アニメーション動作状態 プロパティ</summary>
        public bool IsRunAnimation
        {
            // Nothing in this class sets the flag to false; it is set to true right after each
            // EnableFlickMenu call.
            get { return isRunAnimation; }
            // Assignment goes through SetProperty so the bound view is notified of the new value.
            set { SetProperty(ref isRunAnimation, value); }
        }

        /// <summary> バックアップコマンド </summary>
        public DelegateCommand BackupCommand { get; set; }

        /// <summary> ベリファイコマンド </summary>
        public DelegateCommand VerifyCommand { get; set; }

        /// <summary> リストアコマンド </summary>
        public DelegateCommand RestoreCommand { get; set; }

        // --- コンストラクタ&デストラクタ ---
        public YstickViewModel()
        {
            // The tag is the class name taken through typeof, so it follows the type name rather
            // than a literal string.
            mLogTag = typeof(YstickViewModel).Name;
            // Marker compared with the stored comment of the active backup; an exact match resets
            // the active key to "0" below.
            mNoneDataMessage = "NO DATA";
            IsKeepInstance = true;

            // ローカルバックアップパラメータ取得
            mActiveParamKey = DependencyService.Get<IPreference>().GetActiveParamKey();
            // The model is disposed as soon as the local backup list has been read; Active opens a
            // new one each time it reloads the list.
            using (var model = new ParameterModel())
            {
                mBackupParameterList = model.GetLocalBackupParameter();

                // Linear scan for the backup whose appbackup_id equals the stored active key; the
                // first match supplies mUserComment and ends the loop. With a blank key or no
                // match, mUserComment stays null and the key is kept as read.
                foreach (BackupParameterItem item in mBackupParameterList)
                {
                    if (!string.IsNullOrWhiteSpace(mActiveParamKey) && mActiveParamKey.Equals(item.appbackup_id))
                    {
                        mUserComment = item.comment;
                        break;
                    }
                }
                // Only a comment exactly equal to the marker replaces the key with "0"; the new
                // key is kept in the field only and is not written back to the preference here.
                if (mUserComment == mNoneDataMessage)
                {
                    mActiveParamKey = "0";
                }
            }

            //バックアップボタン
            BackupCommand = new DelegateCommand(async () =>
            {
                // バックアップボタン
                LogUtil.d(mLogTag, "BackupCommand");
                // The menu is disabled before the login step, so every path out of Backup is
                // responsible for enabling it again.
                DisableFlickMenu();
                // GetFirstLogin returning false means an automatic login runs first and Backup is
                // called from its callback; when it returns true, Backup runs directly.
                if (!DependencyService.Get<IPreference>().GetFirstLogin())
                {
                    // 初回ログインでは無い時
                    await AutoLoginAsync(() =>
                    {
                        Backup();
                    });
                }
                else
                {
                    // 初回ログインの時
                    Backup();
                }
            });

            // ベリファイボタン
            VerifyCommand = new DelegateCommand(async () =>
            {
                // ベリファイボタン
                LogUtil.d(mLogTag, "VerifyCommand");
                DisableFlickMenu();

                // パラメータ件数確認
                if (!mBackupParameterList.Any())
                {
                    // Verify needs at least one local backup to compare against; with none, the
                    // error dialog is awaited, the menu and animation are restored, and nothing
                    // else runs.
                    await ShowErrorDialogAsync(Strings.dialog_error_not_select_active_param);
                    EnableFlickMenu();
                    IsRunAnimation = true;
                    return;
                }

                if (!DependencyService.Get<IPreference>().GetFirstLogin())
                {
                    // 初回ログインでは無い時
                    await AutoLoginAsync(() =>
                    {
                        // Same login split as the backup command, with Verify as the continuation.
                        Verify();
                    });
                }
                else
                {
                    // 初回ログインの時
                    Verify();
                }
            });

            // リストアボタン
            RestoreCommand = new DelegateCommand(async () =>
            {
                // リストアボタン
                LogUtil.d(mLogTag, "RestoreCommand");
                DisableFlickMenu();

                // パラメータ件数確認
                if (!mBackupParameterList.Any())
                {
                    // Restore uses the same empty-list guard and the same error message as verify.
                    await ShowErrorDialogAsync(Strings.dialog_error_not_select_active_param);
                    EnableFlickMenu();
                    IsRunAnimation = true;
                    return;
                }

                if (!DependencyService.Get<IPreference>().GetFirstLogin())
                {
                    // 初回ログインでは無い時
                    await AutoLoginAsync(() =>
                    {
                        Restore();
                    });
                }
                else
                {
                    // 初回ログインの時
                    Restore();
                }
            });

            // アクションバーのスタイル設定
            HeaderStyle = new ActionBarStyle()
            {
                NavigationIcon = "ic_drawer.png",
                NavigationAction = () => OpenFlickMenu(),
                Title = ResourceUtil.GetString(Strings.action_bar_title_parameter_manager) + "\n" + ResourceUtil.GetString(Strings.title_backup_ystick),
                Function1Icon = "ic_menu_moreoverflow_normal_holo_dark.png",
                Function1Action = () => ShowContextMenu(),
                IsBackKeyForAndroid = false
            };

            // フリックメニューのスタイル設定
            FlickMenuStyle = new ParameterManagerMenuStyle()
            {
                HomeBackAction = () => ExecuteHomeBack()
            };

            // パネルのスタイル設定
            PanelStyle = null;

            // コンテキストメニューのスタイル設定
            ContextMenuStyle = new ContextMenuStyle()
            {
                new Ixbeza.Xamarin.Framework.Base.ContextMenuItem()
                {
                    // The only context-menu entry; its action opens help.
                    Id = "M0004",
                    Text = ResourceUtil.GetString(Strings.option_menu_help),
                    Action = () => ShowHelp()
                }
            };

            // フリックメニューの有効化
            EnableFlickMenu();
            // The constructor ends with the screen usable, with the flick menu enabled and
            // IsRunAnimation set to true.
            IsRunAnimation = true;
        }

        /// <summary> 画面開時のトリガー</summary>
        public override void Active(object responce)
        {
            // ローカルバックアップパラメータ取得
            using (var model = new ParameterModel())
            {
                // The backup list is reloaded on every activation, before any stored action runs.
                // A backup registered during an earlier flow is therefore included when the list
                // is converted for the next screen.
                mBackupParameterList = model.GetLocalBackupParameter();
            }

            // A null response is treated as a plain return to this screen and only re-enables the
            // UI.
            if (responce != null)
            {
                // GoBackHomeResponse also only re-enables the UI; the stored actions are left as
                // they are.
                if (responce is GoBackHomeResponse)
                {
                    // 「ホームへ戻る」
                    EnableFlickMenu();
                    IsRunAnimation = true;
                    return;
                }
                else if (responce is InverterConnectedResult)
                {
                    // B0022/B0023--INVERTER SELECT--
                    if (((InverterConnectedResult)responce) == InverterConnectedResult.Succeed)
                    {
                        // インバータ通信確立
                        DisableFlickMenu();

                        // 接続情報を更新
                        var inverterConnectionManager = ApplicationInformation.GetInstance().GetInverterConnectionManager();
                        // The connection type is refreshed in both ConnectionType and
                        // InverterModel, and then UpdateNotifyCallback runs. All of this happens
                        // before the pending action, which works through InverterModel.
                        ConnectionType = (int)inverterConnectionManager.GetConnectType();
                        InverterModel.ConnectType = inverterConnectionManager.GetConnectType();
                        UpdateNotifyCallback();

                        // The action is not cleared after it runs here; the next call to Backup,
                        // Verify or Restore overwrites it.
                        if (mInverterConnectedAction != null)
                        {
                            mInverterConnectedAction();
                        }
                    }
                }
                else
                {
                    // Any other response is taken as the item picked on the list screen and passed
                    // to the handler stored by Verify or Restore. The menu stays disabled while
                    // that handler runs.
                    DisableFlickMenu();
                    if (mBackupSelectedAction != null)
                    {
                        mBackupSelectedAction(responce);
                    }
                }
            }
            else
            {
                // 矢棒画面に戻ったとき
                EnableFlickMenu();
                IsRunAnimation = true;
            }
        }

        /// <summary>
        /// インバータ接続アクティブ化 アクション
        /// </summary>
        protected override void InverterConnectCancelAction()
        {
            // Override of the base-class hook for a cancelled connection; it re-enables what the
            // command disabled.
            EnableFlickMenu();
            IsRunAnimation = true;
        }

        /// <summary>
        /// Releases the backup list and drops both pending delegates and all three commands, so
        /// this instance no longer holds any follow-up work.
        /// </summary>
        protected override void Disposing()
        {
            // 使用したリソースの解放
            if (mBackupParameterList != null)
            {
                // リストのクリア処理
                mBackupParameterList.Clear();
            }
            mBackupParameterList = null;
            mInverterConnectedAction = null;
            mBackupSelectedAction = null;
            BackupCommand = null;
            VerifyCommand = null;
            RestoreCommand = null;
        }

        /// <summary> バックアップ処理  </summary>
        private void Backup()
        {
            // インバータ通信確認
            mInverterConnectedAction = () =>
            {
                // バックアップ実行
                ExecuteBackup();
            };

            // インバータ確認
            if (IsInverterConnected())
            {
                // When already connected, the pending action runs synchronously and the connection
                // screen is skipped. Otherwise ConnectInverter starts the connection flow, and
                // Active runs the action after a Succeed result.
                mInverterConnectedAction();
                return;
            }

            // インバータ選択に遷移
            ConnectInverter();
        }

        /// <summary> ベリファイ処理 </summary>
        private void Verify()
        {
            // インバータ通信確認
            mInverterConnectedAction = () =>
            {
                // ベリファイ一覧画面へ遷移
                var backupResult = ConvertBackupParameterData(mBackupParameterList);
                // The list is converted when the action runs, not when it is stored. When Active
                // invokes it, the action therefore uses the list that Active has just reloaded.
                var data = new Dictionary<string, object>()
                {
                    { "MenuId", "M0011" },
                    {"BackupParameter", backupResult}
                };
                // Verify and restore both open "G5102" with the same BackupParameter payload; they
                // differ only in the MenuId value, "M0011" here and "M0012" for restore.
                GoNext("G5102", data);
            };

            // ベリファイ一覧選択設定
            mBackupSelectedAction = async (object p) =>
            {
                // Active invokes this async lambda as an Action<object>, so Active returns at the
                // first await while verification continues on its own.
                var backupItem = p as BackupParameterData;
                await ExecuteVerifyAsync(backupItem);
            };

            // インバータ接続確認
            if (IsInverterConnected())
            {
                // Same connect-or-run split as Backup; the selection handler stays stored until
                // the list screen answers.
                mInverterConnectedAction();
                return;
            }

            // インバータ選択に遷移
            ConnectInverter();
        }

        /// <summary>  リストア処理 </summary>
        private void Restore()
        {
            // インバータ通信確認
            mInverterConnectedAction = () =>
            {
                // リストア一覧画面へ遷移
                var backupResult = ConvertBackupParameterData(mBackupParameterList);
                var data = new Dictionary<string, object>()
                {
                    { "MenuId", "M0012" },
                    {"BackupParameter", backupResult}
                };
                GoNext("G5102", data);
            };

            // リストア一覧選択設定
            mBackupSelectedAction = (object p) =>
            {
                var backupItem = p as BackupParameterData;
                // Only the BackupItemDtail record is passed on. ExecuteRestore works from its
                // appbackup_id, product_identify, capacity and software_version.
                ExecuteRestore(backupItem.BackupItemDtail);
            };

            // インバータ通信確認
            if (IsInverterConnected())
            {
                mInverterConnectedAction();
                return;
            }

            // インバータ選択に遷移
            ConnectInverter();
        }

        /// <summary> ディスク検索した情報をリスト形式に変換 </summary>
        private IList<BackupParameterData> ConvertBackupParameterData(List<BackupParameterItem> backupList)
        {
            // Each database record becomes one unchecked row, kept in the same order; an empty
            // input list yields an empty result.
            var result = new List<BackupParameterData>();
            foreach (BackupParameterItem item in backupList)
            {
                BackupParameterData bpd = new BackupParameterData()
                {
                    DataType = BackupParameterData.RowDataType.BackupRarameterRow,
                    BackupNo = item.appbackup_id,
                    CloudBackupNo = item.cloudbackup_id,
                    DeviceName = item.product_name,
                    SerialNo = item.serial_no,
                    BackupComment = item.comment,
                    BackupDateTime = item.update_date,
                    BackupItemDtail = item,
                    IsChecked = false
                };
                result.Add(bpd);
            }
            return result;
        }

        /// <summary>  バックアップ実行</summary>
        private async void ExecuteBackup()
        {
            // canDwezBackup decides which form of the options dialog is shown, and through it
            // whether the password step can happen.
            bool canDwezBackup = false;
            //ファームバージョン取得
            ShowProgressDialogNoneCancel(ResourceUtil.GetString(Strings.text_getting_data), string.Empty);
            // Register "A1-07" is read first; if the read fails, the backup ends with the
            // backup-failed error before any dialog is shown.
            var retData = await InverterModel.ReadNewRegAddressAsync(new string[] { "A1-07" });
            CloseDialog();

            if (retData.GetResult() != Component.Memobus.Constants.Result.Success)
            {
                await ShowErrorDialogAsync(Strings.dialog_error_backup_parameter_failed);
                EnableFlickMenu();
                IsRunAnimation = true;
                return;
            }
            // Only the first returned value is checked, and any non-zero value enables the
            // extended option.
            if (retData.GetData()[0] != 0)
            {
                //ファーム対応していればダイアログ表示
                canDwezBackup = true;
            }

            bool isMonitorBackup = false;
            bool isEzBackup = false;
            if (canDwezBackup)
            {
                var param2 = new Dictionary<string, object>()
                {
                    { "EzBackup", true },
                };

                // With EzBackup in the parameters, dialog "D012501" returns a bool array: index 0
                // is the monitor flag and index 1 the extended flag. Without parameters it returns
                // a single bool for the monitor flag. A null result ends the flow in both forms.
                var res2 = await ShowDialogAsync("D012501", param2);
                if (res2 == null)
                {
                    EnableFlickMenu();
                    IsRunAnimation = true;
                    return;
                }
                // The cast relies on the dialog returning at least a two-element bool array for
                // this parameter set.
                var param = (bool[])res2;
                isMonitorBackup = param[0];
                isEzBackup = param[1];
            }
            else
            {
                var res2 = await ShowDialogAsync("D012501", null);
                if (res2 == null)
                {
                    EnableFlickMenu();
                    IsRunAnimation = true;
                    return;
                }
                isMonitorBackup = (bool)res2;
            }

            //パスワード入力画面表示
            if (isEzBackup)
            {
                // The progress dialog covers both the read and the calculation.
                // CalcEzBackupPassword returns an empty string when the text read cannot be
                // parsed.
                ShowProgressDialogNoneCancel(ResourceUtil.GetString(Strings.dialog_progress_acquisition_of_data), string.Empty);
                string qResult = await ReadEzBackupPasswordData();
                string ans = string.Empty;
                ans = CalcEzBackupPassword(qResult);
                CloseDialog();

                var param = new Dictionary<string, object>()
                {
                    { "Pass", ans },
                };

                var passwordInputResult = BackupEzPasswordInputDialogViewModel.EnumEzPasswordInputResult.None;
                // ShowDialog reports through a callback, so the outcome is written into
                // passwordInputResult there. A null result is mapped to Error, so the wait below
                // ends as soon as the callback fires.
                ShowDialog("D0160", param, (res3) =>
                {
                    if (res3 != null)
                    {
                        passwordInputResult = (BackupEzPasswordInputDialogViewModel.EnumEzPasswordInputResult)res3;
                    }
                    else
                    {
                        passwordInputResult = BackupEzPasswordInputDialogViewModel.EnumEzPasswordInputResult.Error;
                    }
                });

                // 戻り値が返ってくるまで待機
                while (passwordInputResult == BackupEzPasswordInputDialogViewModel.EnumEzPasswordInputResult.None)
                {
                    // Polls every millisecond, yielding between checks, until the callback has
                    // replaced None.
                    await Task.Delay(1);
                }
                if (passwordInputResult == BackupEzPasswordInputDialogViewModel.EnumEzPasswordInputResult.Close)
                {
                    // Close and Error re-enable the flick menu and the animation before returning,
                    // like the other exits.
                    EnableFlickMenu();
                    IsRunAnimation = true;
                    return;
                }
                if (passwordInputResult == BackupEzPasswordInputDialogViewModel.EnumEzPasswordInputResult.Error)
                {
                    // Error shows a toast rather than a dialog before returning.
                    ToastUtil.ShowToast(DriveWizard.Application.ResourceDefine.Strings.dialog_mistake_ez_password);
                    EnableFlickMenu();
                    IsRunAnimation = true;
                    return;
                }
            }

            // バックアップ本処理
            using (var model = new ParameterModel(InverterModel))
            {
                // The first two arguments carry the dialog choices; the third is false here and
                // true in PreRestoreBackupAsync.
                ShowProgressDialogNoneCancel(ResourceUtil.GetString(Strings.dialog_progress_backup_during_message), string.Empty);
                var retBackup = await model.DoBackupAsync(isMonitorBackup, isEzBackup, false);
                CloseDialog();
                // Only RECEIVED_BACK_UP_SUCCESS leads to the registration dialog; any other result
                // shows the backup-failed error.
                if (retBackup.GetResult() == InverterEvent.Event.RECEIVED_BACK_UP_SUCCESS)
                {
                    // The result text of dialog "D0124" is passed to RegisteringBackup together
                    // with the backup data. A null result abandons registration and re-enables the
                    // UI.
                    ShowDialog("D0124", null, async (res2) =>
                    {
                        if (res2 != null)
                        {
                            if (model.RegisteringBackup(retBackup, res2.ToString()))
                            {
                                // パラメータ一覧へ遷移
                                var backupResult = ConvertBackupParameterData(retBackup);
                                // On successful registration, the single converted backup is sent
                                // to "G540101" with IsAskUpload set to true. The menu stays
                                // disabled on that path.
                                var data = new Dictionary<string, object>()
                                {
                                    { "BackupParameterData", backupResult },
                                    { "IsAskUpload", true }
                                };
                                GoNext("G540101", data);
                            }
                            else
                            {
                                // 失敗した時
                                await ShowErrorDialogAsync(Strings.dialog_error_backup_parameter_failed);
                                EnableFlickMenu();
                                IsRunAnimation = true;
                            }
                        }
                        else
                        {
                            EnableFlickMenu();
                            IsRunAnimation = true;
                        }

                    });
                }
                else
                {
                    await ShowErrorDialogAsync(Strings.dialog_error_backup_parameter_failed);
                    EnableFlickMenu();
                    IsRunAnimation = true;
                }
            }
        }

        /// <summary> ベリファイ実行 </summary>
        private async Task ExecuteVerifyAsync(BackupParameterData backupItem)
        {
            using (var model = new ParameterModel(InverterModel))
            {
                // ベリファイ中ダイアログ
                ShowProgressDialogNoneCancel(ResourceUtil.GetString(Strings.dialog_progress_verify_during_message), string.Empty);
                // Verification is keyed by the backup's appbackup_id, and the returned event
                // decides between match, mismatch and error.
                var result = await model.DoVerifyAsync(backupItem.BackupItemDtail.appbackup_id);
                CloseDialog();

                if (result.GetResult() == InverterEvent.Event.RECEIVED_VERIFY_MATCH)
                {
                    // 一致表示ダイアログ表示
                    await ShowInformationDialogAsync(Strings.dialog_information_verify_same_data_message);
                    EnableFlickMenu();
                    IsRunAnimation = true;
                }
                else if (result.GetResult() == InverterEvent.Event.RECEIVED_VERIFY_MISMATCH)
                {
                    var backupNo = backupItem.BackupItemDtail.appbackup_id;
                    // The source side is the parameter list stored in the database for this
                    // backup. The destination side is the list that the verify call read back from
                    // the inverter.
                    var srcParam = DbBackupParameterInfo.GetBackupParameterInfo(backupNo, false).backupParameterList;
                    var dstParam = result.GetBackupModel().backupParameterList;
                    // The extended data is compared as text. The stored value is Base64-decoded,
                    // and the inverter buffer has one leading comma removed, so ",X" becomes "X"
                    // before the comparison.
                    var srcEzParam = DbBackupParameterInfo.GetBackupE2pRomEzData(backupNo);
                    var comEzParamBuf = result.GetE2pRomDwezDataBuffer().ToString();
                    if (comEzParamBuf.StartsWith(","))
                    {
                        comEzParamBuf = comEzParamBuf.Remove(0, 1);
                    }
                    var dstEzParamStr = Base64Util.Decode(srcEzParam);
                    // The decoded database text goes into the dbEzData parameter and the inverter
                    // buffer into invEzData.
                    var differenceData = CreateDifferenceData(srcParam, dstParam, dstEzParamStr, comEzParamBuf);
                    // Null from CreateDifferenceData means no row differs and the extended data
                    // matched, so the match message is shown here as well.
                    if (differenceData == null)
                    {
                        await ShowInformationDialogAsync(Strings.dialog_information_verify_same_data_message);
                        return;
                    }
                    var data = new Dictionary<string, object>()
                    {
                        { "SubTitle", ResourceUtil.GetString(Strings.sub_title_backup_manager_verify) },
                        { "BackupDifferenceData", differenceData}
                    };
                    // A non-null list is shown on "G5204" under the verify subtitle.
                    GoNext("G5204", data);
                }
                else
                {
                    await ShowErrorDialogAsync(Strings.dialog_error_verify_failed);
                    EnableFlickMenu();
                    IsRunAnimation = true;
                }
            }
        }

        /// <summary> リストア実行 </summary>
        private void ExecuteRestore(BackupParameterItem backupItem)
        {
            // The chosen backup becomes the active key as soon as restore is chosen. This happens
            // before the confirmation dialog and whatever the later outcome of the restore.
            DependencyService.Get<IPreference>().PutActiveParamKey(backupItem.appbackup_id);
            // Dialog "D012502" returns null to abandon the restore. Otherwise it returns a bool,
            // where true requests a backup through ExecutePreRestoreBackupParameterAsync before
            // restoring.
            ShowDialog("D012502", null, async (object res) =>
            {
                if (res != null)
                {
                    //インバータとリストアの機種、軸数、バージョンチェック
                    var canRestore = await CheckExecuteRestore(backupItem);
                    // CheckExecuteRestore has already shown its own error or confirmation, so a
                    // false result only restores the UI.
                    if (!canRestore)
                    {
                        EnableFlickMenu();
                        IsRunAnimation = true;
                        return;
                    }

                    if ((bool)res)
                    {
                        // オートバックアップ
                        bool canDwezBackup = false;
                        bool isEzBackup = false;
                        //ファームバージョン取得
                        ShowProgressDialogNoneCancel(ResourceUtil.GetString(Strings.text_getting_data), string.Empty);
                        // Same register read and password sequence as in ExecuteBackup. Here
                        // isEzBackup is set only after the password was accepted, with no separate
                        // choice from the user.
                        var retData = await InverterModel.ReadNewRegAddressAsync(new string[] { "A1-07" });
                        CloseDialog();

                        if (retData.GetResult() != Component.Memobus.Constants.Result.Success)
                        {
                            await ShowErrorDialogAsync(Strings.dialog_error_backup_parameter_failed);
                            EnableFlickMenu();
                            IsRunAnimation = true;
                            return;
                        }
                        if (retData.GetData()[0] != 0)
                        {
                            //ファーム対応していればダイアログ表示
                            canDwezBackup = true;
                        }

                        // パスワード入力画面表示
                        if (canDwezBackup)
                        {
                            ShowProgressDialogNoneCancel(ResourceUtil.GetString(Strings.dialog_progress_acquisition_of_data), string.Empty);
                            string readData = await ReadEzBackupPasswordData();
                            string ans = string.Empty;
                            ans = CalcEzBackupPassword(readData);
                            CloseDialog();

                            var param = new Dictionary<string, object>()
                            {
                                { "Pass", ans },
                            };

                            var passwordInputResult = BackupEzPasswordInputDialogViewModel.EnumEzPasswordInputResult.None;
                            ShowDialog("D0160", param, (res3) =>
                            {
                                if (res3 != null)
                                {
                                    passwordInputResult = (BackupEzPasswordInputDialogViewModel.EnumEzPasswordInputResult)res3;
                                }
                                else
                                {
                                    passwordInputResult = BackupEzPasswordInputDialogViewModel.EnumEzPasswordInputResult.Error;
                                }
                            });

                            // 戻り値が返ってくるまで待機
                            while (passwordInputResult == BackupEzPasswordInputDialogViewModel.EnumEzPasswordInputResult.None)
                            {
                                await Task.Delay(1);
                            }
                            if (passwordInputResult == BackupEzPasswordInputDialogViewModel.EnumEzPasswordInputResult.Close)
                            {
                                EnableFlickMenu();
                                IsRunAnimation = true;
                                return;
                            }
                            if (passwordInputResult == BackupEzPasswordInputDialogViewModel.EnumEzPasswordInputResult.Error)
                            {
                                ToastUtil.ShowToast(DriveWizard.Application.ResourceDefine.Strings.dialog_mistake_ez_password);
                                EnableFlickMenu();
                                IsRunAnimation = true;
                                return;
                            }
                            // Reached only when the password dialog returned a value other than
                            // None, Close or Error.
                            isEzBackup = true;
                        }
                        // リストア前バックアップ処理
                        var resultPre = await ExecutePreRestoreBackupParameterAsync(isEzBackup);
                        // RECEIVED_RESTORE_CANCEL comes from PreRestoreBackupAsync when its
                        // registration dialog returns null, and the restore is skipped without an
                        // error message. Any other result except RECEIVED_RESTORE_BACK_UP_SUCCESS
                        // is reported as a backup failure.
                        if (resultPre.GetResult() == InverterEvent.Event.RECEIVED_RESTORE_CANCEL)
                        {
                            //キャンセルならリストアを実行しない
                            EnableFlickMenu();
                            IsRunAnimation = true;
                            return;
                        }
                        else if (resultPre.GetResult() != InverterEvent.Event.RECEIVED_RESTORE_BACK_UP_SUCCESS)
                        {
                            await ShowErrorDialogAsync(Strings.dialog_error_backup_parameter_failed);
                            EnableFlickMenu();
                            IsRunAnimation = true;
                            return;
                        }
                    }
                    ShowProgressDialogNoneCancel(ResourceUtil.GetString(Strings.option_menu_restore), string.Empty);
                    // The restore runs for the backup's appbackup_id; the returned data is later
                    // given to the verify and revert calls.
                    var isRestoreResult = await ExecuteRestoreParameterAsync(backupItem.appbackup_id);
                    CloseDialog();

                    // isRevert starts as true, so a restore reporting RECEIVED_RESTORE_FAILED or
                    // RECEIVED_RESTORE_BACK_UP_FAILED is rolled back without a verify.
                    bool isRevert = true;

                    if (isRestoreResult.GetResult() != InverterEvent.Event.RECEIVED_RESTORE_FAILED
                        && isRestoreResult.GetResult() != InverterEvent.Event.RECEIVED_RESTORE_BACK_UP_FAILED)
                    {
                        isRevert = false;
                        ShowProgressDialogNoneCancel(ResourceUtil.GetString(Strings.dialog_progress_verify_during_message), string.Empty);
                        var vertifyResult = await ExecuteVerifyRestoreAsync(isRestoreResult);
                        CloseDialog();
                        // A match shows the success message with no rollback, and a mismatch sets
                        // up a rollback. Any other verify result shows the restore error but
                        // leaves isRevert false, so no rollback follows.
                        if (vertifyResult.GetResult() == InverterEvent.Event.RECEIVED_RESTORE_VERIFY_MATCH)
                        {
                            await ShowInformationDialogAsync(Strings.dialog_infomation_restore_success);
                        }
                        else if (vertifyResult.GetResult() == InverterEvent.Event.RECEIVED_RESTORE_VERIFY_MISMATCH)
                        {
                            isRevert = true;
                        }
                        else
                        {
                            await ShowErrorDialogAsync(Strings.dialog_error_restore_failed);
                        }
                    }

                    if (isRevert)
                    {
                        // ExecuteRevertRestoreAsync shows its own success or failure message, and
                        // its result is not used here.
                        await ExecuteRevertRestoreAsync(isRestoreResult);
                    }
                }
                // Reached by every path that does not return early, including a null result from
                // the first dialog.
                EnableFlickMenu();
                IsRunAnimation = true;
            });
        }

        /// <summary> リストア時のバックアップ実行 </summary>
        private async Task<ParameterManagerData> PreRestoreBackupAsync(bool isEzBackup)
        {
            // This initial instance is replaced by the DoBackupAsync result.
            var retBackup = new ParameterManagerData();
            using (var model = new ParameterModel(InverterModel))
            {
                ShowProgressDialogNoneCancel(ResourceUtil.GetString(Strings.dialog_progress_backup_during_message), string.Empty);
                // The monitor flag is always false here and the third argument is true. The
                // success event to check for is RECEIVED_RESTORE_BACK_UP_SUCCESS, not
                // RECEIVED_BACK_UP_SUCCESS.
                retBackup = await model.DoBackupAsync(false, isEzBackup, true);
                CloseDialog();
                if (retBackup.GetResult() == InverterEvent.Event.RECEIVED_RESTORE_BACK_UP_SUCCESS)
                {
                    var dialogShowing = true;
                    // The callback either registers the backup under the dialog's result text or
                    // changes the result to RECEIVED_RESTORE_CANCEL. In both cases it clears
                    // dialogShowing.
                    ShowDialog("D0124", null, (res2) =>
                    {
                        if (res2 != null)
                        {
                            model.RegisteringBackup(retBackup, res2.ToString());
                        }
                        else
                        {
                            retBackup.SetResult(InverterEvent.Event.RECEIVED_RESTORE_CANCEL);
                        }

                        dialogShowing = false;

                    });

                    // 戻り値が返ってくるまで待機
                    do
                    {
                        // The do-while polls every 50 ms until the callback clears dialogShowing,
                        // so the method does not return before the dialog has answered.
                        await Task.Delay(50);
                    }
                    while (dialogShowing);
                }
            }
            // Backup results other than success are returned unchanged for ExecuteRestore to
            // report.
            LogUtil.d(mLogTag, "PreRestoreBackupAsync() End " + retBackup.GetResult());
            return retBackup;
        }

        /// <summary>
        /// リストア実行確認
        /// 機種、軸数、バージョンが一致しなければ強制終了
        /// バージョンのみは確認ダイアログを表示
        /// </summary>
        /// <param name="backupData">対象のバックアップデータ</param>
        private async Task<bool> CheckExecuteRestore(BackupParameterItem backupData)
        {

            bool result = false;
            using (var model = new ParameterModel(InverterModel))
            {
                //-- インバータから軸情報を取得 --
                var retData = await model.GetSelectInverterUnitAsync();
                // Checks run in a fixed order and stop at the first failure: unit read, product
                // id, capacity, run state, then software version. Each hard failure shows its own
                // error dialog and returns false.
                if (retData.GetResult() != InverterEvent.Event.READ_SELECT_INVERTER_UNIT)
                {
                    await ShowErrorDialogAsync(Strings.dialog_error_restore_select_inverter_unit_wrong);
                    return false;
                }

                //--- 各データ取得 ----
                var invInfo = Drivewizard.Application.InverterInformation.GetInstance().GetInverterInfo();
                var invProductId = invInfo.GetInverterId();
                var invAxisSize = retData.GetSelectInverterUnit();

                // The defaults 0 and -1 differ. If parsing throws before both versions are set,
                // the later comparison sees a mismatch and asks for confirmation instead of
                // failing, unless the inverter version parsed as -1.
                var invSoftVersion = 0;
                int lastSelectSoftVersion = -1;
                try
                {
                    invSoftVersion = int.Parse(invInfo.GetSoftVersionStr());
                    lastSelectSoftVersion = int.Parse(backupData.software_version);

                }
                catch (Exception e)
                {
                    LogUtil.e(mLogTag, "CheckExecuteRestore() Exception", e);
                }

                //各種チェック
                if (!invProductId.Equals(backupData.product_identify))
                {
                    await ShowErrorDialogAsync(Strings.dialog_error_restore_inverter_id_wrong);
                    return false;
                }
                // Capacities are compared as hexadecimal numbers, so different text with the same
                // value passes; for example, "0A" and "a" both parse to 10.
                if (Convert.ToInt64(invAxisSize, 16) != Convert.ToInt64(backupData.capacity, 16))
                {
                    await ShowErrorDialogAsync(Strings.dialog_error_restore_select_inverter_unit_wrong);
                    return false;
                }
                // Restore is refused unless the inverter's run state reads Stop.
                if (Drivewizard.Application.InverterInformation.GetInstance().GetInverterStatusData().GetRunState() != RunState.Stop)
                {
                    await ShowErrorDialogAsync(Strings.dialog_error_restore_ban_message);
                    return false;
                }
                // Only a version difference can be overridden: OK on the confirmation returns
                // true, and cancel returns false.
                if (invSoftVersion != lastSelectSoftVersion)
                {
                    var dialogRetVal = await ShowConfirmDialogAsync(ResourceUtil.GetString(Strings.dialog_confirm),
                        ResourceUtil.GetString(Strings.dialog_confirm_restore_soft_version_wrong),
                        ResourceUtil.GetString(Strings.dialog_button_ok),
                        ResourceUtil.GetString(Strings.dialog_button_cancel));

                    result = dialogRetVal ? true : false;
                    return result;
                }

                result = true;
            }
            return result;
        }

        /// <summary> リストア実行処理 </summary>
        private async Task<ParameterManagerData> ExecuteRestoreParameterAsync(string backupKey)
        {
            var backupData = new ParameterManagerData();
            using (var model = new ParameterModel(InverterModel))
            {
                // The await sits inside the using block, so the model is disposed only after
                // DoRestoreAsync completes.
                return await model.DoRestoreAsync(backupKey);
            }
        }

        /// <summary> リストア実行前処理(Pre実行処理) </summary>
        private async Task<ParameterManagerData> ExecutePreRestoreBackupParameterAsync(bool isEzBackup)
        {
            var result = new ParameterManagerData();
            // Delegates to PreRestoreBackupAsync, which opens its own ParameterModel and shows the
            // progress and registration dialogs.
            using (var model = new ParameterModel(InverterModel))
            {
                // リストア前に現状データのパックアップ
                result = await PreRestoreBackupAsync(isEzBackup);
            }
            return result;
        }

        /// <summary> リストア後ベリファイ </summary>
        private async Task<ParameterManagerData> ExecuteVerifyRestoreAsync(ParameterManagerData data)
        {
            // As with the restore call, return await keeps the model alive until the post-restore
            // verify finishes.
            using (var model = new ParameterModel(InverterModel))
            {
                // リストア後のベリファイ
                return await model.DoVerifyRestoreAsync(data);
            }
        }

        /// <summary> リストア前へ戻す処理 </summary>
        private async Task<ParameterManagerData> ExecuteRevertRestoreAsync(ParameterManagerData data)
        {
            ParameterManagerData ret;
            using (var model = new ParameterModel(InverterModel))
            {
                // The progress dialog reuses the restore title, with the revert text as its
                // message.
                ShowProgressDialogNoneCancel(ResourceUtil.GetString(Strings.option_menu_restore), ResourceUtil.GetString(Strings.dialog_progress_reverse));
                ret = await model.DoRevertRestoreAsync(data);
                CloseDialog();
                // Only RECEIVED_RESTORE_REVERT_SUCCESS counts as a successful rollback; every
                // other result shows the write-back error.
                if (ret.GetResult() == InverterEvent.Event.RECEIVED_RESTORE_REVERT_SUCCESS)
                {
                    await ShowInformationDialogAsync(Strings.dialog_information_restore_revert_success);
                }
                else
                {
                    await ShowErrorDialogAsync(Strings.dialog_error_inverter_write_back);
                }
            }
            return ret;
        }

        /// <summary>
        /// バックアップデータをBackupParameterData型に変換
        /// </summary>
        /// <returns>The backup parameter data.</returns>
        /// <param name="mngData">Mng data.</param>
        private BackupParameterData ConvertBackupParameterData(ParameterManagerData mngData)
        {
            // Builds a BackupParameterItem from the edit data of a fresh backup, in the same shape
            // as the stored records, and wraps it in a single row.
            var srcData = mngData.GetBackupModelEditList();
            var backupParameterItem = new BackupParameterItem()
            {
                appbackup_id = srcData.backUpKey,
                cloudbackup_id = srcData.cloudBackupKey,
                product_name = srcData.modelNo,
                product_identify = srcData.inverterId,
                serial_no = srcData.serialNo,
                software_version = srcData.softVersion,
                comment = srcData.userComment,
                product_type = srcData.productFormat,
                product_nickname = srcData.inverterName,
                control_mode = srcData.selectControlMode,
                capacity = srcData.selectInverterUnit,
                initialize_mode = srcData.selectInitializeMode,
                update_date = srcData.backupTime,
                backupData = srcData.backUpData,
                dwezBackupData = srcData.backUpDwezData
            };
            char[] delimiterChars = { ':' };
            // attached_documents is split on ':', so "a:b" gives two entries; blank or
            // whitespace-only text gives null rather than an empty array.
            backupParameterItem.attached_documents = string.IsNullOrWhiteSpace(srcData.attachedDocuments) ? null : srcData.attachedDocuments.Split(delimiterChars);

            //通常バックアップパラメータデータのコピー
            foreach (string parameterNo in mngData.GetParameterList())
            {
                // Parameters are copied in the order of GetParameterList, and only those found in
                // the backup list; the match is an exact ordinal string comparison.
                DbBackupParameterInfoModel.Item srcItem =
                    srcData.backupParameterList.FirstOrDefault(x => x.parameterNo == parameterNo);
                if (srcItem != null)
                {
                    // Password and password-setting parameters are matched case-insensitively
                    // through ToLower, and both their value and display value become "0". srcItem
                    // is the element of srcData.backupParameterList itself, so the change shows
                    // there too.
                    if (parameterNo.ToLower().Equals(InverterInformation.GetInstance().GetFixedId().GetPassword().ToLower()) ||
                        parameterNo.ToLower().Equals(InverterInformation.GetInstance().GetFixedId().GetPasswordSetting().ToLower()))
                    {
                        srcItem.parameterValue = "0";
                        srcItem.parameterDisplayValue = "0";
                    }

                    backupParameterItem.backupParameterList.Add(srcItem);
                }
            }

            //モニタパラメータデータのコピー
            foreach (string parameterNo in mngData.GetMonitorParameterList())
            {
                // Monitor parameters are looked up with the name upper-cased, so only stored
                // numbers in upper case match; names not found are skipped.
                DbBackupParameterInfoModel.Item srcItem =
                    srcData.backupParameterList.FirstOrDefault(x => x.parameterNo == parameterNo.ToUpper());
                if (srcItem != null)
                {
                    backupParameterItem.backupMonitorList.Add(srcItem);
                }
            }

            // インバータ情報作成
            var dest = new BackupParameterData()
            {
                DataType = BackupParameterData.RowDataType.BackupRarameterRow,
                InverterId = srcData.inverterId,
                ProductFormat = srcData.productFormat,
                BackupNo = srcData.backUpKey,
                BackupDateTime = srcData.backupTime,
                DeviceName = srcData.modelNo,
                SerialNo = srcData.serialNo,
                BackupComment = srcData.userComment,
                CloudBackupNo = srcData.cloudBackupKey,
                BackupItemDtail = backupParameterItem
            };
            return dest;
        }

        /// <summary>
        /// バックアップパラメータ比較
        /// 同じであればnull,差異があれば、差異リストを返す
        /// </summary>
        /// <param name="srcList">Source list.</param>
        /// <param name="dstList">Dst list.</param>
        private List<BackupDifferenceData> CreateDifferenceData(List<DbBackupParameterInfoModel.Item> srcList,
            List<DbBackupParameterInfoModel.Item> dstList, string dbEzData, string invEzData)
        {
            // Builds rows in two passes: one row per source item, then extra rows for items that
            // exist only on the destination side.
            List<BackupDifferenceData> list = new List<BackupDifferenceData>();

            //Srcリストを探索する
            foreach (DbBackupParameterInfoModel.Item src in srcList)
            {
                // The destination lookup ignores case, so "ab" and "AB" pair up. A missing
                // destination gives an empty destination value, which counts as a difference
                // unless the source display value is empty too.
                DbBackupParameterInfoModel.Item dst = dstList.FirstOrDefault(x => string.Equals(x.parameterNo, src.parameterNo, StringComparison.CurrentCultureIgnoreCase));
                BackupDifferenceData data = new BackupDifferenceData();
                data.ParameterNo = src.parameterNo;
                data.ParameterName = src.parameterName;
                data.SourceValue = src.parameterDisplayValue;
                if (dst != null)
                {
                    data.DestinationValue = dst.parameterDisplayValue;
                }
                else
                {
                    data.DestinationValue = string.Empty;
                }
                // The value comparison itself is an exact, case-sensitive Equals on the display
                // strings.
                data.IsDifference = !data.SourceValue.Equals(data.DestinationValue);
                list.Add(data);
            }

            //Dstリストを探索する
            InverterInformation currentInverterInfo = InverterInformation.GetInstance();

            foreach (DbBackupParameterInfoModel.Item dst in dstList)
            {
                // Finds the row built in the first pass, again ignoring case.
                BackupDifferenceData data = list.FirstOrDefault(x => string.Equals(x.ParameterNo, dst.parameterNo, StringComparison.CurrentCultureIgnoreCase));

                // パスワードは差分揃えない
                if (string.Equals(currentInverterInfo.GetFixedId().GetPassword(), dst.parameterNo, StringComparison.CurrentCultureIgnoreCase) ||
                    string.Equals(currentInverterInfo.GetFixedId().GetPasswordSetting(), dst.parameterNo, StringComparison.CurrentCultureIgnoreCase))
                {
                    // Password rows that already exist get destination "0" and IsDifference false,
                    // while their source value is kept. Without an existing row, the destination
                    // item's display value is overwritten with "0" before the new row is built
                    // from it below.
                    if (data == null)
                    {
                        dst.parameterDisplayValue = "0";
                    }
                    else
                    {
                        data.DestinationValue = "0";
                        data.IsDifference = false;
                    }
                }

                if (data == null)
                {
                    // Destination-only parameter: the source is empty, so the row is a difference
                    // unless its display value is empty. For example, a password item gets source
                    // "" and destination "0" and is marked different.
                    BackupDifferenceData newData = new BackupDifferenceData();
                    newData.ParameterNo = dst.parameterNo;
                    newData.ParameterName = dst.parameterName;
                    newData.SourceValue = string.Empty;
                    newData.DestinationValue = dst.parameterDisplayValue;
                    newData.IsDifference = !newData.SourceValue.Equals(newData.DestinationValue);
                    list.Add(newData);
                }
            }

            //List Check
            bool isEzDiff = false;
            bool isListCheck = false;
            // Different extended data alone is enough to return a list; otherwise a list is
            // returned only if some row differs. For example, identical rows with extended texts
            // "" and "X" give a list whose only difference is the extended row.
            if (!dbEzData.Equals(invEzData))
            {
                isListCheck = true;
                isEzDiff = true;
            }
            else
            {
                foreach (BackupDifferenceData data in list)
                {
                    if (data.IsDifference)
                    {
                        isListCheck = true;
                        break;
                    }
                }
            }

            if (isListCheck)
            {
                //ソート処理
                BackupDiffParamNoComparer cmp = new BackupDiffParamNoComparer();
                // Sorting happens before the extended row is appended, so that row always ends up
                // last.
                list.Sort(cmp);

                BackupDifferenceData ezData = new BackupDifferenceData();
                ezData.ParameterName = ResourceUtil.GetString(Strings.bakuup_diffl_label_ezparam);
                ezData.IsEzData = true;
                // The extended row shows presence labels, not content, and whitespace-only text
                // counts as absent.
                if (!string.IsNullOrWhiteSpace(dbEzData))
                {
                    ezData.SourceValue = ResourceUtil.GetString(Strings.bakuup_detail_exist_ezparam);
                }
                else
                {
                    ezData.SourceValue = ResourceUtil.GetString(Strings.bakuup_detail_not_exist_ezparam);
                }
                if (!string.IsNullOrWhiteSpace(invEzData))
                {
                    ezData.DestinationValue = ResourceUtil.GetString(Strings.bakuup_detail_exist_ezparam);
                }
                else
                {
                    ezData.DestinationValue = ResourceUtil.GetString(Strings.bakuup_detail_not_exist_ezparam);
                }

                // Equal labels with unequal texts still mark the row different through isEzDiff,
                // and differing labels always do.
                if (ezData.SourceValue.Equals(ezData.DestinationValue))
                {
                    if (isEzDiff)
                    {
                        ezData.IsDifference = true;
                    }
                }
                else
                {
                    ezData.IsDifference = true;
                }

                list.Add(ezData);
            }
            else
            {
                // Null is the no-difference signal that ExecuteVerifyAsync checks for.
                list = null;
            }

            return list;
        }

        /// <summary>
        /// Ezパスワード算出
        /// </summary>
        /// <returns>The ez backup password.</returns>
        private string CalcEzBackupPassword(string paramStr)
        {
            // Stays an empty string when anything below throws, such as on null input, text
            // shorter than ten characters, or characters that int.Parse rejects.
            string result = string.Empty;
            try
            {
                // Takes the eight characters from index 2. The first is read as one digit, the
                // next two as a two-digit number and the last five as a five-digit number.
                string paramFrom2Length8 = paramStr.Substring(2, 8);
                string paramFrom3Length2 = paramFrom2Length8.Substring(1, 2);
                string paramFrom5Length5 = paramFrom2Length8.Substring(3, 5);
                string paramFrom2Length1 = paramFrom2Length8.Substring(0, 1);
                int paramFrom3Length2Int = int.Parse(paramFrom3Length2);
                int paramFrom5Length5Int = int.Parse(paramFrom5Length5);
                int paramFrom2Length1Int = int.Parse(paramFrom2Length1);
                // The weighted sum is multiplied by 767 and subtracted from 999999999. For
                // example, "12345678" gives 1, 23 and 45678; 23*10000 + 45678 + 1*100 = 275778,
                // and 275778*767 = 211521726, so the result is 788478273. For digit-only input the
                // largest sum, 1090899, times 767 is 836719533, so the int arithmetic stays in
                // range and the result stays positive.
                result = ((999999999 - ((paramFrom3Length2Int * 10000) + paramFrom5Length5Int + (paramFrom2Length1Int * 100)) * (767))).ToString();
            }
            catch (Exception e)
            {
                LogUtil.e(mLogTag, "IsEzBackupPasswordJudge() Exception:", e);
            }
            return result;
        }

    }
}
