/*
 * Backs the trace trigger settings dialog. Initialize reads a TraceData and a pre-trigger maximum
 * from its parameter dictionary. It then fills the trigger-type selector and seeds the level and
 * pre-trigger values along with their display strings. Tapping the level or the pre-trigger opens
 * sub-dialog "D0147" or "D0148", and a returned result overwrites the matching value. OK turns the
 * selected type string back into a number and closes with a result dictionary; Cancel closes with
 * null. OK and both taps read mTraceData, so they expect Initialize to have stored a TraceData
 * first.
 */
using Prism.Commands;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using DriveWizard.Utils;
using Ixbeza.Xamarin.Framework.Base;
using DriveWizard.Utils.DataItem;
using DriveWizard.Component.Memobus.Utils;
using static DriveWizard.Application.ResourceDefine;
using DriveWizard.UI.Fragment.SmartOperator;

namespace DriveWizard.UI.Dialog
{
    public class TracebackTriggerSettingDialogViewModel : DialogViewModelBase
    {
        /// <summary>
        /// トレースデータ
        /// </summary>
        private TraceData mTraceData = null;
        /// <summary>
        /// データ数の下限
        /// </summary>
        private int mPreTriggerLower = 0;
        /// <summary>
        /// データ数の上限
        /// </summary>
        private int mPreTriggerUpper = default;

        /// <summary>
        /// トリガ条件のタイトル
        /// </summary>
        public string TriggerTargetTitle { get; set; }

        /// <summary>
        /// トリガ条件
        /// </summary>
        public string TriggerTarget { get; set; }

        /// <summary>
        /// トリガ方法のタイトル
        /// </summary>
        public string TriggerTypeTitle { get; set; }

        /// <summary>
        /// トリガ方法リスト
        /// </summary>
        public ObservableCollection<string> TriggerTypeList { get; set; }

        /// <summary>
        /// トリガ方法設定
        /// </summary>
        private string triggerType = null;
        /// <summary>
        /// The selected display string from TriggerTypeList, not a numeric code; PositiveCommand
        /// turns it back into a number by comparing it with the resource strings.
        /// </summary>
        public string TriggerType
        {
            get => triggerType;
            set => SetProperty(ref triggerType, value);
        }

        /// <summary>
        /// トリガレベルが表示されるか
        /// </summary>
        public bool IsVisibleTriggerLevel { get; set; }

        /// <summary>
        /// トリガレベルのタイトル
        /// </summary>
        public string TriggerLevelTitle { get; set; }

        /// <summary>
        /// トリガレベルの単位
        /// </summary>
        public string TriggerLevelUnit { get; set; }

        /// <summary>
        /// トリガレベル設定
        /// </summary>
        public int TriggerLevel { get; set; }

        /// <summary>
        /// トリガレベルのサマリ表示文字列
        /// </summary>
        private string displayTriggerLevel;
        /// <summary>
        /// Formatted text of TriggerLevel, with the decimal point applied by
        /// MemobusUtils.CorrectDigitValue; TriggerLevel itself stays the raw integer that is
        /// returned on OK.
        /// </summary>
        public string DisplayTriggerLevel
        {
            get => displayTriggerLevel;
            set => SetProperty(ref displayTriggerLevel, value);
        }

        /// <summary>
        /// プリトリガのタイトル
        /// </summary>
        public string PriTriggerTitle { get; set; }

        /// <summary>
        /// プリトリガの単位
        /// </summary>
        public string PriTriggerUnit { get; set; }

        /// <summary>
        /// プリトリガ設定
        /// </summary>
        public int PriTrigger { get; set; }

        /// <summary>
        /// プリトリガのサマリ表示文字列
        /// </summary>
        private string displayPriTrigger;
        /// <summary>
        /// Plain decimal text of PriTrigger, refreshed whenever the pre-trigger dialog returns a
        /// value.
        /// </summary>
        public string DisplayPriTrigger
        {
            get => displayPriTrigger;
            set => SetProperty(ref displayPriTrigger, value);
        }

        /// <summary>
        /// トリガレベルタップ時のコマンド
        /// </summary>
        public DelegateCommand TriggerLevelTappedCommand { get; set; }

        /// <summary>
        /// プリトリガタップ時のコマンド
        /// </summary>
        public DelegateCommand PreTriggerTappedCommand { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public TracebackTriggerSettingDialogViewModel()
        {
            // Titles and button captions come from string resources, so the same resource lookups
            // must be used when matching the selection in PositiveCommand.
            Title = ResourceUtil.GetString(Strings.dialog_title_setting_trigger);
            TriggerTargetTitle = ResourceUtil.GetString(Strings.trace_trigger_target);
            TriggerTypeTitle = ResourceUtil.GetString(Strings.trace_trigger_type);
            TriggerLevelTitle = ResourceUtil.GetString(Strings.trace_trigger_level);
            PriTriggerTitle = ResourceUtil.GetString(Strings.trace_pri_trigger);
            PositiveButtonText = ResourceUtil.GetString(Strings.dialog_button_ok);
            NegativeButtonText = ResourceUtil.GetString(Strings.dialog_button_cancel);

            TriggerTypeList = new ObservableCollection<string>();
            TriggerLevelTappedCommand = new DelegateCommand(ShowTriggerLevelDialog);
            PreTriggerTappedCommand = new DelegateCommand(ShowPriTriggerDialog);

            // Each resource string's position here matches the order Initialize adds it to the
            // list, so the code equals the list index plus one. For example, "falling edge" at
            // index 1 gives 2. A selection that matches none of them, such as a null TriggerType,
            // leaves 0.
            PositiveCommand = new DelegateCommand(() =>
            {
                int nTriggerType = 0;
                if (TriggerType == ResourceUtil.GetString(Strings.trace_trigger_type_starting_edge))
                {
                    nTriggerType = 1;
                }
                else if (TriggerType == ResourceUtil.GetString(Strings.trace_trigger_type_falling_edge))
                {
                    nTriggerType = 2;
                }
                else if (TriggerType == ResourceUtil.GetString(Strings.trace_trigger_type_change_edge))
                {
                    nTriggerType = 3;
                }
                else if (TriggerType == ResourceUtil.GetString(Strings.trace_trigger_type_level_match))
                {
                    nTriggerType = 4;
                }
                else if (TriggerType == ResourceUtil.GetString(Strings.trace_trigger_type_level_up))
                {
                    nTriggerType = 5;
                }
                else if (TriggerType == ResourceUtil.GetString(Strings.trace_trigger_type_level_down))
                {
                    nTriggerType = 6;
                }


                // The caller reads these four keys; ParameterNo comes from the TraceData passed to
                // Initialize, not from anything edited here.
                Dictionary<string, object> ret = new Dictionary<string, object>()
                {
                    { "ParameterNo", mTraceData.TracebackTargetData.ParameterNo },
                    { "TriggerType", nTriggerType},
                    { "TriggerLevel", TriggerLevel },
                    { "PriTrigger", PriTrigger }
                };
                CloseDialog(ret);
            });
            // Closing with null rather than a dictionary lets the caller tell cancel apart from
            // OK.
            NegativeCommand = new DelegateCommand(() => CloseDialog(null));
        }

        /// <summary>
        /// ダイアログ初期化
        /// </summary>
        /// <param name="param">引数</param>
        public override void Initialize(Dictionary<string, object> param)
        {
            // "as" yields null when the key holds something other than a TraceData, and the early
            // return then leaves the selector empty.
            mTraceData = param.ContainsKey("TraceData") ? param["TraceData"] as TraceData : null;
            if (mTraceData == null) return;
            // Without a pre-trigger maximum, nothing is filled, even though mTraceData has already
            // been stored.
            if (!param.ContainsKey("PriTriggerMaxValue")) return;

            // Label is the parameter number, the colon resource and the parameter name joined,
            // e.g. number then colon then name.
            TriggerTarget = string.Format($"{mTraceData.TracebackTargetData.ParameterNo}{ResourceUtil.GetString(Strings.colon)}{mTraceData.TracebackTargetData.ParameterName}");
            // ビット系のパラメータを設定した場合セレクタの項目を変更
            if (mTraceData.TracebackTargetData.IsBitTrace)
            {
                // Bit traces get only the three edge types, occupying codes 1 to 3.
                TriggerTypeList.Add(ResourceUtil.GetString(Strings.trace_trigger_type_starting_edge));
                TriggerTypeList.Add(ResourceUtil.GetString(Strings.trace_trigger_type_falling_edge));
                TriggerTypeList.Add(ResourceUtil.GetString(Strings.trace_trigger_type_change_edge));
            }
            else
            {
                // Non-bit traces get all six types in code order 1 to 6.
                TriggerTypeList.Add(ResourceUtil.GetString(Strings.trace_trigger_type_starting_edge));
                TriggerTypeList.Add(ResourceUtil.GetString(Strings.trace_trigger_type_falling_edge));
                TriggerTypeList.Add(ResourceUtil.GetString(Strings.trace_trigger_type_change_edge));
                TriggerTypeList.Add(ResourceUtil.GetString(Strings.trace_trigger_type_level_match));
                TriggerTypeList.Add(ResourceUtil.GetString(Strings.trace_trigger_type_level_up));
                TriggerTypeList.Add(ResourceUtil.GetString(Strings.trace_trigger_type_level_down));
            }

            // セレクタの初期値を設定
            if (mTraceData.TracebackTargetData.TraceTriggerType == 0)
            {
                // A stored type of 0 means none is set, so the first entry (starting edge) is
                // preselected.
                TriggerType = TriggerTypeList.First();
            }
            else
            {
                // A stored type of 1 to 6 maps to index type minus 1, e.g. 3 selects index 2,
                // change edge. The stored value must fit the list size: 1 to 3 for bit traces, 1
                // to 6 otherwise.
                TriggerType = TriggerTypeList[(int)mTraceData.TracebackTargetData.TraceTriggerType - 1];
            }

            // The level row is hidden for bit traces, matching their edge-only type list.
            IsVisibleTriggerLevel = !mTraceData.TracebackTargetData.IsBitTrace;

            TriggerLevel = mTraceData.TracebackTargetData.TraceTriggerLevel;
            // The decimal point count comes from the trace graph info, so the raw level is shown
            // scaled while the integer is kept.
            DisplayTriggerLevel = MemobusUtils.CorrectDigitValue(TriggerLevel.ToString(),
                mTraceData.TracebackTargetData.TraceGraphInfo.GetDecimalPoint());

            TriggerLevelUnit = mTraceData.TracebackTargetData.ParameterUnit;

            // PriTrigger keeps the raw count, and its display string is simply that count as text.
            PriTrigger = mTraceData.TracebackTargetData.PriTriggerDataNum;
            DisplayPriTrigger = mTraceData.TracebackTargetData.PriTriggerDataNum.ToString();
            // Unboxing cast: the caller must pass PriTriggerMaxValue as a boxed int. The lower
            // bound is fixed at 0, and both bounds go to the pre-trigger dialog.
            mPreTriggerUpper = (int)param["PriTriggerMaxValue"];
            mPreTriggerLower = 0;
        }

        /// <summary>
        /// ダイアログ要素破棄処理
        /// </summary>
        /// <param name="disposing">破棄フェーズフラグ</param>
        protected override void Dispose(bool disposing)
        {
            // References are dropped only on the explicit disposing path, before the base class
            // runs its own cleanup.
            if (disposing)
            {
                mTraceData = null;
                // The collection is emptied before the reference is dropped, so any view still
                // bound to it sees no entries.
                TriggerTypeList.Clear();
                TriggerTypeList = null;
                TriggerLevelTappedCommand = null;
                PreTriggerTappedCommand = null;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// トリガレベルタップ時のダイアログ表示
        /// </summary>
        private async void ShowTriggerLevelDialog()
        {
            Dictionary<string, object> param = new Dictionary<string, object>();
            // The number pad dialog receives the parameter line data from the trace graph info
            // plus the current raw level.
            param.Add("key_data_order", mTraceData.TracebackTargetData.TraceGraphInfo.GetParameterLineData());
            param.Add("TriggerLevel", this.TriggerLevel);

            //numberpadページを表示
            Dictionary<string, object> ret =
                await this.ShowDialogAsync("D0147", param) as Dictionary<string, object>;

            //返却データがあれば設定
            if ((ret != null) && ret.ContainsKey("Key_ret_parameter_data"))
            {
                // The returned ParameterLineData supplies both the new raw value and its decimal
                // point. The display string therefore uses the returned decimal point rather than
                // the one from the graph info.
                ParameterLineData parameterData = ret["Key_ret_parameter_data"] as ParameterLineData;
                this.TriggerLevel = parameterData.GetParameterValue();
                this.DisplayTriggerLevel = MemobusUtils.CorrectDigitValue(
                    parameterData.GetParameterValue().ToString(), parameterData.GetDecimalPoint());
            }
        }

        /// <summary>
        /// プリトリガタップ時のダイアログ表示
        /// </summary>
        private async void ShowPriTriggerDialog()
        {
            Dictionary<string, object> param = new Dictionary<string, object>();
            // The value dialog is told it edits a pre-trigger and gets the bounds 0 to
            // PriTriggerMaxValue along with the current count.
            param.Add("DialogType", TracebackValueDialogViewModel.DialogType.PriTrigger);
            param.Add("MinValue", mPreTriggerLower);
            param.Add("MaxValue", mPreTriggerUpper);
            param.Add("Value", PriTrigger);

            Dictionary<string, object> ret =
                await this.ShowDialogAsync("D0148", param) as Dictionary<string, object>;

            // A null result or a missing key means the dialog was cancelled, so the previous
            // pre-trigger is kept.
            if ((ret != null) && ret.ContainsKey("key_set_value"))
            {
                // Unboxing cast: the value dialog must return key_set_value as a boxed int.
                PriTrigger = (int)ret["key_set_value"];
                DisplayPriTrigger = PriTrigger.ToString();
            }
        }
    }
}
