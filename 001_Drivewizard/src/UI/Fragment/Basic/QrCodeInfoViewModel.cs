/*
 * Shows one product QR record as a list of title and description rows and offers actions on it:
 * mailing the rows, opening a manual, opening trouble-shooting screens, and product registration.
 * Initialize reads the record from its parameter dictionary and decides whether the screen was
 * opened from history. It then builds the context menu, the footer and the rows, and refreshes the
 * registration button's enabled state. Registration and the history Update entry both go through
 * GetProductInfo, which downloads fresh data and hands it to UpdateQrCodeInfo. That method either
 * opens a registration web page or runs Initialize again with the new record. The fields
 * isHistory, qrInfoData, qrCode and isRegistrationProductInfo carry state between these steps.
 */
using DriveWizard.Application;
using static DriveWizard.Application.ResourceDefine;
using DriveWizard.Base;
using DriveWizard.Component.Database;
using DriveWizard.Component.IO.WebControl;
using DriveWizard.Component.IO.WebControl.Rest.ResultData;
using DriveWizard.Component.Utils;
using DriveWizard.DependencyServices;
using DriveWizard.Model.Basic;
using DriveWizard.Model.Document;
using DriveWizard.UI.Control;
using DriveWizard.UI.Fragment.Footer;
using DriveWizard.UI.Fragment.Header;
using DriveWizard.Utils;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using Ixbeza.Xamarin.Framework.Base;

namespace DriveWizard.UI.Fragment.Basic
{
    /// <summary>
    /// View model behind the QR information screen; all of its state comes in through Initialize,
    /// and the constructor only sets up the header and the empty row collection.
    /// </summary>
    internal class QrCodeInfoViewModel : FragmentViewModelBase
    {
        /// <summary>
        /// Optional key whose string value replaces the QR code carried inside the QrInfoData;
        /// Initialize reads it after the data, so a value given here wins.
        /// </summary>
        public const string ParamKey_QrCode = "QrCode";

        /// <summary>
        ///     (In)QR情報
        /// </summary>
        public const string ParamKey_QrInfo = "QrInfo";

        /// <summary>
        ///     (In)QR情報（履歴）
        /// </summary>
        public const string ParamKey_QrInfo_History = "QrInfo_History";

        /// <summary>ログTAG</summary>
        private static readonly string logTag = typeof(QrCodeInfoViewModel).Name;

        /// <summary>
        ///     履歴から起動されたか
        /// </summary>
        private bool isHistory;
        /// <summary>
        ///     QR情報データ
        /// </summary>
        private QrInfoData qrInfoData;
        /// <summary>
        ///     QR
        /// </summary>
        private string qrCode;
        /// <summary>
        /// Set to true inside the registration action before GetProductInfo runs. UpdateQrCodeInfo
        /// reads it to decide whether to open the registration page, and Active reads it to
        /// re-download when the screen is shown again.
        /// </summary>
        private bool isRegistrationProductInfo;

        /// <summary>
        /// シリアル番号
        /// </summary>
        public string SerialNo { get; set; }

        /// <summary>メニュー一覧</summary>
        public ObservableCollection<MenuItem> Menus { get; set; }

        /// <summary> コンストラクタ </summary>
        public QrCodeInfoViewModel()
        {
            // Created here so that CreateQrCodeInfo can clear and refill it on every Initialize;
            // Dispose clears it and sets it to null.
            Menus = new ObservableCollection<MenuItem>();
            // The overflow icon's action shows the context menu, whose items are only filled in by
            // Initialize, so the header must not be used before Initialize has run.
            this.HeaderStyle = new ActionBarStyle
            {
                NavigationIcon = "ic_menu_back.png",
                Title = ResourceUtil.GetString(Strings.qrcodeinfo_title),
                Function1Icon = "ic_menu_moreoverflow_normal_holo_dark.png",
                Function1Action = () => { ShowContextMenu(); }
            };
        }

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="param"></param>
        public override void Initialize(Dictionary<string, object> param)
        {
            // With a null dictionary nothing is set up: there is no context menu, footer or row
            // list.
            if (param != null)
            {
                //ｺﾝﾃｷｽﾄﾒﾆｭｰの設定
                ContextMenuStyle = new ContextMenuStyle();

                // A new ContextMenuStyle is built on every call, so repeated Initialize calls from
                // UpdateQrCodeInfo do not stack items. The Update entry appears only for history
                // screens, and the help entry follows it in every case.
                if (param.ContainsKey(ParamKey_QrInfo_History))
                {
                    ((List<ContextMenuItem>)ContextMenuStyle).Add(new ContextMenuItem
                    {
                        Id = "M0005",
                        Text = ResourceUtil.GetString(Strings.option_menu_update),
                        Action = async () => { await SelectedUpdate(); }
                    });
                }
                ((List<ContextMenuItem>)ContextMenuStyle).Add(new ContextMenuItem
                {
                    Id = "M0004",
                    Text = ResourceUtil.GetString(Strings.option_menu_help),
                    Action = () => { ShowHelp(); }
                });
                // Reused for each dictionary lookup; after each TryGetValue it holds the found
                // object, or null when the key is missing.
                object value;
                // If both keys are present, QrInfo wins and the screen counts as a fresh scan.
                // isHistory is true only when QrInfo is absent.
                if (param.ContainsKey(ParamKey_QrInfo))
                {
                    param.TryGetValue(ParamKey_QrInfo, out value);
                    isHistory = false;
                }
                else
                {
                    param.TryGetValue(ParamKey_QrInfo_History, out value);
                    isHistory = true;
                }
                // The as cast yields null when the stored object is not a QrInfoData.
                qrInfoData = value as QrInfoData;
                // A call without a QR code, from the history or from UpdateQrCodeInfo, takes the
                // one the data carries.
                qrCode = qrInfoData?.QrCode;
                // Checked last so that an explicit QR string overrides the code taken from the
                // data on the line above.
                if (param.ContainsKey(ParamKey_QrCode))
                {
                    param.TryGetValue(ParamKey_QrCode, out value);
                    qrCode = value as string;
                }

                // The footer must exist before RefreshActionFooter, which casts FooterStyle to
                // OperationFooterStyle.
                SetFooterStyle();
                // Item[1] is the row CreateQrCodeInfo labels as the serial; TransRegistProductInfo
                // later uses this SerialNo to build the registration URL.
                this.SerialNo = qrInfoData.Item[1].Value;
                // QR情報設定
                CreateQrCodeInfo(qrInfoData);

                // クリック可否設定
                RefreshActionFooter(true);
            }
        }

        /// <summary>
        /// Runs when the screen becomes active again. It acts only when the registration flow left
        /// the flag set, for example after returning from the registration web page. The flag is
        /// cleared inside the action before GetProductInfo, so the follow-up UpdateQrCodeInfo runs
        /// Initialize instead of opening the registration page again.
        /// </summary>
        public override async void Active(object responce)
        {
            if (isRegistrationProductInfo)
            {
                await AutoLoginAsync(() =>
                {
                    isRegistrationProductInfo = false;
                    GetProductInfo();
                });
            }
        }

        /// <summary>
        /// Target of the Update context entry, which exists only on history screens. The flag is
        /// normally false here, so the downloaded data ends in Initialize.
        /// </summary>
        private async Task SelectedUpdate()
        {
            await AutoLoginAsync(() => { GetProductInfo(); });
        }

        private void OnClickSendMailButton()
        {
            SelectedMail();
        }

        /// <summary>
        /// Always returns true once the manual flow finishes; the footer lambdas await the task but
        /// do not read the value. Item[2] is the row shown as the product type and is used as the
        /// model key.
        /// </summary>
        private async Task<bool> OnClickOpenManualButton()
        {
            await SelectedManual(qrInfoData.Item[2].Value);
            return true;
        }

        /// <summary>
        /// Same pattern as the manual button: Item[2] goes to the trouble-shooting flow, and the
        /// result is always true.
        /// </summary>
        private async Task<bool> OnClickTroubleShootButton()
        {
            await SelectedDocument(qrInfoData.Item[2].Value);
            return true;
        }

        private async Task<bool> OnClickProductRegistrationButton()
        {
            await SelectedProductRegistration();
            return true;
        }

        /// <summary>
        /// Mails the first Item.Count rows of Menus. CreateQrCodeInfo puts the seven Item rows
        /// first, so a record with seven items sends exactly those rows and none of the member-only
        /// rows.
        /// </summary>
        private void SelectedMail()
        {
            StringBuilder builder = new StringBuilder();
            for (int i = 0; i < qrInfoData.Item.Count; i++)
            {
                setAddMailItem(builder, i);
            }
            string errMsg = string.Empty;
            DependencyService.Get<IMailService>().StartMailer(
                    string.Empty, builder.ToString(),
                    null, null, null, null, ref errMsg);
        }

        /// <summary>
        /// Appends the title, one newline, the description, then two newlines. This leaves a blank
        /// line between the entries of consecutive rows.
        /// </summary>
        private void setAddMailItem(StringBuilder builder, int no)
        {
            builder.Append(this.Menus[no].Title.ToString()).Append("\n");
            builder.Append(this.Menus[no].Description.ToString()).Append("\n\n");
        }

        /// <summary>
        /// If GetFirstLogin is false, shows the login dialog and runs this same method again only
        /// when the dialog reports true. Otherwise it looks up the product for the model and its
        /// manual URL. An empty URL shows an error and stops.
        /// </summary>
        private async Task SelectedManual(string model)
        {
            if (DependencyService.Get<IPreference>().GetFirstLogin())
            {
                // 機種情報に対応するマニュアルURLを取得する
                var product = DbQrCode2ProductInfoModel.findProductModel(model);
                DbUtil.GetProductModel2InverterSrgKey(product);
                string manualUrl = DbUtil.HasProductManualUrl(product);
                if (SmartOperatorUtil.StringUtils.IsEmpty(manualUrl))
                {
                    await ShowErrorDialogAsync(Strings.dialog_error_no_manual);
                    return;
                }
				// Both branches open G0601 with the Manual kind and the URL. Only the "Y001"
				// region goes through AutoLoginAsync; every other region navigates directly.
				var user = DbUtil.GetUserRegion(product);
                if ("Y001".Equals(user))
                {
                    await AutoLoginAsync(() =>
                    {
                        GoNext("G0601", new Dictionary<string, object>
                        {
                            { "Kind", ApplicationEnum.WebAccessKind.Manual},
                            { "Url", manualUrl }
                        });
                    });
                }
                else
                {
                    GoNext("G0601", new Dictionary<string, object>
                    {
                        { "Kind", ApplicationEnum.WebAccessKind.Manual},
                        { "Url", manualUrl }
                    });
                }
            }
            else
            {
                await ShowLoginDialogAsync(async param =>
                {
                    if (param)
                    {
                        await SelectedManual(model);
                    }
                });
            }
        }

        /// <summary>
        /// Same login gate as SelectedManual. Once past it, the status returned for the product's
        /// srg key decides what happens, and a value not listed in the switch does nothing.
        /// </summary>
        private async Task SelectedDocument(string model)
        {
            if (DependencyService.Get<IPreference>().GetFirstLogin())
            {
                String product = DbQrCode2ProductInfoModel.findProductModel(model);
                int srgKey = DbUtil.GetProductModel2InverterSrgKey(product);
                switch (DbApi.GetTroubleshootDownloadStatus(-1, srgKey))
                {
                    // -2 shows the login dialog and runs this method again on success.
                    case -2:
                        await ShowLoginDialogAsync(async param =>
                        {
                            if (param)
                            {
                                await SelectedDocument(model);
                            }
                        });
                        break;
                    // -1 only shows an error message.
                    case -1:
                        await ShowErrorMessageDialogAsync(ResourceUtil.GetString(Strings.dialog_error_parameter_write_inverter));
                        break;
                    // 3 asks whether to download. Yes downloads through AutoLoginAsync; no still
                    // opens the alarm/status/parameter selection.
                    case 3:
                        if (await ShowConfirmDialogAsync(ResourceUtil.GetString(Strings.dialog_download_troubleshoot_title),
                                ResourceUtil.GetString(Strings.dialog_download_troubleshoot_message),
                                ResourceUtil.GetString(Strings.dialog_download_troubleshoot_positive),
                                ResourceUtil.GetString(Strings.dialog_button_cancel)))
                        {
                            await AutoLoginAsync(() =>
                            {
                                DownloadTroubleshoot(srgKey);
                            });
                        }
                        else
                        {
                            ShowTroubleShootSelectDialog();
                        }
                        break;
                    // 0 asks the same question, but a refusal ends the flow without opening the
                    // selection.
                    case 0:
                        if (await ShowConfirmDialogAsync(ResourceUtil.GetString(Strings.dialog_download_troubleshoot_title),
                                ResourceUtil.GetString(Strings.dialog_download_troubleshoot_message),
                                ResourceUtil.GetString(Strings.dialog_download_troubleshoot_positive),
                                ResourceUtil.GetString(Strings.dialog_button_cancel)))
                        {
                            await AutoLoginAsync(() =>
                            {
                                DownloadTroubleshoot(srgKey);
                            });
                        }
                        break;
                    // 1 opens the selection directly, with no download prompt.
                    case 1:
                        ShowTroubleShootSelectDialog();
                        break;
                    // 2 asks with the locale-change texts. Yes downloads; no opens the selection.
                    case 2:
                        if (await ShowConfirmDialogAsync(ResourceUtil.GetString(Strings.dialog_change_troubleshoot_locale_title),
                                ResourceUtil.GetString(Strings.dialog_change_troubleshoot_locale_message),
                                ResourceUtil.GetString(Strings.dialog_download_troubleshoot_positive),
                                ResourceUtil.GetString(Strings.dialog_button_cancel)))
                        {
                            await AutoLoginAsync(() =>
                            {
                                DownloadTroubleshoot(srgKey);
                            });
                        }
                        else
                        {
                            ShowTroubleShootSelectDialog();
                        }
                        break;
                }
            }
            else
            {
                await ShowLoginDialogAsync(async param =>
                {
                    if (param)
                    {
                        await SelectedDocument(model);
                    }
                });
            }
        }

        /// <summary>
        /// Declared async void, so the AutoLoginAsync actions that start it do not wait for it. The
        /// model is disposed only after the result has been handled.
        /// </summary>
        private async void DownloadTroubleshoot(int srgKey)
        {
            using (DocumentModel model = new DocumentModel())
            {
                // 「プログレスダイアログを表示する」
                string title = ResourceUtil.GetString(Strings.dialog_download_troubleshoot_title);
                string message = ResourceUtil.GetString(Strings.dialog_progress_download_message);
                // The dialog callback cancels the download only when it receives false; null or
                // true leaves it running.
                ShowProgressDialog(title, message, res =>
                {
                    if (res != null && !(bool)res)
                    {
                        model.CancelDownloadTroubleshoot();
                    }
                });
                var paramKeys = new List<string>();
                paramKeys.Add(this.qrInfoData.Item[2].Value);
                // The returned code picks the outcome. 0 opens the selection dialog. 21 and 23
                // both show the timeout message. 25 and 26 have their own messages. 29 shows
                // nothing, and any other value shows the generic download error.
                var ret = await model.DownloadTroubleshootInfoAsync(srgKey);
                CloseDialog();
                switch (ret)
                {
                    case 0:
                        // トラブル・アラーム表示選択ダイアログを開く
                        ShowTroubleShootSelectDialog();
                        break;
                    case 21:
                        await ShowErrorDialogAsync(Strings.dialog_error_timeout);
                        break;
                    case 25:
                        await ShowErrorDialogAsync(Strings.dialog_error_qr_troubleshoot_failed);
                        break;
                    case 26:
                        await ShowErrorDialogAsync(Strings.dialog_error_not_use_model_info);
                        break;
                    case 23:
                        await ShowErrorDialogAsync(Strings.dialog_error_timeout);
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
        /// Public and async void; it is called after a successful download and from the status
        /// branches of SelectedDocument. It asks the user for alarm, status or parameter, then
        /// finds the matching inverter and opens the chosen screen.
        /// </summary>
        public async void ShowTroubleShootSelectDialog()
        {
            string title = ResourceUtil.GetString(Strings.dialog_title_troubleselect);
            string cancel = ResourceUtil.GetString(Strings.dialog_button_cancel);
            string[] buttons = {
                ResourceUtil.GetString(Strings.apphome_alarm),
                ResourceUtil.GetString(Strings.apphome_status),
                ResourceUtil.GetString(Strings.apphome_parameter) };
            string result = await ShowSelectActionSheetAsync(title, cancel, buttons);

            InverterListData inverterListdata = ApplicationInformation.GetInstance().GetInverterList();
            InverterItem invItem = new InverterItem();
            // Product type row of the record, matched against the ProductModel of each inverter in
            // the application's list.
            String productModel = qrInfoData.Item[2].Value;

            // The first item that matches wins. Regex.IsMatch finds a match anywhere in the input,
            // so a pattern "A1" already matches "XA12". If nothing matches, the empty InverterItem
            // created above is passed on.
            foreach (InverterItem item in inverterListdata.InverterList)
            {
                try
                {
                    bool result2 = System.Text.RegularExpressions.Regex.IsMatch(productModel, item.ProductModel.ToString());
                    if (!result2)
                    {
                        // The exact string comparison catches models that do not match themselves
                        // as a pattern. For example, "AB(1)" as a regex matches "AB1" but not
                        // "AB(1)".
                        result2 = item.ProductModel.ToString().Equals(productModel);
                    }
                    if (result2)
                    {
                        invItem = item;

                        break;
                    }
                }
                catch (Exception e)
                {
                    // A ProductModel that is not a valid pattern is logged and skipped, and the
                    // loop goes on with the next item.
                    LogUtil.d("ShowTroubleShootSelectDialog", e.Message);
                }
            }
            // The choice is identified by comparing its text with the same resource strings used
            // to build the buttons. Cancel or any other text navigates nowhere.
            if (result.Equals(ResourceUtil.GetString(Strings.apphome_alarm)))
            {
                var indexMenuItem = new BasicIndexMenuItem
                {
                    Image = "ic_alarm.png",
                    Text = ResourceUtil.GetString(Strings.apphome_alarm),
                    Option = 1,
                    StringOption = "G3201"
                };
                // Alarm opens G3201 with option 1. Status opens G3401 with option 3, and parameter
                // opens G3301 with option 2. Each passes its menu item and the inverter found
                // above.
                GoNext("G3201", new Dictionary<string, object>
                {
                    { "BasicIndexMenuItem", indexMenuItem },
                    { "InverterItem", invItem }
                });
            }
            else if (result.Equals(ResourceUtil.GetString(Strings.apphome_status)))
            {
                var indexMenuItem = new BasicIndexMenuItem
                {
                    Image = "ic_status.png",
                    Text = ResourceUtil.GetString(Strings.apphome_status),
                    Option = 3,
                    StringOption = "G3401"
                };
                GoNext("G3401", new Dictionary<string, object>
                {
                    { "BasicIndexMenuItem", indexMenuItem },
                    { "InverterItem", invItem }
                });
            }
            else if (result.Equals(ResourceUtil.GetString(Strings.apphome_parameter)))
            {
                var indexMenuItem = new BasicIndexMenuItem
                {
                    Image = "ic_parameter.png",
                    Text = ResourceUtil.GetString(Strings.apphome_parameter),
                    Option = 2,
                    StringOption = "G3301"
                };
                GoNext("G3301", new Dictionary<string, object>
                {
                    { "BasicIndexMenuItem", indexMenuItem },
                    { "InverterItem", invItem }
                });
            }
        }

        /// <summary>
        /// The flag is set inside the action, so it is only raised when AutoLoginAsync runs the
        /// action. The flag marks this download as the start of registration.
        /// </summary>
        private async Task SelectedProductRegistration()
        {
            await AutoLoginAsync(() =>
            {
                isRegistrationProductInfo = true;
                GetProductInfo();
            });
        }

        /// <summary>
        /// Downloads product information for the serial in Item[1] and turns it into a new
        /// QrInfoData. It records that in the history and refreshes the screen through
        /// UpdateQrCodeInfo.
        /// </summary>
        private async void GetProductInfo()
        {
            LogUtil.d(logTag, "GetProductInfo()");
            string serial = qrInfoData.Item[1].Value;
            using (DocumentModel model = new DocumentModel())
            {
                // プログレス表示
                string title = ResourceUtil.GetString(Strings.dialog_title_qr_troubleshoot);
                string message = string.Empty;
                // As in DownloadTroubleshoot, a false result from the dialog cancels this
                // download.
                ShowProgressDialog(title, message, res =>
                {
                    // プログレスダイアログのキャンセルボタン押下
                    if (res != null && !(bool)res)
                    {
                        model.CancelDownloadProductInfo();
                    }
                });

                // DrieWizardサーバへアクセス
                ProductInfoResult result = await model.DownloadProductInfoAsync(serial);

                // プログレス非表示
                CloseDialog();

                // 結果
                int ret = int.Parse(result.result);
                // A result of 0 with product_info present continues the flow; 0 without
                // product_info shows the failure message. Any other value shows the generic error.
                if (ret == 0)
                {
                    // プログレス非表示
                    CloseDialog();

                    if (result.product_info == null)
                    {
                        await ShowErrorMessageDialogAsync(ResourceUtil.GetString(Strings.dialog_error_qr_troubleshoot_failed));
                        return;
                    }

                    var applicationInformation = ApplicationInformation.GetInstance();
                    qrInfoData = null;
                    // Uses the qrCode field kept by Initialize, so the new record carries the same
                    // QR code as the one it replaces.
                    qrInfoData = DbQrCode2ProductInfoModel.convertQrCodeInfo(result, qrCode);
                    // qrInfoData is already replaced at this point, so if AddHistory fails, the
                    // field holds the new data while the screen still shows the old rows.
                    if (!DbQrCodeHistory.AddHistory(qrInfoData))
                    {
                        await ShowErrorMessageDialogAsync(ResourceUtil.GetString(Strings.dialog_error_qr_troubleshoot_failed));
                        return;
                    }

                    // 画面更新処理
                    UpdateQrCodeInfo();
                }
                else
                {
                    // プログレス非表示
                    CloseDialog();
                    // サーバエラーメッセージ表示
                    await ShowErrorDialogAsync(Strings.dialog_error_get_troubleshoot);
                }
            }
        }

        /// <summary>
        /// Fills the registration URL template with the serial, language setting and ticket as
        /// arguments 0, 1 and 2. It reads the ticket and language inside the action, so the values
        /// current at that moment are used. It then opens G0601 as ProductRegist.
        /// </summary>
        private async void TransRegistProductInfo(string serialNo)
        {
            LogUtil.d(logTag, "TransRegistProductInfo() serial no: " + serialNo);
            await AutoLoginAsync(() =>
            {
                string ticket = DependencyService.Get<IPreference>().GetTicket();
                string language = LocaleUtil.GetLanguageSetting();
                string url = string.Format(WebControlDefine.IxbezaCloudProductRegistrationUrlHost, serialNo, language, ticket);
                GoNext("G0601", new Dictionary<string, object>
                {
                    { "Kind", ApplicationEnum.WebAccessKind.ProductRegist},
                    { "Url", url }
                });
            });

        }

        /// <summary>
        /// History screens get three footer functions: mail, manual and trouble-shooting. Scanned
        /// records also get a fourth, product registration. That is why RefreshActionFooter only
        /// touches Function4 when isHistory is false.
        /// </summary>
        private void SetFooterStyle()
        {
            if (isHistory)
            {
                // フッターの設定
                this.FooterStyle = new OperationFooterStyle
                {
                    // メール送信
                    Function1Name = ResourceUtil.GetString(Strings.title_qrinfo_inquiry),
                    Function1NormalIcon = "ic_action_mail.png",
                    Function1HighlightIcon = "ic_action_mail_press.png",
                    Function1DisabledIcon = "ic_action_mail_disabled.png",
                    Function1Action = () => { OnClickSendMailButton(); },

                    // 取扱説明書
                    Function2Name = ResourceUtil.GetString(Strings.title_qrinfo_manual),
                    Function2NormalIcon = "ic_action_manual.png",
                    Function2HighlightIcon = "ic_action_manual_press.png",
                    Function2DisabledIcon = "ic_action_manual_disabled.png",
                    Function2Action = async () => { await OnClickOpenManualButton(); },

                    // トラブル FAQ
                    Function3Name = ResourceUtil.GetString(Strings.title_qrinfo_troubleshoot),
                    Function3NormalIcon = "ic_action_parameter.png",
                    Function3HighlightIcon = "ic_action_parameter_press.png",
                    Function3DisabledIcon = "ic_action_parameter_disabled.png",
                    Function3Action = async () => { await OnClickTroubleShootButton(); }
                };
            }
            else
            {
                // フッターの設定
                this.FooterStyle = new OperationFooterStyle
                {
                    // メール送信
                    Function1Name = ResourceUtil.GetString(Strings.title_qrinfo_inquiry),
                    Function1NormalIcon = "ic_action_mail.png",
                    Function1HighlightIcon = "ic_action_mail_press.png",
                    Function1DisabledIcon = "ic_action_mail_disabled.png",
                    Function1Action = () => { OnClickSendMailButton(); },

                    // 取扱説明書
                    Function2Name = ResourceUtil.GetString(Strings.title_qrinfo_manual),
                    Function2NormalIcon = "ic_action_manual.png",
                    Function2HighlightIcon = "ic_action_manual_press.png",
                    Function2DisabledIcon = "ic_action_manual_disabled.png",
                    Function2Action = async () => { await OnClickOpenManualButton(); },

                    // トラブル FAQ
                    Function3Name = ResourceUtil.GetString(Strings.title_qrinfo_troubleshoot),
                    Function3NormalIcon = "ic_action_parameter.png",
                    Function3HighlightIcon = "ic_action_parameter_press.png",
                    Function3DisabledIcon = "ic_action_parameter_disabled.png",
                    Function3Action = async () => { await OnClickTroubleShootButton(); },

                    // 製品情報登録
                    Function4Name = ResourceUtil.GetString(Strings.title_qrinfo_product_registration_text),
                    Function4NormalIcon = "ic_action_product.png",
                    Function4HighlightIcon = "ic_action_product_press.png",
                    Function4DisabledIcon = "ic_action_product_disabled.png",
                    Function4Action = async () => { await OnClickProductRegistrationButton(); }
                };
            }
        }

        /// <summary>
        /// Footerボタンの活性状態を更新します。
        /// </summary>
        /// <param name="isFirst">画面表示直後か</param>
        private void RefreshActionFooter(bool isFirst = false)
        {
            // Runs on a worker task and hands the footer update back to the main thread. Only the
            // first call after Initialize waits 200 ms before doing so.
            Task.Run(async () =>
            {
                if (isFirst)
                {
                    // フッターが更新されず非活性のまま表示されてしまうため、ウェイト処理を追加
                    await Task.Delay(200);
                }

                Device.BeginInvokeOnMainThread(() =>
                {
                    // Function4 is disabled only when a ticket is stored and MemberOnly[0] is
                    // non-blank. A missing ticket or a blank MemberOnly[0] enables it.
                    // RefreshFooterStyle applies the change in either case.
                    if (!isHistory)
                    {
                        // ログインしていない、製品情報登録済みの場合は表示しない
                        if (string.IsNullOrWhiteSpace(DependencyService.Get<IPreference>().GetTicket())
                            || string.IsNullOrWhiteSpace(qrInfoData.MemberOnly[0].Value))
                        {
                            ((OperationFooterStyle)FooterStyle).IsEnabledFunction4 = true;
                            RefreshFooterStyle();
                        }
                        else
                        {
                            ((OperationFooterStyle)FooterStyle).IsEnabledFunction4 = false;
                            RefreshFooterStyle();
                        }
                    }
                });
            });
        }

        /// <summary>
        /// QRコード情報の更新処理
        /// </summary>
        private void UpdateQrCodeInfo()
        {
            // Called after a successful download and history save. It opens the registration page
            // only for a scanned record whose MemberOnly[0] is blank when the registration flag is
            // set.
            LogUtil.d(logTag, "UpdateQrCodeInfo()");
            if (!isHistory && string.IsNullOrWhiteSpace(qrInfoData.MemberOnly[0].Value) && isRegistrationProductInfo)
            {
                // DriveWizard PLUS クラウドの製品情報登録画面を開く
                TransRegistProductInfo(this.SerialNo);
            }
            else
            {
                // Otherwise the flag is cleared and Initialize runs again with the key that
                // matches isHistory. A history screen therefore stays a history screen, and its
                // Update entry remains.
                isRegistrationProductInfo = false;
                string key = ParamKey_QrInfo;
                if (isHistory)
                {
                    key = ParamKey_QrInfo_History;
                }
                Initialize(new Dictionary<string, object>
                {
                    {key, qrInfoData }
                });
            }
        }

        /// <summary>
        /// Menus is cleared before being set to null so bound views see an empty list, and the base
        /// class is disposed last.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Menus.Clear();
                Menus = null;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds seven rows from Item[0..6] and seven member-only rows from MemberOnly[0..6]. Both
        /// lists are read before the visibility check, so each must hold at least seven entries
        /// even when the member rows stay hidden.
        /// </summary>
        private void CreateQrCodeInfo(QrInfoData data)
        {
            var itemList = new List<MenuItem>();
            itemList.Add(new MenuItem
            {
                Title = ResourceUtil.GetString(Strings.qrcode_info_product_id),
                Description = data.Item[0].Value
            });
            itemList.Add(new MenuItem
            {
                Title = ResourceUtil.GetString(Strings.qrcode_info_serial),
                Description = data.Item[1].Value
            });
            itemList.Add(new MenuItem
            {
                Title = ResourceUtil.GetString(Strings.qrcode_info_product_type),
                Description = data.Item[2].Value
            });

            itemList.Add(new MenuItem
            {
                Title = ResourceUtil.GetString(Strings.qrcode_info_product_sereis_name),
                Description = data.Item[3].Value
            });

            itemList.Add(new MenuItem
            {
                Title = ResourceUtil.GetString(Strings.qrcode_info_voltage_class),
                Description = data.Item[4].Value
            });

            itemList.Add(new MenuItem
            {
                Title = ResourceUtil.GetString(Strings.qrcode_info_size),
                Description = data.Item[5].Value
            });

            itemList.Add(new MenuItem
            {
                Title = ResourceUtil.GetString(Strings.qrcode_info_shipped_firmver),
                Description = data.Item[6].Value
            });

            var memberOnlyList = new List<MenuItem>
            {
                new MenuItem
                {
                    Title = ResourceUtil.GetString(Strings.qrcode_info_current_firmver),
                    Description = data.MemberOnly[0].Value
                },
                new MenuItem
                {
                    Title = ResourceUtil.GetString(Strings.qrcode_info_update_time),
                    Description = data.MemberOnly[1].Value
                },
                new MenuItem
                {
                    Title = ResourceUtil.GetString(Strings.qrcode_info_update_user),
                    Description = data.MemberOnly[2].Value
                },
                new MenuItem
                {
                    Title = ResourceUtil.GetString(Strings.qrcode_info_product_name),
                    Description = data.MemberOnly[3].Value
                },
                new MenuItem
                {
                    Title = ResourceUtil.GetString(Strings.qrcode_info_comment),
                    Description = data.MemberOnly[4].Value
                },
                new MenuItem
                {
                    Title = ResourceUtil.GetString(Strings.qrcode_info_application_name),
                    Description = data.MemberOnly[5].Value
                },
                new MenuItem
                {
                    Title = ResourceUtil.GetString(Strings.qrcode_info_application_code),
                    Description = data.MemberOnly[6].Value
                }
            };

            // Clearing first makes a repeated Initialize replace the rows instead of appending to
            // them.
            Menus.Clear();

            foreach (MenuItem menu in itemList)
            {
                Menus.Add(menu);
            }

            // The member-only rows are shown when a non-blank ticket is stored or the record came
            // from history; a scan without a ticket shows only the seven basic rows.
            if (!string.IsNullOrWhiteSpace(DependencyService.Get<IPreference>().GetTicket()) || isHistory)
            {
                foreach (MenuItem menu in memberOnlyList)
                {
                    Menus.Add(menu);
                }
            }
            LogUtil.d(logTag, "CreateQrCodeInfo()");
        }
    }
}
