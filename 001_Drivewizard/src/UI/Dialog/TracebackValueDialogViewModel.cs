/*
 * Edits one integer trace setting (primary trigger, trace interval or plot display) in a dialog.
 * Initialize reads limits, the current value and optional sampling time and default from the
 * parameter dictionary, wraps them in a ParameterLineData with no decimal places, passes that on
 * to the base initializer, and then sets title, unit and style by dialog type. DefaultCommand puts
 * the default into the input text. PositiveAction parses the input, refuses an unchanged value,
 * rounds it down to a multiple of the sampling time, and closes the dialog with the parameter
 * number and the value.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Ixbeza.Xamarin.Framework.Base;

using DriveWizard.Application;
using static DriveWizard.Application.ResourceDefine;
using DriveWizard.Utils;
using DriveWizard.Utils.DataItem;

namespace DriveWizard.UI.Dialog
{
    /// <summary>
    ///  トレースバックのダイアログ(画面)
    /// </summary>
    public partial class TracebackValueDialog : DialogBase
    {
    }

    /// <summary>
    ///  数値入力ダイアログのビューモデル
    /// </summary>
    public class TracebackValueDialogViewModel : ParameterDecimalEditorDialogViewModel
    {
        /// <summary>
        ///  プライマリートリガー または トレース間隔 または 波形表示時間
        /// </summary>
        public enum DialogType
        {
            PriTrigger,
            TraceInterval,
            DisplayPlot
        }

        /// <summary>
        /// Chosen in Initialize; it picks the title and unit, and whether an unchanged value is
        /// refused.
        /// </summary>
        private DialogType mDialogType;

        /// <summary>
        ///  プライマリートリガー表示時
        /// </summary>
        public bool IsPriTriggerStyle { get; set; }

        private int mDefaultValue;

        /// <summary>
        /// Sampling period in microseconds; zero means no rounding in PositiveAction.
        /// </summary>
        private int mSamplingTime;

        /// <summary>
        /// Lower limit kept so PositiveAction can reject a value that rounding pushed below it.
        /// </summary>
        private int mMinValue;

        /// <summary>
        /// デフォルト値設定コマンド
        /// </summary>
        public Prism.Commands.DelegateCommand DefaultCommand { private set; get; }

        /// <summary>
        ///  コンストラクタ
        /// </summary>
        public TracebackValueDialogViewModel() : base()
        {
            DefaultCommand = new Prism.Commands.DelegateCommand(() =>
            {
                this.SetValue = mDefaultValue.ToString();
            });
        }

        /// <summary>
        ///  ViewModelの初期化を行います。
        /// </summary>
        /// <param name="param">パラメータ</param>
        public override void Initialize(System.Collections.Generic.Dictionary<string, object> param)
        {
            // A missing key throws KeyNotFoundException, and a value that is not a boxed int
            // throws InvalidCastException.
            mDialogType = (DialogType)param["DialogType"];

            int minvalue = (int)param["MinValue"];
            int maxvalue = (int)param["MaxValue"];
            int setvalue = (int)param["Value"];
            mMinValue = minvalue;
            mSamplingTime = param.ContainsKey("SamplingTime") ? (int)param["SamplingTime"] : 0;
            mDefaultValue = param.ContainsKey("DefaultValue") ? (int)param["DefaultValue"] : 0;

            var data = new ParameterLineData();
            data.SetValueMin(minvalue);
            data.SetValueMax(maxvalue);
            data.SetParameterValue(setvalue);
            data.SetDecimalPoint(0);
            data.SetNumberDisplayFormat(0);
            // Dictionary.Add throws if the caller's dictionary already holds KeyDataOrder; the
            // caller's dictionary is changed in place.
            param.Add(KeyDataOrder, data);

            base.Initialize(param);

            //タイトル文字列設定
            if (mDialogType == DialogType.PriTrigger)
            {
                ParameterName = ResourceUtil.GetString(ResourceDefine.Strings.trace_pri_trigger);
                UnitName = string.Empty;
                IsPriTriggerStyle = true;
            }
            else if (mDialogType == DialogType.TraceInterval)
            {
                ParameterName = ResourceUtil.GetString(ResourceDefine.Strings.traceback_trace_interval);
                UnitName = ResourceUtil.GetString(ResourceDefine.Strings.traceback_unit_interval_label_ms);
                IsPriTriggerStyle = false;
            }
            else if (mDialogType == DialogType.DisplayPlot)
            {
                ParameterName = ResourceUtil.GetString(ResourceDefine.Strings.dialog_title_trace_display_plot);
                UnitName = string.Empty;
                IsPriTriggerStyle = false;
            }
        }

        /// <summary>
        ///  ポジティブボタン押下時のアクション
        /// </summary>
        protected override void PositiveAction()
        {
            //値取得
            int value = System.Convert.ToInt32(Component.Memobus.Utils.MemobusUtils.BackCollectDigitValue
                (SetValue, mData.GetDecimalPoint()));

            //変更時のチェック
            if(mDialogType != DialogType.DisplayPlot && value == mData.GetParameterValue())
            {
                ToastUtil.ShowToast(ResourceDefine.Strings.toast_error_parameter_not_chenged);
                return;
            }

            //トレース間隔 && サンプリング時間設定値
            if(mSamplingTime > 0 && !CalcSettingInterval(ref value))
            {
                ToastUtil.ShowToast(ResourceDefine.Strings.toast_warn_changed_trace_interval);
                // The rounded value is still sent when it is at least the minimum; below it, the
                // dialog stays open.
                if(value < mMinValue)
                {
                    return;
                }
            }

            System.Collections.Generic.Dictionary<string, object> retdata = new System.Collections.Generic.Dictionary<string, object>();
            retdata.Add(KeyParameterNo, mData.GetParameterNo());
            retdata.Add(KeySetValue, value);

            CloseDialog(retdata);
        }

        /// <summary>
        /// Lowers a millisecond interval until it is a whole multiple of the microsecond sampling
        /// period. It writes the result back and returns false if the value changed. Example: 7 ms
        /// with 2000 us tests 7000 % 2000 = 1000, then 6000 % 2000 = 0, so it gives 6. With 3000
        /// us, 2 ms falls to 0.
        /// </summary>
        private bool CalcSettingInterval(ref int intervalMs)
        {
            bool ret = true;
            int sampling = mSamplingTime;
            int setting = intervalMs;
            int setting_us = intervalMs * 1000;

            //sampling(us単位)でセットする設定値(ms単位)を逆算する
            do
            {
                if((setting_us % sampling) == 0)
                {
                    break;
                }

                setting--;
                setting_us = setting * 1000;

            } while(setting != 0);

            if(intervalMs != setting)
            {
                ret = false;
            }
            intervalMs = setting;

            return ret;
        }

        /// <summary>
        ///  リソースの解放処理
        /// </summary>
        /// <param name="disposing">マネージリソースを解放する場合はtrue</param>
        protected override void Dispose(bool disposing)
        {
            if(disposing)
            {
                // Dropping the command lets its closure, which holds this view model, be released.
                DefaultCommand = null;
            }

            base.Dispose(disposing);
        }
    }
}
