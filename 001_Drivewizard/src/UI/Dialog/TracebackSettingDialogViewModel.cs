/*
 * Holds the state of a dialog that collects traceback settings: the sampling interval, overclock
 * mode, the number of plotted key points and serial trace. Initialize reads the device's
 * ResultReadTraceInitInfo and the requested values from the parameter dictionary, clamps the
 * interval to the device's upper limit and picks normal or overclock mode. From then on, the
 * property setters cascade into each other. Overclock forces a 500 us interval and locks interval
 * and serial trace editing, and leaving it restores the saved interval. The interval and plot
 * count are edited through the "D0148" value dialog, and the positive button returns the chosen
 * values. Initialize must run before the interval dialog opens, because that dialog reads
 * mResultReadTraceInitInfo.
 */
using System;
using System.Collections.Generic;
using System.Text;
using DriveWizard.Application;
using DriveWizard.Model.Basic;
using DriveWizard.Utils;
using Prism.Commands;
using Ixbeza.Xamarin.Framework.Base;

namespace DriveWizard.UI.Dialog
{
    /// <summary>
    /// トレースバック設定ダイアログのViewModelクラス
    /// </summary>
    public class TracebackSettingDialogViewModel : DialogViewModelBase
    {
        /// <summary>
        /// [制御用変数] オーバークロック設定を無効化する直前のトレースバック周期[us]
        /// </summary>
        private int mBeforeTraceInterval;

        /// <summary>
        /// [制御用変数] シリアルトレース設定が有効かどうか
        /// </summary>
        private bool mIsEnabledSerialTrace;
        /// <summary>
        /// [制御用変数] トレースバック初期情報
        /// </summary>
        private ResultReadTraceInitInfo mResultReadTraceInitInfo;

        /// <summary>
        /// The interval is always kept in microseconds here, and it is this value, not the display
        /// value, that the positive button returns.
        /// </summary>
        private int traceIntervalUs;
        /// <summary>
        /// トレースバック周期[us]
        /// </summary>
        public int TraceIntervalUs
        {
            get
            {
                return traceIntervalUs;
            }
            set
            {
                // The field is stored before DisplayTraceInterval is derived, so the display
                // always follows the latest microsecond value.
                this.SetProperty(ref traceIntervalUs, value);
                // The display unit depends on the current overclock flag, so whenever the mode
                // changes, TraceIntervalUs must be reassigned afterwards for the display value to
                // be re-converted.
                if (IsOverClock)
                {
                    DisplayTraceInterval = value;
                }
                else
                {
                    // Integer division truncates the value, so 2500 us is shown as 2 ms and a 300
                    // us request is shown as 0.
                    DisplayTraceInterval = value / 1000;
                }
            }
        }

        /// <summary>
        /// Holds milliseconds in normal mode and microseconds in overclock mode. Setting it does
        /// not update TraceIntervalUs, which is why the interval dialog writes both properties.
        /// </summary>
        private int displayTraceInterval;
        /// <summary>
        /// トレースバック周期（画面表示用）
        /// </summary>
        public int DisplayTraceInterval
        {
            get
            {
                return displayTraceInterval;
            }
            set
            {
                this.SetProperty(ref displayTraceInterval, value);
            }
        }

        /// <summary>
        /// Swapped between the us and ms resource labels by the IsOverClock setter, to match
        /// DisplayTraceInterval.
        /// </summary>
        private string traceIntervalUnit;
        /// <summary>
        /// トレースバック周期の単位
        /// </summary>
        public string TraceIntervalUnit
        {
            get
            {
                return traceIntervalUnit;
            }
            set
            {
                this.SetProperty(ref traceIntervalUnit, value);
            }
        }

        /// <summary>
        /// トレースバック周期のタイトル
        /// </summary>
        public string TraceIntervalTitle { get; set; }

        /// <summary>
        /// False while overclock is on, because the interval is then fixed at 500 us.
        /// </summary>
        private bool isEnableTraceInterval;
        /// <summary>
        /// トレースバック周期を設定できるかどうか
        /// </summary>
        public bool IsEnableTraceInterval
        {
            get
            {
                return isEnableTraceInterval;
            }
            set
            {
                this.SetProperty(ref isEnableTraceInterval, value);
            }
        }

        private bool isOverClock;
        /// <summary>
        /// オーバークロック設定が有効化どうか
        /// </summary>
        public bool IsOverClock
        {
            get
            {
                return isOverClock;
            }
            set
            {
                // The flag is stored before TraceIntervalUs is reassigned below, so the
                // TraceIntervalUs setter converts the value using the new mode.
                this.SetProperty(ref isOverClock, value);
                OverClockSwitchIcon = (value) ? "btn_radio_slide_press.png" : "btn_radio_slide.png";
                // These side effects run on every assignment, even when the value does not change,
                // so assigning false always resets TraceIntervalUs from mBeforeTraceInterval.
                if (value)
                {
                    // Saves the current interval before it is overwritten, so turning overclock
                    // off restores it. For example, 2000 is saved, 500 is shown, and 2000 comes
                    // back (shown as 2 ms).
                    mBeforeTraceInterval = TraceIntervalUs;
                    TraceIntervalUs = 500;
                    TraceIntervalUnit = Utils.ResourceUtil.GetString(ResourceDefine.Strings.traceback_unit_interval_label_us);
                    IsEnableTraceInterval = false;
                    // Serial trace is switched off and locked. Setting the switch to disabled also
                    // makes its setter show the impossible-serial message.
                    IsSerialTrace = false;
                    IsEnableSerialTraceSwitch = false;
                }
                else
                {
                    // The saved interval is restored and re-displayed in milliseconds, because
                    // isOverClock is already false at this point.
                    TraceIntervalUs = mBeforeTraceInterval;
                    TraceIntervalUnit = Utils.ResourceUtil.GetString(ResourceDefine.Strings.traceback_unit_interval_label_ms);
                    IsEnableTraceInterval = true;
                    // The impossible message is set first. When the device supports serial trace,
                    // enabling the switch on the next line replaces it with the need-serial
                    // message. IsSerialTrace stays false, so the user must turn it on again.
                    SerialTraceText = Utils.ResourceUtil.GetString(ResourceDefine.Strings.dialog_confirm_traceback_impossible_serial_message);
                    if (mIsEnabledSerialTrace)
                    {
                        IsEnableSerialTraceSwitch = true;
                    }
                }
            }
        }

        private string overClockSwitchIcon;
        /// <summary>
        /// オーバークロック設定のスイッチ画像
        /// </summary>
        public string OverClockSwitchIcon
        {
            get
            {
                return overClockSwitchIcon;
            }
            set
            {
                this.SetProperty(ref overClockSwitchIcon, value);
            }
        }

        /// <summary>
        /// Set to false by Initialize when the model is not isHeightModel, together with a
        /// different OverClockText.
        /// </summary>
        private bool isEnableOverClockSwitch;
        /// <summary>
        /// オーバークロック設定のスイッチを切り替えられるかどうか
        /// </summary>
        public bool IsEnableOverClockSwitch
        {
            get
            {
                return isEnableOverClockSwitch;
            }
            set
            {
                this.SetProperty(ref isEnableOverClockSwitch, value);
            }
        }

        private String overClockText;
        /// <summary>
        /// オーバークロック設定の文言
        /// </summary>
        public String OverClockText
        {
            get
            {
                return overClockText;
            }
            set
            {
                this.SetProperty(ref overClockText, value);
            }
        }

        /// <summary>
        /// 表示キーポイント数のタイトル
        /// </summary>
        public string DisplayPlotTitle { get; set; }

        /// <summary>
        /// Edited through the value dialog, within the DisplayPlotMinimum to DisplayPlotMaximum
        /// range.
        /// </summary>
        private int displayPlotNum;
        /// <summary>
        /// 表示キーポイント数
        /// </summary>
        public int DisplayPlotNum
        {
            get
            {
                return displayPlotNum;
            }
            set
            {
                this.SetProperty(ref displayPlotNum, value);
            }
        }

        /// <summary>
        /// シリアルトレース設定有効化/無効時の文言タイトル
        /// </summary>
        public string TraceMethodTitle { get; set; }

        private bool isSerialTrace;
        /// <summary>
        /// シリアルトレースが有効かどうか
        /// </summary>
        public bool IsSerialTrace
        {
            get
            {
                return isSerialTrace;
            }
            set
            {
                this.SetProperty(ref isSerialTrace, value);
                // The icon is derived from the flag on each assignment, which is why the
                // constructor assigns false explicitly instead of relying on the field default.
                SerialTraceSwitchIcon = (value) ? "btn_radio_slide_press.png" : "btn_radio_slide.png";
            }
        }

        private string serialTraceSwitchIcon;
        /// <summary>
        /// シリアルトレース設定のスイッチ画像
        /// </summary>
        public string SerialTraceSwitchIcon
        {
            get
            {
                return serialTraceSwitchIcon;
            }
            set
            {
                this.SetProperty(ref serialTraceSwitchIcon, value);
            }
        }

        private bool isEnableSerialTraceSwitch;
        /// <summary>
        /// シリアルトレース設定のスイッチを切り替えられるかどうか
        /// </summary>
        public bool IsEnableSerialTraceSwitch
        {
            get
            {
                return isEnableSerialTraceSwitch;
            }
            set
            {
                this.SetProperty(ref isEnableSerialTraceSwitch, value);
                // The text is chosen on every assignment, so the switch state and its message stay
                // paired without any extra calls.
                SerialTraceText = value ? Utils.ResourceUtil.GetString(ResourceDefine.Strings.dialog_confirm_traceback_need_serial_message) : Utils.ResourceUtil.GetString(ResourceDefine.Strings.dialog_confirm_traceback_impossible_serial_message);
            }
        }
        
        private String serialTraceText;
        /// <summary>
        /// シリアルトレース設定の文言
        /// </summary>
        public String SerialTraceText
        {
            get
            {
                return serialTraceText;
            }
            set
            {
                this.SetProperty(ref serialTraceText, value);
            }
        }

        /// <summary>
        /// トレースバック周期をタップされた際に実行するコマンド
        /// </summary>
        public DelegateCommand TraceIntervalTappedCommand { get; set; }
        /// <summary>
        /// オーバークロック設定の切り替えをタップされた際に実行するコマンド
        /// </summary>
        public DelegateCommand OverClockSwithCommand { get; set; }
        /// <summary>
        /// シリアルトレース設定の切り替えをタップされた際に実行するコマンド
        /// </summary>
        public DelegateCommand SerialTraceSwithCommand { get; set; }

        /// <summary>
        /// 表示キーポイント数をタップされた際に実行するコマンド
        /// </summary>
        public DelegateCommand DisplayPlotTappedCommand { get; set; }

        /// <summary>
        /// Sets up the default texts and state. Setting IsEnableSerialTraceSwitch to true also
        /// selects the need-serial message. The interval and overclock state are left to
        /// Initialize.
        /// </summary>
        public TracebackSettingDialogViewModel()
        {
            this.Title = Utils.ResourceUtil.GetString(ResourceDefine.Strings.dialog_confirm_traceback_message);
            this.TraceIntervalTitle = Utils.ResourceUtil.GetString(ResourceDefine.Strings.traceback_trace_interval);
            this.OverClockText = Utils.ResourceUtil.GetString(ResourceDefine.Strings.dialog_item_over_clock);
            this.IsEnableOverClockSwitch = true;
            this.DisplayPlotTitle = Utils.ResourceUtil.GetString(ResourceDefine.Strings.dialog_title_trace_display_plot);
            this.TraceMethodTitle = Utils.ResourceUtil.GetString(ResourceDefine.Strings.title_trace_settings_method);
            this.IsSerialTrace = false;
            this.IsEnableSerialTraceSwitch = true;

            this.PositiveButtonText = Utils.ResourceUtil.GetString(ResourceDefine.Strings.start_trace);
            this.NegativeButtonText = Utils.ResourceUtil.GetString(ResourceDefine.Strings.dialog_button_cancel);

            TraceIntervalTappedCommand = new DelegateCommand(ShowTraceIntervalDialog);
            OverClockSwithCommand = new DelegateCommand(TappedOverClockSwith);
            DisplayPlotTappedCommand = new DelegateCommand(ShowDisplayPlotSettingDialog);
            SerialTraceSwithCommand = new DelegateCommand(TappedSerialTraceSwith);

            PositiveCommand = new DelegateCommand(ClickPositiveButton);
            // Cancel closes the dialog without a result dictionary.
            NegativeCommand = new DelegateCommand(() =>
            {
                this.CloseDialog();
            });
        }

        /// <summary>
        /// 初期化処理
        /// </summary>
        /// <param name="param">パラメータ</param>
        public override void Initialize(Dictionary<String, object> param)
        {
            // A missing or wrongly typed init info gives null here, and the dialog closes at once,
            // before any value is set.
            mResultReadTraceInitInfo = param.ContainsKey("ResultReadTraceInitInfo") ? param["ResultReadTraceInitInfo"] as ResultReadTraceInitInfo : null;
            if (mResultReadTraceInitInfo == null) {
                this.CloseDialog();
                return;
            }

            // When no request is given, 0 us is used. On a height model this leads to the
            // overclock branch below.
            int reqTimeUs = param.ContainsKey("RequestTimeUs") ? (int)param["RequestTimeUs"] : 0;
            // Unlike the other keys, DisplayPlotNum is read without a ContainsKey check, so the
            // caller must always supply it as an int.
            DisplayPlotNum = (int)param["DisplayPlotNum"];
            mIsEnabledSerialTrace = param.ContainsKey("IsSerialTrace") ? (bool)param["IsSerialTrace"] : false;

            // The upper limit is given in milliseconds. For example, an upper limit of 10 becomes
            // 10000 us, and a request of 25000 us is clamped to 10000.
            int traceSamplingLimitUs = mResultReadTraceInitInfo.traceSamplingIntervalUpper * 1000;
            if(traceSamplingLimitUs < reqTimeUs)
            {
                reqTimeUs = traceSamplingLimitUs;
            }

            // Normal mode is used when the request is above 500 us or the model does not support
            // overclock. So on a model that is not a height model, even a 300 us request stays in
            // normal mode.
            if((500 < reqTimeUs) || (!mResultReadTraceInitInfo.isHeightModel))
            {
                TraceIntervalUs = reqTimeUs;
                // This must be set before IsOverClock = false. That setter reassigns
                // TraceIntervalUs from mBeforeTraceInterval, and without this line the interval
                // would be reset to the field's initial 0.
                mBeforeTraceInterval = TraceIntervalUs;
                IsOverClock = false; 
            }
            else
            {
                // The default goes into TraceIntervalUs first. The IsOverClock setter then saves
                // it as the value to restore and replaces the interval with 500 us.
                TraceIntervalUs = ApplicationDefine.Traceback.DefaultRequestTimeUs;
                IsOverClock = true;
            }

            // Only non-height models reach this branch, and the branch at 352 has already left
            // them in normal mode.
            if (!mResultReadTraceInitInfo.isHeightModel)
            {
                OverClockText = Utils.ResourceUtil.GetString(ResourceDefine.Strings.dialog_item_can_not_setting_over_clock);
                IsEnableOverClockSwitch = false;
            }
            // This is applied after the mode setup, so it overrides the switch enabling done by
            // the IsOverClock setter.
            if(!mIsEnabledSerialTrace)
            {
                IsEnableSerialTraceSwitch = false;
                SerialTraceText = Utils.ResourceUtil.GetString(ResourceDefine.Strings.dialog_confirm_traceback_impossible_serial_message);
            }
        }

        /// <summary>
        /// 破棄処理
        /// </summary>
        /// <param name="disposing">マネージオブジェクトかどうか</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Only the four tap commands are cleared here, before the base class disposes the
                // rest.
                TraceIntervalTappedCommand = null;
                OverClockSwithCommand = null;
                DisplayPlotTappedCommand = null;
                SerialTraceSwithCommand = null;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// オーバークロック設定のスイッチをタップされた際の処理
        /// </summary>
        void TappedOverClockSwith()
        {
            // Toggling runs the whole IsOverClock cascade, including saving or restoring the
            // interval.
            IsOverClock = !IsOverClock;
        }

        /// <summary>
        /// シリアルトレース設定のスイッチをタップされた際の処理
        /// </summary>
        void TappedSerialTraceSwith()
        {
            IsSerialTrace = !IsSerialTrace;
        }

        /// <summary>
        /// トレースバック周期の数値を設定するダイアログを表示する
        /// </summary>
        async void ShowTraceIntervalDialog()
        {
            // The limits come straight from the init info in milliseconds, which matches the
            // dialog's millisecond value in normal mode.
            Dictionary<String, object> dialogParam = new Dictionary<String, object>();
            dialogParam.Add("DialogType", TracebackValueDialogViewModel.DialogType.TraceInterval);
            dialogParam.Add("MinValue", mResultReadTraceInitInfo.traceSamplingIntervalLower);
            dialogParam.Add("MaxValue", mResultReadTraceInitInfo.traceSamplingIntervalUpper);
            dialogParam.Add("Value", this.DisplayTraceInterval);
            dialogParam.Add("DefaultValue", ApplicationDefine.Traceback.DefaultRequestTimeMs);
            dialogParam.Add("SamplingTime",mResultReadTraceInitInfo.traceSamplingTime);

            // The "as" cast yields null for any non-dictionary result, and a result without
            // key_set_value leaves the settings unchanged.
            Dictionary<String, object> result = await this.ShowDialogAsync("D0148", dialogParam) as Dictionary<String, object>;
            if ((result != null) && (result.ContainsKey("key_set_value")))
            {
                // The chosen value is in milliseconds and is converted here. For example, 3
                // becomes 3000 us, and the TraceIntervalUs setter then re-derives the display as
                // 3.
                this.DisplayTraceInterval = (int)result["key_set_value"];
                this.TraceIntervalUs = this.DisplayTraceInterval * 1000;
            }
        }

        /// <summary>
        /// 表示キーポイント数を設定するダイアログを表示する
        /// </summary>
        async void ShowDisplayPlotSettingDialog()
        {
            // This reuses the same "D0148" dialog, switched to plot-count mode by its DialogType
            // and limited by the application's plot bounds.
            Dictionary<String, object> dialogParam = new Dictionary<String, object>();
            dialogParam.Add("DialogType", TracebackValueDialogViewModel.DialogType.DisplayPlot);
            dialogParam.Add("MinValue", ApplicationDefine.Traceback.DisplayPlotMinimum);
            dialogParam.Add("MaxValue", ApplicationDefine.Traceback.DisplayPlotMaximum);
            dialogParam.Add("Value", this.DisplayPlotNum);
            dialogParam.Add("DefaultValue", ApplicationDefine.Traceback.DisplayPlotDefault);

            Dictionary<String, object> result = await this.ShowDialogAsync("D0148", dialogParam) as Dictionary<String, object>;
            if ((result != null) && (result.ContainsKey("key_set_value")))
            {
                this.DisplayPlotNum = (int)result["key_set_value"];
            }
        }

        /// <summary>
        /// Positiveボタンをタップされた際に実行する処理
        /// </summary>
        void ClickPositiveButton()
        {
            // TraceInterval is returned in microseconds, for example 500 in overclock mode, and
            // not as the display value.
            Dictionary<String, Object> result = new Dictionary<String, Object>
            {
                { "TraceInterval", TraceIntervalUs },
                { "DisplayPlotNum", DisplayPlotNum },
                { "IsSerialTrace", this.IsSerialTrace },
            };

            this.CloseDialog(result);
        }
    }
}
