/*
 * Runs the firmware-writing screen: the user picks a target, a record file is checked, and its
 * data is written to the inverter or to the keypad. Loaded stores the target choice (0 or 1
 * inverter, 2 or 3 keypad) in FlashTarget and enables the footer button. FlashWrite then stores
 * the next step in InverterConnectedAction, which runs either at once or from Active after a
 * connection succeeds. Step 1 asks for options, parses the file into CheckData, and for some
 * targets switches the device into a flash mode. After a disconnect, OnDisConnect reconnects so
 * that step 2 can write CheckData. Each stage is recorded through SetStatus in the
 * application-wide ApplicationInformation instance, and a stored flash-write-mode preference
 * blocks navigation while writing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using DriveWizard;
using DriveWizard.Application;
using static DriveWizard.Application.ApplicationEnum;
using static DriveWizard.Application.InverterEnum;
using static DriveWizard.Application.ResourceDefine;
using DriveWizard.Component.IO.InverterControl;
using DriveWizard.DependencyServices;
using DriveWizard.UI.Control;
using DriveWizard.UI.Fragment.Basic.Base;
using DriveWizard.UI.Fragment.Footer;
using DriveWizard.UI.Fragment.Header;
using DriveWizard.UI.FlickMenu;
using DriveWizard.Utils;
using Xamarin.Forms;
using Ixbeza.Xamarin.Framework.Base;
using Drivewizard.Application;

namespace DriveWizard.UI.Fragment.FlashWrite
{
    /// <summary>
    /// 定数書き込みページ ビュークラス
    /// </summary>
    class FlashWriteViewModel : InverterConnectionViewModelBase
    {
        /// <summary> ログタグ </summary>
        private static readonly string logTag = typeof(FlashWriteViewModel).Name;

        /// <summary> インバータ接続完了後の処理 </summary>
        private Action InverterConnectedAction;

        /// <summary> Srecファイルのパス </summary>
        private string SrePath;

        /// <summary> 定数書き込み状態 </summary>
        private CheckSrecData CheckData;

        /// <summary> 全領域に書き込む場合はtrue </summary>
        private bool IsAllFlash;

        /// <summary> 書き込み先の選択番号 </summary>
        private int FlashTarget;

        /// <summary> センドモードチェックファイルのGemType </summary>
        private int GemType;

        /// <summary> センドモードチェックファイルの書き込みサイズ </summary>
        private int WriteSize;

        /// <summary>
        /// タイトルテキスト
        /// </summary>
        public string TitleText { get; set; }

        /// <summary>
        /// 見出しテキスト
        /// </summary>
        public string HeadingText { get; set; }

        /// <summary>
        /// ファイル名
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// メインテキスト
        /// </summary>
        public string MainText { get; set; }

        /// <summary>
        /// 登録ボタンテキストカラー
        /// </summary>
        public Xamarin.Forms.Color ButtonTextColor { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public FlashWriteViewModel()
        {
            // 初期化
            FlashTarget = -1;
            // FlashTarget was set to -1 just above, and both step-1 methods treat -1 as "no target
            // chosen". The footer button is created disabled further down, so FlashWrite cannot
            // run until Loaded records a choice.
            TitleText = ResourceUtil.GetString(Strings.firmware_write_check_message);
            HeadingText = ResourceUtil.GetString(Strings.firmware_write_file_name);
            MainText = ResourceUtil.GetString(Strings.firmware_write_check_guide_message);

            // ヘッダースタイル設定
            HeaderStyle = new ActionBarStyle
            {
                NavigationIcon = "ic_drawer.png",
                NavigationAction = () =>
                {
                    // パネル書き込みモード中
                    if (PreferenceUtil.GetFlashWriteMode())
                    {
                        // The drawer button is refused while the flash-write-mode preference is
                        // on. OnDisConnect, ExecuteFlashWriteStep1_2 and keypad step 2 set that
                        // preference, and the write steps clear it after writing, so the flick
                        // menu cannot be opened while a write is in progress.
                        ToastUtil.ShowToast(Strings.toast_error_screen_transition);
                        return;
                    }
                    OpenFlickMenu();
                },
                Title = String.Format(ResourceUtil.GetString(Strings.firmware_write_check_title)),
                Function1Icon = "ic_menu_moreoverflow_normal_holo_dark.png",
                Function1Action = () =>
                {
                    ShowContextMenu();
                },
                IsBackKeyForAndroid = false
            };

            // フリックメニュー初期化
            FlickMenuStyle = new FlashWriteMenuStyle
            {
                HomeBackAction = () =>
                {
                    ExecuteHomeBack();
                }
            };

            // フリックメニュー有効化
            EnableFlickMenu();

            // フッタースタイル
            string flashWriteButtonStr = ResourceUtil.GetString(Strings.action_panel_execute);
            // On iOS, line breaks are removed from the execute-button label. Other platforms show
            // the resource string unchanged.
            if (Xamarin.Forms.Device.RuntimePlatform == "iOS")
            {
                flashWriteButtonStr = flashWriteButtonStr.Replace("\n", "");
            }
            // Function1Action is bound to FlashWrite and starts disabled. Loaded turns it on only
            // after the user picks a target in the first dialog.
            FooterStyle = new OperationFooterStyle
            {
                IsNativeButtonStyle = true,
                Function1Name = flashWriteButtonStr,
                Function1Action = FlashWrite,
                IsEnabledFunction1 = false
            };
        }

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="param">パラメータ</param>
        public override void Initialize(Dictionary<string, object> param)
        {
            // The base initialization runs before the path lookup, so anything the base class sets
            // from param is in place first.
            base.Initialize(param);

            // Srecファイルのパスを取得
            SrePath = param.ContainsKey("SrecPath") ? (string)param["SrecPath"] : String.Empty;
            // If the path is missing or blank, the method returns before FileName and the context
            // menu are set, so the page shows no file name and has no help item. The path is read
            // again later by ReadSrecAsync.
            if (String.IsNullOrWhiteSpace(SrePath))
            {
                return;
            }
            FileName = Path.GetFileName(SrePath);

            // コンテキストメニュースタイル
            ContextMenuStyle = new ContextMenuStyle {
                new ContextMenuItem {
                    // The context menu has a single help entry, which calls ShowHelp.
                    Id = "M0004",
                    Text = ResourceUtil.GetString(Strings.option_menu_help),
                    Action = () => {
                        ShowHelp();
                    }
                }
            };
        }

        /// <summary>
        /// 画面表示時のイベント
        /// </summary>
        public async void Loaded()
        {
            // 操作パネル非表示
            HideOperationPanel();

            // 書き込み先選択ダイアログ表示
            var dialogDataDict = new Dictionary<string, object>();
            // The "FlashWrite" flag, title and message are passed to dialog D0159 together with
            // the SelectItem dictionary built below.
            dialogDataDict.Add("FlashWrite", true);
            dialogDataDict.Add("Title", ResourceUtil.GetString(Strings.dialog_select_flash_target_title));
            dialogDataDict.Add("Message", ResourceUtil.GetString(Strings.dialog_select_flash_target_message));

            // Keys are the display labels and values are the numbers stored in FlashTarget: 0 =
            // inverter, all areas; 1 = inverter, some areas; 2 = keypad flash; 3 = keypad ROM.
            var selectItem = new Dictionary<String, Int32>();
            selectItem.Add(string.Format("{0}{1}", ResourceUtil.GetString(Strings.dialog_flash_target_inverter), ResourceUtil.GetString(Strings.dialog_confirm_flash_all_areas)), 0);
            selectItem.Add(string.Format("{0}{1}", ResourceUtil.GetString(Strings.dialog_flash_target_inverter), ResourceUtil.GetString(Strings.dialog_confirm_flash_some_areas)), 1);
            // The two keypad choices are added only on Android, so on other platforms FlashTarget
            // can only become 0 or 1.
            if (Xamarin.Forms.Device.RuntimePlatform == "Android")
            {
                selectItem.Add(string.Format("{0}{1}", ResourceUtil.GetString(Strings.dialog_flash_target_keypad), ResourceUtil.GetString(Strings.dialog_confirm_keypad_flash)), 2);
                selectItem.Add(string.Format("{0}{1}", ResourceUtil.GetString(Strings.dialog_flash_target_keypad), ResourceUtil.GetString(Strings.dialog_confirm_keypad_rom)), 3);
            }
            dialogDataDict.Add("SelectItem", selectItem);
            // The dialog returns null on cancel. Otherwise it returns the Int32 value of the
            // chosen item, which is cast directly below.
            var result = await ShowDialogAsync("D0159", dialogDataDict);

            // キャンセルボタン押下
            if (result == null)
            {
                // On cancel the screen goes back while FlashTarget is still -1 and the footer
                // button is still disabled.
                ExecuteHomeBack();
                return;
            }
            FlashTarget = (int)result;

            // 書き込み先が決まったので実行ボタンを有効化
            ((OperationFooterStyle)FooterStyle).IsEnabledFunction1 = true;
            // The enable flag is changed on the existing footer style object, and then
            // RefreshFooterStyle is called for that object.
            RefreshFooterStyle();

            // インバータ全領域に書き込む選択時
            if (FlashTarget == 0)
            {
                // IsAllFlash becomes true only for choice 0. CheckInverterFileAsync uses it to
                // decide whether to compare the inverter ID, and ExecuteFlashWriteStep2 passes it
                // to WriteFlashAsync.
                IsAllFlash = true;
            }
        }

        /// <summary>
        /// Page.Active時の処理
        /// </summary>
        /// <param name="responce">Pageからの戻り値</param>
        public override void Active(object responce)
        {
            // The method goes on only when a page returns InverterConnectedResult.Succeed. A null
            // response, any other type or any other enum value returns here and leaves the pending
            // InverterConnectedAction untouched.
            if (responce == null || !(responce is InverterConnectedResult) || (InverterConnectedResult)responce != InverterConnectedResult.Succeed)
            {
                return;
            }

            // フリックメニュー無効化
            DisableFlickMenu();

            // インバータが接続された際の処理
            InverterConnectionManager inverterConnectionManager = ApplicationInformation.GetInstance().GetInverterConnectionManager();
            // 接続タイプ
            ConnectionType = (int)inverterConnectionManager.GetConnectType();
            // The connection type is copied into InverterModel before the stored action runs,
            // because ExecuteFlashWrite chooses its Bluetooth LE branch from
            // InverterModel.ConnectType.
            InverterModel.ConnectType = inverterConnectionManager.GetConnectType();

            // Notify関数の更新
            UpdateNotifyCallback();

            // The stored action is set either by FlashWrite or by OnDisConnect. It is not cleared
            // after running, so every later Succeed response runs whatever action is stored at
            // that time.
            if (InverterConnectedAction != null)
            {
                InverterConnectedAction.Invoke();
            }
        }

        /// <summary>
        /// 定数書き込み
        /// </summary>
        private async void FlashWrite()
        {
            // Any FlashTarget other than 0 or 1 takes the keypad path. With -1 this branch cannot
            // be reached through the footer button, because the button stays disabled until a
            // choice is made.
            if (FlashTarget != 0 && FlashTarget != 1)
            {
                // キーパッドに書き込む
                InverterConnectedAction = async () =>
                {
                    await ExecuteKeypadFlashWrite();
                };
                // The keypad path always starts a new keypad connection. ExecuteKeypadFlashWrite
                // then runs from Active once that connection reports Succeed.
                ConnectKeypad();
            }
            else
            {
                // インバータ接続完了後の処理
                InverterConnectedAction = async () =>
                {
                    await ExecuteFlashWrite();
                };
                // インバータに接続済みの場合は書き込み処理を実行
                if (IsInverterConnected())
                {
                    // If the inverter is already connected, the action runs immediately without
                    // going through Active.
                    InverterConnectedAction();
                }
                else
                {
                    // 初回ログインフラグを取得
                    bool firstLogin = DependencyService.Get<IPreference>().GetFirstLogin();
                    // On first login, ConnectInverter is started and the stored action runs later
                    // from Active. Otherwise AutoLoginAsync receives its own callback that calls
                    // ExecuteFlashWrite directly.
                    if (firstLogin)
                    {
                        // インバータ接続処理を開始
                        ConnectInverter();
                    }
                    else
                    {
                        // 簡易ログインを実行
                        await AutoLoginAsync(async () =>
                        {
                            await ExecuteFlashWrite();
                        });
                    }
                }
            }
        }

        /// <summary>
        /// 書き込み処理
        /// </summary>
        /// <returns></returns>
        private async Task ExecuteFlashWrite()
        {
            // 定数書き込み処理
            bool step1Result = await ExecuteFlashWriteStep1();
            // A true result means the file passed the checks and ChangeFlashModeAsync reported
            // success. False covers cancelled dialogs, file errors, a declined ID confirmation and
            // a failed mode change.
            if (step1Result)
            {
                // 接続タイプがBlueToothの場合は接続処理
                if (InverterModel.ConnectType == InverterConnectType.BluetoothLE)
                {
                    // Over Bluetooth LE the write continues at once. For other connection types
                    // this method ends here, and step 2 is reached only through OnDisConnect,
                    // which step 1 stored in disconnectInverterAction.
                    await ExecuteFlashWriteStep1_2();
                }
            }
            else
            {
                // On any step-1 failure the shared status goes back to IDLE and the screen returns
                // home.
                SetStatus(FlashWriteStatus.IDLE);

                // 前の画面に遷移
                ExecuteHomeBack();
            }
        }

        /// <summary>
        /// キーパッドへの書き込み処理
        /// </summary>
        /// <returns></returns>
        private async Task ExecuteKeypadFlashWrite()
        {
            // キーパッドへの書き込み
            bool step1Result = await ExecuteKeypadFlashWriteStep1();
            // A successful keypad step 1 continues straight to writing only for target 2.
            if (step1Result)
            {
                //  キーパッドのフラッシュメモリまたはROM書き込み時
                if (FlashTarget == 2)
                {
                    // For target 3, nothing further happens here: ExecuteKeypadFlashWriteStep2 is
                    // reached later from OnDisConnect after the keypad reconnects.
                    await ExecuteKeypadFlashWriteStep2();
                }
            }
            else
            {
                SetStatus(FlashWriteStatus.IDLE);

                // 前の画面に遷移
                ExecuteHomeBack();
            }
        }

        /// <summary>
        /// 定数書き込み - インバータ書き込みモード送信処理
        /// <returns></returns>
        private async Task<bool> ExecuteFlashWriteStep1()
        {
            LogUtil.d(logTag, "ExecuteFlashWriteStep1()");

            // A target of -1 means Loaded never stored a choice, so nothing is read or changed.
            if (FlashTarget == -1)
            {
                return false;
            }

            // センドモードチェック取得データを初期化
            CheckData = null;

            // 書き込みモード選択ダイアログ
            var dialogDataDict = new Dictionary<string, object>();
            dialogDataDict = new Dictionary<string, object>();
            dialogDataDict.Add("Title", ResourceUtil.GetString(Strings.dialog_select_gem_type_title));
            dialogDataDict.Add("Message", ResourceUtil.GetString(Strings.dialog_select_gem_type_message));
            // Dialog D0162 returns the gem type as an int, or null on cancel. The gem type later
            // selects the address range and block numbers in CheckInverterFileAsync.
            var result = await ShowDialogAsync("D0162", dialogDataDict);

            // キャンセルボタン押下
            if (result == null)
            {
                return false;
            }

            // 書き込みモード
            GemType = (int)result;

            // 書き込みサイズ選択ダイアログ
            dialogDataDict = new Dictionary<string, object>();
            dialogDataDict.Add("Title", ResourceUtil.GetString(Strings.dialog_select_write_size_title));
            dialogDataDict.Add("Message", ResourceUtil.GetString(Strings.dialog_select_write_size_message));
            var selectItem = new Dictionary<String, Int32>();
            // Each option label is the number followed by the byte-unit string, and the value is
            // the same number (128 or 256). That value is stored in WriteSize and copied into
            // CheckData.
            selectItem.Add(128.ToString() + ResourceUtil.GetString(Strings.units_byte), 128);
            selectItem.Add(256.ToString() + ResourceUtil.GetString(Strings.units_byte), 256);
            dialogDataDict.Add("SelectItem", selectItem);
            result = await ShowDialogAsync("D0159", dialogDataDict);

            // キャンセルボタン押下
            if (result == null)
            {
                return false;
            }

            // 書き込みサイズ
            WriteSize = (int)result;

            // ソフトウェア情報のキャッシュデータをクリアする
            DeleteInverterStatusCommand();

            // プログレスダイアログ表示（FileCheck）
            ShowProgressDialogNoneCancel(ResourceUtil.GetString(Strings.dialog_progress_title_check_file), string.Empty, null);

            // STEP1 is set only after both option dialogs were confirmed. If a dialog is cancelled
            // first, the status is never touched before ExecuteFlashWrite resets it to IDLE.
            SetStatus(FlashWriteStatus.STEP1);

            // Srecファイル読込
            List<string> readLine = await ReadSrecAsync();

            // Srecファイル読込時エラーチェック
            if (readLine == null || readLine.Count == 0)
            {
                // The progress dialog is closed before the error dialog opens, so the two dialogs
                // are never shown together.
                CloseDialog(null);

                // 定数ファイルエラーダイアログ表示
                await ShowErrorDialogAsync(Strings.dialog_message_firmware_file_error);
                LogUtil.e(logTag, "ExecuteFlashWriteStep1() ReadSrec Error");
                return false;
            }

            // Srecファイルチェック
            CheckData = await CheckInverterFileAsync(readLine);

            // The progress dialog is closed after the check whether or not the check succeeded.
            CloseDialog(null);

            // 取得データエラーチェック
            if (CheckData.Result != 36864
                || CheckData.SrecLineData.Count == 0)
            {
                // The error code can still be NONE here. For example, a file whose lines all start
                // with "S" but contain no S3 record parses without error but yields zero records,
                // and it falls into the default branch below.
                FlashWriteError errorCode = CheckData.ErrorCode;

                string resStr = string.Empty;
                switch (errorCode)
                {
                    case FlashWriteError.NOT_COMPATIBLE_INVERTER:
                        // 対応していないインバータ用の書き込みファイルエラー
                        resStr = Strings.dialog_error_not_compatible_inverter;
                        break;
                    case FlashWriteError.FORMAT_ERROR:
                    default:
                        // 定数ファイルエラー
                        resStr = Strings.dialog_message_firmware_file_error;
                        break;
                }

                // 定数ファイルエラーダイアログ表示
                await ShowErrorDialogAsync(resStr);
                LogUtil.e(logTag, "ExecuteFlashWriteStep1() CheckFile Error:" + errorCode);
                return false;
            }

            // インバータ全領域書き込み対象定数ファイル以外を使用した場合
            if (CheckData.ErrorCode == FlashWriteError.INVERTER_ID_MISMATCH)
            {
                // 確認ダイアログ表示
                bool confirm = await ShowConfirmDialogAsync(Strings.dialog_confirm_inverter_id_mismatch);
                // A mismatch result still carries Result 36864 and its parsed records, so it
                // passed the check above. The write continues only if the user confirms it.
                if (!confirm)
                {
                    // Cancelボタン押下
                    return false;
                }
            }

            // プログレスダイアログ表示（ChangeMode）
            ShowProgressDialogNoneCancel(ResourceUtil.GetString(Strings.dialog_progress_title_change_flash_mode), string.Empty, null);

            // 切断時用処理設定
            disconnectInverterAction = new Action(OnDisConnect);
            // The disconnect handler is stored before the mode change is awaited, so it is already
            // in place if the connection drops during or after the switch.
            SetStatus(FlashWriteStatus.WAIT_DISCONNECT);

            bool chaneModeResult = await InverterModel.ChangeFlashModeAsync(224);

            // 結果をチェック
            if (!chaneModeResult)
            {
                // On failure the progress dialog is closed and the error is shown. The false
                // return makes ExecuteFlashWrite reset the status and return home.
                CloseDialog(null);
                await ShowErrorDialogAsync(Strings.dialog_message_firmware_write_failed);
            }

            return chaneModeResult;
        }

        /// <summary>
        /// 定数書き込み - ブルートゥース接続時処理
        /// <returns></returns>
        private async Task ExecuteFlashWriteStep1_2()
        {
            // プログレスダイアログを閉じる
            CloseDialog(null);

            // This is the Bluetooth LE path: the step-1 progress dialog was closed just above, and
            // the flash-write mode and menu lock below are set here because OnDisConnect, which
            // sets them on other paths, is not used.
            LogUtil.d(logTag, "ExecuteFlashWriteStep1_2()");

            // パネル書き込みモードオン
            PreferenceUtil.PutFlashWriteMode(true);

            // フリックメニュー無効化
            SendNotify("FlickMenuDisable", null);

            // 切断時処理を設定
            disconnectInverterAction = null;

            // disconnectInverterAction was cleared just above, so OnDisConnect, which would
            // reconnect and start a second step 2, is no longer attached during this write.
            await ExecuteFlashWriteStep2();
        }

        /// <summary>
        /// 定数書き込み - 定数書き込み状態送信
        /// <returns></returns>
        private async Task ExecuteFlashWriteStep2()
        {
            LogUtil.d(logTag, "ExecuteFlashWriteStep2()");

            // The cleanup after the write block always runs, even when CheckData is null. It
            // switches flash-write mode off, sets IDLE, re-enables the menu, drops CheckData,
            // empties the temporary directory and returns home.
            SetStatus(FlashWriteStatus.STEP2);

            // 書き込み制御を開始
            if (CheckData != null)
            {
                // プログレスダイアログ表示（FileWrite）
                var dialogDataDict = new Dictionary<string, object>();
                dialogDataDict.Add("Title", ResourceUtil.GetString(Strings.dialog_message_firmware_writing));
                // Dialog D0157 shows write progress with a no-op response handler.
                // RefreshProgressStep sends it the Rate values.
                ShowDialog("D0157", dialogDataDict, async (responce) => {});

                // WriteFlashAsync receives the parsed records, block list, gem type and write size
                // in CheckData, together with IsAllFlash and the progress callback. Only the
                // Result field of its return value is used.
                int result = (await InverterModel.WriteFlashAsync(
                    CheckData,
                    IsAllFlash,
                    RefreshProgressStep)).Result;

                CloseDialog(null);

                // 結果をチェック
                switch (result)
                {
                    // 応答正常
                    case 36864:
                        // 36864 is the value the file checks also set as success. Any other result
                        // code shows the failure dialog.
                        await ShowInformationDialogAsync(Strings.dialog_message_firmware_write_success);
                        break;
                    default:
                        // エラー
                        await ShowErrorDialogAsync(Strings.dialog_message_firmware_write_failed);
                        break;
                }
            }

            //パネル書き込みモードオフ
            PreferenceUtil.PutFlashWriteMode(false);

            // フリックメニュー表示
            SetStatus(FlashWriteStatus.IDLE);

            // フリックメニュー有効化
            SendNotify("FlickMenuEnable", null);

            // センドモードチェック取得データリセット
            CheckData = null;

            // テンポラリディレクトリの中身を削除
            FileControlUtil.DeleteCommonTmp();

            // 前の画面に遷移
            ExecuteHomeBack();
        }

        /// <summary>
        /// キーパッドへの書き込み - インバータ書き込みモード送信処理
        /// <returns></returns>
        private async Task<bool> ExecuteKeypadFlashWriteStep1()
        {
            // This step mirrors the inverter step 1 but has no gem-type or size dialogs.
            // CheckKeypadFileAsync fixes the write size at 128.
            LogUtil.d(logTag, "ExecuteKeypadFlashWriteStep1()");

            // A target of -1 means no target was stored, so nothing is read or changed.
            if (FlashTarget == -1)
            {
                return false;
            }

            // センドモードチェック取得データを初期化
            CheckData = null;

            // ソフトウェア情報のキャッシュデータをクリアする
            DeleteInverterStatusCommand();

            // プログレスダイアログ表示（FileCheck）
            ShowProgressDialogNoneCancel(ResourceUtil.GetString(Strings.dialog_progress_title_check_file), string.Empty, null);

            // STEP1 is set before the file is read, while the file-check progress dialog is open.
            SetStatus(FlashWriteStatus.STEP1);

            // Srecファイル読込
            List<string> readLine = await ReadSrecAsync();

            // Srecファイル読込時エラーチェック
            if (readLine == null || readLine.Count == 0)
            {
                CloseDialog(null);
                // 定数ファイルエラーダイアログ表示
                await ShowErrorDialogAsync(Strings.dialog_message_firmware_file_error);
                LogUtil.e(logTag, "ExecuteKeypadFlashWriteStep1() ReadSrec Error");
                return false;
            }

            // Srecファイルチェック
            CheckData = await CheckKeypadFileAsync(readLine);

            // The progress dialog is closed after the check in both the success and error cases.
            CloseDialog(null);

            // 取得データエラーチェック
            if (CheckData.Result != 36864
                || CheckData.SrecLineData.Count == 0)
            {
                // Both switch branches choose the same file-error message, so every keypad check
                // failure shows the same dialog.
                FlashWriteError errorCode = CheckData.ErrorCode;

                string resStr = string.Empty;
                switch (errorCode)
                {
                    case FlashWriteError.FORMAT_ERROR:
                        // 定数ファイルエラー
                        resStr = Strings.dialog_message_firmware_file_error;
                        break;
                    default:
                        // 定数ファイルエラー
                        resStr = Strings.dialog_message_firmware_file_error;
                        break;
                }

                // 定数ファイルエラーダイアログ表示
                await ShowErrorDialogAsync(resStr);
                LogUtil.e(logTag, "ExecuteKeypadFlashWriteStep1() CheckFile Error:" + errorCode);
                return false;
            }

            // キーパッドのROMに書き込みの場合のみ処理を行う
            if (FlashTarget == 3)
            {
                // プログレスダイアログ表示（ChangeMode）
                ShowProgressDialogNoneCancel(ResourceUtil.GetString(Strings.dialog_progress_title_change_flash_mode), string.Empty, null);

                // 切断時用処理設定
                disconnectInverterAction = new Action(OnDisConnect);
                // Only the ROM target (3) changes mode. It marks the wait for a disconnect and
                // stores OnDisConnect before ChangeFlashModeAsync is awaited.
                SetStatus(FlashWriteStatus.WAIT_DISCONNECT);

                var result = await InverterModel.ChangeFlashModeAsync(1);

                // 結果をチェック
                if (!result)
                {
                    CloseDialog(null);
                    // On failure the disconnect handler is removed, so a later disconnect does not
                    // start a reconnect for a write that will not happen.
                    disconnectInverterAction = null;
                    await ShowErrorDialogAsync(Strings.dialog_message_firmware_write_failed);
                    return false;
                }
            }

            // For target 3 the caller skips step 2, because step 2 is reached only through the
            // reconnect.
            return true;
        }

        /// <summary>
        /// キーパッドへの書き込み - 定数書き込み状態送信
        /// <returns></returns>
        private async Task<bool> ExecuteKeypadFlashWriteStep2()
        {
            // STEP2 is set before the null check. If CheckData is null, none of the cleanup below
            // runs and the method returns true with the status still STEP2.
            SetStatus(FlashWriteStatus.STEP2);

            LogUtil.d(logTag, "ExecuteKeypadFlashWriteStep2()");

            // 書き込み制御を開始
            if (CheckData != null)
            {
                // キーパッド表示戻し時に戻し後の画面を表示するためONにする。
                PreferenceUtil.PutFlashWriteMode(true);

                // プログレスダイアログ表示（FileWrite）
                var dialogDataDict = new Dictionary<string, object>();
                dialogDataDict.Add("Title", ResourceUtil.GetString(Strings.dialog_message_firmware_writing));
                ShowDialog("D0157", dialogDataDict, async (responce) => { });

                // 書込み動作
                ResultFlashWriteData result;
                // Target 2 writes to keypad flash and any other value writes to keypad ROM.
                // Neither call receives IsAllFlash.
                if (FlashTarget == 2)
                {
                    result = await InverterModel.WriteKeypadFlashAsync(
                                CheckData,
                                RefreshProgressStep);
                }
                else
                {
                    result = await InverterModel.WriteKeypadRomAsync(
                                 CheckData,
                                 RefreshProgressStep);
                }

                // The result code is read before the progress dialog closes. 36864 is treated as
                // success, as in the inverter path.
                int resultCode = result.Result;
                CloseDialog(null);

                // 結果をチェック
                switch (resultCode)
                {
                    // 応答正常
                    case 36864:
                        await ShowInformationDialogAsync(Strings.dialog_message_firmware_write_success);
                        break;
                    default:
                        // エラー
                        await ShowErrorDialogAsync(Strings.dialog_message_firmware_write_failed);
                        break;
                }

                // パネル書き込みモードオフ
                PreferenceUtil.PutFlashWriteMode(false);

                // フリックメニュー表示
                SetStatus(FlashWriteStatus.IDLE);

                // フリックメニュー有効化
                SendNotify("FlickMenuEnable", null);

                // センドモードチェック取得データリセット
                CheckData = null;

                // テンポラリディレクトリの中身を削除
                FileControlUtil.DeleteCommonTmp();

                // 前の画面に遷移
                ExecuteHomeBack();
            }

            // The return value is ignored by both callers (ExecuteKeypadFlashWrite and
            // OnDisConnect).
            return true;
        }

        /// <summary>
        /// Srecファイル読込
        /// </summary>
        /// <returns>読込んだ文字列リスト</returns>
        private async Task<List<string>> ReadSrecAsync()
        {
            // Task.Run moves the file read off the calling UI thread. Both callers treat a null or
            // empty list from FileControlUtil.ReadLine as a file error.
            return await Task.Run(() => {
                return FileControlUtil.ReadLine(SrePath);
            });
        }

        /// <summary>
        /// インバータファームウェア書き込みファイルチェック処理
        /// </summary>
        /// <param name="readLineList">Srecファイルから読込んだ文字列リスト</param>
        /// <returns></returns>
        private async Task<CheckSrecData> CheckInverterFileAsync(List<String> readLineList)
        {
             // The parse runs on a thread-pool thread and reads GemType, WriteSize and IsAllFlash
             // as they are when it runs. Any parse or format error ends the loop at the first bad
             // line with FORMAT_ERROR, and success or mismatch sets Result to 36864.
             return await Task.Run(() =>
             {
                 CheckSrecData checkData = new CheckSrecData();

                 // OperationModeFlag格納アドレス
                 string operationModeFlagAddress = string.Empty;

                 // インバータ管理情報から取得した文字列
                 string inverterId = InverterInformation.GetInstance().GetInverterInfo().GetInverterId();

                 // センドモードチェック選択したモード
                 int gemType = GemType;

                 try
                 {
                     // The inverter ID's last two characters choose the flag address. If neither
                     // suffix matches, the address stays empty and never equals an 8-character
                     // record address, so operationModeStr stays empty. A null ID throws here and
                     // ends as FORMAT_ERROR in the catch below.
                     if (inverterId.EndsWith("70"))
                     {
                         operationModeFlagAddress = "FFFF37F0";
                     }
                     else if (inverterId.EndsWith("60") || inverterId.EndsWith("50"))
                     {
                         operationModeFlagAddress = "FFFF3BF0";
                     }

                     // Blockリスト
                     List<int> BlockList = new List<int>();

                     // Srecファイルから読込んだデータRecordリスト
                     List<SrecLineData> srecLineList = new List<SrecLineData>();

                     // Srecファイルのファイル内容を解析
                     SrecLineData srecRecord;
                     string addressString = string.Empty;

                     // 初回設定はOperationMode MUSTカラで定義アリで定数入だがOperaton Mode格納アドレスが範囲外時にエラーとなるので空白で宣言
                     string operationModeStr = string.Empty;

                     // 実際のアドレス開始、終了位置を取得
                     long startAddress = FlashWriteUtil.GetStartAddress(gemType);
                     // The gem type chooses the allowed address range, and the check below treats
                     // both bounds as inclusive.
                     long endAddress = FlashWriteUtil.GetEndAddress(gemType);

                     // ADDRもデータ文字列長として数えてしまっている暫定
                     const int fixedLength = 4;

                     // CRCコードとモト信号バイトを送ってくる仕様の暫定
                     const int plusLength = 1;

                     // Lines are processed in file order, and the first error breaks out of the
                     // loop so no later line is examined.
                     foreach (string readLineData in readLineList)
                     {
                         // Lines that start with "S" but not "S3" are accepted but produce no
                         // record. Only S3 records, which have 8-digit addresses, are parsed.
                         if (!readLineData.StartsWith("S"))
                         {
                             // 先頭がSで始まらないのはありえない
                             checkData.ErrorCode = FlashWriteError.FORMAT_ERROR;
                             break;
                         }
                         else if (readLineData.StartsWith("S3"))
                         {
                             // 先頭のSの１桁＋データ文字列長２桁＋アドレス８桁

                             // アドレスを取得する
                             addressString = readLineData.Substring(4, 8);

                             //データ長さは4バイト固定かつ固定長だけ余計なのを足している暫定

                             // データ長のhexから十進数を減算して取得する
                             int dataStringLength = Convert.ToInt32("0x" + readLineData.Substring(2, 2), 16) - fixedLength - plusLength;

                             // データ長のhexから十進数に変換したlength文だけ２文字区切りでMODBUS用srecデータを取得する
                             string sendData = readLineData.Substring(12, dataStringLength * 2);

                             // Worked example for the values computed above: for "S315" +
                             // "00001000" + 32 hex digits + checksum, the count 0x15 = 21, minus 4
                             // address bytes and 1 checksum byte, gives 16 data bytes, and
                             // sendData is the 32 characters starting at index 12. GetBlockNo then
                             // maps the gem type and address to a block number.
                             int BlockNo = FlashWriteUtil.GetBlockNo(gemType, addressString);

                             // An address with no block number for the chosen gem type is a format
                             // error.
                             if (BlockNo == -1)
                             {
                                 // BlockNoを取得できないのはありえない
                                 checkData.ErrorCode = FlashWriteError.FORMAT_ERROR;
                                 break;
                             }

                             // Each block number is kept once, in first-seen order, and the list
                             // is sorted after the loop.
                             if (!BlockList.Contains(BlockNo))
                             {
                                 BlockList.Add(BlockNo);
                             }

                             // １Recordを作成してSrecLinceデータリストに格納する
                             srecRecord = new SrecLineData(BlockNo, addressString, dataStringLength, sendData);

                             // 先頭アドレスを取得した設定必須アドレスと比較して”設定必須アドレス”かどうか判定する
                             if (operationModeFlagAddress.Equals(addressString))
                             {
                                 // 設定必須アドレスの場合 先頭４バイトを格納する
                                 byte[] sendDataArray = new byte[4];
                                 // For the flag record, the first four data bytes are parsed from
                                 // the hex text starting at index 12, two characters per byte.
                                 String str;
                                 int targetDataIndex = 0;
                                 for (int i = 0, j = sendDataArray.Length; i < j; i++)
                                 {
                                     // インバータの定数取得フォーマットから定数先頭コードを求める
                                     str = readLineData.Substring(12 + targetDataIndex, 2);
                                     // Each parsed byte becomes one char with the same code. For
                                     // example, data "31323334" gives bytes 0x31 0x32 0x33 0x34
                                     // and the string "1234".
                                     int targetDataInt = Convert.ToInt32("0x" + str, 16);
                                     sendDataArray[i] = (byte)targetDataInt;
                                     targetDataIndex += 2;
                                 }
                                 StringBuilder strBuilder = new StringBuilder();
                                 foreach (byte item in sendDataArray)
                                 {
                                     char c = (char)item;
                                     string d = c.ToString();
                                     strBuilder.Append(d);
                                 }

                                 // If several records sit at the flag address, the last one wins.
                                 // The string is compared with the inverter ID after the loop and
                                 // stored as CheckData.InverterId.
                                 operationModeStr = strBuilder.ToString();
                             }

                             srecLineList.Add(srecRecord);
                         }

                         // アドレスがStart/Endアドレス範囲外の場合エラー
                         if (!String.IsNullOrWhiteSpace(addressString))
                         {
                             // The range check applies to every "S" line using the address of the
                             // latest S3 record; before any S3 record the address is empty and the
                             // check is skipped. For example, with a range of 0x1000–0x1FFF,
                             // address 00002000 (8192) exceeds 8191 and gives FORMAT_ERROR.
                             long checkAddress = Convert.ToInt64("0x" + addressString, 16);
                             if (checkAddress < startAddress || checkAddress > endAddress)
                             {
                                 checkData.ErrorCode = FlashWriteError.FORMAT_ERROR;
                                 break;
                             }
                         }
                     }

                     // The result is filled only when no error occurred. Inside this block,
                     // IsAllFlash with a flag string different from the inverter ID marks
                     // INVERTER_ID_MISMATCH, but the records and blocks are still stored.
                     if (checkData.ErrorCode == FlashWriteError.NONE)
                     {
                         // 全領域書き込みで使うためinverterIdと定数ファイルの内容を比較
                         if (IsAllFlash && !inverterId.Equals(operationModeStr))
                         {
                             // 対応していないインバータ書き込みファイルエラー
                             checkData.ErrorCode = FlashWriteError.INVERTER_ID_MISMATCH;
                         }

                         // アドレス順に並び変える
                         if (srecLineList.Count != 0)
                         {
                             // Records are reordered by SrecLineData.Address using that property's
                             // CompareTo, so file order does not matter for writing.
                             srecLineList.Sort((a, b) => a.Address.CompareTo(b.Address));
                         }

                         checkData.SrecLineData = srecLineList;

                         // 書き込みブロック番号の大きい順に並び変える
                         BlockList.Sort((a, b) => b - a);
                         // Just above, BlockList was sorted with b - a, largest first; for example
                         // [1, 3, 2] becomes [3, 2, 1].
                         checkData.BlockList = BlockList;
                         checkData.InverterId = operationModeStr;
                     }
                 }
                 catch (Exception e)
                 {
                     // A line that is too short, text that is not hex, or a count below 5 (which
                     // makes the length negative) throws inside the loop. It lands here as
                     // FORMAT_ERROR, and nothing parsed is stored in checkData.
                     LogUtil.e(logTag, "CheckInverterFileAsync() Exception:", e);
                     checkData.ErrorCode = FlashWriteError.FORMAT_ERROR;
                 }

                 // エラーでなければ種類と書き込みサイズをセットし、成功結果にする
                 if (checkData.ErrorCode == FlashWriteError.NONE
                     || checkData.ErrorCode == FlashWriteError.INVERTER_ID_MISMATCH)
                 {
                     // Only NONE and INVERTER_ID_MISMATCH receive the gem type, the write size and
                     // Result 36864. Any other code leaves Result as constructed, and the caller
                     // treats every value except 36864 as a failure.
                     checkData.GemType = GemType;
                     checkData.WriteSize = WriteSize;
                     checkData.Result = 36864;
                 }

                 // エラーの場合　InverterIDの取得を終了する
                 LogUtil.d(logTag, string.Format("CheckInverterFileAsync() End:{0} ErrorCode:{1}", checkData.Result, Enum.GetName(typeof(FlashWriteError), checkData.ErrorCode)));
                 return checkData;
             });
        }

        /// <summary>
        /// キーパッドファームウェア書き込みファイルチェック処理
        /// </summary>
        /// <param name="readLineList">Srecファイルから読込んだ文字列リスト</param>
        /// <returns></returns>
        private async Task<CheckSrecData> CheckKeypadFileAsync(List<string> readLineList)
        {
            // This keypad variant accepts both S2 and S3 records, gives every record block number
            // 0, and builds no block list. Its address range depends on the target, and success
            // fixes the write size at 128.
            return await Task.Run(() =>
            {
                CheckSrecData checkData = new CheckSrecData();

                // OperationModeFlag格納アドレス
                string operationModeFlagAddress = string.Empty;

                // インバータ管理情報を取得
                InverterInformation.GetInstance().GetInverterInfo().GetInverterId();

                try
                {
                    // Srecファイルから読込んだデータRecordリスト
                    List<SrecLineData> srecLineList = new List<SrecLineData>();

                    // Srecファイルのファイル内容を解析
                    SrecLineData srecRecord;
                    string addressString = string.Empty;

                    // 初回設定はOperationMode MUSTカラで定義アリで定数入だがOperaton Mode格納アドレスが範囲外時にエラーとなるので空白で宣言
                    string operationModeStr = string.Empty;

                    // 実際のアドレス開始、終了位置を取得
                    long startAddress;
                    long endAddress;

                    // Target 2 checks against the keypad flash sector range, and any other target
                    // against the keypad ROM block range.
                    if (FlashTarget == 2)
                    {
                        startAddress = FlashWriteUtil.GetKeypadFlashSectorStartAddress();
                        endAddress = FlashWriteUtil.GetKeypadFlashSectorEndAddress();
                    }
                    else
                    {
                        startAddress = FlashWriteUtil.GetKeypadRomBlockStartAddress();
                        endAddress = FlashWriteUtil.GetKeypadRomBlockEndAddress();
                    }

                    // CRCコードとモト信号バイトを送ってくる仕様の暫定
                    const int plusLength = 1;
                    foreach (string readLineData in readLineList)
                    {
                        int fixedLength;
                        if (!readLineData.StartsWith("S"))
                        {
                            // 先頭がSじゃないのはありえない
                            checkData.ErrorCode = FlashWriteError.FORMAT_ERROR;
                            break;
                        }
                        else if (readLineData.StartsWith("S2"))
                        {
                            // 先頭のSの１桁＋データ文字列長２桁＋アドレス６桁
                            // ADDRもデータ文字列長として数えてしまっている暫定
                            fixedLength = 3;

                            // アドレスを取得する
                            addressString = readLineData.Substring(4, 6);

                            // データ長のhexから十進数を減算して取得する
                            int dataStringLength = Convert.ToInt32("0x" + readLineData.Substring(2, 2), 16) - fixedLength - plusLength;

                            // データ長のhexから十進数に変換したlength文だけ２文字区切りでMODBUS用srecデータを取得する
                            string sendData = readLineData.Substring(10, dataStringLength * 2);

                            // １Recordを作成してSrecLinceデータリストに格納する
                            srecRecord = new SrecLineData(0, addressString, dataStringLength, sendData);

                            // For an S2 line the address is 6 hex digits starting at index 4, so
                            // data start at index 10. For example, a count of 0x14 = 20, minus 3
                            // address bytes and 1 checksum byte, gives 16 bytes, which is 32
                            // characters.
                            srecLineList.Add(srecRecord);
                        }
                        else if (readLineData.StartsWith("S3"))
                        {
                            // 先頭のSの１桁＋データ文字列長２桁＋アドレス８桁
                            // ADDRもデータ文字列長として数えてしまっている暫定
                            fixedLength = 4;

                            // アドレスを取得する
                            addressString = readLineData.Substring(4, 8);

                            // データ長のhexから十進数を減算して取得する
                            int dataStringLength = Convert.ToInt32("0x" + readLineData.Substring(2, 2), 16) - fixedLength - plusLength;

                            // データ長のhexから十進数に変換したlength文だけ２文字区切りでMODBUS用srecデータを取得する
                            string sendData = readLineData.Substring(12, dataStringLength * 2);

                            // １Recordを作成してSrecLinceデータリストに格納する
                            srecRecord = new SrecLineData(0, addressString, dataStringLength, sendData);

                            // 先頭アドレスを取得した設定必須アドレスと比較して”設定必須アドレス”かどうか判定する
                            if (operationModeFlagAddress.Equals(addressString))
                            {
                                // 設定必須アドレスの場合 先頭４バイトを格納する
                                byte[] sendDataArray = new byte[4];
                                String str;
                                int targetDataIndex = 0;
                                for (int i = 0, j = sendDataArray.Length; i < j; i++)
                                {
                                    // インバータの定数取得フォーマットから定数先頭コードを求める
                                    str = readLineData.Substring(12 + targetDataIndex, 2);
                                    int targetDataInt = Convert.ToInt32("0x" + str, 16);
                                    sendDataArray[i] = (byte)targetDataInt;
                                    targetDataIndex += 2;
                                }
                                StringBuilder strBuilder = new StringBuilder();
                                foreach (byte item in sendDataArray)
                                {
                                    char c = (char)item;
                                    string d = c.ToString();
                                    strBuilder.Append(d);
                                }

                                operationModeStr = strBuilder.ToString();
                            }

                            // S3 records are handled as in the inverter check, with an 8-digit
                            // address and data starting at index 12.
                            srecLineList.Add(srecRecord);
                        }

                        // アドレスStart/Endアドレスなどの範囲外の場合エラー
                        if (!String.IsNullOrWhiteSpace(addressString))
                        {
                            // The range check uses the latest S2 or S3 address, with inclusive
                            // bounds. A line seen before any record has an empty address and is
                            // not checked.
                            long checkAddress = Convert.ToInt64("0x" + addressString, 16);
                            if (checkAddress < startAddress || checkAddress > endAddress)
                            {
                                checkData.ErrorCode = FlashWriteError.FORMAT_ERROR;
                                break;
                            }
                        }
                    }

                    // Records and the flag string are stored only when the loop finished without
                    // an error code.
                    if (checkData.ErrorCode == FlashWriteError.NONE)
                    {

                        // アドレス順に並び変える
                        if (srecLineList.Count != 0)
                        {
                            srecLineList.Sort((a, b) => a.Address.CompareTo(b.Address));
                        }

                        checkData.SrecLineData = srecLineList;

                        checkData.InverterId = operationModeStr;
                    }
                }
                catch (Exception e)
                {
                    LogUtil.e(logTag, "CheckKeypadFileAsync() Exception:", e);
                    checkData.ErrorCode = FlashWriteError.FORMAT_ERROR;
                }

                // Only NONE counts as success here, because this check never produces
                // INVERTER_ID_MISMATCH.
                if (checkData.ErrorCode == FlashWriteError.NONE)
                {
                    // 書き込みサイズ
                    checkData.WriteSize = 128;

                    // 成功結果にする
                    checkData.Result = 36864;
                }

                // エラーの場合　InverterIDの取得を終了する
                LogUtil.d(logTag, string.Format("CheckKeypadFileAsync() End:{0} ErrorCode:{1}", checkData.Result, Enum.GetName(typeof(FlashWriteError), checkData.ErrorCode)));
                return checkData;
            });
        }

        /// <summary>
        /// インバータ切断時処理
        /// </summary>
        private void OnDisConnect()
        {
            // パネル書き込みモードオン
            PreferenceUtil.PutFlashWriteMode(true);

            // フリックメニュー無効化
            SendNotify("FlickMenuDisable", null);

            // The handler removes itself, so one mode change leads to at most one reconnect.
            disconnectInverterAction = null;

            // Targets 0 and 1 reconnect the inverter and then run ExecuteFlashWriteStep2. Any
            // other target reconnects the keypad and then runs ExecuteKeypadFlashWriteStep2.
            if (FlashTarget == 0 || FlashTarget == 1)
            {
                // The background task stores the next step and then posts the connection start to
                // the main thread. When Active later sees Succeed, the stored action posts step 2
                // back to the main thread.
                Task.Run(() =>
                {
                    // フラッシュモード書き込み制御設定の切断処理
                    InverterConnectedAction = () =>
                    {
                        Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                        {
                            await ExecuteFlashWriteStep2();
                        }
                        );
                    };

                    // インバータ接続処理を開始
                    Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                    {
                        // 接続待ち状態へ
                        SetStatus(FlashWriteStatus.WAIT_RECONNNECT);
                        // WAIT_RECONNNECT is stored before the connection starts, so the shared
                        // state shows the wait while the connection is being made.
                        ConnectInverter();
                    });
                });
            }
            else
            {
                Task.Run(() =>
                {
                    // フラッシュモード書き込み制御設定の切断処理
                    InverterConnectedAction = () =>
                    {
                        Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                        {
                            await ExecuteKeypadFlashWriteStep2();
                        }
                        );
                    };

                    // インバータ接続処理を開始
                    Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                    {
                        // 接続待ち状態へ
                        SetStatus(FlashWriteStatus.WAIT_RECONNNECT);
                        ConnectKeypad();
                    });
                });
            }

        }

        /// <summary>
        /// プログレスダイアログの割合を更新する
        /// </summary>
        /// <param name="rate">割合</param>
        private void RefreshProgressStep(double rate)
        {
            // NotifyToDialogData
            var responce = new Dictionary<string, object>
            {
                { "Rate", rate },
            };
            // The rate reported by the write methods is sent to the open progress dialog under the
            // key "Rate".
            SendNotifyToDialog(responce);
        }

        /// <summary>
        /// 書き込み状態を設定
        /// </summary>
        private void SetStatus(FlashWriteStatus state)
        {
            // The status is kept in the application-wide ApplicationInformation instance rather
            // than in this view model, so other parts of the app can read it.
            ApplicationInformation.GetInstance().SetFlashWriteState(state);
        }

        /// <summary>
        /// ViewModelDispose処理
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Dispose resets the status to IDLE, clears the running-process flag and empties the
            // temporary directory whatever stage the write had reached, and only then calls the
            // base Dispose.
            SetStatus(FlashWriteStatus.IDLE);
            ApplicationInformation.GetInstance().SetRunningDwfwProcess(false);

            // テンポラリディレクトリの中身を削除
            FileControlUtil.DeleteCommonTmp();

            base.Dispose(disposing);
        }
    }
}
