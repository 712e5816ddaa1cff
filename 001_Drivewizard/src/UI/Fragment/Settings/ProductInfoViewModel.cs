/*
 * Backs the product-information settings screen. It shows whether the stored product data is the
 * latest, when it was last updated, and an auto-update switch. The constructor fills labels from
 * resources, reads the switch from preferences and the status from DbUpdateStatus, and wires two
 * commands. The check command goes through AutoLoginAsync, then fetches the product version under
 * a progress dialog. It then refreshes the status and time, and maps the result code to an error
 * dialog, or to nothing on success.
 */
using System;
using static DriveWizard.Application.ResourceDefine;
using DriveWizard.Base;
using DriveWizard.Component.Database;
using DriveWizard.Component.IO.WebControl;
using DriveWizard.UI.Fragment.Header;
using DriveWizard.Utils;
using Prism.Commands;
using Ixbeza.Xamarin.Framework.Base;

namespace DriveWizard.UI.Fragment.Settings
{
    public class ProductInfoViewModel : FragmentViewModelBase
    {
        public const string ResponseKey_OK = "1";

        public string StatusTitle { get; set; }
        public string DateTitle { get; set; }
        public UpdateItem Update { get; set; }
        public string CheckButtonText { get; set; }
        public string AutoUpdateTitle { get; set; }
        public string AutoUpdateMessage { get; set; }

        private bool isSwitch;

        public bool IsSwitch
        {
            get
            {
                return isSwitch;
            }
            set
            {
                SetProperty(ref isSwitch, value);
                // Every set also swaps the slide image, so the icon follows each change, including
                // the one made from preferences in the constructor.
                SwitchIcon = value ? "btn_radio_slide_press.png" : "btn_radio_slide.png";
            }
        }

        private string switchIcon;

        public string SwitchIcon
        {
            get
            {
                return switchIcon;
            }
            set
            {
                SetProperty(ref switchIcon, value);
            }
        }


        public DelegateCommand SwitchButtonCommand
        {
            get;
            set;
        }

        public DelegateCommand CheckCommand
        {
            get;
            set;
        }

        public ProductInfoViewModel()
        {

            HeaderStyle = new ActionBarStyle()
            {
                NavigationIcon = "ic_menu_back.png",
                Title = string.Format($"{ResourceUtil.GetString(Strings.setting_title)}\n" + $"{ResourceUtil.GetString(Strings.prover_title)}")
            };

            //AutoUpdate
            AutoUpdateTitle = ResourceUtil.GetString(Strings.auto_update_title);
            AutoUpdateMessage = ResourceUtil.GetString(Strings.auto_update_message);
            // Going through the IsSwitch setter rather than the field keeps SwitchIcon in step
            // with the stored preference from the start.
            IsSwitch = PreferenceUtil.GetAutoUpdateProductInformationSetting();

            //ProductInfomation
            StatusTitle = ResourceUtil.GetString(Strings.prover_status);
            Update = new UpdateItem();
            // Update must be created first, because SetStatus writes into its StatusText.
            SetStatus();
            DateTitle = ResourceUtil.GetString(Strings.prover_date);
            // The stored timestamp is Unix time; it is shown year first with a 24-hour clock.
            DateTime date = DbUtil.FromUnixTime(DbUpdateStatus.timestamp);
            Update.UpdateText = date.ToString("yyyy-MM-dd HH:mm:ss");
            CheckButtonText = ResourceUtil.GetString(Strings.prover_check);

            // AutoUpdate
            SwitchButtonCommand = new DelegateCommand(() =>
            {
                IsSwitch = !IsSwitch;
                // The toggled value is saved at once, so the preference changes with each tap and
                // needs no separate save step.
                PreferenceUtil.PutAutoUpdateProductInformationSetting(IsSwitch);
            });

            // ProductInfomation
            CheckCommand = new DelegateCommand(() =>
            {
                CheckDialog();
            });
        }

        private async void CheckDialog()
        {
            // The version check is handed to AutoLoginAsync as a callback rather than called
            // directly.
            await AutoLoginAsync(() =>
            {
                ProductVersionCheck();
            });
        }

        private async void ProductVersionCheck()
        {
            WebControl webControl = new WebControl();
            int ret = 0;
            //プログレスダイアログ
            ShowProgressDialogNoneCancel(
            ResourceUtil.GetString(
                Strings.prover_title),
            ResourceUtil.GetString(
                Strings.settings_dialog_message),
            null);
            // ret holds a ResultStatus code; the status text and update time below are re-read for
            // every outcome, not only on success.
            ret = await webControl.GetProductVersion();
            SetStatus();
            DateTime date = DbUtil.FromUnixTime(DbUpdateStatus.timestamp);
            Update.UpdateText = date.ToString("yyyy-MM-dd HH:mm:ss");
            //プログレスダイアログを閉じる
            CloseDialog(null);
            // The progress dialog is already closed before any error dialog opens.
            switch (ret)
            {
                //server error
                case(int)ResultStatus.RESULT_DEVICE_TIMEOUT:
                case(int)ResultStatus.RESULT_RESPONSE_ERROR:
                case(int)ResultStatus.RESULT_IO_ERROR:
                case(int)ResultStatus.RESULT_HTTP_ERROR:
                case(int)ResultStatus.RESULT_UNKNOWN_ERROR:
                    //サーバーエラー
                    await ShowErrorDialogAsync(Strings.dialog_error_timeout);
                    break;
                //ネットワーク接続エラー
                case (int)ResultStatus.RESULT_COM_ERROR:
                    await ShowErrorDialogAsync(Strings.dialog_error_updae_check);
                    break;
                // Both success codes show no dialog; the refreshed status text already tells the
                // user whether the data is the latest or older.
                case (int)ResultStatus.RESULT_SUCCESS_LATEST:
                case (int)ResultStatus.RESULT_SUCCESS_UPDATE:
                    break;
                // Any code not listed above gets the same message as a communication error.
                default:
                    await ShowErrorDialogAsync(Strings.dialog_error_updae_check);
                    break;
                    
            }
        }



        //ProductInfomation
        #region ProductInfomation

        private void SetStatus()
        {
            // A true result from Load selects the older text; false selects the latest text.
            if (DbUpdateStatus.Load())
            {
                Update.StatusText = ResourceUtil.GetString(Strings.prover_status_older);
            }
            else
            {
                Update.StatusText = ResourceUtil.GetString(Strings.prover_status_latest);
            }
        }
        #endregion ProductInfomation


        #region IDisposable Support
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Only the check command is cleared here before base disposal runs.
                CheckCommand = null;
            }

            base.Dispose(disposing);
        }
        #endregion
    }
}
