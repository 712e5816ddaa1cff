/*
 * Hosts a setup-wizard HTML page in a web view and acts as its bridge to the connected inverter.
 * The page issues request URLs that reach ExecuteSetupWizardUrl through UrlAction; the command
 * name and its key=value pairs are parsed there and routed to old-register reads and writes,
 * new-parameter reads and writes, the auto-tuning screen or the end screen. Each handler shows
 * progress or error dialogs, turns the outcome into a status word from DictJavaScriptResult or a
 * visibility word, and sends back a "javascript:result_…(…)" call through ResultCall.
 * DictJavaScriptResult is built in Initialize, so the handlers depend on Initialize having run
 * first.
 */
using DriveWizard.Application;
using static DriveWizard.Application.ResourceDefine;
using static DriveWizard.Component.Database.DbPagerParameterModel;
using DriveWizard.Component.IO.InverterControl.Data;
using DriveWizard.DependencyServices;
using DriveWizard.Model.SmartOperator;
using DriveWizard.UI.Control;
using DriveWizard.UI.Dialog;
using DriveWizard.UI.Fragment.Header;
using DriveWizard.UI.Fragment.SmartOperator.Base;
using DriveWizard.UI.FlickMenu;
using DriveWizard.Utils;
using Drivewizard.Application;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using DriveWizard.Component.Memobus.Command;
using DriveWizard.Component.Memobus.Data;
using Xamarin.Forms;
using Ixbeza.Xamarin.Framework.Base;
using DriveWizard.Utils.DataItem;
using DriveWizard.Component.Memobus.Utils;
using DriveWizard.Component.IO.InverterControl;

namespace DriveWizard.UI.Fragment.SmartOperator
{
    /// <summary>
    /// セットアップウィザード用ビューモデル
    /// </summary>
    public class SetupWizardViewModel : SmartOperatorViewModelBase
    {
        /// <summary>ログ出力用タグ</summary>
        private static readonly string logTag = typeof(SetupWizardViewModel).Name;

        /// <summary>ビュー タイトル</summary>
        private string title;
        /// <summary>
        /// Bound title text; the setter goes through SetProperty so a change is reported to the
        /// view.
        /// </summary>
        public string Title
        {
            set { SetProperty(ref this.title, value); }
            get { return this.title; }
        }

        /// <summary>ビュー WebView</summary>
        private DwLocalWkWebView dwLocalWkWebView;
        /// <summary>
        /// Web view that ShowWebView replaces each time a page is loaded; ResultAutoTuning polls
        /// its IsDisposed flag before sending a script.
        /// </summary>
        public DwLocalWkWebView DwLocalWkWebView
        {
            set { SetProperty(ref this.dwLocalWkWebView, value); }
            get { return this.dwLocalWkWebView; }
        }

        /// <summary>遷移先URL</summary>
        private string url;
        /// <summary>
        /// Full address last loaded by ShowWebView, used to construct the web view.
        /// </summary>
        public string Url
        {
            set { SetProperty<string>(ref this.url, value); }
            get { return this.url; }
        }

        /// <summary>Htmlファイルパス</summary>
        private string ParamHtmlPath = string.Empty;

        /// <summary>
        /// JavaScriptに返す結果の設定。
        /// </summary>
        private Dictionary<int, string> DictJavaScriptResult = null;

        /// <summary>
        /// URLアクション。
        /// </summary>
        public Action<string> UrlAction { set; get; } = null;

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public SetupWizardViewModel() : base()
        {
            // タイトル設定
            this.Title = ResourceUtil.GetString(Strings.title_setup_wizard);

            // リクエスト(URL)アクション
            this.UrlAction = new Action<string>((reqUrl) =>
            {
                // Every request URL the web view passes to UrlAction lands here; ShowWebView hands
                // this same delegate to each new web view.
                this.ExecuteSetupWizardUrl(reqUrl);
            });
            // アクションバー
            this.HeaderStyle = new ActionBarStyle()
            {
                NavigationIcon = "ic_drawer.png",
                NavigationAction = new Action(() =>
                {
                    // フリックメニュー オープンアクション
                    this.OpenFlickMenu();
                }),
                Title = string.Format(
                    ResourceUtil.GetString(Strings.action_bar_title_smart_operation) + "\n" +
                    ResourceUtil.GetString(Strings.title_setup_wizard)),
                Function1Icon = "ic_menu_moreoverflow_normal_holo_dark.png",
                Function1Action = new Action(() =>
                {
                    // コンテキストメニュー 表示
                    this.ShowContextMenu();
                }),
                IsBackKeyForAndroid = false
            };

            // フリックメニュー
            this.FlickMenuStyle = new SmartOperetorMenuStyle()
            {
                HomeBackAction = new Action(() =>
                {
                    // 画面遷移(ホーム)
                    this.ExecuteHomeBack();
                })
            };

            // コンテキストメニュー
            var contextMenuStyle = new ContextMenuStyle();
            // Inverter-information item: shows a non-cancelable progress dialog for
            // ApplicationDefine.DialgDelay, closes it, then opens dialog D0128 with the current
            // InverterModel and Edit set to true.
            contextMenuStyle.Add(new ContextMenuItem()
            {
                Id = "M0006",
                Text = ResourceUtil.GetString(Strings.option_menu_inverter_info),
                Action = new Action(async () =>
                {
                    // The delay only keeps the progress dialog on screen; no data is read between
                    // showing and closing it.
                    this.ShowProgressDialogNoneCancel(
                        ResourceUtil.GetString(Strings.dialog_progress_acquisition_of_data));
                    await Task.Delay(ApplicationDefine.DialgDelay);
                    this.CloseDialog();
                    var dialogParameter = new System.Collections.Generic.Dictionary<string, object>
                {
                    { "Edit", true},
                    { "InverterModel", this.InverterModel }
                };
                    this.ShowDialog("D0128", dialogParameter);
                })
            });

            // Help item; the menu order is the order of these Add calls.
            contextMenuStyle.Add(new ContextMenuItem()
            {
                Id = "M0004",
                Text = ResourceUtil.GetString(Strings.option_menu_help),
                Action = new Action(() =>
                {
                    // ヘルプ表示
                    this.ShowHelp();
                })
            });
            // The style is assigned only after both items are added.
            this.ContextMenuStyle = contextMenuStyle;
        }

        /// <summary>
        /// 初期化処理。
        /// </summary>
        /// <param name="param"></param>
        public override void Initialize(Dictionary<string, object> param)
        {
            // Prein is treated as a presence flag: any value under that key, even false, sets
            // isPrein.
            bool isPrein = false;
            if (param != null)
            {
                // A missing or null param leaves ParamHtmlPath empty, which makes ShowWebView
                // build the start page from the inverter's ID and locale.
                this.ParamHtmlPath = param.ContainsKey("Path") ? param["Path"].ToString() : string.Empty;
                isPrein = param.ContainsKey("Prein") ? true : false;
            }
            // The page is set up before base.Initialize runs, and before DictJavaScriptResult
            // exists.
            this.ShowWebView(ParamHtmlPath, isPrein);
            base.Initialize(param);

            // JavaScript結果の設定
            DictJavaScriptResult = new Dictionary<int, string>();
            // Maps the three Memobus result codes to the words sent to the page; the handlers
            // index this map directly, so a code outside these three would throw
            // KeyNotFoundException.
            DictJavaScriptResult.Add(Component.Memobus.Constants.Result.Success, "SUCCESS");
            DictJavaScriptResult.Add(Component.Memobus.Constants.Result.Failure, "FAILURE");
            DictJavaScriptResult.Add(Component.Memobus.Constants.Result.Cancel, "CANCEL");
        }

        /// <summary>
        /// 活性状態化処理。
        /// </summary>
        /// <param name="responce"></param>
        public override void Active(object responce)
        {
            base.Active(responce);
            // Only an auto-tuning result is acted on here; other responses only reach the base
            // class. This is how the result of StartAutoTuning returns.
            if (responce != null && responce is SetupAutoTuningResultData)
            {
                this.ResultAutoTuning((SetupAutoTuningResultData)responce);
            }
        }

        /// <summary>
        /// 解放処理。
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Clears the common temp area, the same area OpenZip extracts into, before the base
            // class releases its resources.
            FileControlUtil.DeleteCommonTmp();
            base.Dispose(disposing);
        }

        /// <summary>
        /// WebView表示。
        /// </summary>
        /// <param name="url"></param>
        /// <param name="isPrein"></param>
        private void ShowWebView(string url = "", bool isPrein = false)
        {
            string requestUrl = url;
            // With no folder given, the start page is located through the platform IWebBaseUrl
            // service for the connected inverter.
            if (string.IsNullOrWhiteSpace(url))
            {
                // インバータ情報の取得
                DriveWizard.Component.Memobus.Data.InverterInfoData inverterInfoData
                    = InverterInformation.GetInstance().GetInverterInfo();
                // The inverter ID and locale select which wizard folder GetSetupWizardUrl returns.
                string strID = inverterInfoData.GetInverterId();
                string strLocale = inverterInfoData.GetLocale();
                string directoryPath = DependencyService.Get<IWebBaseUrl>(DependencyFetchTarget.GlobalInstance).GetSetupWizardUrl(strID, strLocale);
                requestUrl = Path.Combine(directoryPath, ApplicationDefine.SetupWizard.SetupWizardStartHtml);
                isPrein = true;
            }
            else
            {
                // A supplied folder always has the start page file name appended to it.
                requestUrl = Path.Combine(url, ApplicationDefine.SetupWizard.SetupWizardStartHtml);
            }

            if (Device.RuntimePlatform == Device.Android)
            {
                // Androidのみ先頭に"file://"追加
                if (!isPrein)
                {
                    requestUrl = "file://" + requestUrl;
                }
            }
            this.Url = requestUrl;

            // A new web view is created for every load and has to receive UrlAction again,
            // otherwise its requests would not reach ExecuteSetupWizardUrl.
            this.DwLocalWkWebView = new DwLocalWkWebView(this.Url);
            this.DwLocalWkWebView.UrlAction = this.UrlAction;
        }

        /// <summary>
        /// リクエスト実行。
        /// </summary>
        /// <param name="reqUrl"></param>
        private async void ExecuteSetupWizardUrl(string reqUrl)
        {
            LogUtil.d(logTag, "ExecuteSetupWizardUrl() reqUrl:" + reqUrl);

            // The command name runs from one past the last Slash up to the first QuestionMark.
            // Example: Slash at index 10 and QuestionMark at 24 give Substring(11, 13).
            int sIndex1 = reqUrl.LastIndexOf(ApplicationDefine.Slash);
            int sIndex2 = reqUrl.IndexOf(ApplicationDefine.QuestionMark);
            string strName = string.Empty;
            // With no Slash, strName stays empty and the switch falls through to default.
            if (sIndex1 != -1)
            {
                if (sIndex2 != -1)
                {
                    // Both separators found: take only the text between them.
                    strName = reqUrl.Substring(sIndex1 + 1, sIndex2 - (sIndex1 + 1));
                }
                else
                {
                    // No QuestionMark: the name runs to the end of the URL.
                    strName = reqUrl.Substring(sIndex1 + 1);
                }
            }
            // The query is split on the And separator into key=value items. When there is no
            // QuestionMark, sIndex2 + 1 is 0, so the whole URL is split.
            string[] strParams = reqUrl.Substring(sIndex2 + 1).Split(ApplicationDefine.And);

            // requestに応じた処理を実行する
            switch (strName)
            {
                // The four value commands are awaited here, so each finishes its dialogs and reply
                // script before this method returns.
                case "old_set_value": // 旧値書込
                    await SetOldValue(strParams);
                    break;
                case "old_get_value": // 旧値読出
                    await GetOldValue(strParams);
                    break;
                case "new_set_value": // 新値書込
                    await SetNewValue(strParams);
                    break;
                case "new_get_value": // 新値読出
                    await GetNewValue(strParams);
                    break;
                // Navigation commands send no reply here; auto-tuning replies later through Active
                // and ResultAutoTuning.
                case "start_autotuning": // オートチューニング遷移
                    StartAutoTuning();
                    break;
                case "end_setupwizard": // セットアップウィザード終了
                    EndSetupWizard();
                    break;
                // Unknown names are ignored and the page gets no reply.
                default:
                    break;
            }
        }

        /// <summary>
        /// 旧値の設定。
        /// </summary>
        /// <param name="strParams"></param>
        /// <returns></returns>
        private async Task SetOldValue(string[] strParams)
        {
            string strRegNo = string.Empty;
            string strValue = string.Empty;
            string tmpStrValue = string.Empty;
            int settingValue = -1;
            // enter defaults to true; only an explicit enter=0 turns it off.
            bool isEnter = true;

            // Starts as Failure, so a parse error before the write keeps Failure and leads to the
            // error dialog and the FAILURE reply.
            int result = Component.Memobus.Constants.Result.Failure;

            foreach (string param in strParams)
            {
                // Index of Eqal plus one; when there is no Eqal, IndexOf gives -1, eindex becomes
                // 0 and the whole item is taken as the value.
                int eindex = param.IndexOf(ApplicationDefine.Eqal) + 1;
                string val = param.Substring(eindex);
                // The literal ApplicationDefine.Null text becomes a real null, so the later blank
                // checks reject it.
                if (val.Equals(ApplicationDefine.Null))
                {
                    val = null;
                }

                // Keys are matched by prefix, and a later item with the same key overwrites an
                // earlier one.
                if (param.StartsWith("regno"))
                {
                    strRegNo = val;
                }
                else if (param.StartsWith("value"))
                {
                    tmpStrValue = val;
                    // A value that is not an int clears tmpStrValue, so the check below reports a
                    // parameter error. settingValue holds the parsed number for the write.
                    if (!int.TryParse(tmpStrValue, out settingValue))
                    {
                        tmpStrValue = string.Empty;
                    }
                }
                else if (param.StartsWith("enter") && val.Equals("0"))
                {
                    // val.Equals is called only after the prefix test passes, so a null value
                    // under enter would throw here.
                    isEnter = false;
                }
            }

            // A missing register or an unusable value shows an error dialog and sends no reply
            // script to the page.
            if (string.IsNullOrWhiteSpace(strRegNo) || string.IsNullOrWhiteSpace(tmpStrValue))
            {
                LogUtil.e(logTag, "SetOldValue()  Parameter Error");
                await ShowErrorDialogAsync(Strings.dialog_error_no_checked);
            }
            else
            {
                this.ShowProgressDialogNoneCancel(
                    ResourceUtil.GetString(Strings.dialog_progress_parameter_settings));

                try
                {
                    // レジスタNoの16進表記から10進数への変換
                    strRegNo.ToLower();
                    int regNo;
                    // A register number containing ApplicationDefine.x is read as hex:
                    // Convert.ToInt32 with base 16 accepts a leading 0x, so "0x0180" gives 384.
                    // Any other text is parsed as decimal.
                    if (0 <= strRegNo.IndexOf(ApplicationDefine.x))
                    {
                        regNo = Convert.ToInt32(strRegNo, 16);
                    }
                    else
                    {
                        regNo = int.Parse(strRegNo);
                    }

                    // isEnter is passed on to the register write together with the address and
                    // value.
                    result = await InverterModel.WriteRegAddressAsync(regNo, settingValue, isEnter);
                    // strValue is filled only once the write call returns, so a parse exception
                    // leaves it empty in the reply.
                    strValue = settingValue.ToString();

                    // Failure and Cancel are both turned into exceptions so they leave the try
                    // block; the catch only logs, and result keeps the code that was returned.
                    if (result == Component.Memobus.Constants.Result.Failure)
                    {
                        throw new Exception("Value Write Error");
                    }
                    if (result == Component.Memobus.Constants.Result.Cancel)
                    {
                        throw new TaskCanceledException("Value Write Cancel");
                    }
                }
                catch (Exception ex)
                {
                    LogUtil.e(logTag, "SetOldValue() Exception:", ex);
                }

                // The progress dialog is closed on every path before any error dialog opens.
                this.CloseDialog();

                // Only Failure shows an error dialog; Cancel is reported to the page without one.
                if (result == Component.Memobus.Constants.Result.Failure)
                {
                    await ShowErrorDialogAsync(Strings.dialog_error_parameter_write_inverter);
                }

                // Reply: result_old_set_value(status, register, value). The register text is
                // escaped; the value is digits or empty.
                string res = this.DictJavaScriptResult[result];
                string script = string.Empty;
                script = "javascript:" + "result_old_set_value(\"" + res + "\"" + ",\"" + EscapeJsString(strRegNo) + "\"" + ",\"" + strValue + "\");";
                this.ResultCall(script);
            }
        }

        /// <summary>
        /// 旧値の取得。
        /// </summary>
        /// <param name="strParams"></param>
        /// <returns></returns>
        private async Task GetOldValue(string[] strParams)
        {
            // Reads a single register and replies with its first data word as decimal text.
            string strRegNo = string.Empty;
            string val = string.Empty;
            string strValue = string.Empty;
            int result = Component.Memobus.Constants.Result.Failure;

            foreach (string param in strParams)
            {
                int eindex = param.IndexOf(ApplicationDefine.Eqal) + 1;
                val = param.Substring(eindex);
                if (val.Equals(ApplicationDefine.Null))
                {
                    val = null;
                }
                // Only regno is used; other keys are parsed and then discarded.
                if (param.StartsWith("regno"))
                {
                    strRegNo = val;
                }
            }

            // A missing register shows an error dialog and sends no reply.
            if (string.IsNullOrWhiteSpace(strRegNo))
            {
                LogUtil.e(logTag, "GetOldValue()  Parameter Error");
                await ShowErrorDialogAsync(Strings.dialog_error_no_checked);
            }
            else
            {
                this.ShowProgressDialogNoneCancel(
                    ResourceUtil.GetString(Strings.dialog_progress_acquisition_of_data));

                try
                {
                    // レジスタNoの16進表記から10進数への変換
                    strRegNo.ToLower();
                    int regNo;
                    if (0 <= strRegNo.IndexOf(ApplicationDefine.x))
                    {
                        regNo = Convert.ToInt32(strRegNo, 16);
                    }
                    else
                    {
                        regNo = int.Parse(strRegNo);
                    }

                    // The read uses the same hex-or-decimal register number as SetOldValue.
                    ReadOldRegAddressData readOldRegAddressData = await this.InverterModel.ReadOldRegAddressAsync(regNo);
                    result = readOldRegAddressData.GetResult();
                    if (result == Component.Memobus.Constants.Result.Failure)
                    {
                        throw new Exception("Value Read Error");
                    }
                    if (result == Component.Memobus.Constants.Result.Cancel)
                    {
                        throw new TaskCanceledException("Value Read Cancel");
                    }
                    // Only the first returned word is reported; it is reached only after the
                    // Failure and Cancel checks.
                    int readValue = readOldRegAddressData.GetData()[0];

                    strValue = readValue.ToString();
                }
                catch (Exception ex)
                {
                    LogUtil.e(logTag, "GetOldValue() Exception:", ex);
                }

                this.CloseDialog();

                // Cancel sends CANCEL with an empty value and no dialog; Failure shows the data
                // error dialog first.
                if (result == Component.Memobus.Constants.Result.Failure)
                {
                    await ShowErrorDialogAsync(Strings.dialog_error_data);
                }

                string res = this.DictJavaScriptResult[result];
                string script = string.Empty;
                // Reply: result_old_get_value(status, register, value).
                script = "javascript:" + "result_old_get_value(\"" + res + "\"" + ",\"" + EscapeJsString(strRegNo) + "\"" + ",\"" + strValue + "\");";
                this.ResultCall(script);
            }
        }

        /// <summary>
        /// 新値の設定。
        /// </summary>
        /// <returns></returns>
        private async Task SetNewValue(string[] strParams)
        {
            // 例外情報
            object errorResult = null;
            // エラーフラグ
            int errorFlag = 0;

            string script = string.Empty;
            string strValue = string.Empty;
            string dispValue = string.Empty;
            ParameterLineData lineData = new ParameterLineData();
            string paramNo = string.Empty;
            string urlValue = string.Empty;

            foreach (string param in strParams)
            {
                int eindex = param.IndexOf(ApplicationDefine.Eqal) + 1;
                string val = param.Substring(eindex);
                if (val.Equals(ApplicationDefine.Null))
                {
                    val = null;
                }

                // Only paramno and value are read; value is optional and decides between opening
                // the edit dialog and a direct write.
                if (param.StartsWith("paramno"))
                {
                    paramNo = val;
                }
                else if (param.StartsWith("value"))
                {
                    urlValue = val;
                }
            }

            // A missing parameter number shows an error dialog and sends no reply.
            if (string.IsNullOrWhiteSpace(paramNo))
            {
                LogUtil.e(logTag, "SetNewValue()  Parameter Error");
                await ShowErrorDialogAsync(Strings.dialog_error_no_checked);
            }
            else
            {
                // 結果
                string result = string.Empty;

                // DB情報取得
                var parameterAllMap = InverterInformation.GetInstance().GetInverterDbData().GetMonitorParameterAllList();
                Category.SubCategory.Item item = null;
                // The parameter database is searched with the lower-case key first, then the
                // upper-case one; item supplies the display name.
                bool flag = parameterAllMap.TryGetValue(paramNo.ToLower(), out item);
                if (!flag)
                {
                    flag = parameterAllMap.TryGetValue(paramNo.ToUpper(), out item);
                }
                // An unknown parameter replies FAILURE with an empty value and returns before any
                // inverter access or progress dialog.
                if (!flag)
                {
                    await ShowErrorDialogAsync(Strings.dialog_error_parameter_write_inverter);
                    result = DictJavaScriptResult[Component.Memobus.Constants.Result.Failure];
                    script = "javascript:" + "result_new_set_value(\"" + result + "\"" + ",\"" + EscapeJsString(paramNo) + "\"" + ",\"" + string.Empty + "\");";
                    this.ResultCall(script);
                    return;
                }

                try
                {
                    // ASIC表示/非表示読出
                    this.ShowProgressDialogNoneCancel(
                        ResourceUtil.GetString(Strings.dialog_progress_acquisition_of_data));

                    // Three reads run in order: visibility flags, attribute, then current value.
                    // For each, an error becomes a plain Exception and a cancel becomes a
                    // TaskCanceledException.
                    ShowHideData showHideResultData = await this.InverterModel.GetParameterShowHideAsync(paramNo);

                    if (showHideResultData.GetResult() == InverterEvent.Event.READ_ERROR_SHOW_HIDE)
                    {
                        throw new Exception("ShowHide Read Error");
                    }

                    if (showHideResultData.GetResult() == InverterEvent.Event.READ_CANCEL_SHOW_HIDE)
                    {
                        throw new TaskCanceledException("ShowHide Read Cancel");
                    }

                    // 属性読出
                    NonContiguousAttribute attributeResultData = await this.InverterModel.GetParameterAttributeAsync(paramNo);

                    // Attribute results are checked through the Result property, unlike the
                    // GetResult() calls on the other two reads.
                    if (attributeResultData.Result == Component.Memobus.Constants.Result.Failure)
                    {
                        throw new Exception("Attribute Read Error");
                    }
                    if (attributeResultData.Result == Component.Memobus.Constants.Result.Cancel)
                    {
                        throw new TaskCanceledException("Attribute Read Cancel");
                    }

                    // 新レジスタ番地リード
                    var paramNos = new string[] { paramNo };
                    // Reads the current value of this one parameter; GetData()[0] below is that
                    // value.
                    ReadNewRegAddressData valueResultData = await this.InverterModel.ReadNewRegAddressAsync(paramNos);
                    if (valueResultData.GetResult() == Component.Memobus.Constants.Result.Failure)
                    {
                        throw new Exception("Attribute Read Error");
                    }
                    if (valueResultData.GetResult() == Component.Memobus.Constants.Result.Cancel)
                    {
                        throw new TaskCanceledException("Attribute Read Cancel");
                    }

                    // lineData collects name, flags, attribute and value; the edit dialog and
                    // GetValueUnit both read from it.
                    lineData.SetParameterNo(paramNo);
                    lineData.SetParameterName(item.parameterName);

                    // 実装有無設定
                    bool isExist = showHideResultData.IsExist();
                    // 表示可否設定
                    bool isShow = showHideResultData.IsShow();
                    // 編集可否設定
                    bool isEdit = showHideResultData.IsEdit();

                    lineData.SetIsExist(isExist);
                    lineData.SetIsEnable(isShow);
                    lineData.SetIsEdit(isEdit);

                    // 表示不可（実装なし/非表示/編集不可）条件を確認
                    if (!isExist)
                    {
                        // A non-empty result word here skips both the dialog and the write, and
                        // goes straight back to the page.
                        result = "ABSENCE";
                    }
                    else if (!isShow)
                    {
                        // tパラメータは非表示でも編集可能なら書込可能
                        if (!(paramNo.ToLower().StartsWith("t") & isEdit))
                        {
                            // A hidden parameter is blocked unless its number starts with "t" and
                            // it is editable; for example, a hidden editable "T1-01" stays
                            // writable.
                            result = "NON_DISPLAY";
                        }
                    }
                    else if (!isEdit)
                    {
                        // Shown but not editable: the page receives UNEDITABLE.
                        result = "UNEDITABLE";
                    }

                    // Only the first attribute entry is used, matching the single requested
                    // parameter.
                    AttributeData attributeData = attributeResultData.GetAttributeDataList()[0];
                    lineData.SetParameterAttribute(attributeData,paramNo);
                    lineData.SetParameterValue(valueResultData.GetData()[0]);

                    // 表示可能な場合
                    if (string.IsNullOrWhiteSpace(result))
                    {
                        // 値指定がない場合、編集ダイアログを表示
                        if (string.IsNullOrWhiteSpace(urlValue))
                        {
                            // ダイアログ表示
                            WriteNewRegAddressData ret = await this.ShowParameterDialogForSetupWizardAsync(lineData);
                            // On Success the written value is taken from the NewRegData entry
                            // under paramNo, then converted to display text with the attribute and
                            // the ten-hour flag.
                            if (ret.GetResult() == Component.Memobus.Constants.Result.Success)
                            {
                                strValue = ret.GetNewRegData()[paramNo].ToString();
                                result = DictJavaScriptResult[Component.Memobus.Constants.Result.Success];
                                dispValue = MemobusUtils.ConvertDisplayValueByAttributeValueOnly(attributeData, paramNo, strValue, lineData.IsTenHour());
                            }
                            else if (ret.GetResult() == Component.Memobus.Constants.Result.Cancel)
                            {
                                result = DictJavaScriptResult[Component.Memobus.Constants.Result.Cancel];
                            }
                            else
                            {
                                // Any other outcome uses the word set by the dialog helper, such
                                // as FAILURE or UNEDITABLE.
                                result = ret.GetSetupWizardResult();
                            }
                        }
                        else
                        {
                            // ダイアログ表示に時間がかかるため、一度表示を閉じて、確実に表示
                            this.CloseDialog();
                            // The progress dialog is closed and reopened with the settings message
                            // before the direct write.
                            this.ShowProgressDialogNoneCancel(
                                ResourceUtil.GetString(Strings.dialog_progress_parameter_settings));
                            // 値指定がある場合、書き込みを行う
                            int writeValue = -1;
                            // A value that is not an int is thrown as an error, so the page gets
                            // FAILURE after an error dialog.
                            if (!int.TryParse(urlValue, out writeValue))
                            {
                                throw new Exception("Value Parse Error");
                            }
                            // Direct write of the value from the URL, without opening an edit
                            // dialog.
                            int ret = await this.InverterModel.WriteParameterValueAsync(paramNo, writeValue);
                            this.CloseDialog();
                            // SUCCESS is set before the code is checked; a non-Success write
                            // throws below, and the catch block then replaces it with FAILURE.
                            result = DictJavaScriptResult[Component.Memobus.Constants.Result.Success];

                            if (ret == Component.Memobus.Constants.Result.Success)
                            {
                                strValue = writeValue.ToString();
                                dispValue = MemobusUtils.ConvertDisplayValueByAttributeValueOnly(attributeData, paramNo, strValue, lineData.IsTenHour());
                            }
                            else
                            {
                                throw new Exception("Value Write Error");
                            }
                        }
                    }
                }
                catch (TaskCanceledException te)
                {
                    // Cancels from any of the reads end here: the dialog closes and the reply is
                    // CANCEL, with no error dialog.
                    LogUtil.d(logTag, $"SetNewValue() {te.Message}");
                    this.CloseDialog();
                    result = DictJavaScriptResult[Component.Memobus.Constants.Result.Cancel];
                }
                catch (Exception ex)
                {
                    // Other exceptions are only recorded here; logging, the error dialog and
                    // FAILURE are applied after the try block.
                    errorResult = ex;
                    errorFlag = 1;
                }
                // 例外情報
                if (errorFlag == 1)
                {
                    // Overwrites any earlier word, so a failure always replies FAILURE.
                    var ex = (Exception)errorResult;
                    LogUtil.e(logTag, "SetNewValue() Exception:", ex);
                    this.CloseDialog();
                    await ShowErrorDialogAsync(Strings.dialog_error_parameter_write_inverter);
                    result = DictJavaScriptResult[Component.Memobus.Constants.Result.Failure];
                }

                // ダイアログが表示されていた場合クローズ
                this.CloseDialog();

                // 単位を取得する
                string unitValue = lineData.GetValueUnit();

                // Reply: result_new_set_value(status, parameter, raw value, display value, unit).
                // Every field is escaped, and raw and display stay empty unless a write succeeded.
                script = "javascript:" + "result_new_set_value(\"" + EscapeJsString(result) + "\"" + ",\"" + EscapeJsString(paramNo) + "\"" + ",\"" + EscapeJsString(strValue) + "\"" + ",\"" + EscapeJsString(dispValue) + "\"" + ",\"" + EscapeJsString(unitValue) + "\");";
                this.ResultCall(script);
            }
        }

        /// <summary>
        /// 新値の取得。
        /// </summary>
        /// <param name="strParams"></param>
        /// <returns></returns>
        private async Task GetNewValue(string[] strParams)
        {
            // 例外情報
            object errorResult = null;
            // エラーフラグ
            int errorFlag = 0;

            string paramNo = string.Empty;
            string val = string.Empty;

            foreach (string param in strParams)
            {
                int eindex = param.IndexOf(ApplicationDefine.Eqal) + 1;
                val = param.Substring(eindex);
                if (val.Equals(ApplicationDefine.Null))
                {
                    val = null;
                }

                if (param.StartsWith("paramno"))
                {
                    paramNo = val;
                }
            }

            // A missing parameter number shows an error dialog and sends no reply.
            if (string.IsNullOrWhiteSpace(paramNo))
            {
                LogUtil.e(logTag, "GetNewValue()  Parameter Error");
                await ShowErrorDialogAsync(Strings.dialog_error_no_checked);
            }
            else
            {
                // 結果
                string result = string.Empty;
                // nowValue
                string nowValue = string.Empty;
                // 表示値
                string dispValue = string.Empty;
                // 単位値
                string unitValue = string.Empty;

                try
                {
                    // ASIC表示/非表示読出
                    this.ShowProgressDialogNoneCancel(
                        ResourceUtil.GetString(Strings.dialog_progress_acquisition_of_data));

                    // Same three reads in the same order as SetNewValue, with the same handling of
                    // errors and cancels.
                    ShowHideData showHideResultData = await this.InverterModel.GetParameterShowHideAsync(paramNo);

                    if (showHideResultData.GetResult() == InverterEvent.Event.READ_ERROR_SHOW_HIDE)
                    {
                        throw new Exception("ShowHide Read Error");
                    }

                    if (showHideResultData.GetResult() == InverterEvent.Event.READ_CANCEL_SHOW_HIDE)
                    {
                        throw new TaskCanceledException("ShowHide Read Cancel");
                    }

                    // 属性読出
                    NonContiguousAttribute attributeResultData = await this.InverterModel.GetParameterAttributeAsync(paramNo);

                    if (attributeResultData.Result == Component.Memobus.Constants.Result.Failure)
                    {
                        throw new Exception("Attribute Read Error");
                    }
                    if (attributeResultData.Result == Component.Memobus.Constants.Result.Cancel)
                    {
                        throw new TaskCanceledException("Attribute Read Cancel");
                    }

                    // 新レジスタ番地リード
                    var paramNos = new string[] { paramNo };
                    ReadNewRegAddressData valueResultData = await this.InverterModel.ReadNewRegAddressAsync(paramNos);
                    if (valueResultData.GetResult() == Component.Memobus.Constants.Result.Failure)
                    {
                        throw new Exception("Attribute Read Error");
                    }
                    if (valueResultData.GetResult() == Component.Memobus.Constants.Result.Cancel)
                    {
                        throw new TaskCanceledException("Attribute Read Cancel");
                    }

                    // SUCCESS is the default; the visibility checks below may replace it with
                    // ABSENCE, NON_DISPLAY or UNEDITABLE, but the values are still returned.
                    result = DictJavaScriptResult[Component.Memobus.Constants.Result.Success];

                    ParameterLineData lineData = new ParameterLineData();
                    lineData.SetParameterNo(paramNo);
                    
                    // 実装有無設定
                    bool isExist = showHideResultData.IsExist();
                    // 表示可否設定
                    bool isShow = showHideResultData.IsShow();
                    // 編集可否設定
                    bool isEdit = showHideResultData.IsEdit();

                    lineData.SetIsExist(isExist);
                    lineData.SetIsEnable(isShow);
                    lineData.SetIsEdit(isEdit);

                    AttributeData attributeData = attributeResultData.GetAttributeDataList()[0];
                    lineData.SetParameterAttribute(attributeData, paramNo);
                    lineData.SetParameterValue(valueResultData.GetData()[0]);

                    // The raw word is used unsigned unless the attribute marks the parameter as
                    // signed.
                    int dataVal = lineData.GetParameterValue();
                    // 符号あり判定
                    if (lineData.IsMinusSign())
                    {
                        // Casting to short reads the low 16 bits as signed, for example 65535
                        // becomes -1 and 32768 becomes -32768.
                        dataVal = (short)dataVal;
                    }
                    // 表示値を設定する
                    string dispStr = MemobusUtils.ConvertDisplayValueByAttributeValueOnly(attributeData, paramNo, dataVal.ToString(), lineData.IsTenHour());
                    lineData.SetParameterDisplayValue(dispStr);

                    // 表示不可（実装なし/非表示/編集不可）条件を確認
                    if (!isExist)
                    {
                        // Unlike SetNewValue, a hidden "t" parameter has no exception here.
                        result = "ABSENCE";
                    }
                    else if (!isShow)
                    {
                        result = "NON_DISPLAY";
                    }
                    else if (!isEdit && !MemobusUtils.IsMonitorParam(paramNo))
                    {
                        // Monitor parameters are never reported as UNEDITABLE, even when they are
                        // not editable.
                        result = "UNEDITABLE";
                    }
                    // nowValue is the raw word without the sign adjustment, while dispValue uses
                    // the signed value.
                    nowValue = valueResultData.GetData()[0].ToString();
                    dispValue = lineData.GetParameterDisplayValue();
                    // 単位を取得する
                    unitValue = lineData.GetValueUnit();
                    // ダイアログが表示されていた場合クローズ
                    this.CloseDialog();
                }
                catch (TaskCanceledException te)
                {
                    LogUtil.d(logTag, $"GetNewValue() {te.Message}");
                    this.CloseDialog();
                    result = DictJavaScriptResult[Component.Memobus.Constants.Result.Cancel];
                }
                catch (Exception ex)
                {
                    errorResult = ex;
                    errorFlag = 1;
                }
                // 例外情報
                if (errorFlag == 1)
                {
                    var ex = (Exception)errorResult;
                    LogUtil.e(logTag, "GetNewValue() Exception:", ex);
                    this.CloseDialog();
                    await ShowErrorDialogAsync(Strings.dialog_error_data);
                    result = DictJavaScriptResult[Component.Memobus.Constants.Result.Failure];
                }

                // Reply: result_new_get_value(status, parameter, raw value, display value, unit).
                // On cancel or failure only status and parameter are filled.
                string script = "javascript:" + "result_new_get_value(\"" + EscapeJsString(result) + "\"" + ",\"" + EscapeJsString(paramNo) + "\"" + ",\"" + EscapeJsString(nowValue) + "\"" + ",\"" + EscapeJsString(dispValue) + "\"" + ",\"" + EscapeJsString(unitValue) + "\");";
                this.ResultCall(script);
            }
        }

        /// <summary>
        /// 設定-セットアップ値編集ダイアログ.
        /// </summary>
        /// <returns>書き込んだレジスタNoの表示値([key]レジスタNo,[value]表示値)</returns>
        protected async Task<WriteNewRegAddressData> ShowParameterDialogForSetupWizardAsync(ParameterLineData data)
        {
            // Filled by one of the two reads below; its result is checked only after the dialog
            // parameters have been built.
            TargetParameterSettingValueData settingData;

            // 処理結果取得
            int result = Component.Memobus.Constants.Result.Failure;

            // 結果(処理結果、データ値、JavaScript戻り値)を取得
            WriteNewRegAddressData ret = new WriteNewRegAddressData();
            string paramNo = data.GetParameterNo();
            // ダイアログ種類設定
            int dialogType = data.GetDialogType();
            // 表示形式設定
            int numberDisplayFormat = data.GetNumberDisplayFormat();
            string dialogId = string.Empty;
            var dialogParameter = new System.Collections.Generic.Dictionary<string, object>();

            // 設定値詳細及び選択式データを取得して各種設定
            if (dialogType == 0)
            {
                // dialogType 0 is a numeric entry: max, min and default are read and stored in
                // data for the edit dialog.
                settingData = await this.ReadSettingValueDetail(paramNo);
                data.SetParameterEditDialogValue(
                    settingData.GetMaxValue(), settingData.GetMinValue(), settingData.GetDefaultValue());
                dialogParameter = new System.Collections.Generic.Dictionary<string, object>()
                {
                    { "key_data_order", data },
                    {"key_should_value_change", false }
                };
                // numberDisplayFormat 0 chooses dialog D01062; every other format chooses D01063.
                dialogId = (numberDisplayFormat == 0) ? "D01062" : "D01063";
            }
            else
            {
                // Any other dialogType is a choice list built from the inverter's selectable
                // values.
                settingData = await this.ReadParameterSelectableValue(paramNo);
                // 選択可能情報リスト
                List<EditParameterData> selectableValuenames = GetSelectableValueName(data, settingData.GetSelectionList());

                // The default choice is found by value, and then matched to the rows below by
                // display text.
                EditParameterData defaultValue = selectableValuenames.FirstOrDefault(x => x.GetValue() == settingData.GetDefaultValue());
                string defaultDisplayValue = (defaultValue != null) ? defaultValue.GetDisplayValue() : null;
                List<ParameterSelectData> paramDatas = new List<ParameterSelectData>();
                foreach (EditParameterData param in selectableValuenames)
                {
                    // One row per choice: it is selected when its value equals the current value,
                    // and marked default when its display text equals the default's. No default
                    // display text means no row is marked.
                    paramDatas.Add(new ParameterSelectData()
                    {
                        ParameterData = param,
                        IsSelected = param.GetValue() == data.GetParameterValue(),
                        IsDefaultValue = (string.IsNullOrWhiteSpace(defaultDisplayValue) ? false : param.GetDisplayValue().Equals(defaultDisplayValue))
                    });
                }

                dialogParameter = new System.Collections.Generic.Dictionary<string, object>()
                {
                    { "ParameterNo", data.GetParameterNo() },
                    { "ParameterTitle", data.GetParameterName() },
                    { "ParameterSelectDatas", paramDatas },
                    {"key_should_value_change", false }
                };
                dialogId = "D0107";
            }

            // 処理結果が正常/キャンセル以外はエラー
            if (settingData.GetResult() != Component.Memobus.Constants.Result.Success)
            {
                // A failed read shows an error dialog, but a cancelled one does not; both return
                // FAILURE together with the original code.
                if (settingData.GetResult() != Component.Memobus.Constants.Result.Cancel)
                {
                    await this.ShowErrorDialogAsync(Strings.dialog_error_show_setting_dialog);
                }
                ret.SetResult(settingData.GetResult());
                ret.SetSetupWizardResult("FAILURE");
                return ret;
            }

            // 書き込み可能かチェック
            if (!settingData.IsWritable())
            {
                // A read-only setting returns Failure with UNEDITABLE, which SetNewValue passes to
                // the page through GetSetupWizardResult.
                ret.SetResult(Component.Memobus.Constants.Result.Failure);
                ret.SetSetupWizardResult("UNEDITABLE");
                return ret;
            }

            // 現在値をセットする
            int value = data.GetParameterValue();

            // ダイアログが表示されていた場合クローズ
            this.CloseDialog();

            // 編集ダイアログ表示
            object editRet = await this.ShowDialogAsync(dialogId, dialogParameter);

            // A null result means the user closed the dialog without choosing, and is reported as
            // CANCEL.
            if (editRet != null)
            {
                // 入力した値
                int writeValue = -1;
                if (dialogType == 0)
                {
                    // The numeric dialogs return a dictionary whose Key_ret_parameter_data entry
                    // holds the edited ParameterLineData.
                    var parameterData = (editRet as Dictionary<string, object>)["Key_ret_parameter_data"] as ParameterLineData;
                    writeValue = parameterData.GetParameterValue();
                }
                else
                {
                    // The choice dialog returns the selected ParameterSelectData; its value is
                    // what gets written.
                    var selectData = editRet as ParameterSelectData;
                    writeValue = selectData.ParameterData.GetValue();
                }
                this.ShowProgressDialogNoneCancel(
                    ResourceUtil.GetString(Strings.dialog_progress_parameter_settings));
                // パラメータ書込
                result = await this.InverterModel.WriteParameterValueAsync(paramNo, writeValue);

                // The write code is stored first, since SetNewValue decides its reply from
                // GetResult.
                ret.SetResult(result);
                if (result == Component.Memobus.Constants.Result.Success)
                {
                    // On Success only, paramNo maps to the written value; SetNewValue reads this
                    // entry.
                    Dictionary<string, int> dic = new Dictionary<string, int>();
                    dic.Add(paramNo, writeValue);
                    ret.SetNewRegData(dic);
                }
                else if (result == Component.Memobus.Constants.Result.Failure)
                {
                    await this.ShowErrorDialogAsync(Strings.dialog_error_parameter_write_inverter);
                    ret.SetSetupWizardResult("FAILURE");
                }
                else
                {
                    ret.SetSetupWizardResult("CANCEL");
                }
                this.CloseDialog();
            }
            else
            {
                // No result code is set on this path, only the CANCEL word.
                ret.SetSetupWizardResult("CANCEL");
            }
            return ret;
        }

        #region 画面遷移
        /// <summary>
        /// オートチューニング遷移。
        /// </summary>
        private void StartAutoTuning(){
            // Opens screen G4502 with TypeSetupWizard set; the result comes back through Active as
            // SetupAutoTuningResultData.
            var resultParam = new Dictionary<string, object>
            {
                { "TypeSetupWizard", true },
            };
            this.GoNext("G4502", resultParam);

        }
        /// <summary>
        /// オートチューニング結果。
        /// </summary>
        /// <param name="data"></param>
        private void ResultAutoTuning(SetupAutoTuningResultData data)
        {
            // 別スレッドで実行する
            Task.Run(() =>
            {
                // 値を設定
                var result = data.strResult;
                // strResult is inserted into the script without EscapeJsString.
                var script = "javascript:" + "result_autotuning(\"" + result + "\");";
                // Loops on a background task until the web view reports that it is not disposed,
                // and only then sends the result script.
                for (; ; )
                {
                    if (this.DwLocalWkWebView.IsDisposed == false)
                    {
                        break;
                    }
                    Task.Delay(5);
                }
                // Runs on the Task.Run thread, so SendMessage is called off the UI thread.
                this.ResultCall(script);
            });

        }
        /// <summary>
        /// セットアップウィザード終了。
        /// </summary>
        private void EndSetupWizard()
        {
            // Moves to screen G4001 and sends no reply to the page.
            this.ChangeNext("G4001");
        }
        #endregion

        #region その他

        /// <summary>
        /// JavaScript文字列リテラル用のエスケープ。
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EscapeJsString(string value)
        {
            // Null becomes an empty string, so callers can pass unset fields as they are.
            if (value == null)
            {
                return string.Empty;
            }
            var sb = new StringBuilder(value.Length);
            foreach (char c in value)
            {
                // Backslash, quotes, angle brackets, ampersand, percent, control characters and
                // the two line separators are encoded, so the value cannot end the quoted argument
                // or the "javascript:" URL.
                if (c == '\\' || c == '"' || c == '\'' || c == '<' || c == '>' || c == '&' || c == '%' || c < 0x20 || c == '\u2028' || c == '\u2029')
                {
                    sb.Append("\\u").Append(((int)c).ToString("x4"));
                }
                else
                {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// WebViewへJavaScript実行。
        /// </summary>
        /// <param name="script"></param>
        private void ResultCall(string script)
        {
            // Logs the full script, including any values it contains.
            LogUtil.d(logTag, "ResultCall() :" + script);

            // The script is only stored under MESSAGE_KEY_RESULT_CALL and passed to SendMessage;
            // it is not run in this class.
            var dicData = new Dictionary<string, string>();
            // 実行スクリプト格納
            dicData.Add("MESSAGE_KEY_RESULT_CALL", script);

            // 通知処理の実行
            this.SendMessage(dicData);
        }

        /// <summary>
        /// ZIPファイルからHTML展開
        /// </summary>
        private async void OpenZip()
        {
            // Clears the temp area before picking, so files from an earlier extraction are not
            // mixed in.
            FileControlUtil.DeleteCommonTmp();

            var cachesDir = FileControlUtil.GetChachesDirPath();
            // Extraction target: the ZipExtractDir under CommonTmpDir inside the caches folder.
            var extract = Path.Combine(cachesDir, FileControlUtil.CommonTmpDir, FileControlUtil.ZipExtractDir);

            // An empty or blank pick (for example, the picker closed) ends here without a message.
            string pickFile = await AppCollaborationUtil.ShowDocumentPickerZip();
            if (string.IsNullOrWhiteSpace(pickFile))
            {
                return;
            }

            // Declining the confirmation returns silently.
            if (! await this.ShowConfirmDialogAsync(ResourceUtil.GetString(Strings.dialog_confirm), ResourceUtil.GetString(Strings.dialog_confirm_download), ResourceUtil.GetString(Strings.dialog_button_ok), ResourceUtil.GetString(Strings.dialog_button_cancel)))
            {
                return;
            }

            // Only the end of the name is checked, case-sensitively, for "zip"; anything else
            // shows a toast.
            if (! pickFile.EndsWith("zip"))
            {
                LogUtil.e(logTag,"OpenZip() File type not zip");
                // Toast表示
                ToastUtil.ShowToast(Strings.toast_failed_read_file);
                return;
            }

            this.ShowProgressDialogNoneCancel(
                       ResourceUtil.GetString(Strings.dialog_progress_download_message));

            //Unzip
            bool unzip = await Task.Run(() =>
            {
                // Unzipping runs on a worker thread while the progress dialog stays up.
                return FileControlUtil.Unzip(pickFile, extract);
            });
            // The dialog is closed whether or not unzipping worked.
            this.CloseDialog();

            if (! unzip)
            {
                LogUtil.e(logTag,"OpenZip() Unzip Failed");
                // Toast表示
                ToastUtil.ShowToast(Strings.toast_failed_read_file);
                return;
            }

            // If several files carry the start page name, the last one in the list wins; if none
            // do, path stays empty.
            String[] files = FileControlUtil.GetFiles(extract);
            string path = string.Empty;
            foreach (string file in files) {
                string fileName = Path.GetFileName(file);
                if (ApplicationDefine.SetupWizard.SetupWizardStartHtml.Equals(fileName))
                {
                    path = file;
                }
            }
            LogUtil.d(logTag,"OpenZip() :" + path);
            // An empty path makes ShowWebView fall back to the inverter's own wizard folder.
            ShowWebView(path);
        }
        #endregion
    }
}
