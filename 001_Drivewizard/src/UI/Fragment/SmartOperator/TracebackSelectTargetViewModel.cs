/*
 * Lets the user pick a monitored parameter as a traceback target and hands the choice back to the
 * previous screen. The choice travels as a dictionary entry keyed "TracebackTargetData". Tapping a
 * row first fills in a missing address, then builds the detail parameters. For bit data, dialog
 * D0143 is shown so a single bit can be chosen before the TracebackTargetData is filled in.
 * TracebackTargetData keeps each trigger setting next to an "Old" copy, and CommitTriggerSetting
 * either saves the current values into those copies or restores from them.
 */
using DriveWizard.Application;
using static DriveWizard.Application.ResourceDefine;
using DriveWizard.UI.Dialog;
using DriveWizard.UI.Fragment.Header;
using DriveWizard.Utils;
using Prism.Commands;
using Prism.Navigation;
using System.Collections.Generic;
using System.Threading.Tasks;
using Ixbeza.Xamarin.Framework.Base;
using System.Linq;
using System;
using Ixbeza.Xamarin.Framework;

namespace DriveWizard.UI.Fragment.SmartOperator
{
    public class TracebackSelectTargetViewModel : OperationMonitorViewModel
    {
        #region Properties.

        public string Caption { get; set; }

        #endregion

        #region Constructor

        public TracebackSelectTargetViewModel() : base()
        {
            // タイトルバーをセット
            Caption = ResourceUtil.GetString(Strings.caption_select_trrace_target);

            // A no-op command, so favorite taps do nothing on this screen.
            FavoriteClickCommand = new DelegateCommand<object>((p) => { });

            // ----- Action Barの初期化 -----

            // タイトルバーをセット.
            HeaderStyle.Title = string.Format(ResourceUtil.GetString(Strings.action_bar_title_smart_operation) + "\n" +
                                    ResourceUtil.GetString(Strings.option_menu_trace_select_target));

            // 左側のナビゲーションアイコンとアクションをセット
            ((ActionBarStyle)HeaderStyle).NavigationIcon = "ic_menu_back.png";
            ((ActionBarStyle)HeaderStyle).NavigationAction = () => { GoBack(null); };
            ((ActionBarStyle)HeaderStyle).Function2Action = () =>
            {
                ChangeFilterBar(ApplicationEnum.FilterType.Traceback, HeaderStyle.Title, false);
            };
            HeaderStyle.IsBackKeyForAndroid = true;

            //----- 右サイドのコンテキストメニューの初期化

            // 指定リストの取得
            ContextMenuStyle.First(x => x.Id == "M0006").IsVisibleMenu = false;
            // First throws if the inherited menu has no M0004 entry, so the base menu must define
            // it, as it must M0006.
            var item = ContextMenuStyle.First(x => x.Id == "M0004");
            item.Action = () => { ShowHelp("help_d49_select_trace_target.html"); };

            //----- 右サイドのコンテキストメニューの初期化　完了
        }
        #endregion

        #region Public Methods.

        /// <summary>
        /// Called when this ViewModel is active.
        /// </summary>
        /// <param name="response">Response.</param>
        public override Task ActiveAsync(object response)
        {
            // パラメータ選択ダイアログから戻る時の処理
            if (response is Dictionary<string, object> responseDic)
            {
                // Only a dictionary whose entry is a real TracebackTargetData is passed back; any
                // other response keeps this screen open.
                if (responseDic.ContainsKey("TracebackTargetData") &&
                    responseDic["TracebackTargetData"] is TracebackTargetData)
                {
                    base.GoBack(response);
                }
            }
            return Task.CompletedTask;
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Tappeds the parameter list view.
        /// </summary>
        /// <param name="data">Data.</param>
        protected override async void TappedParameterListView(ParameterMonitorData data)
        {
            // A tap with no row data is ignored.
            if (data == null)
            {
                return;
            }
            TracebackTargetData traceData = new TracebackTargetData();

            traceData.ParameterNo = data.LineData.GetParameterNo();

            // アドレスが 0 の場合はミラー領域内のパラメータにアクセスしている可能性が高いため
            // アドレスが取得できる方法を探索します
            if (data.LineData.GetAddress() == 0)
            {
                // The resolved address is written into the row's own LineData, so the tapped data
                // object is changed as well as the trace target.
                var address = GetMonitorAddress(data);
                data.LineData.SetAddress(address);
            }
            Dictionary<string,object> parameter =CreateMonitorDetailParameter(data);
            // The cast needs CreateMonitorDetailParameter to put a bool under "IsBitData"; a
            // missing key or another type throws.
            if ((bool)parameter["IsBitData"])
            {
                // "as" turns a cancelled dialog, or any non-BitData result, into null, which ends
                // the tap without navigating.
                BitData bitData = await ShowDialogAsync("D0143",parameter) as BitData;
                if (bitData == null)
                {
                    return;
                }
                traceData.TraceGraphInfo.SetParameterLineData(data.LineData,bitData.BitPosition);
                traceData.TraceGraphInfo.BitName = bitData.Description;
                traceData.IsBitTrace = true;
                // The position is kept as text, so bit 3 becomes "3".
                traceData.BitPosition = bitData.BitPosition.ToString();
            }else
            {
                traceData.TraceGraphInfo.BitName = string.Empty;
                traceData.IsBitTrace = false;
                // -1 is passed in place of a bit position for a whole-value trace.
                traceData.TraceGraphInfo.SetParameterLineData(data.LineData,-1);
            }

            // 戻るパラメータ作成
            Dictionary<string, object> retDic = new Dictionary<string, object>() { { "TracebackTargetData", traceData } };

            // The previous screen receives the target under the same key that ActiveAsync checks
            // for.
            base.GoBack(retDic);
        }
        #endregion
    }

    /// <summary>
    /// Settings for one traceback target: the traced parameter, its bit choice, its trigger values
    /// and the graph info used for display.
    /// </summary>
    public class TracebackTargetData
    {
        public string ParameterNo { get; set; } = string.Empty;

        public bool IsTraceTrigger { get; set; }
        public bool IsTraceTriggerOld { get; set; }
        public TracebackEnum.TriggerType TraceTriggerType { get; set; }
        public TracebackEnum.TriggerType TraceTriggerTypeOld { get; set; }
        public int TraceTriggerLevel { get; set; }
        public int TraceTriggerLevelOld { get; set; }
        public string TriggerParameterNoOld { get; set; } = string.Empty;
        public int PriTriggerDataNum { get; set; }
        public int PriTriggerDataNumOld { get; set; }

        public bool IsBitTrace { get; set; }
        public bool IsBitTraceOld { get; set; }
        public string BitPosition { get; set; } = string.Empty;

        public TracebackGraphInfo TraceGraphInfo { get; set; }

        /// <summary>
        /// Reads through TraceGraphInfo, so this and ParameterUnit must not be read after Clear has
        /// set it to null.
        /// </summary>
        public string ParameterName 
        {
            get
            {
                return TraceGraphInfo.GetParameterName();
            }
        }
        public string ParameterUnit 
        {
            get
            {
                return TraceGraphInfo.GetValueUnit();
            }
        }

        /// <summary>
        /// All properties still hold their defaults here, so each Old copy starts at false, the
        /// default enum value, 0 or an empty string.
        /// </summary>
        public TracebackTargetData()
        {
            IsTraceTriggerOld = IsTraceTrigger;
            TraceTriggerTypeOld = TraceTriggerType;
            TraceTriggerLevelOld = TraceTriggerLevel;
            TriggerParameterNoOld = ParameterNo;
            PriTriggerDataNumOld = PriTriggerDataNum;
            TraceGraphInfo = new TracebackGraphInfo();
        }

        /// <summary>
        /// With true, the current values become the saved baseline; with false, they roll back to
        /// it. For example, a level committed at 10 and then edited to 20 returns to 10 after
        /// CommitTriggerSetting(false). ParameterNo is restored from TriggerParameterNoOld.
        /// </summary>
        public void CommitTriggerSetting(bool isCommit)
        {
            if (isCommit)
            {
                IsTraceTriggerOld = IsTraceTrigger;
                TraceTriggerTypeOld = TraceTriggerType;
                TraceTriggerLevelOld = TraceTriggerLevel;
                TriggerParameterNoOld = ParameterNo;
                PriTriggerDataNumOld = PriTriggerDataNum;
                IsBitTraceOld = IsBitTrace;
            }
            else
            {
                IsTraceTrigger = IsTraceTriggerOld;
                TraceTriggerType = TraceTriggerTypeOld;
                TraceTriggerLevel = TraceTriggerLevelOld;
                ParameterNo = TriggerParameterNoOld;
                PriTriggerDataNum = PriTriggerDataNumOld;
                IsBitTrace = IsBitTraceOld;
            }
        }

        public virtual TracebackTargetData Clone()
        {
            // The copy is shallow: the clone and the original share one TraceGraphInfo instance.
            return (TracebackTargetData)this.MemberwiseClone();
        }

        /// <summary>
        /// Because clones share TraceGraphInfo, clearing one also empties the graph info the other
        /// still refers to. Only this object's reference is set to null.
        /// </summary>
        public void Clear()
        {
            this.TraceGraphInfo?.Clear();
            this.TraceGraphInfo = null;
        }
    }
}
