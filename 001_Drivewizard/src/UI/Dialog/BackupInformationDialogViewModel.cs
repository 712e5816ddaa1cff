/*
 * Shows a yes/no backup confirmation with one or two on/off switches and closes with the switch
 * states as the result. The constructor fills the text from resources, starts both switches off,
 * and wires the toggle, No and Yes commands. Initialize then decides whether the second switch is
 * shown and whether it can be toggled. When the dialog closes, the positive command reads the
 * switch states, and the shape of the result depends on the visibility flag set in Initialize.
 */
using System.Collections.Generic;
using System.Text;
using static DriveWizard.Application.ResourceDefine;
using DriveWizard.Utils;
using Prism.Commands;
using Ixbeza.Xamarin.Framework.Base;

namespace DriveWizard.UI.Dialog
{
    /// <summary>
    /// バックアップ情報ダイアログのViewModelです
    /// </summary>
    public class BackupInformationDialogViewModel : DialogViewModelBase
    {
        private bool isSwitch;
        private string switchIcon;

        private bool isSwitch2;
        private string switchIcon2;

        // スイッチ２Enable
        private bool isSwitch2Enable;

        // 本文内容
        public string Message { get; set; }

        // スイッチON/OFF
        public bool IsSwitch
        {
            get
            {
                return this.isSwitch;
            }
            set
            {
                this.SetProperty(ref this.isSwitch, value);

                // The icon is reassigned on every set, so the image always follows the switch
                // state. The pressed image means on.
                SwitchIcon = value ? "btn_radio_slide_press.png" : "btn_radio_slide.png";
            }
        }

        // スイッチアイコン
        public string SwitchIcon
        {
            get
            {
                return this.switchIcon;
            }
            set
            {
                this.SetProperty(ref this.switchIcon, value);
            }
        }

        // スイッチコマンド
        public DelegateCommand SwitchButtonCommand { get; set; }

        // 本文２内容
        public string Message2 { get; set; }

        // スイッチ２表示設定
        public bool Switch2Visible { get; set; }

        // スイッチ２ON/OFF
        public bool IsSwitch2
        {
            get
            {
                return this.isSwitch2;
            }
            set
            {
                this.SetProperty(ref this.isSwitch2, value);

                // Mirrors the first switch. Its icon also follows every change of IsSwitch2,
                // including the initial false set in the constructor.
                SwitchIcon2 = value ? "btn_radio_slide_press.png" : "btn_radio_slide.png";
            }
        }

        // スイッチ２アイコン
        public string SwitchIcon2
        {
            get
            {
                return this.switchIcon2;
            }
            set
            {
                this.SetProperty(ref this.switchIcon2, value);
            }
        }

        // スイッチ２コマンド
        public DelegateCommand SwitchButtonCommand2 { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public BackupInformationDialogViewModel() : base()
        {
            // All user-visible text comes from the resource table, so it follows the app's
            // localisation.
            this.Title = ResourceUtil.GetString(Strings.dialog_confirm_backup_implementation_message);

            this.NegativeButtonText = ResourceUtil.GetString(Strings.dialog_button_no);
            this.PositiveButtonText = ResourceUtil.GetString(Strings.dialog_button_yes);

            this.Message = ResourceUtil.GetString(Strings.dialog_confirm_backup_need_monitor_parameter_message);
            this.Message2 = ResourceUtil.GetString(Strings.dialog_confirm_backup_need_dwez_parameter_message);

            // Both switches are set through the properties rather than the fields so that the
            // setters also give SwitchIcon and SwitchIcon2 their off images. Setting the fields
            // directly would leave the icons null until the first toggle.
            this.IsSwitch = false;
            this.IsSwitch2 = false;

            this.SwitchButtonCommand = new DelegateCommand(() =>
            {
                this.IsSwitch = !this.IsSwitch;
            });

            this.SwitchButtonCommand2 = new DelegateCommand(() =>
            {
                // Toggling only works after Initialize has found the "EzBackup" key. Without that
                // key, tapping the second switch leaves it off.
                if (this.isSwitch2Enable)
                {
                    this.IsSwitch2 = !this.IsSwitch2;
                }
            });

            this.NegativeCommand = new DelegateCommand(() =>
            {
                // Declining closes with a null result, so the caller can tell a "No" apart from a
                // "Yes" with every switch off.
                this.CloseDialog(null);
            });

            this.PositiveCommand = new DelegateCommand(() =>
            {
                // With the second switch visible, the result is bool[] { IsSwitch, IsSwitch2 },
                // for example { true, false }. Otherwise it is a single boxed bool holding
                // IsSwitch, so the caller must check which type it receives.
                if (this.Switch2Visible)
                {
                    bool[] settings = { IsSwitch, IsSwitch2 };
                    this.CloseDialog(settings);
                }
                else
                {
                    this.CloseDialog(IsSwitch);
                }
            });
        }

        /// <summary>
        /// ダイアログを開く際の準備処理
        /// </summary>
        /// <param name="param">インスタンス生成時に必要な引数群</param>
        public override void Initialize(Dictionary<string, object> param)
        {
            // A null or missing parameter hides the second switch. When the key is present, its
            // value must be a boxed bool, because any other type makes the cast throw.
            if (param != null && param.ContainsKey("EzBackup"))
            {
                this.Switch2Visible = (bool)param["EzBackup"];

                // Toggling is enabled whenever the key exists, even when its value is false and
                // the switch is hidden.
                this.isSwitch2Enable = true;
            }
            else
            {
                this.Switch2Visible = false;
            }
        }

        /// <summary>
        /// 開放処理
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The switch commands are dropped only on an explicit dispose. The base class then
                // gets its own chance to release its resources.
                this.SwitchButtonCommand = null;
                this.SwitchButtonCommand2 = null;
            }

            base.Dispose(disposing);
        }
    }
}
