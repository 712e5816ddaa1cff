/*
 * Runs a numeric keypad dialog that checks an entered ID against a password passed in through
 * Initialize. Initialize must run first: it loads the expected value and resets the entry to
 * "0000", the mistake count, the save checkbox and the first-input flag. The digit and backspace
 * commands edit BluetoothId, and the first keystroke of either replaces the default instead of
 * editing it. The positive command closes with Success on a match, optionally storing the entry
 * under the current inverter's serial number, and closes with Error after three mismatches.
 */
using static DriveWizard.Component.Utils.SmartOperatorUtil;
using DriveWizard.Component.Database;
using Drivewizard.Application;
using static DriveWizard.Application.ResourceDefine;
using DriveWizard.Base;
using DriveWizard.Utils;
using Prism.Commands;
using System.Collections.Generic;
using System.Text;
using Xamarin.Forms;
using Ixbeza.Xamarin.Framework.Base;
using DriveWizard.Component.IO.InverterControl.Data;

namespace DriveWizard.UI.Dialog
{
    public class BluetoothIdInputDialogViewModel : DialogViewModelBase
    {
        #region const~

        /// <summary>
        /// Only limits appending; the first keystroke after Initialize assigns its value as it is.
        /// </summary>
        private const int BLUETOOTH_ID_MAX_LENGTH = 4;
        private const string BLUETOOTH_ID_DEFAULT_VALUE = "0000";
        /// <summary>
        /// Mismatches one and two show a toast, and the third reaches this limit and closes the
        /// dialog with Error.
        /// </summary>
        private const int MAX_MISTAKE_PASS_COUNT = 3;

        public enum EnumBluetoothIdInputResult
        {
            None,
            Success,
            Close,
            Error,
        }

        /// <summary>
        /// Dictionary key that Initialize reads the expected password from.
        /// </summary>
        public const string BLUETOOTH_ID_PASS_KEY = "Pass";

        #endregion

        public string BluetoothIdSave { get; set; }

        /// <summary>
        /// Stays empty when Initialize gets no pass key, so in that case only an empty entry
        /// matches.
        /// </summary>
        private string mPassword = string.Empty;
        private string bluetoothId = string.Empty;
        public string BluetoothId
        {
            get => bluetoothId;
            set => SetProperty(ref bluetoothId, value);
        }
        private int MistakePassCount;
        /// <summary>
        /// True while BluetoothId still holds the default, so that the next digit or backspace
        /// replaces it instead of editing it.
        /// </summary>
        private bool isFirstInput;

        private string checkIcon;
        private bool isChaeckedBluetoothIdSave;

        public string CheckIcon
        {
            get => checkIcon;
            set => SetProperty(ref checkIcon, value);
        }

        public bool IsChaeckedBluetoothIdSave
        {
            get => isChaeckedBluetoothIdSave;
            set
            {
                SetProperty(ref isChaeckedBluetoothIdSave, value);

                // Because Initialize sets the flag to true, the dialog opens showing the "on"
                // icon.
                CheckIcon = value ? "btn_check_on.png" : "btn_check_off.png";
            }
        }

        #region Command

        public DelegateCommand BackspaceCommand { get; set; }
        public DelegateCommand<string> NumButtonCommand { get; set; }

        #endregion

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        public BluetoothIdInputDialogViewModel()
        {
            Title = ResourceUtil.GetString(Strings.dialog_input_password_title);
            PositiveButtonText = ResourceUtil.GetString(Strings.dialog_button_ok);

            BluetoothIdSave = ResourceUtil.GetString(Strings.dialog_save_password_check);

            PositiveCommand = new DelegateCommand(() =>
            {
                // Submitting the untouched default "0000" succeeds only if the expected password
                // is also "0000".
                if (BluetoothId == mPassword)
                {
                    if (isChaeckedBluetoothIdSave)
                    {
                        // The save runs before closing, so a failed save only shows a toast and
                        // the dialog still closes with Success.
                        SavePass();
                    }
                    CloseDialog(EnumBluetoothIdInputResult.Success);
                }
                else
                {
                    MistakePassCount++;
                    if (MistakePassCount >= MAX_MISTAKE_PASS_COUNT)
                    {
                        CloseDialog(EnumBluetoothIdInputResult.Error);
                    }
                    else
                    {
                        ToastUtil.ShowToast(Strings.toast_error_password_mismatch);
                    }
                }

            });

            NegativeCommand = new DelegateCommand(() =>
            {
                CloseDialog(EnumBluetoothIdInputResult.Close);
            });

            BackspaceCommand = new DelegateCommand(() =>
            {
                // For example, right after Initialize a backspace clears "0000" to empty rather
                // than trimming it to "000".
                if (isFirstInput)
                {
                    isFirstInput = false;
                    BluetoothId = string.Empty;
                    return;
                }
                // This guard keeps Substring from being called with a length of -1 on an empty
                // string.
                if (!string.IsNullOrWhiteSpace(BluetoothId))
                {
                    BluetoothId = BluetoothId.Substring(0, BluetoothId.Length - 1);
                }
            });

            NumButtonCommand = new DelegateCommand<string>(NumDelegateCommand);
        }

        public override void Initialize(Dictionary<string, object> param)
        {
            // The stored value must be a string; any other type makes the cast throw.
            if (param != null && param.ContainsKey(BLUETOOTH_ID_PASS_KEY))
            {
                mPassword = (string)param[BLUETOOTH_ID_PASS_KEY];

            }
            BluetoothId = BLUETOOTH_ID_DEFAULT_VALUE;
            MistakePassCount = 0;
            IsChaeckedBluetoothIdSave = true;
            isFirstInput = true;
        }

        /// <summary>
        /// 番号ボタン押下.
        /// </summary>
        /// <param name="value">入力値.</param>
        public void NumDelegateCommand(string value)
        {
            // Null or empty input is ignored and leaves isFirstInput unchanged.
            if (value == null || value == string.Empty)
            {
                return;
            }

            if (isFirstInput)
            {
                isFirstInput = false;
                BluetoothId = value;
            }
            else
            {
                // For example, "12" plus "3" gives "123", while any digit pressed at "1234" is
                // dropped.
                if (BluetoothId.Length < BLUETOOTH_ID_MAX_LENGTH)
                {
                    BluetoothId += value;
                }
            }
        }
        public void CheckedBluetoothIdSave()
        {
            // The toggle goes through the property so that CheckIcon updates as well.
            IsChaeckedBluetoothIdSave = IsChaeckedBluetoothIdSave ? false : true;
        }

        private void SavePass()
        {
            bool result = true;
            InverterConnectionHistoryData connectionHisotryData = new InverterConnectionHistoryData();
            connectionHisotryData.SerialNo = Drivewizard.Application.InverterInformation.GetInstance().GetInverterInfo().GetSerialNo();
            connectionHisotryData.Password = BluetoothId;

            // When this serial has no stored password and the table already holds 100 or more
            // records, the oldest password is deleted first; a serial that already has one skips
            // the delete.
            if (StringUtils.IsEmpty(DbInverterConnectionInfo.GetInverterPassword(connectionHisotryData.SerialNo)) &&
                DbInverterConnectionInfo.GetRecordCount() >= 100)
            {
                result = DbInverterConnectionInfo.DeleteOlderPassword();
            }

            // The insert runs only if the delete, when it was needed, succeeded; either failure
            // shows the same toast.
            if (result)
            {
                result = DbInverterConnectionInfo.InsertInverterConnectionInfo(connectionHisotryData);
            }

            if (!result)
            {
                ToastUtil.ShowToast(Strings.toast_error_password_savd);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The keypad commands are released here before the base class disposes the rest.
                BackspaceCommand = null;
                NumButtonCommand = null;
            }
            base.Dispose(disposing);
        }
    }
}
