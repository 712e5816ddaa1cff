/*
 * Backs a settings dialog with one on/off switch for graph adjustment. Initialize seeds the switch
 * from the caller's parameters, and each tap flips it. Every assignment to IsGraphAdjust also
 * swaps the switch image. OK closes the dialog with the current bool, while Cancel closes it with
 * null.
 */
using static DriveWizard.Application.ResourceDefine;
using DriveWizard.Utils;
using Prism.Commands;
using System.Collections.Generic;
using System.Text;
using Ixbeza.Xamarin.Framework.Base;

namespace DriveWizard.UI.Dialog
{
    /// <summary>
    /// グラフ設定ダイアログ
    /// </summary>
    public class TracebackGraphSettingDialogViewModel : DialogViewModelBase
    {
        //--------------------------------------------------
        //フィールド
        //--------------------------------------------------
        private bool isGraphAdjust;

        /// <summary>
        /// Image file name for the switch, normally set from the IsGraphAdjust setter so the
        /// picture matches the value.
        /// </summary>
        private string switchIcon;

        //--------------------------------------------------
        //プロパティ
        //--------------------------------------------------

        public string GraphAdjustTitle { get; set; }

        public bool IsGraphAdjust
        {
            get { return isGraphAdjust; }
            set
            {
                SetProperty(ref isGraphAdjust, value);
                // The icon is reassigned even when SetProperty finds the value unchanged. True
                // shows the pressed image.
                SwitchIcon = value ? "btn_radio_slide_press.png" : "btn_radio_slide.png";
            }
        }

        public string SwitchIcon
        {
            get { return switchIcon; }
            set { SetProperty(ref switchIcon, value); }
        }

        //--------------------------------------------------
        //メソッド(初期化系)
        //--------------------------------------------------

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public TracebackGraphSettingDialogViewModel()
        {
            //ダイアログタイトル
            Title = ResourceUtil.GetString(Strings.dialog_title_trace_graph_settings);
            //タイトル
            GraphAdjustTitle = ResourceUtil.GetString(Strings.dialog_item_adjust_graph);
            //肯定的ボタンテキスト
            PositiveButtonText = ResourceUtil.GetString(Strings.dialog_button_ok);
            //否定的ボタンテキスト
            NegativeButtonText = ResourceUtil.GetString(Strings.dialog_button_cancel);

            PositiveCommand = new DelegateCommand(() =>
            {
                // Returning the bool rather than null lets the caller tell OK from Cancel.
                CloseDialog(IsGraphAdjust);
            });
            NegativeCommand = new DelegateCommand(() =>
            {
                CloseDialog(null);
            });
        }

        public override void Initialize(Dictionary<string, object> param)
        {
            // A missing "IsAdjust" key leaves the switch off. A present key must hold a bool, or
            // the cast throws.
            IsGraphAdjust = param.ContainsKey("IsAdjust")
                ? (bool)param["IsAdjust"] : false;
        }

        /// <summary>
        /// グラフ調整切替スイッチの操作を行った時に実行される処理
        /// </summary>
        public void TappedGraphAdjust()
        {
            // Going through the property, not the field, keeps the icon in step with each tap.
            IsGraphAdjust = !IsGraphAdjust;
        }
    }
}
