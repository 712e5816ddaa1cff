/*
 * Drives a traceback screen that configures up to eight capture channels on a connected inverter,
 * starts and stops the capture, plots the returned samples and exports them as CSV. The eight
 * TraceData slots in TraceCollection hold the per-channel settings. SettingTrace and Active add,
 * edit, delete or trigger a channel, and CommitTargetData recounts normal and bit channels after
 * each change. StartTrace takes interval and mode from a dialog, StartTraceAsync turns the slots
 * into an ordered list of register writes, and PlotTask streams samples through
 * InverterModel.ReadTraceDataAsync until the device reports Complete or Error, which calls
 * StopTraceAsync. Loaded must finish first, because it reads the trace init info and sets the
 * ready flag that SettingTrace and StartTrace check; a successful start saves the channel set to
 * preferences so a later Loaded can offer to restore it.
 */
using DriveWizard.UI.Control;
using DriveWizard.UI.Dialog;
using DriveWizard.UI.Fragment.SmartOperator;
using DriveWizard.Application;
using ResourceDefine = DriveWizard.Application.ResourceDefine;
using DriveWizard.Component.IO;
using Drivewizard.Application;
using DriveWizard.Component.IO.InverterControl;
using DriveWizard.Model;
using DriveWizard.Model.Basic;
using DriveWizard.Model.SmartOperator;
using DriveWizard.UI.Fragment.Basic;
using DriveWizard.UI.Fragment.Basic.Base;
using DriveWizard.UI.Fragment.Header;
using DriveWizard.UI.Fragment.Panel;
using DriveWizard.UI.FlickMenu;
using Prism.Commands;
using Ixbeza.Xamarin.Framework.Base;
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Series;
using DriveWizard.Utils;
using DriveWizard.Utils.DataItem;
using static DriveWizard.Application.TracebackEnum;
using DriveWizard.Component.Memobus.Data;
using DriveWizard.Component.Memobus.Utils;
using DriveWizard.Component.IO.InverterControl.Data;
using Xamarin.Forms;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace DriveWizard.UI.Fragment.SmartOperator
{
    /// <summary>
    /// トレース画面ビューモデル。
    /// </summary>
    public class TracebackViewModel : InverterConnectionViewModelBase
    {
        /// <summary>
        /// タグ
        /// </summary>
        private static readonly string logTag = typeof(TracebackViewModel).Name;

        /// <summary>
        /// 応答コード：正常
        /// </summary>
        private const int ResponseSuccess = 36864;

        /// <summary>
        /// 応答コード：異常
        /// </summary>
        private const int ResponseError = 36865;

        /// <summary>
        /// 保存キー：トレースパラメータNo
        /// </summary>
        private const string SaveKeyTraceParamNo = "ParamNo";

        /// <summary>
        /// 保存キー：トレースパラメータ名称
        /// </summary>
        private const string SaveKeyTraceParamName = "ParamName";

        /// <summary>
        /// 保存キー：トレースパラメータ単位ID
        /// </summary>
        private const string SaveKeyTraceParamUnitId = "UnitId";

        /// <summary>
        /// 保存キー：トレースパラメータ旧レジスタNo
        /// </summary>
        private const string SaveKeyAddress = "Address";

        /// <summary>
        /// 保存キー：トリガーありフラグ
        /// </summary>
        private const string SaveKeyIsTraceTrigger = "IsTraceTrigger";

        /// <summary>
        /// 保存キー：ビットトレースフラグ
        /// </summary>
        private const string SaveKeyIsBitTrace = "IsBitTrace";

        /// <summary>
        /// 保存キー：ビット有効濃度
        /// </summary>
        private const string SaveKeyBitPosition = "BitPosition";

        /// <summary>
        /// 保存キー：トリガー種別
        /// </summary>
        private const string SaveKeyTriggerType = "TriggerType";

        /// <summary>
        /// 保存キー：トリガーレベル
        /// </summary>
        private const string SaveKeyTriggerLevel = "TriggerLevel";

        /// <summary>
        /// 保存キー：プリトリガーデータ数
        /// </summary>
        private const string SaveKeyPriTrigger = "PriTrigger ";

        /// <summary>
        /// トレース機能の最大ch数
        /// </summary>
        private const int MaxChannelNum = 8;

        /// <summary>
        /// one shotを投げて返ってくるRegister
        /// </summary>
        private const int ReadBuffSize = 120;

        //トレース設定数(その他トレースの数)
        private int mDataTraceNum = 0;
        // ビットトレースの数。0,8,16,24,32
        private int mBitTraceNum = 0;

        /// <summary>
        /// 事前データの総数
        /// </summary>
        private int mPritriggerDataNum = 0;

        /// <summary>
        /// トレース対象のキャッシュ（非ビットトレース）
        /// </summary>
        private List<List<ParameterLineData>> mTragetDataListCache = new List<List<ParameterLineData>>();

        /// <summary>
        /// トレース対象のキャッシュ（ビットトレース）
        /// </summary>
        private List<List<ParameterLineData>> mTragetBitListCache = new List<List<ParameterLineData>>();

        /// <summary>
        /// トレース対象のキャッシュ（オール）
        /// </summary>
        private List<List<ParameterLineData>> mTragetAllListCache = new List<List<ParameterLineData>>();

        /// <summary>
        /// シリアルトレースフラグ
        /// </summary>
        private bool mIsSerialTrace = false;

        /// <summary>
        /// トレースエラーフラグ
        /// </summary>
        private bool mIsError = false;

        /// <summary>
        /// トレースの準備完了フラグ
        /// </summary>
        private bool mIsReady = false;

        /// <summary>
        /// トレース周期
        /// </summary>
        private int mRequestTimeUs = ApplicationDefine.Traceback.DefaultRequestTimeUs;

        /// <summary>
        /// トレース開始時間
        /// </summary>
        private DateTime mTraceStartTime = DateTime.MinValue;

        /// <summary>
        /// チャート動作モード
        /// </summary>
        private ChartModeType mChartMode = PreferenceUtil.GetTraceGraphAdjustMode() ? ChartModeType.Adjust : ChartModeType.Free;

        /// <summary>
        /// トレース対象変更時のターゲットIndex
        /// </summary>
        private int mTargetIndex = 0;

        /// <summary>
        /// 初期化情報取得結果モデル
        /// </summary>
        private ResultReadTraceInitInfo mResultReadTraceInitInfo = null;

        /// <summary>
        /// 最後に拡大・縮小操作されたトレースIndex
        /// </summary>
        private int mLastPanOrZoomTraceIndex = 0;

        /// <summary>
        /// チャートプロット数
        /// </summary>
        private int mDisplayPlotNum = ApplicationDefine.Traceback.DisplayPlotDefault;

        #region プロパティ

        /// <summary>
        /// Set false at the start of each export and true by the progress dialog's cancel callback;
        /// the background export checks it between steps and for every CSV cell, and a true value
        /// stops the finished file from being sent to another app.
        /// </summary>
        private bool isExportCancel;

        /// <summary>
        /// データ表示領域行の高さを取得または設定します。
        /// </summary>
        public double SpaceRowHeight { get; set; }

        /// <summary>
        /// トレースエリア全画面時の幅を取得または設定します。
        /// </summary>
        public double TraceAresFullSize { get; set; }

        /// <summary>
        /// トレース画面のスクロール制御の実装を取得または設定します。
        /// </summary>
        public Action<int> TraceViewScrollToAction { get; set; }

        /// <summary>
        /// NONEの_set_にあたるTitle表示 
        /// </summary>
        public string NoneSetTitle { get; set; }

        /// <summary>
        /// フリックメニュー
        /// </summary>
        private SmartOperetorMenuStyle flickMenu;

        /// <summary>
        /// 未設定情報の表示可否。
        /// </summary>
        private bool isVisibleNoneSet = false;

        /// <summary>
        /// 未設定情報の表示可否
        /// </summary>
        public bool IsVisibleNoneSet
        {
            get { return this.isVisibleNoneSet; }
            set { this.SetProperty(ref this.isVisibleNoneSet, value); }
        }

        /// <summary>
        /// トレース操作状態。
        /// </summary>
        private TraceOperationStatus traceOperationStatus;

        /// <summary>
        /// トレース操作状態。
        /// </summary>
        public TraceOperationStatus TraceOperationStatus
        {
            // Becomes Start only after a successful StartTraceAsync and returns to Stop in
            // RequestStopTraceAsync and StopTraceGraph; while it is Start, header navigation,
            // alarm taps and SettingTrace are refused and the flick menu is disabled.
            get { return this.traceOperationStatus; }
            set { this.SetProperty(ref this.traceOperationStatus, value); }
        }

        /// <summary>
        /// トレース状態。
        /// </summary>
        private TraceStatus traceStatus;

        /// <summary>
        /// トレース状態。
        /// </summary>
        public TraceStatus TraceStatus
        {
            // Idle after Initialize; during a run the PlotTask callback copies the device status
            // into it on every read, and StopTraceGraph finally sets Error or Complete from
            // mIsError.
            get { return this.traceStatus; }
            set { this.SetProperty(ref this.traceStatus, value); }
        }

        /// <summary>
        /// トレースデータエリアのコレクションを取得または設定します。
        /// </summary>
        public ObservableCollection<TraceData> TraceCollection { get; set; }

        /// <summary>
        /// トレース設定のCommandを取得または設定します。
        /// </summary>
        public DelegateCommand TraceSettingCommand { get; set; }

        /// <summary>
        /// トレース開始のCommandを取得または設定します。
        /// </summary>
        public DelegateCommand TraceStartCommand { get; set; }

        /// <summary>
        /// トレース停止のCommandを取得または設定します。
        /// </summary>
        public DelegateCommand TraceStopCommand { get; set; }
        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public TracebackViewModel()
        {
            // データエリアリストを生成
            this.TraceCollection = new ObservableCollection<TraceData>();
            // Builds the eight fixed slots with Index 1 to 8 and one resource colour each; every
            // slot gets SettingTrace as its tap handler and ChageTraceAresSize as its resize
            // handler. Other methods fill, shift and clear these slots rather than adding new
            // ones, so Index doubles as the channel number and as totalXPoint[Index - 1] in
            // PlotTask.
            this.TraceCollection.Add(new TraceData(1, (Color)Xamarin.Forms.Application.Current.Resources["name_traceback_graph_color_1"],
                                                   this.SettingTrace, this.ChageTraceAresSize));
            this.TraceCollection.Add(new TraceData(2, (Color)Xamarin.Forms.Application.Current.Resources["name_traceback_graph_color_2"],
                                                   this.SettingTrace, this.ChageTraceAresSize));
            this.TraceCollection.Add(new TraceData(3, (Color)Xamarin.Forms.Application.Current.Resources["name_traceback_graph_color_3"],
                                                   this.SettingTrace, this.ChageTraceAresSize));
            this.TraceCollection.Add(new TraceData(4, (Color)Xamarin.Forms.Application.Current.Resources["name_traceback_graph_color_4"],
                                                   this.SettingTrace, this.ChageTraceAresSize));
            this.TraceCollection.Add(new TraceData(5, (Color)Xamarin.Forms.Application.Current.Resources["name_traceback_graph_color_5"],
                                                   this.SettingTrace, this.ChageTraceAresSize));
            this.TraceCollection.Add(new TraceData(6, (Color)Xamarin.Forms.Application.Current.Resources["name_traceback_graph_color_6"],
                                                   this.SettingTrace, this.ChageTraceAresSize));
            this.TraceCollection.Add(new TraceData(7, (Color)Xamarin.Forms.Application.Current.Resources["name_traceback_graph_color_7"],
                                                   this.SettingTrace, this.ChageTraceAresSize));
            this.TraceCollection.Add(new TraceData(8, (Color)Xamarin.Forms.Application.Current.Resources["name_traceback_graph_color_8"],
                                                   this.SettingTrace, this.ChageTraceAresSize));

            // チャートプロット数。
            this.mDisplayPlotNum = ApplicationDefine.Traceback.DisplayPlotDefault;

            // トレース設定数を初期化
            this.mDataTraceNum = 0;

            // 未設定情報を初期化
            this.NoneSetTitle = ResourceUtil.GetString(ResourceDefine.Strings.title_trace_no_target);
            // No slot holds a target yet, so the unset placeholder row starts visible;
            // CommitTargetData, StopTraceGraph and ChageTraceAresSize recompute this flag later.
            this.IsVisibleNoneSet = true;

            // トレース設定時に呼ばれる
            this.TraceSettingCommand = new DelegateCommand(() =>
            {
                // Passing null makes SettingTrace offer only the add item, and Active then fills
                // the first invisible slot when the selection screen returns.
                this.SettingTrace(null);
            });

            // トレース開始時に呼ばれる
            this.TraceStartCommand = new DelegateCommand(this.StartTrace);

            // トレース停止時に呼ばれる
            this.TraceStopCommand = new DelegateCommand(async () =>
            {
                // StopTraceAsync shows its own progress dialog and toast, and re-enables the flick
                // menu whether or not the stop write succeeds.
                await this.StopTraceAsync();
            });

            this.HeaderStyle = new ActionBarStyle()
            {
                NavigationIcon = "ic_drawer.png",
                NavigationAction = () =>
                {
                    // The drawer opens the flick menu only while no trace is running; during a run
                    // a toast is shown instead and nothing opens.
                    if (this.TraceOperationStatus == TraceOperationStatus.Start)
                    {
                        ToastUtil.ShowToast(ResourceDefine.Strings.toast_error_screen_transition);
                        return;
                    }
                    base.OpenFlickMenu();
                },
                Title = string.Format(ResourceUtil.GetString(ResourceDefine.Strings.action_bar_title_smart_operation) + "\n" + ResourceUtil.GetString(ResourceDefine.Strings.title_traceback)),
                Function1Icon = "ic_menu_moreoverflow_normal_holo_dark.png",
                Function1Action = () =>
                {
                    this.ShowContextMenu();
                },
                Function2Icon = "ic_menu_search_mtrl_alpha.png",
                Function2Action = () =>
                {
                    this.ChangeReplaceFilterBar();
                },
                IsVisibleFunction2 = false,
                IsBackKeyForAndroid = false
            };


            // フリックメニュー有効
            this.ControlFlickMenuEnable(true);

            // コンテキストメニューの構成
            this.ContextMenuStyle = new ContextMenuStyle()
            {
                // Inverter情報
                new ContextMenuItem()
                {
                    // These items are looked up by Id elsewhere in the class: M0041 is enabled
                    // when Loaded completes and disabled during a run, M0042 is enabled when a
                    // trace starts, M0043 after a zoom or pan, and M0044 only after a successful
                    // stop, with every settings change or new start disabling M0044 again.
                    Id="M0006",
                    Text = ResourceUtil.GetString(ResourceDefine.Strings.option_menu_inverter_info),
                    Action = async () => {
                        // Shows a non-cancelable progress dialog for DialgDelay, closes it, then
                        // opens dialog D0128 with the current InverterModel and Edit set to true.
                        ShowProgressDialogNoneCancel(ResourceUtil.GetString(ResourceDefine.Strings.dialog_progress_acquisition_of_data), string.Empty);

                        // 1秒待機
                        await Task.Delay(ApplicationDefine.DialgDelay);

                        // ダイアログ遷移
                        CloseDialog();

                        var parameters = new Dictionary<string, object>();
                        parameters.Add("Edit", true);
                        parameters.Add("InverterModel", this.InverterModel);
                        ShowDialog("D0128", parameters);
                    }
                },

                // トレースグラフ設定
                new ContextMenuItem()
                {
                    Id="M0041",
                    Text = ResourceUtil.GetString(ResourceDefine.Strings.option_menu_trace_graph_setting),
                    IsEnabledMenu = false,
                    Action = async () => {
                        var parameters = new Dictionary<string, object>
                        {
                            { "IsAdjust", PreferenceUtil.GetTraceGraphAdjustMode() }
                        };
                        // D0145 returns the chosen adjust flag, or null when dismissed, in which
                        // case the mode is kept; SetAdjustMode writes the preference only when the
                        // mode actually changes.
                        bool? ret = (bool?)await ShowDialogAsync("D0145", parameters);
                        if (ret != null)
                        {
                            // 設定を更新
                            this.SetAdjustMode((bool)ret);
                        }
                    }
                },

                // ディスプレイプロット
                new ContextMenuItem()
                {
                    Id="M0042",
                    Text = ResourceUtil.GetString(ResourceDefine.Strings.option_menu_trace_display_plot),
                    IsEnabledMenu = false,
                    Action = async () => {
                        var parameters = new Dictionary<string, object>();
                        // D0148 opens as a display-plot editor bounded by DisplayPlotMinimum and
                        // DisplayPlotMaximum, starting from the current mDisplayPlotNum with
                        // DisplayPlotDefault as its default.
                        parameters.Add("DialogType", TracebackValueDialogViewModel.DialogType.DisplayPlot);
                        parameters.Add("MinValue", ApplicationDefine.Traceback.DisplayPlotMinimum);
                        parameters.Add("MaxValue", ApplicationDefine.Traceback.DisplayPlotMaximum);
                        parameters.Add("Value", this.mDisplayPlotNum);
                        parameters.Add("DefaultValue", ApplicationDefine.Traceback.DisplayPlotDefault);

                        if ((await ShowDialogAsync("D0148", parameters)) is Dictionary<string, object> result)
                        {
                            if (result.ContainsKey("key_set_value"))
                            {
                                // Only a dictionary result carrying key_set_value is applied;
                                // UpdateDisplayPlot resets every target chart's scale as part of
                                // the change, so the scale reset item is disabled right after.
                                this.mDisplayPlotNum = (int)result["key_set_value"];
                                this.UpdateDisplayPlot(this.mDisplayPlotNum);

                                // スケールリセットを利用不可能にする
                                ContextMenuStyle.First(x => x.Id == "M0043").IsEnabledMenu = false;
                            }
                        }
                    }
                },

                // スケールリセット
                new ContextMenuItem()
                {
                    Id="M0043",
                    Text = ResourceUtil.GetString(ResourceDefine.Strings.option_menu_trace_scale_reset),
                    IsEnabledMenu = false,
                    Action = () => {
                        // Returns every slot, set or not, to its default scale and then disables
                        // this item until SynchronizeXAxis sees another zoom or pan.
                        foreach (var trace in this.TraceCollection)
                        {
                            trace.ResetScale();
                        }

                        // スケールリセットを利用不可能にする
                        ContextMenuStyle.First(x => x.Id == "M0043").IsEnabledMenu = false;
                    }
                },

                // データをエクスポート
                new ContextMenuItem()
                {
                    Id="M0044",
                    Text = ResourceUtil.GetString(ResourceDefine.Strings.option_menu_export),
                    IsEnabledMenu = false,
                    Action = () => {
                        // ExportTraceData is async void and handles its own progress dialog,
                        // cancel handling and error toasts.
                        this.ExportTraceData();
                    }
                },

                // ヘルプ
                new ContextMenuItem()
                {
                    Id="M0004",
                    Text = ResourceUtil.GetString(ResourceDefine.Strings.option_menu_help),
                    Action = () => {
                        ShowHelp();
                    }
                }
            };
        }

        /// <summary>
        /// パラメータのセットを行います。
        /// </summary>
        /// <param name="param">パラメータ</param>
        public override void Initialize(Dictionary<string, object> param)
        {
            // The as-cast yields null when PanelStyle is not an OperationPanelStyle, and reading
            // OperationPanelHeight from null throws; SpaceRowHeight is later subtracted from
            // TraceAresFullSize to size a full-screen chart.
            base.Initialize(param);

            // 1行の高さ設定
            this.SpaceRowHeight = (this.PanelStyle as OperationPanelStyle).OperationPanelHeight;

            // トレース操作状態更新：停止
            this.TraceOperationStatus = TraceOperationStatus.Stop;
            // トレース状態更新：初期化中
            this.TraceStatus = TraceStatus.Idle;
        }

        /// <summary>
        /// トレース画面起動処理。
        /// </summary>
        public async void Loaded()
        {
            // 編集中JOB確認
            this.RedisplayOperationPanel();

            // ProgressDialogを定義
            ShowProgressDialogNoneCancel(ResourceUtil.GetString(ResourceDefine.Strings.dialog_progress_acquisition_of_data), string.Empty);

            // トレース用の固定IDの初期値情報を取得されているかを確認
            if (Drivewizard.Application.InverterInformation.GetInstance().GetFixedId().IsAlreadyReadFixedId(500) == false)
            {
                // Fixed ID 500 is the probe: if it has not been read yet, the traceback fixed-ID
                // list is fetched with argument 5, and any result other than ResponseSuccess ends
                // loading with an error dialog, leaving mIsReady false.
                if (await InverterModel.GetFixedIdListAsync(FixedIdInfoData.TracebackFixedIdList, 5) != ResponseSuccess)
                {
                    CloseDialog();
                    await ShowErrorDialogAsync(ResourceDefine.Strings.dialog_error_traceback);
                    return;
                }
            }

            // 既設トレース用の固定IDの初期値情報を取得されているかを確認
            if (Drivewizard.Application.InverterInformation.GetInstance().GetFixedId().GetFixedIdOldRegNo(500) == int.Parse("FFFF", System.Globalization.NumberStyles.HexNumber))
            {
                // Reached when fixed ID 500 maps to register number 0xFFFF; loading stops with the
                // same traceback error, so the screen stays not ready and StartTrace refuses to
                // run.
                CloseDialog();
                await ShowErrorDialogAsync(ResourceDefine.Strings.dialog_error_traceback);
                return;
            }

            // トレース初期化情報取得
            ResultReadTraceInitInfo initInfoResult = await this.InverterModel.ReadTraceInitInfoAsync();
            // The init info supplies traceDataAreaSize and traceSamplingTime, which
            // GetPriTriggerMaxValue, StartTraceAsync, CreateReadTraceBackData and RestoreTraceInfo
            // divide or compare with; a failed read ends Loaded before mResultReadTraceInitInfo is
            // assigned.
            if (initInfoResult.result != ResponseSuccess)
            {
                CloseDialog();
                await ShowErrorDialogAsync(ResourceDefine.Strings.dialog_error_data);
                return;
            }

            // 未設定状態に初期化されているかを確認
            if (initInfoResult.isInitTrace == false)
            {
                // When the device does not report an initialized trace, a stop is sent first with
                // isInit true so no success toast appears; this runs before mIsReady is set, and
                // on success StopTraceGraph also puts the screen into Stop with Complete or Error.
                await this.StopTraceAsync(true);
            }

            // 初期化情報を保管
            this.mResultReadTraceInitInfo = initInfoResult;

            // トレースの準備が完了
            this.mIsReady = true;

            // 指定のメニューを利用可能にする
            this.ContextMenuStyle.First(x => x.Id == "M0041").IsEnabledMenu = true;

            // ProgressDialogを閉じる
            CloseDialog();

            // 通信断復帰時の再設定確認
            this.ShowConfirmRestoreTraceInfo();
        }

        /// <summary>
        /// アクティブ化処理。
        /// </summary>
        /// <param name="responce">レスポンス</param>
        public override void Active(object responce)
        {
            // Handles the return from the target selection screen G4802; only a response
            // dictionary carrying a non-null TracebackTargetData changes anything, any other
            // response ends after the base call.
            base.Active(responce);

            // トレースターゲット情報を取得
            var response = responce as Dictionary<string, object>;
            if (response == null || response.ContainsKey("TracebackTargetData") == false)
                return;

            TracebackTargetData targetData = response["TracebackTargetData"] as TracebackTargetData;
            if (targetData == null)
                return;

            // Set Plotmodel
            foreach (var target in TraceCollection)
            {
                // Plot models are rebuilt for every slot that already has a target, because
                // ShowTracebackSelectTarget set them all to null before navigating away.
                if (target.IsTargetTrace())
                    target.RestorePlotModel(this.mRequestTimeUs, this.mDisplayPlotNum, this.SynchronizeXAxis);
            }

            // コレクションに設定情報を追加
            TraceData traceData;
            // mTargetIndex was set by SettingTrace: 0 means add, so the first invisible slot is
            // filled; any other value selects the slot whose Index matches, which is then
            // overwritten.
            if (mTargetIndex == 0)
            {
                traceData = this.TraceCollection.First(x => x.IsVisible == false);
            }
            else
            {
                traceData = this.TraceCollection.First(x => x.Index == this.mTargetIndex);
            }
            // After the slot is updated, CommitTargetData recounts normal and bit channels, and
            // the new slot count changes the divisor that GetPriTriggerMaxValue uses.
            traceData.UpdateTraceData(targetData);

            // CommitDataNumを再演算
            CommitTargetData(true);

            // PreTrigger設定値を補正
            int maxPriTriggerValue = GetPriTriggerMaxValue();
            // Adding a channel lowers the pre-trigger maximum, so an existing trigger's
            // PriTriggerDataNum is clamped down to it. Example: traceDataAreaSize 4000 with three
            // target slots gives 4000 / 3 - 1 = 1332, so a stored 1500 becomes 1332.
            TraceData triggerTraceData = this.TraceCollection.FirstOrDefault(x => x.IsTrigger);
            if (triggerTraceData != null && maxPriTriggerValue < triggerTraceData.TracebackTargetData.PriTriggerDataNum)
            {
                triggerTraceData.TracebackTargetData.PriTriggerDataNum = maxPriTriggerValue;
            }

            // CSV出力を利用不可能にする
            ContextMenuStyle.First(x => x.Id == "M0044").IsEnabledMenu = false;
        }

        /// <summary>
        /// フリックメニュー有効無効再設定
        /// </summary>
        /// <param name="isEnable">FlickMenu利用有効可否</param>
        private void ControlFlickMenuEnable(bool isEnable)
        {
            // The flick menu style is created once and reused; it holds a back reference to this
            // view model that Dispose clears.
            if (this.flickMenu == null)
            {
                this.flickMenu = new SmartOperetorMenuStyle()
                {
                    HomeBackAction = () =>
                    {
                        ExecuteHomeBack();
                    },
                    TracebackViewModel = this
                };
            }

            // Enabling assigns the style before sending FlickMenuEnable, and disabling sends
            // FlickMenuDisable before removing it, so the style is set whenever either notice goes
            // out.
            if (isEnable == true)
            {
                base.FlickMenuStyle = this.flickMenu;
                base.SendNotify("FlickMenuEnable");
            }
            else
            {
                base.SendNotify("FlickMenuDisable");
                base.FlickMenuStyle = null;
            }
        }

        /// <summary>
        /// インバータ切断前処理。
        /// </summary>
        protected override async Task PreviewDisconnectInverterAsync()
        {
            // 設定中の機能停止
            if (this.TraceOperationStatus == TraceOperationStatus.Start)
            {
                // Only a running trace gets the stop write before disconnecting; the charts are
                // not switched to the stopped layout here.
                await this.RequestStopTraceAsync();
            }
        }

        /// <summary>
        /// ｱﾗｰﾑﾀｯﾌﾟ反応処理
        /// </summary>
        public override async Task AlarmTap()
        {
            // Alarm taps are refused with a toast during a run, like header navigation, and
            // otherwise handed to the base behaviour.
            if (this.TraceOperationStatus == TraceOperationStatus.Start)
            {
                ToastUtil.ShowToast(ResourceDefine.Strings.toast_error_screen_transition);
                return;
            }

            await base.AlarmTap();
        }

        /// <summary>
        /// ｱﾗｰﾑﾛﾝｸﾞﾀｯﾌﾟ反応処理
        /// </summary>
        public override void AlarmLongTap()
        {
            // Same running-trace guard as AlarmTap, for the long-press variant.
            if (this.TraceOperationStatus == TraceOperationStatus.Start)
            {
                ToastUtil.ShowToast(ResourceDefine.Strings.toast_error_screen_transition);
                return;
            }

            base.AlarmLongTap();
        }

        #region IDisposable Support
        /// <summary>
        /// リソースが破棄されるまでのいずれかのタイミングでコールされます。
        /// </summary>
        /// <param name="disposing">リソースを破棄中ならTrue</param>
        protected override void Dispose(bool disposing)
        {
            // Setting StatusMonitorRunStatus to Stop comes first, before any collection is
            // cleared; then the caches are emptied and nulled, each slot's chart data is cleared,
            // and the collection and commands are dropped.
            if (disposing)
            {
                // Runのモニタータスクを終了
                this.StatusMonitorRunStatus = InverterEnum.RunState.Stop;

                //各種変数を初期化
                this.mResultReadTraceInitInfo = null;

                mTragetDataListCache?.Clear();
                mTragetDataListCache = null;

                mTragetBitListCache?.Clear();
                mTragetBitListCache = null;

                mTragetAllListCache?.Clear();
                mTragetAllListCache = null;

                // チャートデータを初期化
                foreach (var trace in this.TraceCollection)
                {
                    trace.Clear();
                }

                // リソース破棄
                this.TraceCollection.Clear();
                this.TraceCollection = null;
                this.TraceSettingCommand = null;
                this.TraceStartCommand = null;
                this.TraceStopCommand = null;
                // Clearing the flick menu's back reference means the menu style no longer holds
                // this view model after disposal.
                this.flickMenu.TracebackViewModel = null;
            }

            base.Dispose(disposing);
        }
        #endregion

        /// <summary>
        /// ｱﾗｰﾑ詳細表示処理
        /// </summary>
        /// <param name="alarmType">ｱﾗｰﾑﾀｲﾌﾟ</param>
        /// <param name="alarmCode">ｱﾗｰﾑｺｰﾄﾞ</param>
        protected override void ShowAlarmDetailList(string alarmType, int alarmCode)
        {
            // Set Plotmodel
            foreach (var trace in this.TraceCollection)
            {
                // Every slot's PlotModel is dropped before the alarm detail screen opens;
                // ActiveAsync rebuilds the models for target slots on return.
                trace.PlotModel = null;
            }

            base.ShowAlarmDetailList(alarmType, alarmCode);
        }

        /// <summary>
        /// アクティブ化処理（非同期版）
        /// </summary>
        /// <param name="response">ビュー応答オブジェクト</param>
        /// <return>アクティブ化処理タスク</return>
        public override Task ActiveAsync(object response)
        {
            // Set Plotmodel
            foreach (var target in TraceCollection)
            {
                // RestorePlotModel uses the current interval and plot count and reattaches
                // SynchronizeXAxis, so zoom and pan keep being mirrored after returning. The
                // method does its work synchronously and returns an already completed task.
                if (target.IsTargetTrace())
                    target.RestorePlotModel(this.mRequestTimeUs, this.mDisplayPlotNum, this.SynchronizeXAxis);
            }

            RedisplayOperationPanel();

            return Task.FromResult<object>(null);
        }

        /// <summary>
        /// 設定データ復帰問い合わせ表示処理。
        /// </summary>
        private async void ShowConfirmRestoreTraceInfo()
        {
            // Reads the channel set that SaveTraceInfo stored on the last successful start;
            // nothing happens when none was stored or the user declines the confirmation.
            Dictionary<string, Dictionary<string, string>> targetDataList = PreferenceUtil.GetTraceTargets();
            if (targetDataList == null || targetDataList.Any() == false)
            {
                return;
            }

            if (await ShowConfirmDialogAsync(ResourceDefine.Strings.dialog_confirm_restore_trace_info) == false)
            {
                return;
            }

            ShowProgressDialogNoneCancel(ResourceUtil.GetString(ResourceDefine.Strings.dialog_progress_acquisition_of_data), string.Empty);
            // RestoreTraceInfo returns the one-shot read result, and only a result equal to
            // ResponseError shows the failure dialog.
            int result = await RestoreTraceInfo(targetDataList);
            CloseDialog();
            if (result == ResponseError)
            {
                await ShowErrorDialogAsync(ResourceDefine.Strings.dialog_error_fail_restore_trace_info);
            }
        }

        /// <summary>
        /// トレース設定選択肢表示処理
        /// </summary>
        /// <param name="target">トレース対象</param>
        private async void SettingTrace(TraceData target)
        {
            // トレースの準備が完了していない場合や動作中の場合は制御無効
            if (this.IsReady() == false || this.TraceOperationStatus == TraceOperationStatus.Start)
            {
                // Slot taps and the settings command are ignored before Loaded has finished or
                // while a trace is running.
                return;
            }

            string title = ResourceUtil.GetString(ResourceDefine.Strings.dialog_title_select);
            string cancel = ResourceUtil.GetString(ResourceDefine.Strings.dialog_button_cancel);
            string traceAdd = ResourceUtil.GetString(ResourceDefine.Strings.dialog_item_add_trace_target);
            string traceMod = ResourceUtil.GetString(ResourceDefine.Strings.dialog_item_mod_trace_target);
            string traceDel = ResourceUtil.GetString(ResourceDefine.Strings.dialog_item_delete_trace_target);
            string triggerAdd = ResourceUtil.GetString(ResourceDefine.Strings.setting_trace_trigger);
            string triggerMod = ResourceUtil.GetString(ResourceDefine.Strings.mod_trace_trigger);
            string triggerDel = ResourceUtil.GetString(ResourceDefine.Strings.delete_trace_trigger);
            // The offered actions depend on the tapped slot: null offers only add; a slot with a
            // trigger offers edit, edit trigger, delete and delete trigger; one without offers
            // edit, add trigger and delete. The chosen string is compared back against these
            // localized texts to pick a branch.
            List<string> items = new List<string>();

            //選択肢を構築
            if (target == null)
            {
                // 新規以外存在しない
                items.Add(traceAdd);
            }
            else
            {
                // 選択したトレース対象を存在する
                if (target.IsTrigger == true)
                {
                    // Trigger付きトレース波形
                    items.Add(traceMod);
                    items.Add(triggerMod);
                    items.Add(traceDel);
                    items.Add(triggerDel);
                }
                else
                {
                    // Trigger無しトレース波形
                    items.Add(traceMod);
                    items.Add(triggerAdd);
                    items.Add(traceDel);
                }
            }

            //選択肢表示
            string ret = await ShowSelectActionSheetAsync(title, cancel, items.ToArray());

            //選択なし
            if (string.IsNullOrWhiteSpace(ret) || ret == cancel)
            {
                return;
            }

            //新規 or 変更
            if (ret == traceAdd || ret == traceMod)
            {
                // Remembered for Active: 0 means add to the first free slot, otherwise the tapped
                // slot's Index is overwritten when the selection screen returns.
                mTargetIndex = (target == null) ? 0 : target.Index;
                this.ShowTracebackSelectTarget();
            }
            //削除
            else if (ret == traceDel)
            {
                // トレース対象をコレクションから削除し、前のデータを前詰めで上書きする
                int targetIndex = this.TraceCollection.IndexOf(target);
                // Deleting shifts every following target one slot forward and clears the last
                // target slot, keeping targets packed from slot 0. Example: targets in slots 0 to
                // 3, delete slot 1: slot 1 takes slot 2, slot 2 takes slot 3, and slot 3 is
                // cleared. StartTraceAsync and SaveTraceInfo read slots by position and assume
                // this packing.
                int lastIndex = this.TraceCollection.IndexOf(this.TraceCollection.Last(x => x.IsTargetTrace()));

                for (int i = targetIndex; i <= lastIndex; i++)
                {
                    if (lastIndex == i)
                    {
                        this.TraceCollection[lastIndex].Clear();
                    }
                    else
                    {
                        TraceData traceData = this.TraceCollection[i + 1];
                        if (traceData.IsTargetTrace() == true)
                        {
                            this.TraceCollection[i].Apply(traceData);
                        }
                    }
                }

                // CommitDataNumを再演算
                CommitTargetData(true);
            }
            //トリガ設定 or 変更
            else if (ret == triggerAdd || ret == triggerMod)
            {
                // プリトリガーの最大値を取得
                var maxValue = GetPriTriggerMaxValue();

                // Trigger dialog D0144 receives the slot and the current pre-trigger maximum; any
                // result that is not a dictionary counts as cancel and leaves every slot
                // unchanged.
                var parameters = new Dictionary<string, object>
				{
					{ "TraceData", target },
                    { "PriTriggerMaxValue", maxValue }
				};
                if (!((await ShowDialogAsync("D0144", parameters)) is Dictionary<string, object> dialogResult))
                {
                    return;
                }

                // 他のトレース波形の設定を除去し、指定のトレース波形設定を更新
                foreach (TraceData trace in this.TraceCollection)
                {
                    // Only one trigger is kept: the chosen slot takes type, level, pre-trigger
                    // count and parameter number from the dialog, every other target slot has its
                    // trigger reset to None and zero, and each target slot's trigger setting is
                    // committed.
                    if (trace.IsTargetTrace() == false)
                        continue;

                    if (target.Index == trace.Index)
                    {
                        // 指定のトレース波形はトリガを設定
                        trace.IsTrigger = true;
                        trace.TracebackTargetData.IsTraceTrigger = true;
                        // The dialog returns the trigger type as an int, converted with
                        // Enum.ToObject; the pre-trigger count comes from the PriTrigger key and
                        // the parameter number is taken as text.
                        trace.TracebackTargetData.TraceTriggerType = (TriggerType)Enum.ToObject(typeof(TriggerType), (int)dialogResult[SaveKeyTriggerType]);
                        trace.TracebackTargetData.TraceTriggerLevel = (int)dialogResult[SaveKeyTriggerLevel];
                        trace.TracebackTargetData.PriTriggerDataNum = (int)dialogResult["PriTrigger"];
                        trace.TracebackTargetData.ParameterNo = dialogResult["ParameterNo"].ToString();
                    }
                    else
                    {
                        // トレース波形はトリガを除去
                        trace.IsTrigger = false;
                        trace.TracebackTargetData.IsTraceTrigger = false;
                        trace.TracebackTargetData.TraceTriggerType = TriggerType.None;
                        trace.TracebackTargetData.TraceTriggerLevel = 0;
                        trace.TracebackTargetData.PriTriggerDataNum = 0;
                    }
                    trace.TracebackTargetData.CommitTriggerSetting(true);
                }

                // 設定を更新
                target.IsTrigger = true;
            }
            // トレースデータ Or トリガを消去
            else if (ret == triggerDel)
            {
                // Removing a trigger resets this slot's flag, type, level and pre-trigger count to
                // None and zero; the other slots are not touched.
                target.IsTrigger = false;
                target.TracebackTargetData.IsTraceTrigger = false;
                target.TracebackTargetData.TraceTriggerType = TriggerType.None;
                target.TracebackTargetData.TraceTriggerLevel = 0;
                target.TracebackTargetData.PriTriggerDataNum = 0;
            }

            // Each branch that gets here changed or is about to change the channel set, so all
            // target charts lose their plot model and marker, and export stays disabled until the
            // next successful stop.
            foreach (TraceData trace in this.TraceCollection)
            {
                if (trace.IsTargetTrace() == false)
                    continue;
                trace.PlotModel = null;
                trace.IsShowTraceMarker = false;
            }

            // CSV出力を利用不可能にする
            ContextMenuStyle.First(x => x.Id == "M0044").IsEnabledMenu = false;
        }

        /// <summary>
        /// プリトリガーの最大値を取得
        /// </summary>
        private int GetPriTriggerMaxValue()
        {
            // プリトリガーの最大値はトレースエリアサイズ割るch数
            int ch = this.TraceCollection.Where(x => x.IsTargetTrace()).Count();
            // The pre-trigger limit is the device trace area divided by the number of target
            // slots, minus one. Example: traceDataAreaSize 4000 and two targets give 1999. This
            // counts every target slot, unlike chNum in CreateReadTraceBackData, where all bit
            // traces share one channel.
            return this.mResultReadTraceInitInfo.traceDataAreaSize / ch - 1;
        }

        /// <summary>
        /// トレース対象選択・変更・削除処理
        /// </summary>
        private void ShowTracebackSelectTarget()
        {
            // ターゲットの「マーカー・チャート」をクリアして未設置にする。
            foreach (TraceData target in this.TraceCollection)
            {
                // Clears markers and plot models on all eight slots before moving to selection
                // screen G4802; Active rebuilds the models for target slots on return.
                target.IsShowTraceMarker = false;
                target.PlotModel = null;
            }

            this.GoNext("G4802");
        }

        /// <summary>
        /// トレースの開始準備が完了していることを確認
        /// </summary>
        private bool IsReady()
        {
            // Set only at the end of a successful Loaded and never cleared in this class.
            return this.mIsReady;
        }

        /// <summary>
        /// トレース開始処理
        /// </summary>
        private async void StartTrace()
        {
            // トレースの準備が完了していない場合は後続処理は実行出来ないので終了
            if (this.IsReady() == false)
            {
                // StartTrace is async void: every failure is reported through a dialog or toast,
                // and nothing is returned to the command.
                await ShowErrorDialogAsync(ResourceDefine.Strings.dialog_error_traceback);
                return;
            }

            // IsVisible is the has-target test here; with no visible slot there is nothing to
            // configure and the start dialog is not shown.
            if (this.TraceCollection.Any(x => x.IsVisible) == false)
            {
                await ShowErrorDialogAsync(ResourceDefine.Strings.traceback_target_not_found);
                return;
            }

            // シリアル指定可否確認
            bool isUsableSerialTrace = true;
            // Continuous mode is only offered when no slot has a trigger; the flag goes to dialog
            // D0146, which returns the chosen interval, plot count and serial choice, or null on
            // cancel.
            foreach (TraceData trace in this.TraceCollection)
            {
                if (trace.TracebackTargetData != null && trace.TracebackTargetData.IsTraceTrigger == true)
                {
                    // 一つでもトレース開始トリガありの場合指定不可
                    isUsableSerialTrace = false;
                    break;
                }
            }

            //　ダイアログの引数設設定
            Dictionary<string, object> param = new Dictionary<string, object>()
			{
				{ "ResultReadTraceInitInfo", this.mResultReadTraceInitInfo },
				{ "RequestTimeUs", this.mRequestTimeUs },
                { "DisplayPlotNum", this.mDisplayPlotNum },
                { "IsSerialTrace", isUsableSerialTrace}
			};
            Dictionary<string, object> returnValue = await base.ShowDialogAsync("D0146", param) as Dictionary<string, object>;
            if (returnValue == null)
            {
                return;
            }

            // トレース設定値を保持
            this.mRequestTimeUs = (int)returnValue["TraceInterval"];
            // Interval and plot count are stored before the start request, so they keep their new
            // values even when the request fails.
            this.mDisplayPlotNum = (int)returnValue["DisplayPlotNum"];
            bool isSerial = (bool)returnValue["IsSerialTrace"];

            // トレース開始
            ShowProgressDialogNoneCancel(ResourceUtil.GetString(ResourceDefine.Strings.dialog_progress_start_trace), string.Empty);
            // StartTraceAsync writes the whole register table; only a true result switches the
            // screen to running.
            bool result = await this.StartTraceAsync(this.mRequestTimeUs, isSerial);
            CloseDialog();

            //　結果表示
            if (result == true)
            {
                // On success, in this order: record the start time for export, lock the flick
                // menu, save the channel set to preferences, reset the charts, set Start, then
                // launch PlotTask without awaiting it.
                this.mTraceStartTime = DateTime.Now;

                //フリックメニュー利用不可
                this.ControlFlickMenuEnable(false);

                // 通信復帰用のデータを格納
                this.SaveTraceInfo();

                // トレースグラフ設定
                this.StartTraceGraph();

                // トレース操作状態更新：開始
                this.TraceOperationStatus = TraceOperationStatus.Start;

                ToastUtil.ShowToast(ResourceDefine.Strings.dialog_success_start_trace);

                // 波形設定
                this.PlotTask();
            }
            else
            {
                //失敗メッセージ表示
                ToastUtil.ShowToast(ResourceDefine.Strings.dialog_error_start_trace);
            }

            // CSV出力を利用不可能にする
            ContextMenuStyle.First(x => x.Id == "M0044").IsEnabledMenu = false;
        }

        /// <summary>
        /// トレースグラフの停止
        /// </summary>
        private void StopTraceGraph()
        {
            //トレース
            foreach (TraceData trace in this.TraceCollection)
            {
                // For each target chart the scale is reset, the X range fitted to the stopped
                // data, and settings and marker taps enabled again. After the loop the placeholder
                // row shows if any slot is invisible, the state moves to Stop with Error or
                // Complete taken from mIsError, and graph settings become available.
                if (trace.IsTargetTrace() == false)
                {
                    continue;
                }

                // スケールをリセット
                trace.ResetScale();

                //Xの大きさを停止時の波形に合わせてから、
                trace.UpdateXPlotNumForStop();

                //プロットの終了を宣言
                trace.IsEnableSetting = true;

                //トレースバーのタップを有効にしておく
                trace.IsEnabledTraceMarker = true;
            }

            //NoneSet情報表示
            this.IsVisibleNoneSet = this.TraceCollection.Where(x => x.IsVisible == false).Any();

            // トレース操作状態更新：停止
            this.TraceOperationStatus = TraceOperationStatus.Stop;

            // トレース状態更新：エラー Or 完了
            this.TraceStatus = this.mIsError ? TraceStatus.Error : TraceStatus.Complete;

            // トレースグラフ設定の停止中・完了など動作中/停止中の切り替わりに有効・無効を反映。
            this.ContextMenuStyle.First(x => x.Id == "M0041").IsEnabledMenu = true;
        }

        /// <summary>
        /// トレースグラフの開始
        /// </summary>
        private void StartTraceGraph()
        {
            // チャートデータを初期化
            this.InitChart();

            // エラーフラグを初期化
            this.mIsError = false;

            //NoneSet情報を表示しない
            IsVisibleNoneSet = false;

            // トレースグラフ設定の停止中・完了など動作中/停止中の切り替わりに有効・無効を反映。
            this.ContextMenuStyle.First(x => x.Id == "M0041").IsEnabledMenu = false;

            // ディスプレイプロットを動作中でも利用可能にする
            this.ContextMenuStyle.First(x => x.Id == "M0042").IsEnabledMenu = true;
        }

        /// <summary>
        /// チャートデータの初期化
        /// </summary>
        private void InitChart()
        {
            // Called from StartTraceGraph, which afterwards clears mIsError, hides the
            // placeholder, disables M0041 and enables M0042. Each target chart gets a fresh plot
            // model for the current interval and plot count, its first series (cast to LineSeries)
            // emptied and redrawn, and settings and markers disabled until StopTraceGraph.
            foreach (TraceData trace in this.TraceCollection)
            {
                if (trace.IsTargetTrace() == false)
                {
                    continue;
                }

                //X軸情報を設定し直す
                trace.InitializePlotModel(this.mRequestTimeUs, this.mDisplayPlotNum, this.SynchronizeXAxis, false);

                //線のデータをクリアする
                ((LineSeries)trace.PlotModel.Series[0]).Points.Clear();

                // 表示を更新
                trace.PlotModel.InvalidatePlot(true);

                // トレースの情報を無効状態にする
                trace.IsEnableSetting = false;
                trace.IsEnabledTraceMarker = false;
                trace.IsShowTraceMarker = false;
            }
        }

        /// <summary>
        /// 指定チャートの軸のMinumum,Maximumプロパティの変更に合わせて、他チャートの軸のMinumum,Maximumプロパティを同期する。
        /// ※拡大・縮小が成された場合に、指定チャート以外にも拡大・縮小された幅を同期させる。
        /// </summary>
        /// <param name="index"></param>
        /// <param name="axis"></param>
        /// <param name="e"></param>
        private void SynchronizeXAxis(int index, LinearAxis axis, AxisChangedEventArgs e)
        {
            //リサイズによるRange変更
            if (e.DeltaMinimum == 0 && e.DeltaMaximum == 0)
            {
                // Zero deltas on both ends come from a resize rather than a gesture and are
                // ignored, as is any change type other than Zoom or Pan.
                return;
            }

            if (e.ChangeType != AxisChangeTypes.Zoom && e.ChangeType != AxisChangeTypes.Pan)
            {
                return;
            }

            // Update LastPanOrZoomTraceIndex
            this.mLastPanOrZoomTraceIndex = index;

            // Hide trace marker
            this.TraceCollection.First(x => x.Index == index).IsShowTraceMarker = false;

            // スケールリセットを利用可能にする
            ContextMenuStyle.First(x => x.Id == "M0043").IsEnabledMenu = true;

            // AutoFitの監視
            if (this.mChartMode == ChartModeType.Free)
            {
                // In Free mode only the gesturing chart moves; its Index is still recorded so that
                // switching to Adjust later can align the others to it.
                return;
            }

            foreach (TraceData trace in this.TraceCollection)
            {
                if (trace.IsTargetTrace() == false || trace.Index == index)
                {
                    continue;
                }

                // Adjust mode copies the gesturing chart's actual X range onto every other target
                // chart, redraws it and hides its marker.
                trace.GetXAxis().Zoom(axis.ActualMinimum, axis.ActualMaximum);

                //Refresh描画面
                trace.PlotModel.InvalidatePlot(true);

                // Hide trace marker
                trace.IsShowTraceMarker = false;
            }
        }

        /// <summary>
        /// トレース停止処理
        /// </summary>
        private async Task StopTraceAsync(bool isInit = false)
        {
            // Shows a progress dialog, sends the stop write, and on ResponseSuccess switches the
            // charts to the stopped layout, toasts success unless isInit, and enables export. A
            // failed write closes the dialog with an error toast and leaves the charts as they
            // were, although RequestStopTraceAsync has already set the state to Stop.
            ShowProgressDialogNoneCancel(ResourceUtil.GetString(ResourceDefine.Strings.dialog_progress_stop_trace), string.Empty);

            if (await this.RequestStopTraceAsync() == ResponseSuccess)
            {
                // トレースグラフ設定の停止中・完了など動作中/停止中の切り替わりに有効・無効を反映。
                StopTraceGraph();

                // ProgressDialogを閉じる
                CloseDialog();

                // 初回アクセスでは動作中の場合があるので停止失敗メッセージは表示しない
                if (isInit == false)
                {
                    //停止成功メッセージ
                    ToastUtil.ShowToast(ResourceDefine.Strings.dialog_success_stop_trace);
                }

                // CSV出力を利用可能にする
                ContextMenuStyle.First(x => x.Id == "M0044").IsEnabledMenu = true;
            }
            else
            {
                // ProgressDialogを閉じる
                CloseDialog();

                //失敗メッセージ
                ToastUtil.ShowToast(ResourceDefine.Strings.dialog_error_stop_trace);
            }

            //フリックメニュー復活
            ControlFlickMenuEnable(true);
        }

        /// <summary>
        /// トレースグラフのチャート、トレースマーカーのy軸の大きさを変更する。
        /// </summary>
        /// <param name="target">対象データ</param>
        private async void ChageTraceAresSize(TraceData target)
        {
            // Toggles one chart between normal and full screen. Full height is TraceAresFullSize
            // minus one SpaceRowHeight, normal height comes from GetTraceAreaSize, and the arrow
            // image flips with the state.
            target.IsFullScreen = !target.IsFullScreen;
            target.Height = target.IsFullScreen ? this.TraceAresFullSize - this.SpaceRowHeight : target.GetTraceAreaSize();
            target.TraceAreaChangeImage = target.IsFullScreen ? "down_fwd.png" : "up_fwd.png";

            foreach (TraceData trace in this.TraceCollection)
            {
                // In full screen every other target slot is hidden, and leaving full screen shows
                // them again; markers are hidden on all slots either way.
                if (trace.IsTargetTrace() == true && trace.Index != target.Index)
                {
                    trace.IsVisible = target.IsFullScreen ? false : true;
                }

                trace.IsShowTraceMarker = false;
            }

            // While stopped, the unset placeholder reappears only outside full screen and when
            // some slot is invisible.
            if (this.TraceOperationStatus == TraceOperationStatus.Stop)
            {
                this.IsVisibleNoneSet = !target.IsFullScreen && this.TraceCollection.Any(x => x.IsVisible == false);
            }

            if (!target.IsFullScreen)
            {
                // After leaving full screen a 10 ms delay precedes scrolling the view to this
                // chart's Index through TraceViewScrollToAction, which the view has to set.
                await Task.Delay(10);
                this.TraceViewScrollToAction.Invoke(target.Index);
            }
        }

        /// <summary>
        /// トレース設定数の更新
        /// </summary>
        /// <param name="isCommit"></param>
        private void CommitTargetData(bool isCommit)
        {
            // Counts are rebuilt from zero on every call: each target slot commits its trigger
            // setting and then counts as bit or normal. Example: two normal and three bit traces
            // give mDataTraceNum 2 and mBitTraceNum 3, which StartTraceAsync turns into 3 device
            // channels because all bit traces share one.
            this.mDataTraceNum = 0;
            this.mBitTraceNum = 0;
            foreach (TraceData trace in this.TraceCollection)
            {
                if (trace.IsTargetTrace() == false)
                    continue;
                // トレーストリガー設定
                trace.TracebackTargetData.CommitTriggerSetting(isCommit);

                if (trace.TracebackTargetData.IsBitTrace)
                {
                    mBitTraceNum++;
                }
                else
                {
                    mDataTraceNum++;
                }
            }

            // NoneSet情報表示
            this.IsVisibleNoneSet = this.TraceCollection.Any(x => x.IsTargetTrace() == false);
        }

        /// <summary>
        /// トレース開始リクエスト
        /// </summary>
        /// <param name="interval">に取得間隔（us)</param>
        /// <param name="isSerial">連続トレース有効フラグ</param>
        /// <returns></returns>
        private async Task<bool> StartTraceAsync(int interval, bool isSerial)
        {
            // Builds two parallel lists, register addresses and values, then writes them one pair
            // at a time in list order. ret turns false when an address read fails, and also at the
            // first failed write, which stops the write loop.
            bool ret = true;
            var addressList = new List<int>();
            var valueList = new List<int>();

            FixedIdInfoData fixeIdInfo = Drivewizard.Application.InverterInformation.GetInstance().GetFixedId();

            int graphNum; //TraceCollectionの中でTraceに使われている数
            int unitChnum; //単位取得用のCH数
            int samplingTime; //トレースサンプリング周期
            double requestTimeUs;	//リクエスト周期
            int dataKitubun;
            int unitDataKihun;
            int traceDataNo;
            int unitDataNo;

            // 未設定の場合は書き込む値を0に
            this.mPritriggerDataNum = 0;

            //==========================================================
            //
            //グラフ本数計算
            //
            //==========================================================
            graphNum = this.mDataTraceNum + this.mBitTraceNum;
            // All bit traces share one device channel, so the count written to fixed ID 503 is the
            // normal count plus one when any bit trace exists. Example: 2 normal and 3 bit traces
            // give graphNum 5 and unitChnum 3.
            unitChnum = this.mDataTraceNum;
            if (this.mBitTraceNum > 0)
            {
                unitChnum++;
            }

            addressList.Add(fixeIdInfo.GetFixedIdOldRegNo(503));
            valueList.Add(unitChnum);

            // (トレースの出力されなかったパラメータ和Key,アドレスValue)
            var noAddresparamDict = new Dictionary<string, int>();
            // Slots are read as TraceCollection[0] to [graphNum - 1], assuming targets are packed
            // at the front. A slot with address 0 has its register address read from the inverter
            // once per parameter number and cached in noAddresparamDict, so two slots on the same
            // parameter cause one read.
            for (int i = 0; i < graphNum; i++)
            {
                //トレースの情報をもとに、トレース設定部を作る
                TracebackTargetData data = this.TraceCollection[i].TracebackTargetData;

                // アドレスがないものに関しては相手に問い合わせる
                if (data.TraceGraphInfo.GetAddress() == 0)
                {
                    string traceParamNo = data.TraceGraphInfo.GetParameterNo();

                    if (noAddresparamDict.ContainsKey(traceParamNo) == false)
                    {
                        // 旧レジスタ開始アドレスを取得
                        ReadOldRegAddressData oldRegAddressData = await InverterModel.ReadOldRegAddressAsync(traceParamNo);
                        // A failed read marks the start as failed, but the first returned word is
                        // still cached and assigned as the address.
                        if (oldRegAddressData.GetResult() != ResponseSuccess)
                        {
                            ret = false;
                        }

                        noAddresparamDict.Add(traceParamNo, oldRegAddressData.GetData()[0]);
                    }

                    data.TraceGraphInfo.SetAddress(noAddresparamDict[traceParamNo]);
                }
            }

            samplingTime = this.mResultReadTraceInitInfo.traceSamplingTime;
            requestTimeUs = (double)interval;
            // The interval is written as a multiple of the device sampling time, truncated to int.
            // Example: 2000 us over 500 us sampling writes 4; 500 us over 1000 us gives 0.5 and
            // writes 0.
            double elapsedTime = requestTimeUs / (double)samplingTime;

            addressList.Add(fixeIdInfo.GetFixedIdOldRegNo(507));
            valueList.Add((int)elapsedTime);

            //==========================================================
            //各値取得テーブルの作成
            //==========================================================
            traceDataNo = fixeIdInfo.GetFixedIdOldRegNo(511); //通常トレース取得テーブル1inverterのパラメータNoを記録しているところからスタート
            // Normal channels go to consecutive registers starting at fixed ID 511's register,
            // with dataKitubun as the offset; bit traces go as address and bit-position pairs
            // starting at fixed ID 519's register.
            unitDataNo = fixeIdInfo.GetFixedIdOldRegNo(519); //ビットトレース取得テーブルのパラメータNoを記録しているところからスタート
            dataKitubun = 0; // 通常トレース用途
            unitDataKihun = 0; //ビットトレース用

            //==========================================================
            //
            //通常ch
            //
            //==========================================================
            for (int i = 0; i < graphNum; i++)
            {
                //トレースの情報をもとに、トレース設定部を作る
                TracebackTargetData data = this.TraceCollection[i].TracebackTargetData;

                // First pass covers normal traces only, in slot order; a normal trace still
                // without an address ends this pass, and later normal traces are not written.
                if (data.IsBitTrace == false)
                {
                    // アドレスが未取得の場合は中断
                    if (data.TraceGraphInfo.GetAddress() == 0)
                    {
                        break;
                    }

                    //通常時の値を格納
                    addressList.Add(traceDataNo + dataKitubun);
                    valueList.Add(data.TraceGraphInfo.GetAddress());

                    //トリガ記載のあるときはトリガ情報を取得しに行って、格納
                    if (data.IsTraceTrigger == true)
                    {
                        //初めてのトリガパターンはこれで指定
                        addressList.Add(fixeIdInfo.GetFixedIdOldRegNo(568));
                        // A trigger on this channel writes the pre-trigger count to fixed ID 568,
                        // the word from CreateTriggerBit to 569, and the level's two halves to 571
                        // and 570; mPritriggerDataNum keeps the last trigger's count for
                        // CreateReadTraceBackData.
                        valueList.Add(data.PriTriggerDataNum);

                        //プリトリガーパターン以降に出現するケース用 = プリトリガーは途中のchのみ使用が可能
                        this.mPritriggerDataNum = data.PriTriggerDataNum;

                        //トリガー設定となっているものを取得し、何区分になっているかを取得
                        int triggerBitNum = this.CreateTriggerBit(data, dataKitubun);
                        addressList.Add(fixeIdInfo.GetFixedIdOldRegNo(569));
                        valueList.Add(triggerBitNum);

                        int triggerLevel = data.TraceTriggerLevel;
                        int triggerLevelH = 0, triggerLevelL = 0;
                        // The level is formatted as eight hex digits and split into the high and
                        // low four. Example: 70000 gives 00011170, so 1 goes to fixed ID 571 and
                        // 0x1170 = 4464 to 570; a level of -1 gives ffffffff and 65535 for both
                        // halves.
                        string hex = string.Format("{0:x8}", triggerLevel);

                        //上位桁
                        triggerLevelH = Convert.ToInt32(hex.Substring(0, 4), 16);
                        addressList.Add(fixeIdInfo.GetFixedIdOldRegNo(571));
                        valueList.Add(triggerLevelH);

                        //下位桁
                        triggerLevelL = Convert.ToInt32(hex.Substring(4, 4), 16);
                        addressList.Add(fixeIdInfo.GetFixedIdOldRegNo(570));
                        valueList.Add(triggerLevelL);
                    }

                    // dataKitubun counts only normal channels in this pass and ends as the offset
                    // where the separator is written.
                    dataKitubun++;
                }
            }

            //==========================================================
            //
            //ビットch
            //
            //==========================================================
            if (mBitTraceNum > 0)
            {

                //通常chビットchの区切りをイレギュラーに0で用義
                addressList.Add(traceDataNo + dataKitubun);
                // When bit traces exist, a 0 is written in the register right after the last
                // normal channel. Example: with 2 normal traces the 0 goes to fixed ID 511's
                // register plus 2.
                valueList.Add(0);

                for (int i = 0; i < graphNum; i++)
                {
                    //トレースの情報をもとに、トレース設定部を作る
                    TracebackTargetData data = this.TraceCollection[i].TracebackTargetData;

                    if (data.IsBitTrace)
                    {
                        // アドレスが未取得の場合は中断
                        if (data.TraceGraphInfo.GetAddress() == 0)
                        {
                            break;
                        }

                        //通常時の値を格納
                        unitDataKihun++;

                        // Each bit trace takes two consecutive registers from the base B read for
                        // fixed ID 519: the parameter address, then the bit position parsed as
                        // int. Example: two bit traces fill B and B+1, then B+2 and B+3.
                        addressList.Add(unitDataNo);
                        valueList.Add(data.TraceGraphInfo.GetAddress());

                        //トレース番号の格納
                        unitDataNo++;

                        //ビット設定箇所書き込み
                        addressList.Add(unitDataNo);
                        valueList.Add(Int32.Parse(data.TraceGraphInfo.GetBitPosition()));

                        //トリガ記載のあるときはトリガ情報を取得しに行って、格納
                        if (data.IsTraceTrigger == true)
                        {
                            //初めてのトリガパターンはこれで指定
                            addressList.Add(fixeIdInfo.GetFixedIdOldRegNo(568));
                            valueList.Add(data.PriTriggerDataNum);

                            //プリトリガーパターン以降に出現するケース用 = プリトリガーは途中のchのみ使用が可能
                            this.mPritriggerDataNum = data.PriTriggerDataNum;

                            //トリガー設定となっているものを取得し、何区分になっているかを取得
                            addressList.Add(fixeIdInfo.GetFixedIdOldRegNo(569));
                            // For a bit-trace trigger, CreateTriggerBit ignores the index and
                            // returns the bit-trace source bits, and fixed ID 570 gets the 1-based
                            // count of bit traces written so far instead of a level; nothing is
                            // written to 571 on this path.
                            int triggerBitNum = this.CreateTriggerBit(data, dataKitubun);
                            valueList.Add(triggerBitNum);

                            addressList.Add(fixeIdInfo.GetFixedIdOldRegNo(570));
                            valueList.Add(unitDataKihun);
                        }

                        dataKitubun++;
                        unitDataNo++;
                    }
                }
            }

            //==========================================================
            // 動作÷初期化
            //==========================================================
            string mode;

            // The run mode is parsed from hex text, 0x200A for continuous and 0x2000 for single,
            // and written to fixed ID 500 near the end, followed by 1 to fixed ID 501.
            // mIsSerialTrace is kept for CreateReadTraceBackData and the export header.
            if (isSerial == true)
            {
                //連続
                mode = "0x200A";
            }
            else
            {
                //single
                mode = "0x2000";
            }

            this.mIsSerialTrace = isSerial;

            addressList.Add(fixeIdInfo.GetFixedIdOldRegNo(500));
            valueList.Add(Convert.ToInt32(mode, 16));

            addressList.Add(fixeIdInfo.GetFixedIdOldRegNo(501));
            valueList.Add(1);

            //==========================================================
            // 作成したテーブルを書き込む
            //==========================================================
            for (int i = 0; i < addressList.Count; i++)
            {
                int address = addressList[i];
                int value = valueList[i];

                // Writes go out in list order, so channel setup precedes the mode and the final
                // 501 write; the first response other than ResponseSuccess stops the loop and
                // leaves later registers unwritten.
                if (await this.InverterModel.SingleWriteRegAddressAsync(address, value) != ResponseSuccess)
                {
                    ret = false;
                    break;
                }
            }

            // Waits one interval converted to whole milliseconds before returning. Example: 2000
            // us waits 2 ms; any interval under 1000 us waits 0.
            await Task.Delay((int)(requestTimeUs / 1000d));

            return ret;
        }

        /// <summary>
        /// トレース停止リクエスト
        /// </summary>
        /// <returns></returns>
        public async Task<int> RequestStopTraceAsync()
        {
            // Public so callers outside this class can stop the device. It sets Stop first,
            // cancels pending InverterModel tasks, then writes 1 to fixed ID 502's register; the
            // result starts as ResponseError and becomes the write's response code.
            LogUtil.d(logTag, "RequestStopTraceAsync start");

            // トレース操作状態更新：停止
            this.TraceOperationStatus = TraceOperationStatus.Stop;

            int result = ResponseError;

            //　Model通信停止要求
            this.InverterModel?.TaskCancel();

            var addressList = new List<int>();
            var valueList = new List<int>();

            FixedIdInfoData fixeIdInfo = Drivewizard.Application.InverterInformation.GetInstance().GetFixedId();

            //1. トレース停止を書き込む
            addressList.Add(fixeIdInfo.GetFixedIdOldRegNo(502));
            valueList.Add(1);

            for (int i = 0; i < addressList.Count; i++)
            {
                int address = addressList[i];
                int value = valueList[i];

                result = await this.InverterModel.SingleWriteRegAddressAsync(address, value);
                if (result != ResponseSuccess)
                {
                    break;
                }
            }

            LogUtil.d(logTag, "RequestStopTraceAsync end");
            return result;
        }

        /// <summary>
        /// トリガー用ワードを作る
        /// </summary>
        /// <param name="data"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        private int CreateTriggerBit(TracebackTargetData data, int index)
        {
            // Builds the trigger word: the low four bits name the source and one bit from 0x100 to
            // 0x2000 names the type; an unlisted type such as None adds no bit. Normal index 0 to
            // 7 maps to 1 to 8, an index above 7 adds no source bits, and bit traces use 0b1001.
            // Example: normal index 2 with LevelMatch gives 0b0011 | 0x0800 = 2051; a bit trace
            // with StartingEdge gives 9 | 0x100 = 265.
            int result = 0;
            TriggerType trigType = data.TraceTriggerType;

            if (data.IsBitTrace == true)
            {
                //ビットトレースによるビット
                result = result | (0b1000 + 0b0001);

            }
            else
            {

                switch (index)
                {
                    //1chから
                    case 0:
                        result = result | 0b0001;
                        break;
                    case 1:
                        result = result | 0b0010;
                        break;
                    case 2:
                        result = result | 0b0011;
                        break;
                    case 3:
                        result = result | 0b0100;
                        break;
                    case 4:
                        result = result | 0b0101;
                        break;
                    case 5:
                        result = result | 0b0110;
                        break;
                    case 6:
                        result = result | 0b0111;
                        break;
                    case 7:
                        result = result | 0b1000;
                        break;
                    default:
                        break;
                }
            }

            if (trigType == TriggerType.StartingEdge)
            {
                result = result | 0b0000_0001_0000_0000;
            }
            else if (trigType == TriggerType.FallingEdge)
            {
                result = result | 0b0000_0010_0000_0000;
            }
            else if (trigType == TriggerType.ChangeEdge)
            {
                result = result | 0b0000_0100_0000_0000;
            }
            else if (trigType == TriggerType.LevelMatch)
            {
                result = result | 0b0000_1000_0000_0000;
            }
            else if (trigType == TriggerType.LevelUp)
            {
                result = result | 0b0001_0000_0000_0000;
            }
            else if (trigType == TriggerType.LevelDown)
            {
                result = result | 0b0010_0000_0000_0000;
            }

            return result;

        }

        /// <summary>
        /// トレースデータ読み込み報告。
        /// </summary>
        private async Task ReadTraceDataAsync(TraceInfoData traceInfoData, System.Action<TraceInfoData> plotAction)
        {
            // Hands the prepared read settings and the per-read callback to InverterModel;
            // PlotTask awaits this for the whole run.
            await this.InverterModel.ReadTraceDataAsync(traceInfoData, plotAction);
        }

        /// <summary>
        /// 動作モード確認を行いトレース波形を更新
        /// </summary>
        private async void PlotTask()
        {
            // totalXPoint keeps the last X per slot, indexed by Index - 1, so each read continues
            // a line where the previous one stopped; xStep is the interval in seconds. Example:
            // 2000 us gives 0.002 s per sample.
            double[] totalXPoint = new double[MaxChannelNum];

            //1プロットの時間を計算
            double xStep = (double)this.mRequestTimeUs / 1000d / 1000d;

            TraceInfoData traceInfoData = this.CreateReadTraceBackData();

            // isEndFirst lets only one StopTraceAsync run even if several callbacks report an end
            // state; isFirstPlot makes every line in the first plotted callback start at X = 0.
            bool isEndFirst = true;
            bool isFirstPlot = true;
            await this.ReadTraceDataAsync(traceInfoData, (TraceInfoData readData) =>
            {
                // Each callback first snapshots the PointData of every target slot that has
                // points, in slot order; list[0] is consumed once per plotted trace below, so the
                // list order follows slot order.
                List<List<double>> list = new List<List<double>>();
                foreach (TraceData y in this.TraceCollection)
                {
                    if (y.IsTargetTrace() == false)
                    {
                        continue;
                    }

                    List<double> reg = new List<double>(y.PointData);
                    if (y.PointData.Count > 0)
                    {
                        list.Add(reg);
                    }
                }

                // トレース状態更新：トレースの状態
                this.TraceStatus = (TraceStatus)Enum.ToObject(typeof(TraceStatus), readData.status);

                int count = list.Count;

                // While the read's countdown still has a count, one signal is released; this
                // happens on every callback, before any status check.
                if (0 < readData.countDownEvent.CurrentCount)
                {
                    readData.countDownEvent.Signal();
                }
                
                //トレースの状態を確認
                bool isError = false;
                // Complete and Error both end the run, and only Error sets mIsError so
                // StopTraceGraph reports Error; the stop itself is marshalled to the main thread.
                if ((TraceStatus)Enum.ToObject(typeof(TraceStatus), readData.status) == TraceStatus.Complete)
                {
                    isError = true;
                }
                else if ((TraceStatus)Enum.ToObject(typeof(TraceStatus), readData.status) == TraceStatus.Error)
                {
                    isError = true;
                    this.mIsError = true;
                }

                //トレースが終了していたら停止   
                if (isError)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        LogUtil.d(logTag, string.Format(string.Format("Plot() stop complete or error XNum:{0}", TraceCollection[0].GetLineSeries().Points.Count)));
                        // クラッシュを防止するために一度だけ呼ばれるようにするには保護が必要
                        if (isEndFirst)
                        {
                            isEndFirst = false;
                            await StopTraceAsync();
                        }
                    });
                }

                //トレースしている波形数が0ならそもそも設定を行わない
                if (count == 0)
                {
                    // With no slot holding points the status is still applied, but nothing is
                    // plotted and isFirstPlot stays true for the next callback.
                    return;
                }

                // トレースの実行状態を確認
                double x = 0;
                foreach (var trace in this.TraceCollection)
                {
                    //トレースの設定が終わったものに対して、値を更新
                    if (trace.IsTargetTrace() == false)
                        continue;

                    //最初のプロット判定用
                    bool isFirstData = isFirstPlot;

                    //コピペしているのでchアクセスするのはやめたいところ
                    TracebackTargetData targetData = trace.TracebackTargetData;
                    TracebackGraphInfo info = targetData.TraceGraphInfo;
                    int decimalPoint = info.GetDecimalPoint();
                    bool isBitTrace = targetData.IsBitTrace;

                    //トレースデータの中で未処理として残っているプロットの数を代入
                    double[] point = list[0].ToArray();
                    int pointLength = point.Length;
                    double value = 0.0;

                    // X continues from totalXPoint: the first sample of the first plotted callback
                    // sits at 0 and every later sample adds xStep. Example: xStep 0.002 and three
                    // samples per read give 0, 0.002, 0.004, then 0.006, 0.008, 0.010 on the next
                    // read.
                    x = totalXPoint[trace.Index - 1];
                    DataPoint[] dataPoints = new DataPoint[pointLength];
                    for (int j = 0; j < pointLength; j++)
                    {

                        if (isFirstData)
                        {
                            x = 0.0d;
                            isFirstData = false;
                        }
                        else
                        {
                            x += xStep;
                        }

                        // Normal traces are converted, placed at the parameter's decimal point by
                        // CorrectDigitValue, divided by 100 for percent axes, and parsed with
                        // en-us culture so the separator is a dot; bit traces are plotted as the
                        // raw sample.
                        if (isBitTrace == false)
                        {
                            //レジスタに対する、小数点の表現
                            string result = MemobusUtils.CorrectDigitValue(info.ConvertData((int)point[j]).ToString(), decimalPoint);

                            //フォーマット切り替え
                            if (trace.IsYAxisPercentFormat())
                            {
                                result = (Convert.ToDouble(result, CultureInfo.InvariantCulture) / 100).ToString(CultureInfo.InvariantCulture);
                            }

                            CultureInfo culture = new CultureInfo("en-us");
                            value = double.Parse(result, culture);
                        }
                        else
                        {
                            value = point[j];
                        }

                        dataPoints[j] = new DataPoint(x, value);
                    }

                    totalXPoint[trace.Index - 1] = x;

                    // Points are built on the reading thread but added to the chart on the main
                    // thread; the snapshot for this trace is then dropped from the front of list.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        trace?.Plot(dataPoints);
                    });

                    // プロットずみなので配列の最初を削除
                    list.RemoveAt(0);
                }

                isFirstPlot = false;
            });

        }

        /// <summary>
        /// 読み込みトレースデータを作る
        /// </summary>
        /// <returns></returns>
        private TraceInfoData CreateReadTraceBackData()
        {
            // Packs everything the reader needs: init info, the status, write index, ring count
            // and trigger position registers from fixed IDs 572 to 575, the 120-word read size,
            // channel counts, serial flag, trigger state and the slots.
            TraceInfoData data = new TraceInfoData();

            //トレースの初期化情報
            data.initInfo = this.mResultReadTraceInitInfo;

            FixedIdInfoData fixeIdInfo = Drivewizard.Application.InverterInformation.GetInstance().GetFixedId();
            data.fixedIdTraceStatus = fixeIdInfo.GetFixedIdOldRegNo(573);
            data.fixedIdTraceWriteIndex = fixeIdInfo.GetFixedIdOldRegNo(574);
            data.fixedIdTraceWriteRingCount = fixeIdInfo.GetFixedIdOldRegNo(575);
            data.fixedIdTraceTriggerPosition = fixeIdInfo.GetFixedIdOldRegNo(572);

            //↓ラウンドトレースバッファサイズ（ストリームリング対応） 開設定エリア000−009「〜固定ID（固定ID_000）」を参照
            data.readBufferSize = ReadBuffSize;

            // dataNum counts every trace, while chNum below counts device channels with all bit
            // traces merged into one.
            data.dataNum = this.mDataTraceNum + this.mBitTraceNum;

            //ビットトレースがあるか
            data.isBitTrace = false;
            if (this.mBitTraceNum > 0)
            {
                data.isBitTrace = true;
            }

            //ビットトレースの数
            data.bitTraceNum = this.mBitTraceNum;

            //0で初期化する
            data.prevIndex = 0;

            // prevIndex and prevRingCount start at zero for each run built here.
            data.prevRingCount = 0;

            //塩足しトレース機能を有効にしているか
            data.isSerialTrace = this.mIsSerialTrace;

            //トリガがついているかどうか確認し、プロパティに渡す
            data.isTrigger = false;
            // isTrigger is true when any slot has IsTrigger set, and isWaitTrigger starts equal to
            // it.
            foreach (var item in this.TraceCollection)
            {
                if (item.IsTrigger == true)
                {
                    data.isTrigger = true;
                }
            }
            data.isWaitTrigger = data.isTrigger;

            //プリトリガーの数
            data.priTriggerDataNum = this.mPritriggerDataNum;

            //トレース設定情報
            data.dispCollection = this.TraceCollection;

            //インバーター対応体に送るチャートの順番に並び変える
            data.inverterCollection = new ObservableCollection<TraceData>();
            // inverterCollection orders slots as StartTraceAsync sent them: all normal traces in
            // slot order, then all bit traces in slot order; slots without TracebackTargetData are
            // skipped.
            foreach (TraceData d in data.dispCollection)
            {
                if (d.TracebackTargetData != null && d.TracebackTargetData.IsBitTrace == false)
                {
                    data.inverterCollection.Add(d);
                }
            }
            foreach (TraceData d in data.dispCollection)
            {
                if (d.TracebackTargetData != null && d.TracebackTargetData.IsBitTrace == true)
                {
                    data.inverterCollection.Add(d);
                }
            }

            // Worked numbers: 3 normal traces plus any bit traces give chNum 4, so maxReadDataNum
            // is (120 - 4) / 4 = 29 samples per read and samplingNumPerCh is traceDataAreaSize /
            // 4, for example 4000 / 4 = 1000.
            data.chNum = this.mDataTraceNum;
            if (this.mBitTraceNum > 0)
            {
                data.chNum += 1;
            }

            //最大取得可能数 = （ラウンドトレースバッファ取得サイズ×項目数-４）÷（トレースch数）：開設定エリア090ー099の「〜固定ID（固定ID_090）」参照
            data.maxReadDataNum = (data.readBufferSize - 4) / data.chNum;

            //1トレース設定あたりの総プロット数 = トレースエリアサイズ000－003 ÷chの数
            data.samplingNumPerCh = data.initInfo.traceDataAreaSize / data.chNum;
            return data;
        }

        /// <summary>
        /// 通信断復帰用投入する値を格納
        /// </summary>
        private void SaveTraceInfo()
        {
            // Stores one string dictionary per target slot, keyed by its position 0, 1, 2...,
            // adding bit position and trigger fields only when they apply, then stores the
            // interval. RestoreTraceInfo parses these keys back as slot positions, which match
            // only while targets are packed from slot 0.
            Dictionary<string, Dictionary<string, string>> targetDataList = new Dictionary<string, Dictionary<string, string>>();

            int index = 0;
            foreach (TraceData trace in this.TraceCollection)
            {
                if (trace.IsTargetTrace() == false)
                    continue;

                TracebackTargetData traceTargetData = trace.TracebackTargetData;
                string traceParamNo = traceTargetData.ParameterNo;
                string traceParamName = traceTargetData.ParameterName;
                int traceUnitId = traceTargetData.TraceGraphInfo.GetUnitId();
                int traceAddress = traceTargetData.TraceGraphInfo.GetAddress();
                bool traceBit = traceTargetData.IsBitTrace;
                bool traceTrigger = traceTargetData.IsTraceTrigger;

                var traceData = new Dictionary<string, string>();
                traceData.Add(SaveKeyTraceParamNo, traceParamNo);
                traceData.Add(SaveKeyTraceParamName, traceParamName);
                traceData.Add(SaveKeyTraceParamUnitId, traceUnitId.ToString());
                traceData.Add(SaveKeyAddress, traceAddress.ToString());
                traceData.Add(SaveKeyIsBitTrace, traceBit.ToString());
                traceData.Add(SaveKeyIsTraceTrigger, traceTrigger.ToString());

                // Bit position is saved only for bit traces, so on restore only those slots add an
                // entry to the bit position queue.
                if (traceBit)
                {
                    string traceBitPosition = traceTargetData.BitPosition;
                    traceData.Add(SaveKeyBitPosition, traceBitPosition);
                }

                if (traceTrigger)
                {
                    int traceTriggerType = (int)traceTargetData.TraceTriggerType;
                    int traceTriggerLevel = traceTargetData.TraceTriggerLevel;
                    int traceTriggerPriData = traceTargetData.PriTriggerDataNum;

                    traceData.Add(SaveKeyTriggerType, traceTriggerType.ToString());
                    traceData.Add(SaveKeyTriggerLevel, traceTriggerLevel.ToString());
                    traceData.Add(SaveKeyPriTrigger, traceTriggerPriData.ToString());
                }

                targetDataList.Add(index.ToString(), traceData);

                index++;
            }

            // Preferences are written only after a successful start, so a channel set that was
            // configured but never started is not offered for restore.
            PreferenceUtil.PutTraceTargets(targetDataList);
            PreferenceUtil.PutTraceInterval(this.mRequestTimeUs);
        }

        /// <summary>
        /// 通信断復帰時のレジスタ投入を行う。
        /// </summary>
        /// <param name="restoreData">復旧用データリスト</param>
        /// <returns></returns>
        private async Task<int> RestoreTraceInfo(Dictionary<string, Dictionary<string, string>> restoreData)
        {
            // Rebuilds slots from the saved dictionaries, reads every parameter once through
            // MonitorDataOneShotAsync, drops slots whose graph info is no longer enabled, repacks
            // the rest, recounts channels and restores the interval. Null or empty input returns
            // ResponseSuccess without touching the slots.
            int result = ResponseSuccess;

            // 通常はクリアされているはず
            var collection = this.TraceCollection;

            // データが0の場合は終わり
            if (restoreData == null || restoreData.Count == 0)
            {
                return result;
            }

            // 問い合わせるデータを格納
            List<ParameterLineData> parameterList = new List<ParameterLineData>();
            List<string> bitPosiList = new List<string>();
            foreach (KeyValuePair<string, Dictionary<string, string>> item in restoreData)
            {
                // The saved key is used directly as the slot position; that slot gets a new
                // TracebackTargetData filled field by field from the saved strings.
                int traceIndex = int.Parse(item.Key);
                Dictionary<string, string> traceData = item.Value;

                // トレースなしを上書き、トレース有りのデータを入れ込む
                TraceData trace = this.TraceCollection[traceIndex];
                trace.TracebackTargetData = new TracebackTargetData();
                TracebackTargetData targetData = trace.TracebackTargetData;
                TracebackGraphInfo info = targetData.TraceGraphInfo;

                var onlyParam = new ParameterLineData();
                foreach (KeyValuePair<string, string> trgDatakVP in traceData)
                {
                    string key = trgDatakVP.Key;
                    string value = trgDatakVP.Value;
                    // Unknown keys fall through the switch; parameter number, address and bit
                    // position are also copied into onlyParam, the line sent in the one-shot read.
                    switch (key)
                    {
                        // パラメータNo
                        case SaveKeyTraceParamNo:
                            targetData.ParameterNo = value;
                            onlyParam.SetParameterNo(value);
                            break;

                        // パラメータ名称
                        case SaveKeyTraceParamName:
                            info.SetParameterName(value);
                            break;

                        // 単位ID
                        case SaveKeyTraceParamUnitId:
                            info.SetUnitId(int.Parse(value));
                            break;

                        // 旧レジスタNo
                        case SaveKeyAddress:
                            int address = int.Parse(value);
                            info.SetAddress(address);
                            onlyParam.SetAddress(address);
                            break;

                        // トリガーありフラグ
                        case SaveKeyIsTraceTrigger:
                            // Convert.ToBoolean reads the True and False text that SaveTraceInfo
                            // wrote with bool.ToString.
                            bool isTraceTrigger = Convert.ToBoolean(value);
                            trace.IsTrigger = isTraceTrigger;
                            targetData.IsTraceTrigger = isTraceTrigger;
                            break;

                        // ビットありフラグ
                        case SaveKeyIsBitTrace:
                            targetData.IsBitTrace = Convert.ToBoolean(value);
                            break;

                        // ビットありフラグフラグが立っている場合はビットが格納される
                        case SaveKeyBitPosition:
                            targetData.BitPosition = value;
                            onlyParam.SetBitPosition(value);
                            // Bit positions are queued in saved order and handed back later, in
                            // slot order, to bit-trace slots that pass the enabled check.
                            bitPosiList.Add(value);
                            break;

                        // トリガー種別
                        case SaveKeyTriggerType:
                            targetData.TraceTriggerType = (TriggerType)Enum.ToObject(typeof(TriggerType), int.Parse(value));
                            break;

                        // トリガーレベル
                        case SaveKeyTriggerLevel:
                            targetData.TraceTriggerLevel = int.Parse(value);
                            break;

                        // プリトリガーデータ数
                        case SaveKeyPriTrigger:
                            targetData.PriTriggerDataNum = int.Parse(value);
                            break;
                    }
                }

                // 配列にセットし戻す。
                info.SetParameterLineData(onlyParam);

                // Each restored slot contributes one parameter line, so the one-shot read covers
                // every saved channel in a single call.
                parameterList.Add(onlyParam);
            }

            // パラメータContextList読み込みでデータを取得
            result = (await this.MonitorDataOneShotAsync(parameterList, 0, true)).GetResult();

            // A failed one-shot read returns its code at once, leaving the slots filled from
            // preferences but without Update, repacking or recount.
            if (result != ResponseSuccess)
            {
                return result;
            }

            List<int> noDispTraceIndex = new List<int>();
            for (int i = 0; i < collection.Count; i++)
            {
                TraceData targetTrace = collection[i];

                //存在するトレース設定かどうかで見る
                if (targetTrace.IsTargetTrace())
                {
                    //トレース設定を更新後、それの値を更新する
                    TracebackGraphInfo info = targetTrace.TracebackTargetData.TraceGraphInfo;
                    // Update refreshes each target's graph info from the read; slots reporting not
                    // enabled are listed for removal, and the rest take a queued bit position if
                    // they are bit traces and are re-applied through UpdateTraceData, with
                    // IsTrigger saved before that call and written back after.
                    info.Update();

                    //エラーが出ていたら一旦トレース処理から取り除かれるようにする
                    if (info.IsEnabled() == false)
                    {
                        noDispTraceIndex.Add(i);
                    }
                    else
                    {
                        if (targetTrace.TracebackTargetData.IsBitTrace == true)
                        {
                            info.SetBitPosition(bitPosiList.First());
                            bitPosiList.RemoveAt(0);
                        }

                        bool triggerState = targetTrace.IsTrigger;

                        targetTrace.UpdateTraceData(targetTrace.TracebackTargetData);

                        targetTrace.IsTrigger = triggerState;
                    }
                }
            }

            //トレース対象が存在しない場合は最後に格納されているものと入れ換えて後詰で繰り上げ。
            int loop = 0;
            // Disabled slots are removed in ascending order, and each removal shifts later slots
            // forward by one, so the stored position is reduced by the number already removed.
            // Example: disabled positions 1 and 3 are handled as 1, then 3 - 1 = 2.
            foreach (var noDispIdx in noDispTraceIndex)
            {
                int index = noDispIdx - loop;
                int lastIndex = this.TraceCollection.IndexOf(this.TraceCollection.Last(x => x.IsTargetTrace()));

                // From the removed position onward each slot copies the next target slot, a slot
                // at or after the last target is cleared, and a slot followed by an empty one is
                // cleared as well.
                for (int i = index; i < this.TraceCollection.Count; i++)
                {
                    if (lastIndex <= i)
                    {
                        this.TraceCollection[i].Clear();
                    }
                    else
                    {
                        TraceData traceData = this.TraceCollection[i + 1];
                        if (traceData.IsTargetTrace() == true)
                        {
                            this.TraceCollection[i].Apply(traceData);
                        }
                        else
                        {
                            this.TraceCollection[i].Clear();
                        }
                    }
                }

                loop++;
            }

            //各値設定・格納
            this.CommitTargetData(true);

            // トレース周期の復元
            var targetIntervalMillSec = PreferenceUtil.GetTraceInterval();
            // A saved 500 us interval is replaced by DefaultRequestTimeUs when the device sampling
            // time is 1000 us; any other saved value is used as is, and the plot count goes back
            // to its default.
            if (targetIntervalMillSec == 500
                && this.mResultReadTraceInitInfo.traceSamplingTime == 1000)
            {
                // サンプリング周期が1000usの機種では500usの周期は復元できないため既定値に戻す
                mRequestTimeUs = ApplicationDefine.Traceback.DefaultRequestTimeUs;
            }
            else
            {
                mRequestTimeUs = targetIntervalMillSec;
            }

            // チャートプロット数初期化
            this.mDisplayPlotNum = ApplicationDefine.Traceback.DisplayPlotDefault;

            return result;
        }

        /// <summary>
        /// Adjust makes SynchronizeXAxis mirror zoom and pan across all target charts, while Free
        /// lets each chart move alone.
        /// </summary>
        private enum ChartModeType
        {
            /// <summary>
            /// チャート波形調整モード
            /// </summary>
            Adjust,
            /// <summary>
            /// チャート波形自由移動モード
            /// </summary>
            Free
        }

        /// <summary>
        /// チャートの動作モード設定
        /// </summary>
        /// <param name="isAdjust"></param>
        private void SetAdjustMode(bool isAdjust)
        {
            // Nothing happens when the requested mode equals the current one. Switching to Adjust
            // aligns every other target chart to the X range of the chart last zoomed or panned,
            // provided mLastPanOrZoomTraceIndex is above 0 and names an existing slot.
            ChartModeType newMode = isAdjust ? ChartModeType.Adjust : ChartModeType.Free;
            if (newMode != this.mChartMode)
            {
                this.mChartMode = newMode;
                // This is the preference read by the mChartMode field initializer, so the choice
                // carries over to the next instance of the screen.
                PreferenceUtil.PutTraceGraphAdjustMode(isAdjust);

                // チャート波形調整モード選択時は全チャートのX軸位置を表示しているチャート（最後に拡大・縮小を操作されたチャート）の表示位置と同期する
                if (newMode == ChartModeType.Adjust
                    && 0 < this.mLastPanOrZoomTraceIndex
                    && this.TraceCollection.Any(x => x.Index == this.mLastPanOrZoomTraceIndex))
                {
                    LinearAxis refAxis = this.TraceCollection.First(x => x.Index == this.mLastPanOrZoomTraceIndex).GetXAxis();

                    foreach (TraceData trace in this.TraceCollection)
                    {
                        if (trace.IsTargetTrace() && this.mLastPanOrZoomTraceIndex != trace.Index)
                        {
                            trace.GetXAxis().Zoom(refAxis.ActualMinimum, refAxis.ActualMaximum);

                            //Refresh描画面
                            trace.PlotModel.InvalidatePlot(true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// チャートプロット数更新処理
        /// </summary>
        /// <param name="displayPlotNum">チャートプロット数</param>
        private void UpdateDisplayPlot(int displayPlotNum)
        {
            // Applies the new plot count to each target chart with the current interval, then
            // resets its scale and hides its marker.
            foreach (TraceData trace in this.TraceCollection)
            {
                if (trace.IsTargetTrace() == false)
                    continue;

                trace.UpdateDisplayPlot(this.mRequestTimeUs, displayPlotNum);

                // Reset scale and Hide trace marker
                trace.ResetScale();
                trace.IsShowTraceMarker = false;
            }
        }

        /// <summary>
        /// トレースデータのエクスポート処理
        /// </summary>
        private async void ExportTraceData()
        {
            // Runs collect, format and write on a background task, checking for cancel after each
            // step; earlier files in the trace folder are deleted first, so only the newest export
            // is kept there.
            var message = ResourceUtil.GetString(ResourceDefine.Strings.dialog_message_exporting_file);
            var guidanceMessage = string.Empty;
            var csvPath = string.Empty;
            this.isExportCancel = false;

            this.ShowProgressDialog(message, guidanceMessage, res =>
            {
                // A false result from the dialog is taken as cancel: the flag is set, dependent
                // file work is cancelled and the dialog closes; null or true does nothing.
                if (res != null && (bool)res == false)
                {
                    //不確定にキャンセル
                    this.isExportCancel = true;

                    FileControlUtil.CancelDependentyProcess();

                    CloseDialog();
                }
            });

            bool result = await Task.Run(async () =>
             {
                 // 処理負荷確認用
                 Stopwatch sw = new Stopwatch();
                 sw.Start();

                 var saveDir = FileControlUtil.GetTraceDataPath();

                 // 古いファイルを消す。
                 FileControlUtil.DeleteFileAll(saveDir);

                 TracebackExportData exportDatas;

                 //入力された情報から、必要な情報を構築（プロットされたデータもいれておく)
                 exportDatas = await this.CollectTraceExportData();
                 // A null from either builder means a failure was already logged; a toast is
                 // shown, the dialog closed and false returned, which skips sending the file.
                 if (exportDatas == null)
                 {
                     // 出力に失敗
                     ToastUtil.ShowToast(ResourceDefine.Strings.toast_error_exporting_file);
                     CloseDialog();
                     return false;
                 }

                 if (this.isExportCancel == true)
                 {
                     return false;
                 }

                 List<List<string>> strDatas = null;

                 //入力情報から出力情報文字列リストを作成
                 strDatas = this.CreateCsvDataList(exportDatas);
                 if (strDatas == null)
                 {
                     // 出力に失敗
                     ToastUtil.ShowToast(ResourceDefine.Strings.toast_error_exporting_file);
                     CloseDialog();
                     return false;
                 }

                 if (this.isExportCancel == true)
                 {
                     return false;
                 }

                 // The file name is the local time formatted as yyyyMMdd_HHmmss with a .csv
                 // extension, inside the trace data folder.
                 string now = DateTime.Now.ToString("yyyyMMdd_HHmmss");
                 csvPath = Path.Combine(saveDir, now + ".csv");
                 if (FileControlUtil.CreateCSV(csvPath, strDatas) == false)
                 {
                     //出力に失敗
                     ToastUtil.ShowToast(ResourceDefine.Strings.toast_error_exporting_file);
                     CloseDialog();
                     return false;
                 }

                 if (this.isExportCancel == true)
                 {
                     return false;
                 }

                 sw.Stop();

                 // In debug mode the elapsed time is logged with slot 0's plot count and the
                 // number of target slots.
                 if (DebugUtil.IsDebugMode())
                 {
                     int plotNum = this.TraceCollection[0].GetPlotData().Count;
                     int tarceNum = 0;
                     foreach (var target in this.TraceCollection)
                     {
                         if (target.IsTargetTrace())
                             tarceNum++;
                     }
                     LogUtil.d(logTag, string.Format("ExportTraceData() TraceNum:{0}  PlotNum:{1} TotalTime:{2}ms", tarceNum, plotNum, sw.ElapsedMilliseconds));
                 }

                 return true;
             });

            CloseDialog();

            // The file is handed to another app only when the task succeeded and no cancel
            // arrived; a false from SendFile shows a toast that no app was found.
            if (result == true)
            {
                if (this.isExportCancel == false)
                {
                    if (AppCollaborationUtil.SendFile(csvPath) == false)
                    {
                        ToastUtil.ShowToast(ResourceDefine.Strings.toast_error_collabo_app_not_find);
                    }
                }
            }
        }

        /// <summary>
        /// 出力用トレースデータ収集
        /// </summary>
        /// <returns>トレース出力データ</returns>
        private async Task<TracebackExportData> CollectTraceExportData()
        {
            // Gathers the header data and each target slot's plotted values; a unit read not
            // returning READ_SELECT_INVERTER_UNIT, or any exception, yields null, which
            // ExportTraceData treats as failure.
            TracebackExportData returnData = new TracebackExportData();

            try
            {
                // 情報を取得
                SelectInverterUnitData unitBuffer = await InverterModel.GetInverterUnitAsync();
                if (unitBuffer.GetResult() != InverterEvent.Event.READ_SELECT_INVERTER_UNIT)
                {
                    return null;
                }

                string capcacity = unitBuffer.GetSelectInverterUnit();
                InverterInfoData inverterInfoBuffer = Drivewizard.Application.InverterInformation.GetInstance().GetInverterInfo();

                // インバータ情報を設定
                TracebackExportInformationData informationData = new TracebackExportInformationData();
                informationData.StartTime = this.mTraceStartTime;
                informationData.ProductSeries = inverterInfoBuffer.GetModelNo();
                informationData.InverterId = inverterInfoBuffer.GetInverterId();
                informationData.SerialNo = inverterInfoBuffer.GetSerialNo();
                informationData.ProductFormat = inverterInfoBuffer.GetProductFormat();
                informationData.ProductNickname = inverterInfoBuffer.GetInverterName();
                informationData.ControlMode = inverterInfoBuffer.GetControlMode();
                informationData.Capacity = capcacity.ToUpper();
                informationData.SoftVersion = inverterInfoBuffer.GetSoftVersionStr();
                returnData.InformationData = informationData;

                // トレース情報設定
                TracebackExportTraceInformationData traceInformationData = new TracebackExportTraceInformationData();
                traceInformationData.TraceIntervalUs = this.mRequestTimeUs;
                // The trace kind text follows mIsSerialTrace as set by the last StartTraceAsync.
                traceInformationData.TraceKind = this.mIsSerialTrace ? ResourceUtil.GetString(ResourceDefine.Strings.csv_param_continuous_trace) : ResourceUtil.GetString(ResourceDefine.Strings.csv_param_single_trace);
                TracebackExportTriggerData triggerData = null;

                // グラフ設定を出力用に設定格納
                List<TracebackExportGraphData> graphDatas = new List<TracebackExportGraphData>();
                foreach (var trace in this.TraceCollection)
                {
                    if (trace.IsTargetTrace() == false)
                        continue;

                    TracebackTargetData traceTargetData = trace.TracebackTargetData;

                    // トレースのTrigger編集
                    if (trace.IsTrigger)
                    {
                        // Trigger data describes the last target slot with IsTrigger set;
                        // SettingTrace clears the other slots' triggers when one is set.
                        triggerData = new TracebackExportTriggerData();
                        triggerData.TaragetCh = trace.Index;
                        triggerData.TriggerType = TracebackEnum.GetTriggetTypeStr(trace.TracebackTargetData.TraceTriggerType);
                        triggerData.TriggerLevel = traceTargetData.TraceTriggerLevel;
                        triggerData.PreTrigger = traceTargetData.PriTriggerDataNum;
                    }

                    // 出力用データ編集
                    TracebackExportGraphData graphData = new TracebackExportGraphData();
                    // The channel label is the slot Index followed by Ch, such as 2Ch, and
                    // PlotDataList is the slot's plotted data, read row by row in
                    // CreateCsvDataList.
                    graphData.Ch = string.Format("{0}Ch", trace.Index);
                    graphData.ParamNo = traceTargetData.ParameterNo;
                    graphData.ParamName = traceTargetData.ParameterName;
                    graphData.UnitName = traceTargetData.ParameterUnit;
                    graphData.PlotDataList = trace.GetPlotData();

                    graphDatas.Add(graphData);
                }

                // 格納
                traceInformationData.TriggerData = triggerData;

                // 格納
                returnData.TraceInformationData = traceInformationData;

                // 格納
                returnData.TraceGraphData = graphDatas;
            }
            catch (Exception e)
            {
                LogUtil.e(logTag, "CollectTraceExportData() Exception:", e);
                returnData = null;
            }

            return returnData;
        }

        /// <summary>
        /// CSV出力用リスト作成
        /// </summary>
        /// <param name="data">入力トレースデータ</param>
        /// <returns>CSV出力用リスト</returns>
        private List<List<string>> CreateCsvDataList(TracebackExportData data)
        {
            // 返却用のリストを作成
            List<List<string>> strDatas = new List<List<string>>();

            // Lays the CSV out as rows: a tagged inverter information block, a blank row, a tagged
            // trace information block with optional trigger rows, a blank row, then a tagged data
            // block with a header row and one row per sample. Any exception is logged and null
            // returned.
            try
            {
                // タグを追加
                List<string> strDatasBuf = new List<string>
                {
                    // インバータ情報
                    string.Format("[{0}]", ResourceUtil.GetString(ResourceDefine.Strings.csv_param_tag_information))
                };
                strDatas.Add(strDatasBuf);

                TracebackExportInformationData informationData = data.InformationData;
                // バックアップ日時
                strDatasBuf = new List<string> { ResourceUtil.GetString(ResourceDefine.Strings.parameter_detail_backup_date) };
                strDatasBuf.Add(informationData.StartTime.ToString("yyyy-MM-dd HH:mm:ss"));
                strDatas.Add(strDatasBuf);
                // 品名コード
                strDatasBuf = new List<string> { ResourceUtil.GetString(ResourceDefine.Strings.parameter_detail_backup_model_no) };
                strDatasBuf.Add(informationData.ProductSeries);
                strDatas.Add(strDatasBuf);
                // インバータID
                strDatasBuf = new List<string> { ResourceUtil.GetString(ResourceDefine.Strings.csv_param_tag_inverter_id) };
                strDatasBuf.Add(informationData.InverterId);
                strDatas.Add(strDatasBuf);
                // シリアルNO
                strDatasBuf = new List<string> { ResourceUtil.GetString(ResourceDefine.Strings.parameter_detail_backup_sirial_no) };
                strDatasBuf.Add(informationData.SerialNo);
                strDatas.Add(strDatasBuf);
                // 製品形式
                strDatasBuf = new List<string> { ResourceUtil.GetString(ResourceDefine.Strings.parameter_detail_backup_product_format) };
                strDatasBuf.Add(informationData.ProductFormat);
                strDatas.Add(strDatasBuf);
                // 製品ニックネーム
                strDatasBuf = new List<string>() { ResourceUtil.GetString(ResourceDefine.Strings.parameter_detail_backup_inverter_name) };
                strDatasBuf.Add(informationData.ProductNickname);
                strDatas.Add(strDatasBuf);
                // ソフトバージョン
                strDatasBuf = new List<string> { ResourceUtil.GetString(ResourceDefine.Strings.parameter_detail_backup_soft_version) };
                strDatasBuf.Add(informationData.SoftVersion);
                strDatas.Add(strDatasBuf);
                // 制御モード
                strDatasBuf = new List<string>() { ResourceUtil.GetString(ResourceDefine.Strings.parameter_detail_backup_select_control_mode) };
                strDatasBuf.Add(informationData.ControlMode);
                strDatas.Add(strDatasBuf);
                // 容量
                strDatasBuf = new List<string>() { ResourceUtil.GetString(ResourceDefine.Strings.qrcode_info_size) };
                strDatasBuf.Add(informationData.Capacity);
                strDatas.Add(strDatasBuf);

                // 空白行
                strDatasBuf = new List<string> { string.Empty };
                strDatas.Add(strDatasBuf);

                // タグを追加
                strDatasBuf = new List<string>
                {
                    // トレース情報
                    string.Format("[{0}]", ResourceUtil.GetString(ResourceDefine.Strings.csv_param_tag_trace_information))
                };
                strDatas.Add(strDatasBuf);

                TracebackExportTraceInformationData traceInformationData = data.TraceInformationData;

                int intervalBef = traceInformationData.TraceIntervalUs;
                string intervalUnitStr;
                string intervalValue;
                bool isFlaotMode = false;
                // Intervals of at least 1000 us are written in whole milliseconds by integer
                // division, so 2500 us appears as 2; shorter intervals are written in microseconds
                // and switch the time column to four decimals.
                if ((intervalBef / 1000) > 0)
                {
                    intervalUnitStr = ResourceUtil.GetString(ResourceDefine.Strings.traceback_unit_interval_label_ms);
                    intervalValue = (intervalBef / 1000).ToString();
                }
                else
                {
                    isFlaotMode = true;
                    intervalValue = intervalBef.ToString();
                    intervalUnitStr = ResourceUtil.GetString(ResourceDefine.Strings.traceback_unit_interval_label_us);
                }

                // トレース周期()
                strDatasBuf = new List<string> { string.Format("{0}({1})", ResourceUtil.GetString(ResourceDefine.Strings.traceback_trace_interval), intervalUnitStr) };
                strDatasBuf.Add(intervalValue);
                strDatas.Add(strDatasBuf);
                // トレース方式
                strDatasBuf = new List<string> { ResourceUtil.GetString(ResourceDefine.Strings.title_trace_settings_method) };
                strDatasBuf.Add(traceInformationData.TraceKind);
                strDatas.Add(strDatasBuf);

                if (traceInformationData.TriggerData != null)
                {
                    // 対象ch
                    strDatasBuf = new List<string> { ResourceUtil.GetString(ResourceDefine.Strings.trace_trigger_target) };
                    // The trigger rows appear only when a trigger slot was found, and the target
                    // channel reuses the Index plus Ch label.
                    strDatasBuf.Add(traceInformationData.TriggerData.TaragetCh + "Ch");
                    strDatas.Add(strDatasBuf);
                    // トリガ種別
                    strDatasBuf = new List<string> { ResourceUtil.GetString(ResourceDefine.Strings.trace_trigger_type) };
                    strDatasBuf.Add(traceInformationData.TriggerData.TriggerType);
                    strDatas.Add(strDatasBuf);
                    // トリガレベル
                    strDatasBuf = new List<string> { ResourceUtil.GetString(ResourceDefine.Strings.trace_trigger_level) };
                    strDatasBuf.Add(traceInformationData.TriggerData.TriggerLevel.ToString());
                    strDatas.Add(strDatasBuf);
                    // pre-Trｌ
                    strDatasBuf = new List<string> { ResourceUtil.GetString(ResourceDefine.Strings.trace_pri_trigger) };
                    strDatasBuf.Add(traceInformationData.TriggerData.PreTrigger.ToString());
                    strDatas.Add(strDatasBuf);
                }

                List<TracebackExportGraphData> graphDataList = data.TraceGraphData;


                // 空白行
                strDatasBuf = new List<string>
                {
                    string.Empty
                };
                strDatas.Add(strDatasBuf);

                // タグを追加
                strDatasBuf = new List<string>
                {
                    // トレースデータ
                    string.Format("[{0}]", ResourceUtil.GetString(ResourceDefine.Strings.csv_param_tag_trace_data)),
                };
                strDatas.Add(strDatasBuf);

                // トレースデータ項目
                strDatasBuf = new List<string> { ResourceUtil.GetString(ResourceDefine.Strings.csv_param_tag_time) };

                foreach (TracebackExportGraphData wkData in graphDataList)
                {
                    string strBuf;

                    // Header cells read like 1Ch : number name (unit), with a hyphen in place of a
                    // blank unit.
                    if (string.IsNullOrWhiteSpace(wkData.UnitName))
                    {
                        strBuf = ResourceUtil.GetString(ResourceDefine.Strings.hyphen);
                    }
                    else
                    {
                        strBuf = wkData.UnitName;
                    }
                    strDatasBuf.Add(string.Format("{0} : {1} {2} ({3})", wkData.Ch, wkData.ParamNo, wkData.ParamName, strBuf));
                }

                strDatas.Add(strDatasBuf);

                // チャンネル内のデータ数 分ループ
                int loopCount = graphDataList[0].PlotDataList.Count;

                // The row count comes from the first channel's plot list, and each row reads every
                // channel at the same position j.
                long time = 0;
                String timeValue = string.Empty;

                if (isFlaotMode)
                {
                    timeValue = string.Format(CultureInfo.InvariantCulture, "{0:0.0000}", 0);
                }
                else
                {
                    timeValue = string.Format(CultureInfo.InvariantCulture, "{0:0.000}", 0);
                }

                for (int j = 0; j < loopCount; j++)
                {
                    // チャンネル数 分ループ
                    strDatasBuf = new List<string> { timeValue };
                    foreach (TracebackExportGraphData graphData in graphDataList)
                    {
                        // Cancel is checked after every cell, and a cancel returns null from here,
                        // which ExportTraceData handles like the other null results.
                        strDatasBuf.Add(graphData.PlotDataList[j].ToString(CultureInfo.InvariantCulture));
                        if (this.isExportCancel == true)
                        {
                            return null;
                        }
                    }
                    strDatas.Add(strDatasBuf);

                    // Time accumulates in microseconds and is printed in seconds. Example with 500
                    // us steps: 0.0000, 0.0005, then 0.001 padded to 0.0010.
                    time += traceInformationData.TraceIntervalUs;

                    double tempOut = (((double)time) / 1000000);
                    timeValue = tempOut.ToString(CultureInfo.InvariantCulture);


                    // A whole number has no dot, so one is appended before measuring. Example with
                    // a 2000 us interval: 1000000 us prints as 1, becomes 1. and is padded to
                    // 1.000.
                    int digit = timeValue.IndexOf(".");
                    if (digit == -1)
                    {
                        timeValue = timeValue + ".";
                        digit = timeValue.IndexOf(".");
                    }

                    // maxLength is the dot position plus four decimals in microsecond mode or
                    // three otherwise, plus one for the dot; longer text is cut and shorter text
                    // padded with zeros.
                    int maxLength = 0;
                    if (isFlaotMode)
                    {
                        maxLength = digit + 4 + 1;
                    }
                    else
                    {
                        maxLength = digit + 3 + 1;
                    }

                    if (timeValue.Length > maxLength)
                    {
                        timeValue = timeValue.Remove(maxLength);
                    }
                    else if (timeValue.Length < maxLength)
                    {
                        timeValue = timeValue.PadRight(maxLength, '0');
                    }
                }
            }
            catch (Exception e)
            {
                LogUtil.e(logTag, "CreateCsvDataList() Exception:", e);
                strDatas = null;
            }

            return strDatas;
        }
    }
}
