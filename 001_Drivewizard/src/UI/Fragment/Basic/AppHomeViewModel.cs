/*
 * Drives the app home screen: it builds the menu tiles in a user-saved order, routes taps to
 * navigation, dialogs, or login and logout, and reacts to pending import files or to values passed
 * back by other screens. CreateMenu fills Menus once in the constructor, and UpdateLoginLogoutMenu
 * and UpdateDocumentMenu then rewrite single tiles in place, so they rely on Menus already
 * existing. Loaded runs the startup checks and takes at most one import route, while ActiveAsync
 * handles the value a returning screen passes back. The QR path takes the code stored on
 * ApplicationInformation and checks its serial field. It then downloads product information and
 * records it before navigating to G2104. Background product updates call back through
 * OnBackgroundProductInfoUpdate to refresh the document tile.
 */
using DriveWizard.Application;
using static DriveWizard.Application.ApplicationEnum;
using DriveWizard.Base;
using DriveWizard.Component.Database;
using DriveWizard.Utils;
using DriveWizard.DependencyServices;
using DriveWizard.UI.Fragment.Header;
using DriveWizard.IO.WebControl;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using Prism.Commands;
using Xamarin.Forms;
using Ixbeza.Xamarin.Framework.Base;
using static DriveWizard.Utils.ResourceUtil;
using static DriveWizard.Application.ResourceDefine;
using DriveWizard.Model.Activity;
using System;
using DriveWizard.Component.IO.WebControl;
using DriveWizard.UI.Control;
using Plugin.Connectivity;
using DriveWizard.Component.IO.WebControl.Rest.ResultData;
using System.Threading.Tasks;
using DriveWizard.Model.Document;
using DriveWizard.Model.Basic;

namespace DriveWizard.UI.Fragment.Basic
{
    public class AppHomeViewModel : FragmentViewModelBase
    {
        /// <summary>
        /// Class name used as the tag for the debug logs written by Loaded and ActiveAsync.
        /// </summary>
        private static readonly string logTag = typeof(AppHomeViewModel).Name;

        /// <summary>
        /// Holds the QR text taken from ApplicationInformation in
        /// DownLoadProductInfoFromReadQrCode, so DownloadProductInfo can still use it after the
        /// shared value is cleared; it is passed to the conversion and as the QrCode navigation
        /// parameter.
        /// </summary>
        private string temporaryQrCode;

        /// <summary>
        /// Gets or sets メニュー群
        /// </summary>
        public ObservableCollection<MenuItem> Menus { get; set; }

        /// <summary>
        /// Gets or sets メニュー選択
        /// </summary>
        public DelegateCommand<object> ItemTappedCommand { get; set; }

        /// <summary>
        /// Initializes a new instance of the AppHomeViewModel class.
        /// </summary>
        public AppHomeViewModel()
        {
            IsMainPage = true;
            // Refreshes the inverter list before the menu is built; SelectedDocument later reads
            // this list through GetInverterList.
            ApplicationInformation.GetInstance().UpdateInverterList();

            // Menus must exist before the tap command and header can be used, because every tile
            // update searches this collection.
            CreateMenu();

            WebControlDefine.ChangeTestMode();

            // Taps are dispatched on the tile Id, which UpdateLoginLogoutMenu swaps between D0112
            // and D0113, so the same tile runs login or logout depending on the current state.
            // Arguments that are not ItemTappedEventArgs, and items that are not MenuItem, do
            // nothing.
            this.ItemTappedCommand = new DelegateCommand<object>(async p =>
            {
                ItemTappedEventArgs e = p as ItemTappedEventArgs;
                if (e != null)
                {
                    // ListViewのタップされたアイテムを探す
                    MenuItem item = e.Item as MenuItem;
                    switch (item?.Id)
                    {
                        // The QR tile and the settings tile navigate straight to the screen with
                        // the same Id, with no parameters.
                        case "G2101":
                            {
                                GoNext(item.Id, null);
                            }
                            break;
                        // The document tile goes through SelectedDocument, which may first ask for
                        // a login or a model list re-download.
                        case "G3101":
                            {
                                SelectedDocument(item.Id);
                                break;
                            }

                        case "D0101":
                            {
                                await ShowSmartOperatorAsync();
                                break;
                            }

                        case "G5101":
                            {
                                ShowParameterManager();
                                break;
                            }

                        case "G0501":
                            {
                                GoNext(item.Id, null);
                                break;
                            }

                        case "D0112":
                            {
                                await SelectedLogin();
                                break;
                            }

                        case "D0113":
                            {
                                await SelectedLogout();
                                break;
                            }
                        default:
                            {
                                break;
                            }
                    }
                }
            });

            // Function1 shows the overflow icon that opens the context menu; on Android the back
            // key closes the app, because this is the main page.
            HeaderStyle = new ActionBarStyle
            {
                Title = GetString(ResourceDefine.Strings.app_home_name),
                Function1Icon = "ic_menu_moreoverflow_normal_holo_dark.png",
                Function1Action = () => { ShowContextMenu(); },
                IsBackKeyForAndroid = false,
                IsBackKeyForAppFinishAndroid = true
            };

            // The context menu holds a single Help entry.
            ContextMenuStyle contextMenuStyle = new ContextMenuStyle
            {
                new Ixbeza.Xamarin.Framework.Base.ContextMenuItem
                {
                    Id = "M0004",
                    Text = GetString(ResourceDefine.Strings.option_menu_help),
                    Action = () => { ShowHelp(); }
                }
            };
            ContextMenuStyle = contextMenuStyle;
        }

        /// <summary>
        /// Runs after an automatic login: it connects to an inverter, then refreshes the login tile
        /// because the login state may have changed.
        /// </summary>
        private void ShowLoginDialogAndInverterConnectiondialog()
        {
            ConnectInverter();
            UpdateLoginLogoutMenu();
        }

        /// <summary>
        /// AppHomeの後フレームを実行後に呼び出される。時間がかかる処理はここで行う。
        /// </summary>
        public async void Loaded()
        {
            // ネイティブのエラーメッセージ確認
            await ShowNativeError();
            await ShowFlashWriteError();
            // The product information refresh is started without waiting; it runs in the
            // background and stops early when disabled or already done today.
            AutoUpdateProductInformation.UpdateProductInformation();

            // When import is possible, each flag checks for a pending temp file or a waiting
            // intent. The first true flag, in the order backup, model select, document, setup,
            // firmware, decides the single route taken. Backup goes to G5201 and the three file
            // imports go to G0501, each with Import set to true.
            if (ApplicationInformation.GetInstance().IsImportPossible())
            {
                bool isBackupImport = FileControlUtil.IsBackupTmpFile() || FileControlUtil.IsWatingDwbkpIntent();
                bool isTransModelSelectIndex = NotificationUtil.IsTransModelSelectIndex();
                // Because && binds tighter than ||, a document temp file alone is enough, while a
                // waiting intent counts only when no import is already running.
                bool isDocumentImport = FileControlUtil.IsDocTmpFile() || FileControlUtil.IsWatingDwdocIntent() && !ApplicationInformation.GetInstance().IsRunningImportData();
                bool isSetupImport = FileControlUtil.IsSetupTmpFile() || FileControlUtil.IsWatingDwswIntent();
                bool isSrecImport = FileControlUtil.IsDwfwTmpFile() || FileControlUtil.IsWatingDwfwIntent();

                if (isBackupImport)
                {
                    LogUtil.d(logTag, "Loaded() Use dwbkp");

                    Dictionary<string, object> param = new Dictionary<string, object>();
                    param.Add("Import", true);
                    GoNext("G5201", param);
                }
                else if (isTransModelSelectIndex)
                {
                    LogUtil.d(logTag, "Loaded() Trans ModelSelectIndex");
                    // The flag is cleared before navigating, so the jump to model select happens
                    // once.
                    NotificationUtil.SetTransModelSelectIndex(false);
                    SelectedDocument("G3101");
                }
                else if (isDocumentImport)
                {
                    LogUtil.d(logTag, "Loaded() Use dwdoc");

                    Dictionary<string, object> param = new Dictionary<string, object>();
                    param.Add("Import", true);
                    GoNext("G0501", param);
                }
                else if (isSetupImport)
                {
                    LogUtil.d(logTag, "Loaded() Use dwsw");

                    Dictionary<string, object> param = new Dictionary<string, object>();
                    param.Add("Import", true);
                    GoNext("G0501", param);
                }
                else if (isSrecImport)
                {
                    LogUtil.d(logTag, "Loaded() Use Srec");

                    Dictionary<string, object> param = new Dictionary<string, object>();
                    param.Add("Import", true);
                    GoNext("G0501", param);
                }
            }
            else
            {
                // When import is not possible, the inverter list is refreshed again with both
                // options set, but only if the preference asks for it.
                if (PreferenceUtil.GetNotifyUpdateInverterList())
                {
                    ApplicationInformation.GetInstance().UpdateInverterList(true, true);
                }
            }
        }

        /// <summary>
        /// Called when this page becomes active again. The login and document tiles are refreshed
        /// first, because another screen may have changed the ticket or the new-icon flag. The
        /// value passed back by the returning screen then selects one follow-up action, mirroring
        /// the import routes in Loaded; QRRead starts the QR download.
        /// </summary>
        public override async System.Threading.Tasks.Task ActiveAsync(object response)
        {
            await ShowFlashWriteError();
            UpdateLoginLogoutMenu();
            UpdateDocumentMenu();

            if (response is GoBackAppHomeResponse)
            {
                if ((GoBackAppHomeResponse)response == GoBackAppHomeResponse.SmartOperator)
                {
                    await ShowSmartOperatorAsync();
                }
                else if ((GoBackAppHomeResponse)response == GoBackAppHomeResponse.ParameterManager)
                {
                    ShowParameterManager();
                }
                else if ((GoBackAppHomeResponse)response == GoBackAppHomeResponse.BackupImport)
                {
                    LogUtil.d(logTag, "Loaded() Use dwbkp");

                    Dictionary<string, object> param = new Dictionary<string, object>();
                    param.Add("Import", true);
                    GoNext("G5201", param);
                }
                else if ((GoBackAppHomeResponse)response == GoBackAppHomeResponse.DocImport)
                {
                    LogUtil.d(logTag, "Loaded() Use dwdoc");

                    Dictionary<string, object> param = new Dictionary<string, object>();
                    param.Add("Import", true);
                    GoNext("G0501", param);
                }
                else if ((GoBackAppHomeResponse)response == GoBackAppHomeResponse.SetupImport)
                {
                    LogUtil.d(logTag, "Loaded() Use dwsw");

                    Dictionary<string, object> param = new Dictionary<string, object>();
                    param.Add("Import", true);
                    GoNext("G0501", param);
                }
                else if ((GoBackAppHomeResponse)response == GoBackAppHomeResponse.SrecFlashWrite)
                {
                    LogUtil.d(logTag, "Loaded() Use srec");

                    Dictionary<string, object> param = new Dictionary<string, object>();
                    param.Add("Import", true);
                    GoNext("G0501", param);
                }
                else if ((GoBackAppHomeResponse)response == GoBackAppHomeResponse.Document)
                {
                    SelectedDocument("G3101");
                }
                else if ((GoBackAppHomeResponse)response == GoBackAppHomeResponse.QRRead)
                {
                    DownLoadProductInfoFromReadQrCode();
                }
            }
            else if (response is InverterConnectedResult)
            {
                // Only Succeed moves on to the smart operator screen; any other connection result
                // leaves the home screen as it is.
                if ((InverterConnectedResult)response == InverterConnectedResult.Succeed)
                {
                    GoNext("G4101");
                }
            }
        }

        public override void OnResume()
        {
            base.OnResume();
            // Every resume triggers the background product update; its semaphore and once-per-day
            // date check stop repeated resumes from overlapping or downloading again.
            AutoUpdateProductInformation.UpdateProductInformation();
        }

        /// <summary>
        /// Disposeの実体
        /// </summary>
        /// <param name="disposing">If true, disposing.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Menus is emptied and dropped only when disposing is true; the tile update
                // methods must not run after this, because they query Menus.
                this.Menus.Clear();
                this.Menus = null;
                this.ItemTappedCommand = null;
            }

            // 必ず呼びます。
            base.Dispose(disposing);
        }

        /// <summary>
        /// メニュー作成
        /// </summary>
        private void CreateMenu()
        {
            // Each item's position in this list is the index stored in the saved order string, so
            // inserting an item in the middle would shift what existing saved orders point to.
            List<MenuItem> menuList = new List<MenuItem>
            {
                new MenuItem
                {
                    Id = "G2101",
                    Title = GetString(ResourceDefine.Strings.apphome_qr_info),
                    Description = GetString(ResourceDefine.Strings.apphome_qr_info_description),
                    Icon = "btn_homemenu_qrcode.png"
                },
                new MenuItem
                {
                    Id = "G3101",
                    Title = GetString(ResourceDefine.Strings.apphome_document_info),
                    Description = GetString(ResourceDefine.Strings.apphome_document_info_description),
                    Icon = "btn_homemenu_documents.png"
                },

                new MenuItem
                {
                    Id = "D0101",
                    Title = GetString(ResourceDefine.Strings.apphome_smartoperator),
                    Description = GetString(ResourceDefine.Strings.apphome_smartoperator_description),
                    Icon = "btn_homemenu_smartoperater.png"
                },
                new MenuItem
                {
                    Id = "G5101",
                    Title = GetString(ResourceDefine.Strings.apphome_parameter_manager),
                    Description = GetString(ResourceDefine.Strings.apphome_parameter_manager_description),
                    Icon = "btn_homemenu_parameter_manager.png"
                },

                new MenuItem
                {
                    Id = "G0501",
                    Title = GetString(ResourceDefine.Strings.apphome_setting),
                    Description = GetString(ResourceDefine.Strings.apphome_setting_description),
                    Icon = "btn_homemenu_setup.png"
                },
                new MenuItem
                {
                    Id = "D0112",
                    Title = GetString(ResourceDefine.Strings.apphome_login),
                    Description = GetString(ResourceDefine.Strings.apphome_login_description),
                    Icon = "btn_homemenu_login.png"
                }
            };

            // The saved order is a comma-separated list of indexes into menuList.
            string menuOrder = DependencyService.Get<IPreference>(DependencyFetchTarget.GlobalInstance).GetHomeIconOrderStr();

            Menus = new ObservableCollection<MenuItem>();
            // With no saved order, all six items appear in list order and "0,1,2,3,4,5" is saved
            // for next time.
            if (string.IsNullOrWhiteSpace(menuOrder))
            {
                // 初回起動時
                foreach (MenuItem item in menuList)
                {
                    Menus.Add(item);
                }
                IEnumerable<int> selIndex = menuList.Select(x => menuList.IndexOf(x));
                menuOrder = string.Join(",", selIndex);
                DependencyService.Get<IPreference>(DependencyFetchTarget.GlobalInstance).PutHomeIconOrderStr(menuOrder);
            }
            else
            {
                // Each entry must parse as an integer. Indexes at or beyond the list size are
                // skipped, and items left out of the string are not shown; for example, "2,0,5"
                // shows the smart operator, QR and login tiles in that order.
                foreach (string str in menuOrder.Split(','))
                {
                    int index = int.Parse(str);
                    if (index < menuList.Count)
                    {
                        Menus.Add(menuList[index]);
                    }
                }
            }

            // ログイン状態によってログインボタンとログアウトボタンどちらかが現れる。
            UpdateLoginLogoutMenu();

            // ドキュメントボタンの表示切替
            UpdateDocumentMenu();
        }

        /// <summary>
        /// When GetFirstLogin is true, the inverter list is scanned, stopping at the first item
        /// whose SrgKey makes DbApi.isAnotherLangProductInfo return false. An empty list leaves
        /// isUnknown false and opens the screen directly. For a flagged item, the user can log in
        /// automatically and re-download the model list, or cancel and open the screen anyway. When
        /// GetFirstLogin is false, a login dialog comes first, and navigation follows only if it
        /// reports true.
        /// </summary>
        private async void SelectedDocument(string id)
        {
            if (DependencyService.Get<IPreference>(DependencyFetchTarget.GlobalInstance).GetFirstLogin())
            {
                InverterListData inverterListData = ApplicationInformation.GetInstance().GetInverterList();
                bool isUnknown = false;
                foreach (InverterItem item in inverterListData.InverterList)
                {
                    isUnknown = !DbApi.isAnotherLangProductInfo(item.SrgKey);
                    if (isUnknown)
                        break;
                }
                if (isUnknown)
                {
                    var result = await ShowConfirmDialogAsync(
                        GetString(ResourceDefine.Strings.dialog_change_modellist_locale_title),
                        GetString(ResourceDefine.Strings.dialog_change_modellist_locale_message),
                        GetString(ResourceDefine.Strings.dialog_download_troubleshoot_positive),
                        GetString(ResourceDefine.Strings.dialog_button_cancel)
                    );
                    if (result)
                    {
                        await AutoLoginAsync(() =>
                        {
                            ReDownloadModelList(id);
                        });
                    }
                    else
                    {
                        GoNext(id);
                    }
                }
                else
                {
                    GoNext(id);
                }
            }
            else
            {
                await ShowLoginDialogAsync((param =>
                {
                    if (param)
                    {
                        GoNext(id);
                    }
                }));
            }
        }
        /// <summary>
        /// The progress dialog cannot be cancelled. Navigation happens only when the
        /// language-change model list download returns 0, and the dialog is closed in every case.
        /// </summary>
        private async void ReDownloadModelList(string id)
        {
            ShowProgressDialogNoneCancel(
                GetString(ResourceDefine.Strings.dialog_download_modellist_title),
                GetString(ResourceDefine.Strings.dialog_progress_download_message));
            WebControlInterface webInterface = new WebControlInterface();
            if (await webInterface.GetModelListInfoLangChangeAsync() == 0)
            {
                GoNext(id);
            }
            CloseDialog();
        }

        /// <summary>
        /// The tile switches to logout only when the login dialog reports success.
        /// </summary>
        private async Task SelectedLogin()
        {
            await ShowLoginDialogAsync(param =>
            {
                if (param)
                {
                    UpdateLoginLogoutMenu();
                }
            });
        }

        /// <summary>
        /// Logout happens only after the user confirms; the tile is switched back once LogoutAsync
        /// completes, inside the using block that disposes the model.
        /// </summary>
        private async Task SelectedLogout()
        {
            var result = await ShowConfirmDialogAsync(GetString(ResourceDefine.Strings.dialog_logout_title),
                GetString(ResourceDefine.Strings.dialog_logout_guidemessage),
                GetString(ResourceDefine.Strings.dialog_button_logout),
                GetString(ResourceDefine.Strings.dialog_button_cancel));

            if (result)
            {
                using (AuthenticationModel model = new AuthenticationModel())
                {
                    await model.LogoutAsync();
                    UpdateLoginLogoutMenu();
                }
            }
        }

        /// <summary>
        /// ログインボタンを変更する。
        /// </summary>
        private void UpdateLoginLogoutMenu()
        {
            // A non-blank stored ticket is what counts as logged in.
            bool isLogin = !string.IsNullOrWhiteSpace(DependencyService.Get<IPreference>(DependencyFetchTarget.GlobalInstance).GetTicket());

            // Finds the tile that shows the wrong state: the login tile when logged in, or the
            // logout tile when not. If none is found, the tile already matches or the saved order
            // leaves it out, and nothing changes.
            MenuItem item = Menus.Where(x => (isLogin && x.Id == "D0112")
                                          || (!isLogin && x.Id == "D0113")
                          ).FirstOrDefault();
            if (item != null)
            {
                if (isLogin)
                {
                    // The same MenuItem object is rewritten in place, so its position in Menus is
                    // kept and later taps dispatch on the new Id.
                    item.Id = "D0113";
                    item.Title = GetString(ResourceDefine.Strings.apphome_logout);
                    item.Description = GetString(ResourceDefine.Strings.apphome_logout_description);
                    item.Icon = "btn_homemenu_logout.png";
                }
                else
                {
                    item.Id = "D0112";
                    item.Title = GetString(ResourceDefine.Strings.apphome_login);
                    item.Description = GetString(ResourceDefine.Strings.apphome_login_description);
                    item.Icon = "btn_homemenu_login.png";
                }
            }
        }

        /// <summary>
        /// ドキュメント初回起動時のアイコンを変更する。
        /// </summary>
        private void UpdateDocumentMenu()
        {
            // FirstOrDefault returns null when the saved order leaves the document item out. In
            // that case nothing changes.
            MenuItem item = Menus.Where(x => x.Id == "G3101"
                             ).FirstOrDefault();
            if (item == null)
            {
                return;
            }

            // Both branches set the same Id and texts; only the icon differs, showing the
            // new-documents icon while the preference flag is set.
            if (PreferenceUtil.GetDisplayNewIconFlag() == false)
            {
                item.Id = "G3101";
                item.Title = GetString(ResourceDefine.Strings.apphome_document_info);
                item.Description = GetString(ResourceDefine.Strings.apphome_document_info_description);
                item.Icon = "btn_homemenu_documents.png";
            }
            else
            {
                item.Id = "G3101";
                item.Title = GetString(ResourceDefine.Strings.apphome_document_info);
                item.Description = GetString(ResourceDefine.Strings.apphome_document_info_description);
                item.Icon = "btn_homemenu_documents_new.png";
            }
        }

        /// <summary>
        /// 読み取ったQRコードから製品情報をダウンロードする。
        /// </summary>
        private async void DownLoadProductInfoFromReadQrCode()
        {
            ApplicationInformation info = ApplicationInformation.GetInstance();
            // The shared QR code is taken and cleared at once, so it is processed only one time,
            // even when the network check below returns early.
            temporaryQrCode = info.TemporaryQrCode;
            info.TemporaryQrCode = null;

            if (!CrossConnectivity.Current.IsConnected)
            {
                await ShowErrorMessageDialogAsync(GetString(ResourceDefine.Strings.dialog_error_no_network));
                return;
            }

            if (temporaryQrCode != null)
            {
                // determineQrTex yields only 1 (valid serial) or -1 (invalid); an invalid code
                // shows the raw QR text below the error message.
                int qrKind = determineQrTex(temporaryQrCode);
                if (qrKind == 1)
                {
                    //SN情報で製品情報テーブルをDLする
                    DownloadProductInfo(getSerialCode(temporaryQrCode));
                }

                else if (qrKind == -1)
                {
                    //製品情報品番取得失敗
                    string title = GetString(ResourceDefine.Strings.dialog_qrresult_title);
                    string message = GetString(ResourceDefine.Strings.dialog_qrresult_subtitle_error) + "\n\n" + temporaryQrCode;
                    string positive = GetString(ResourceDefine.Strings.dialog_button_ok);

                    await ShowInformationDialogAsync(title, message, positive);
                }
            }
        }

        /// <summary>
        /// QRテキストによって読み取ったQRの種類を返します。
        /// </summary>
        /// <param name="qrText">引数</param>
        /// <returns>QRの種類</returns>
        private int determineQrTex(string qrText)
        {
            // The serial is the third comma-separated field and must be exactly 15 characters
            // long: "A,B,123456789012345" gives 1, while "A,B,12345" or "A,B" gives -1.
            string serialNo = getSerialCode(qrText);
            return (serialNo != null && serialNo.Length == 15)
                ? 1 : -1;
        }

        /// <summary>
        /// QRテキストからシリアルコード取得
        /// </summary>
        /// <param name="qrText">引数</param>
        /// <returns>シリアルコード</returns>
        private string getSerialCode(string qrText)
        {
            string ret;
            try
            {
                // QRテキストから製品品番を取得
                string[] qrCodeInfo = qrText.Split(',');

                // Fewer than three fields yield an empty string rather than null, so the caller
                // sees a length of 0.
                if (3 <= qrCodeInfo.Length)
                {
                    ret = qrCodeInfo[2];
                }
                else
                {
                    ret = "";
                }
            }
            catch (Exception e)
            {
                // Any exception from splitting also ends in an empty string, logged at debug
                // level.
                ret = "";
                LogUtil.d("getSerialCode", e.Message);
            }

            return ret;
        }

        private async void DownloadProductInfo(string serialNo)
        {
            // The model lives for the whole download, so the progress dialog's cancel callback can
            // still reach it.
            using (DocumentModel model = new DocumentModel())
            {
                string title = GetString(ResourceDefine.Strings.dialog_title_qr_troubleshoot);
                string message = GetString(ResourceDefine.Strings.dialog_progress_download_message);
                ShowProgressDialog(title, message, (res) =>
                 {
                     // A non-null false result from the dialog means the user cancelled, and the
                     // model is asked to stop the download.
                     if (res != null && !(bool)res)
                     {
                         model.CancelDownloadProductInfo();
                     }
                 });
                ProductInfoResult restResult = await model.DownloadProductInfoAsync(serialNo);

                CloseDialog();
                // The REST result arrives as a string code and is parsed to an int; the cases
                // below map each code to a dialog.
                int result = int.Parse(restResult.result);
                switch (result)
                {
                    case 0:
                        // 正常
                        CloseDialog();
                        // A success code without product_info is still treated as a failure.
                        if (restResult.product_info == null)
                        {
                            await ShowErrorMessageDialogAsync(GetString(ResourceDefine.Strings.dialog_error_qr_troubleshoot_failed));
                        }
                        else
                        {
                            // The download result and the original QR text are combined into
                            // QrInfoData and saved to the QR history. Only when saving succeeds is
                            // the data passed to G2104, together with the code.
                            QrInfoData qrInfoData = Component.Database.DbQrCode2ProductInfoModel.convertQrCodeInfo(restResult, temporaryQrCode);

                            if (Component.Database.DbQrCodeHistory.AddHistory(qrInfoData))
                            {
                                //ダウンロード情報が追加されたのでQR品情表示画面に遷移する。
                                Dictionary<string, object> param = new Dictionary<string, object>();
                                param.Add("QrInfo", qrInfoData);
                                param.Add("QrCode", temporaryQrCode);

                                GoNext("G2104", param);
                            }
                            else
                            {
                                // QR読み込み失敗ダイアログ（QRデータのDB登録失敗）
                                await ShowErrorDialogAsync(ResourceDefine.Strings.dialog_error_qr_troubleshoot_failed);
                            }

                        }
                        break;
                    // 99 is the cancelled state, so only the dialog is closed and no message
                    // appears.
                    case 99:
                        // キャンセル中
                        CloseDialog();
                        break;
                    case 101:
                        // アクセス権限なし
                        CloseDialog();
                        await ShowErrorDialogAsync(ResourceDefine.Strings.dialog_error_cloud_access_violation_message);
                        break;
                    case 200:
                        // サーバエラー
                        CloseDialog();
                        await ShowErrorDialogAsync(ResourceDefine.Strings.dialog_error_cloud_server_error_message);
                        break;
                    case 100:
                        // カバレッジエラー
                        CloseDialog();
                        await ShowErrorDialogAsync(ResourceDefine.Strings.dialog_error_no_network);
                        break;
                    case 21:
                    case 23:
                        // タイムアウト
                        CloseDialog();
                        await ShowErrorDialogAsync(ResourceDefine.Strings.dialog_error_timeout);
                        break;
                    // Code 2 and any code not listed share the generic QR failure dialog.
                    case 2:     // 製品情報なしはこの分岐に入る
                    default:
                        CloseDialog();
                        // QR読み込み失敗ダイアログ（shoryuResult: 2 製品情報なし）
                        await ShowErrorDialogAsync(ResourceDefine.Strings.dialog_error_qr_troubleshoot_failed);
                        break;
                }
            }

        }

        /// <summary>
        /// Troubleshootのセットアップ情報などをダウンロードする
        /// </summary>
        private async void DownloadTroubleshoot(int srgKey)
        {
            // Follows the same dialog and cancel pattern as DownloadProductInfo, but the result is
            // already an int. 0 shows a success toast, 29 ends silently, and 21, 25 and 26 have
            // their own dialogs. 27, 28 and any other code show the generic troubleshoot error.
            using (DocumentModel model = new DocumentModel())
            {
                string title = GetString(ResourceDefine.Strings.dialog_download_troubleshoot_title);
                string message = GetString(ResourceDefine.Strings.dialog_progress_download_message);
                ShowProgressDialog(title, message, (res) =>
                 {
                     if (res != null && !(bool)res)
                     {
                         model.CancelDownloadTroubleshoot();
                     }
                 });
                int result = await model.DownloadTroubleshootInfoAsync(srgKey);

                CloseDialog();
                switch (result)
                {
                    case 0:
                        // 正常
                        ToastUtil.ShowToast(ResourceDefine.Strings.dialog_information_success_troubleshoot);
                        break;
                    case 21:
                        await ShowErrorDialogAsync(ResourceDefine.Strings.dialog_error_timeout);
                        break;
                    case 25:
                        await ShowErrorDialogAsync(ResourceDefine.Strings.dialog_error_qr_troubleshoot_failed);
                        break;
                    case 26:
                        await ShowErrorDialogAsync(ResourceDefine.Strings.dialog_error_not_use_model_info);
                        break;
                    case 29:
                        break;
                    case 27:
                    case 28:
                    default:
                        await ShowErrorDialogAsync(ResourceDefine.Strings.dialog_error_get_troubleshoot);
                        break;
                }
            }
        }

        /// <summary>
        /// スマートオペレーターを表示する。
        /// </summary>
        private async Task ShowSmartOperatorAsync()
        {
            // An existing inverter connection opens the smart operator screen directly; otherwise
            // GetFirstLogin decides between connecting now and logging in automatically before
            // connecting.
            if (IsInverterConnected())
            {
                GoNext("G4101");
            }
            else if (DependencyService.Get<IPreference>(DependencyFetchTarget.GlobalInstance).GetFirstLogin())
            {
                ConnectInverter();
            }
            else
            {
                await AutoLoginAsync(() =>
                {
                    ShowLoginDialogAndInverterConnectiondialog();
                });
            }
        }

        /// <summary>
        /// パラメーターマネージャを表示する。
        /// </summary>
        private void ShowParameterManager()
        {
            GoNext("G5101");
        }
        /// <summary>
        /// Called by the background product update after it succeeds, so the document tile icon
        /// reflects the current flag.
        /// </summary>
        public override void OnBackgroundProductInfoUpdate()
        {
            UpdateDocumentMenu();
        }
    }
}
