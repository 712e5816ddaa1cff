/*
 * Drives the dialog flows through which a view model reads, edits and writes inverter parameters
 * from several kinds of rows: monitors, parameter-setting rows, favorites, verify rows and history
 * rows. Each editing flow follows one sequence. It shows a progress dialog, reads limits or
 * selectable values from the inverter, closes the progress dialog, opens an edit dialog, checks
 * editability again, writes the value and records a history entry. Successful writes from the
 * setting and favorite flows also replace UndoLineData and enable the undo menu item. Subclasses
 * plug in monitor reloading through the virtual hooks.
 */
using Drivewizard.Application;
using static DriveWizard.Application.ResourceDefine;
using DriveWizard.Component.Database;
using DriveWizard.Component.IO.InverterControl;
using DriveWizard.Component.Memobus.Data;
using DriveWizard.Component.Memobus.Utils;
using DriveWizard.UI.Dialog;
using DriveWizard.UI.Fragment.Basic.Base;
using DriveWizard.Utils;
using DriveWizard.Utils.DataItem;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ixbeza.Xamarin.Framework.Base;

namespace DriveWizard.UI.Fragment.SmartOperator.Base
{
    /// <summary>
    /// Base for smart-operator view models, relying on the connection base for dialogs, progress
    /// display, inverter reads and writes and history recording. Each progress dialog opened here
    /// is closed with CloseDialog(null) right after its awaited inverter call, before any following
    /// toast, error dialog or edit dialog is shown.
    /// </summary>
    public class SmartOperatorViewModelBase : InverterConnectionViewModelBase
    {
        /// <summary>
        /// Snapshot of the last successful write made through the setting or favorite flows:
        /// parameter number, key, new value, old value and display attributes. Each such write
        /// replaces it, while the verify and history flows never touch it. It keeps its previous
        /// contents when the undo menu item M0007 is absent.
        /// </summary>
        protected ParameterLineData UndoLineData;

        /// <summary>
        /// Hook awaited only after a successful history write-back, before UpdateMonitorData, so a
        /// subclass can re-read monitor values first. The default only returns a one-millisecond
        /// delay, giving callers a real Task to await.
        /// </summary>
        protected virtual Task ReloadMonitorDataAsync()
        {
            return Task.Delay(1);
        }

        /// <summary>
        /// Empty hook for subclasses; nothing in this class calls it.
        /// </summary>
        protected virtual void RestartMonitor()
        {

        }

        /// <summary>
        /// Opens the monitor detail dialog D0126 with parameters built from the row.
        /// ShowDialogParameterNo holds the row's parameter number only while that dialog is open,
        /// because the result callback resets it to an empty string whatever the result.
        /// </summary>
        protected void ShowParameterDialogForMonitor(ParameterMonitorData data)
        {
            ShowDialogParameterNo = data.ParameterNo;
            Dictionary<string, object> parameters = CreateMonitorDetailParameter(data);
            ShowDialog("D0126", parameters, res =>
            {
                ShowDialogParameterNo = string.Empty;
            });
        }

        /// <summary>
        /// Edit flow for parameter-setting rows. Rows whose DataType is not MonitorData are
        /// ignored, and rows whose line data is not editable get only a toast. The dialog type
        /// picks the path: textbox reads max, min and default and opens a numeric dialog, radio
        /// reads the selectable values and opens a choice dialog, and link only reports why it
        /// cannot be edited. Any other dialog type does nothing.
        /// </summary>
        protected async Task ShowParameterDialogForParameterSettingAsync(ParameterMonitorData data)
        {
            if (data.DataType == ParameterMonitorData.MonitorDataType.MonitorData)
            {
                if (!data.LineData.IsEdit())
                {
                    ToastUtil.ShowToast(Strings.toast_parameter_can_not_edit);
                    return;
                }

                int dialogType = data.LineData.GetDialogType();
                // Read before any dialog opens; it later chooses between the two numeric dialogs.
                int NumberDisplayFormat = data.LineData.GetNumberDisplayFormat();
                if (dialogType == ParameterLineData.DIALOG_TYPE_TEXTBOX)
                {
                    // Progress text for the read; it is closed right after the read returns,
                    // whatever the result.
                    ShowProgressDialogNoneCancel(ResourceUtil.GetString(Strings.dialog_progress_acquisition_of_data), string.Empty);
                    // Reads the allowed range and default for this parameter; the numeric dialog
                    // is only built once these are on the line data.
                    TargetParameterSettingValueData settingData = await ReadSettingValueDetail(data.ParameterNo);
                    CloseDialog(null);
                    // Success opens the dialog, Cancel ends silently, and any other result shows
                    // the generic cannot-open-dialog error.
                    switch (settingData.GetResult())
                    {
                        case Component.Memobus.Constants.Result.Success:
                            // Stores the inverter's max, min and default on the row's own line
                            // data, so the clone taken next carries them into the dialog.
                            data.LineData.SetParameterEditDialogValue(settingData.GetMaxValue(), settingData.GetMinValue(),
                                        settingData.GetDefaultValue());
                            // Captured before the dialog opens, so the history entry and undo
                            // snapshot record the value the row held before editing.
                            int oldValue = data.LineData.GetParameterValue();
                            // The dialog receives a clone rather than the row's line data object,
                            // and the value to write is taken from what the dialog returns.
                            ParameterLineData editData = data.LineData.Clone();
                            // key_should_value_change is true only in this flow; the favorite and
                            // verify flows pass false.
                            Dictionary<string, object> parameters = new Dictionary<string, object>
                            {
                                {"key_data_order", editData },
                                { "key_should_value_change", true }
                            };
                            // Display format 0 selects dialog D01062, and any other format selects
                            // D01063.
                            string dialogKey = NumberDisplayFormat == 0 ? "D01062" : "D01063";
                            // A write is attempted only when the dialog returns a dictionary
                            // holding a ParameterLineData under the exact key
                            // Key_ret_parameter_data; any other result, including null, ends the
                            // flow with nothing written.
                            if (await ShowDialogAsync(dialogKey, parameters) is Dictionary<string, object> resDict &&
                            resDict.ContainsKey("Key_ret_parameter_data") &&
                            resDict["Key_ret_parameter_data"] is ParameterLineData resData)
                            {
                                // The row's edit and enabled flags are read again after the dialog
                                // closes. A row that is no longer editable gets the toast, and an
                                // editable but disabled row gets the monitoring notice.
                                if (data.LineData.IsEdit() && data.LineData.IsEnabled())
                                {
                                    // Taken from the dialog's returned line data, not from the
                                    // row.
                                    int writeValue = resData.GetParameterValue();
                                    ShowProgressDialogNoneCancel(ResourceUtil.GetString(Strings.dialog_progress_parameter_settings), string.Empty);
                                    // Writes the raw integer to the inverter and returns a Result
                                    // code compared below.
                                    int writeResult = await WriteParameter(data.ParameterNo, writeValue);
                                    CloseDialog(null);
                                    // Only Success and Failure are handled. Any other
                                    // write result closes the progress dialog silently, with no
                                    // history entry.
                                    if (writeResult == Component.Memobus.Constants.Result.Success)
                                    {
                                        // Old and new values go into history as decimal strings,
                                        // together with the formatting fields needed to show them
                                        // again. Example: old 50 and new 60 are stored as "50" and
                                        // "60".
                                        RegistWriteParamHistory(data.LineData.GetParameterSrgKey(), oldValue.ToString(),
                                            writeValue.ToString(), data.LineData.GetDialogType(), data.LineData.GetUnitId(), data.LineData.GetDecimalPoint(),
                                            data.LineData.GetNumberDisplayFormat(), data.LineData.IsZeroPadding(),data.LineData.GetNumberOfDigits());
                                        // Only a successful write replaces the undo snapshot and
                                        // enables the undo menu.
                                        CreateUndoData(data.LineData, oldValue, writeValue);
                                    }
                                    else if (writeResult == Component.Memobus.Constants.Result.Failure)
                                    {
                                        // Failure is reported as a write error and leaves
                                        // UndoLineData as it was.
                                        await ShowErrorDialogAsync(Strings.dialog_error_parameter_write_inverter);
                                    }
                                }
                                else if (!data.LineData.IsEdit())
                                {
                                    ToastUtil.ShowToast(Strings.toast_parameter_can_not_edit);
                                }
                                else if (!data.LineData.IsEnabled())
                                {
                                    await ShowErrorDialogAsync(Strings.dialog_information_notify_monitoring);
                                }
                            }
                            break;
                        case Component.Memobus.Constants.Result.Cancel:
                            break;
                        default:
                            // Covers every result except Success and Cancel from the settings
                            // read.
                            await ShowErrorDialogAsync(Strings.dialog_error_show_setting_dialog);
                            break;
                    }
                }
                else if (dialogType == ParameterLineData.DIALOG_TYPE_RADIO)
                {
                    ShowProgressDialogNoneCancel(ResourceUtil.GetString(Strings.dialog_progress_acquisition_of_data), string.Empty);
                    // Reads the list of values this parameter accepts, plus its default.
                    TargetParameterSettingValueData settingData = await ReadParameterSelectableValue(data.ParameterNo);
                    // Closed before the result is examined, so the Cancel and error paths need no
                    // cleanup of their own.
                    CloseDialog(null);
                    switch (settingData.GetResult())
                    {
                        case Component.Memobus.Constants.Result.Cancel:
                            break;
                        case Component.Memobus.Constants.Result.Success:
                            // Pairs each raw selectable value with its display text for this row.
                            List<EditParameterData> selectDatas = GetSelectableValueName(data.LineData, settingData.GetSelectionList());
                            // The default entry is the first whose raw value equals the inverter's
                            // default. If none matches, defaultValue is null and no entry is
                            // marked as default. Example: values 0, 1 and 2 with default 1 mark
                            // the entry for 1.
                            EditParameterData defaultData = selectDatas.FirstOrDefault(x => x.GetValue() == settingData.GetDefaultValue());
                            string defaultValue = defaultData?.GetDisplayValue();
                            List<ParameterSelectData> radioGroupSourceData = new List<ParameterSelectData>();
                            foreach (EditParameterData selectData in selectDatas)
                            {
                                // IsSelected marks the entry equal to the row's current value, so
                                // with current value 2 in that example the entry for 2 starts
                                // checked. The IsNullOrWhiteSpace guard keeps a missing or blank
                                // default from matching entries whose display text is blank.
                                radioGroupSourceData.Add(new ParameterSelectData
                                {
                                    ParameterData = selectData,
                                    IsSelected = selectData.GetValue() == data.LineData.GetParameterValue(),
                                    IsDefaultValue = !string.IsNullOrWhiteSpace(defaultValue) ? selectData.GetDisplayValue().Equals(defaultValue) : false
                                });
                            }
                            // The dialog's number and title come from a clone of the row.
                            ParameterMonitorData mData = data.Clone();
                            Dictionary<string, object> parameters = new Dictionary<string, object>
                            {
                                {"ParameterNo", mData.ParameterNo },
                                {"ParameterTitle", mData.ParameterTitle },
                                {"ParameterSelectDatas", radioGroupSourceData }
                            };
                            // Only a ParameterSelectData result leads to a write; anything else
                            // ends the flow.
                            if (await ShowDialogAsync("D0107", parameters) is ParameterSelectData resData)
                            {
                                if (data.LineData.IsEdit() && data.LineData.IsEnabled())
                                {
                                    // Parameters that MemobusUtils reports as initialize
                                    // parameters show the initialize progress text instead of the
                                    // normal setting text.
                                    string progress = MemobusUtils.IsInitializeParamNo(data.ParameterNo) ? Strings.dialog_progress_initialize : Strings.dialog_progress_parameter_settings;
                                    ShowProgressDialogNoneCancel(ResourceUtil.GetString(progress), string.Empty);
                                    // In this path the old value is read after the dialog, from
                                    // the row's line data.
                                    int oldValue = data.LineData.GetParameterValue();
                                    int writeValue = resData.ParameterData.GetValue();
                                    // Writes the raw value of the chosen entry, the same number
                                    // held in writeValue.
                                    int writeResult = await WriteParameter(data.ParameterNo, resData.ParameterData.GetValue());
                                    CloseDialog(null);
                                    if (writeResult == Component.Memobus.Constants.Result.Success)
                                    {
                                        RegistWriteParamHistory(data.LineData.GetParameterSrgKey(), oldValue.ToString(),
                                            writeValue.ToString(), data.LineData.GetDialogType(), data.LineData.GetUnitId(), data.LineData.GetDecimalPoint(),
                                            data.LineData.GetNumberDisplayFormat(), data.LineData.IsZeroPadding(), data.LineData.GetNumberOfDigits());
                                        CreateUndoData(data.LineData, oldValue, writeValue);
                                    }
                                    else if (writeResult == Component.Memobus.Constants.Result.Failure)
                                    {
                                        await ShowErrorDialogAsync(Strings.dialog_error_parameter_write_inverter);
                                    }
                                }
                                else if (!data.LineData.IsEdit())
                                {
                                    ToastUtil.ShowToast(Strings.toast_parameter_can_not_edit);
                                }
                                else if (!data.LineData.IsEnabled())
                                {
                                    await ShowErrorDialogAsync(Strings.dialog_information_notify_monitoring);
                                }
                            }
                            break;
                        default:
                            await ShowErrorDialogAsync(Strings.dialog_error_show_setting_dialog);
                            break;
                    }
                }
                else if (dialogType == ParameterLineData.DIALOG_TYPE_LINK)
                {
                    // Link rows are never edited here. Rows with the A2 prefix get the
                    // favorite-cannot-edit toast, and all others get the generic dialog error.
                    if (data.LineData.IsPrefixA2())
                    {
                        ToastUtil.ShowToast(Strings.toast_favorite_parameter_can_not_edit);
                    }
                    else
                    {
                        await ShowErrorDialogAsync(Strings.dialog_error_show_setting_dialog);
                    }
                }
            }
        }

        /// <summary>
        /// Edit flow for favorite rows, with no DataType filter. Parameter numbers starting with u
        /// or U open the read-only monitor detail dialog. All others go through textbox and radio
        /// paths like those of the setting flow, and no other dialog type is handled.
        /// </summary>
        protected async Task ShowParameterDialogForFavoriteAsync(ParameterMonitorData data)
        {
            // ToLower makes the u prefix test case-insensitive; it reads the line data's parameter
            // number, not the row's ParameterNo.
            if (data.LineData.GetParameterNo().ToLower().StartsWith("u"))
            {
                ShowParameterDialogForMonitor(data);
            }
            else
            {
                // Only the line data's own edit flag is checked here; no show/hide state is read
                // from the inverter.
                if (!data.LineData.IsEdit())
                {
                    ToastUtil.ShowToast(Strings.toast_parameter_can_not_edit);
                    return;
                }

                int dialogType = data.LineData.GetDialogType();
                int NumberDisplayFormat = data.LineData.GetNumberDisplayFormat();
                if (dialogType == ParameterLineData.DIALOG_TYPE_TEXTBOX)
                {

                    ShowProgressDialogNoneCancel(ResourceUtil.GetString(Strings.dialog_progress_acquisition_of_data), string.Empty);
                    TargetParameterSettingValueData settingData = await ReadSettingValueDetail(data.ParameterNo);
                    CloseDialog(null);
                    switch (settingData.GetResult())
                    {
                        case Component.Memobus.Constants.Result.Success:
                            // Range and default are stored on the row before cloning, as in the
                            // setting flow.
                            data.LineData.SetParameterEditDialogValue(settingData.GetMaxValue(), settingData.GetMinValue(),
                               settingData.GetDefaultValue());
                            int oldValue = data.LineData.GetParameterValue();
                            ParameterLineData editData = data.LineData.Clone();
                            // key_should_value_change is false here, unlike the setting flow.
                            Dictionary<string, object> parameters = new Dictionary<string, object>
                            {
                                {"key_data_order", editData },
                                { "key_should_value_change", false }
                            };
                            string dialogKey = NumberDisplayFormat == 0 ? "D01062" : "D01063";
                            if (await ShowDialogAsync(dialogKey, parameters) is Dictionary<string, object> resDict &&
                            resDict.ContainsKey("Key_ret_parameter_data") &&
                            resDict["Key_ret_parameter_data"] is ParameterLineData resData)
                            {
                                // Flags are checked again after the dialog, with the same toast
                                // and notice as the setting flow.
                                if (data.LineData.IsEdit() && data.LineData.IsEnabled())
                                {
                                    int writeValue = resData.GetParameterValue();
                                    ShowProgressDialogNoneCancel(ResourceUtil.GetString(Strings.dialog_progress_parameter_settings), string.Empty);
                                    int writeResult = await WriteParameter(data.ParameterNo, writeValue);
                                    CloseDialog(null);
                                    if (writeResult == Component.Memobus.Constants.Result.Success)
                                    {
                                        RegistWriteParamHistory(data.LineData.GetParameterSrgKey(), oldValue.ToString(),
                                            writeValue.ToString(), data.LineData.GetDialogType(), data.LineData.GetUnitId(), data.LineData.GetDecimalPoint(),
                                            data.LineData.GetNumberDisplayFormat(), data.LineData.IsZeroPadding(), data.LineData.GetNumberOfDigits());
                                        // Only a successful write replaces the undo snapshot.
                                        CreateUndoData(data.LineData, oldValue, writeValue);
                                    }
                                    else if (writeResult == Component.Memobus.Constants.Result.Failure)
                                    {
                                        await ShowErrorDialogAsync(Strings.dialog_error_parameter_write_inverter);
                                    }
                                }
                                else if (!data.LineData.IsEdit())
                                {
                                    ToastUtil.ShowToast(Strings.toast_parameter_can_not_edit);
                                }
                                else if (!data.LineData.IsEnabled())
                                {
                                    await ShowErrorDialogAsync(Strings.dialog_information_notify_monitoring);
                                }
                            }
                            break;
                        case Component.Memobus.Constants.Result.Cancel:
                            break;
                        default:
                            await ShowErrorDialogAsync(Strings.dialog_error_show_setting_dialog);
                            break;
                    }
                }
                else if (dialogType == ParameterLineData.DIALOG_TYPE_RADIO)
                {
                    ShowProgressDialogNoneCancel(ResourceUtil.GetString(Strings.dialog_progress_acquisition_of_data), string.Empty);
                    // The selection list and default display text are resolved while the progress
                    // dialog is still open, before the read result is checked.
                    TargetParameterSettingValueData settingData = await ReadParameterSelectableValue(data.ParameterNo);
                    List<EditParameterData> selectDatas = GetSelectableValueName(data.LineData, settingData.GetSelectionList());
                    // Null when no selectable value equals the inverter's default.
                    string defaultValue = selectDatas.FirstOrDefault(x => x.GetValue() == settingData.GetDefaultValue())?.GetDisplayValue();
                    CloseDialog(null);
                    switch (settingData.GetResult())
                    {
                        case Component.Memobus.Constants.Result.Cancel:
                            break;
                        case Component.Memobus.Constants.Result.Success:
                            List<ParameterSelectData> radioGroupSourceData = new List<ParameterSelectData>();
                            foreach (EditParameterData selectData in selectDatas)
                            {
                                // When defaultValue is null, Equals returns false for every entry,
                                // so none is marked as default. This path has no blank-text guard
                                // like the one in the setting flow.
                                radioGroupSourceData.Add(new ParameterSelectData
                                {
                                    ParameterData = selectData,
                                    IsSelected = selectData.GetValue() == data.LineData.GetParameterValue(),
                                    IsDefaultValue = selectData.GetDisplayValue().Equals(defaultValue)
                                });
                            }
                            ParameterMonitorData mData = data.Clone();
                            Dictionary<string, object> parameters = new Dictionary<string, object>
                            {
                                {"ParameterNo", mData.ParameterNo },
                                {"ParameterTitle", mData.ParameterTitle },
                                {"ParameterSelectDatas", radioGroupSourceData }
                            };
                            // This radio path writes straight after the dialog returns, without
                            // checking IsEdit or IsEnabled again.
                            if (await ShowDialogAsync("D0107", parameters) is ParameterSelectData resData)
                            {
                                // Initialize parameters show the initialize progress text during
                                // the write.
                                string progress = MemobusUtils.IsInitializeParamNo(data.ParameterNo) ? Strings.dialog_progress_initialize : Strings.dialog_progress_parameter_settings;
                                ShowProgressDialogNoneCancel(ResourceUtil.GetString(progress), string.Empty);
                                int oldValue = data.LineData.GetParameterValue();
                                int writeValue = resData.ParameterData.GetValue();
                                int writeResult = await WriteParameter(data.ParameterNo, resData.ParameterData.GetValue());
                                CloseDialog(null);
                                if (writeResult == Component.Memobus.Constants.Result.Success)
                                {
                                    RegistWriteParamHistory(data.LineData.GetParameterSrgKey(), oldValue.ToString(),
                                        writeValue.ToString(), data.LineData.GetDialogType(), data.LineData.GetUnitId(), data.LineData.GetDecimalPoint(),
                                        data.LineData.GetNumberDisplayFormat(), data.LineData.IsZeroPadding(), data.LineData.GetNumberOfDigits());
                                    // A successful favorite radio write also replaces the undo
                                    // snapshot.
                                    CreateUndoData(data.LineData, oldValue, writeValue);
                                }
                                else if (writeResult == Component.Memobus.Constants.Result.Failure)
                                {
                                    await ShowErrorDialogAsync(Strings.dialog_error_parameter_write_inverter);
                                }
                            }
                            break;
                        default:
                            await ShowErrorDialogAsync(Strings.dialog_error_show_setting_dialog);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Edit flow for verify rows. Instead of the line data's flags, it asks the inverter for
        /// the parameter's show/hide state twice, once before any dialog opens and again after the
        /// user confirms. It writes only if the second read reports the parameter as both editable
        /// and shown. A cancelled read at either point ends the flow silently, and this path never
        /// creates undo data.
        /// </summary>
        protected async Task ShowParameterDialogForVerifyAsync(ParameterMonitorData data)
        {
            ParameterLineData lineData = data.LineData;
            int dialogType = lineData.GetDialogType();
            // Read up front; it picks between the two numeric dialogs, as in the other flows.
            int numberDisplayFormat = lineData.GetNumberDisplayFormat();
            ShowProgressDialogNoneCancel(ResourceUtil.GetString(Strings.dialog_progress_acquisition_of_data), string.Empty);
            // The checks run in order: cancelled read, read error, not editable (toast), not shown
            // (monitoring notice). The first match ends the flow before any settings are read.
            ShowHideData showHideData = await InverterModel.GetParameterShowHideAsync(lineData.GetParameterNo());
            CloseDialog(null);
            if (showHideData.GetResult() == InverterEvent.Event.READ_CANCEL_SHOW_HIDE)
            {
                return;
            }
            if (showHideData.GetResult() == InverterEvent.Event.READ_ERROR_SHOW_HIDE)
            {
                await ShowErrorDialogAsync(Strings.dialog_error_show_setting_dialog);
                return;
            }
            else if (!showHideData.IsEdit())
            {
                ToastUtil.ShowToast(Strings.toast_parameter_can_not_edit);
                return;
            }
            else if (!showHideData.IsShow())
            {
                await ShowErrorDialogAsync(Strings.dialog_information_notify_monitoring);
                return;
            }

            if (dialogType == ParameterLineData.DIALOG_TYPE_TEXTBOX)
            {
                ShowProgressDialogNoneCancel(ResourceUtil.GetString(Strings.dialog_progress_acquisition_of_data), string.Empty);
                // Same settings read as the other textbox paths, started only after the first
                // show/hide check has passed.
                TargetParameterSettingValueData settingData = await ReadSettingValueDetail(data.ParameterNo);
                CloseDialog(null);
                switch (settingData.GetResult())
                {
                    case Component.Memobus.Constants.Result.Success:
                        // Stores range and default on the line data before it is cloned for the
                        // dialog.
                        data.LineData.SetParameterEditDialogValue(settingData.GetMaxValue(), settingData.GetMinValue(), settingData.GetDefaultValue());
                        int oldValue = data.LineData.GetParameterValue();
                        ParameterLineData editData = data.LineData.Clone();
                        // key_should_value_change is false, as in the favorite flow.
                        Dictionary<string, object> parameters = new Dictionary<string, object>
                        {
                            {"key_data_order", editData },
                            { "key_should_value_change", false }
                        };
                        // Display format 0 selects D01062, any other format D01063.
                        string dialogKey = numberDisplayFormat == 0 ? "D01062" : "D01063";
                        if (await ShowDialogAsync(dialogKey, parameters) is Dictionary<string, object> resDict &&
                        resDict.ContainsKey("Key_ret_parameter_data") &&
                        resDict["Key_ret_parameter_data"] is ParameterLineData editLineData)
                        {
                            ShowProgressDialogNoneCancel(ResourceUtil.GetString(Strings.dialog_progress_parameter_settings), string.Empty);
                            // Second show/hide read after the dialog, so the write follows the
                            // state the inverter reports at confirmation time.
                            showHideData = await InverterModel.GetParameterShowHideAsync(lineData.GetParameterNo());
                            CloseDialog(null);
                            // A cancelled read returns with nothing written and no message.
                            if (showHideData.GetResult() == InverterEvent.Event.READ_CANCEL_SHOW_HIDE)
                            {
                                return;
                            }
                            // A failed re-read is reported as a write error, not as the
                            // open-dialog error used for the first read.
                            if (showHideData.GetResult() == InverterEvent.Event.READ_ERROR_SHOW_HIDE)
                            {
                                await ShowErrorDialogAsync(Strings.dialog_error_parameter_write_inverter);
                                return;
                            }
                            else if (showHideData.IsEdit() && showHideData.IsShow())
                            {
                                // The value comes from the line data the dialog returned.
                                int writeValue = editLineData.GetParameterValue();
                                ShowProgressDialogNoneCancel(ResourceUtil.GetString(Strings.dialog_progress_parameter_settings), string.Empty);
                                int writeResult = await WriteParameter(data.ParameterNo, writeValue);
                                CloseDialog(null);
                                if (writeResult == Component.Memobus.Constants.Result.Success)
                                {
                                    // The history key is looked up in the database by parameter
                                    // number instead of being read from the row's line data.
                                    RegistWriteParamHistory(DbOperationParameterSetting.GetParameterSrgKey(data.LineData.GetParameterNo()), oldValue.ToString(),
                                        writeValue.ToString(), data.LineData.GetDialogType(), data.LineData.GetUnitId(), data.LineData.GetDecimalPoint(),
                                        data.LineData.GetNumberDisplayFormat(), data.LineData.IsZeroPadding(), data.LineData.GetNumberOfDigits());
                                }
                                else if (writeResult == Component.Memobus.Constants.Result.Failure)
                                {
                                    await ShowErrorDialogAsync(Strings.dialog_error_parameter_write_inverter);
                                }
                            }
                            else if (!showHideData.IsEdit())
                            {
                                ToastUtil.ShowToast(Strings.toast_parameter_can_not_edit);
                            }
                            else if (!showHideData.IsShow())
                            {
                                await ShowErrorDialogAsync(Strings.dialog_information_notify_monitoring);
                            }
                        }
                        break;
                    case Component.Memobus.Constants.Result.Cancel:
                        break;
                    default:
                        await ShowErrorDialogAsync(Strings.dialog_error_show_setting_dialog);
                        break;
                }
            }
            else if (dialogType == ParameterLineData.DIALOG_TYPE_RADIO)
            {
                ShowProgressDialogNoneCancel(ResourceUtil.GetString(Strings.dialog_progress_acquisition_of_data), string.Empty);
                // Selectable values and default text are resolved before the progress dialog
                // closes and before the result is checked, as in the favorite flow.
                TargetParameterSettingValueData settingData = await ReadParameterSelectableValue(data.ParameterNo);
                List<EditParameterData> selectDatas = GetSelectableValueName(data.LineData, settingData.GetSelectionList());
                string defaultValue = selectDatas.FirstOrDefault(x => x.GetValue() == settingData.GetDefaultValue())?.GetDisplayValue();
                CloseDialog(null);
                switch (settingData.GetResult())
                {
                    case Component.Memobus.Constants.Result.Cancel:
                        break;
                    case Component.Memobus.Constants.Result.Success:
                        // Entries are marked as selected and default exactly as in the favorite
                        // radio path, with no blank-text guard.
                        List<ParameterSelectData> radioGroupSourceData = new List<ParameterSelectData>();
                        foreach (EditParameterData selectData in selectDatas)
                        {
                            radioGroupSourceData.Add(new ParameterSelectData
                            {
                                ParameterData = selectData,
                                IsSelected = selectData.GetValue() == data.LineData.GetParameterValue(),
                                IsDefaultValue = selectData.GetDisplayValue().Equals(defaultValue)
                            });
                        }
                        ParameterMonitorData mData = data.Clone();
                        Dictionary<string, object> parameters = new Dictionary<string, object>
                        {
                            {"ParameterNo", mData.ParameterNo },
                            {"ParameterTitle", mData.ParameterTitle },
                            {"ParameterSelectDatas", radioGroupSourceData }
                        };
                        // Any result that is not a ParameterSelectData ends the flow without a
                        // second show/hide read.
                        object selectResData = await ShowDialogAsync("D0107", parameters);
                        if (selectResData is ParameterSelectData resData)
                        {
                            // Kept in a local because the same text is shown twice: during the
                            // re-read and again during the write.
                            string resourceId = MemobusUtils.IsInitializeParamNo(data.ParameterNo) ? Strings.dialog_progress_initialize : Strings.dialog_progress_parameter_settings;
                            ShowProgressDialogNoneCancel(ResourceUtil.GetString(resourceId), string.Empty);
                            // Show/hide is re-read after the choice, as in the textbox path.
                            showHideData = await InverterModel.GetParameterShowHideAsync(lineData.GetParameterNo());
                            CloseDialog(null);
                            if (showHideData.GetResult() == InverterEvent.Event.READ_CANCEL_SHOW_HIDE)
                            {
                                return;
                            }
                            else if (showHideData.GetResult() == InverterEvent.Event.READ_ERROR_SHOW_HIDE)
                            {
                                await ShowErrorDialogAsync(Strings.dialog_error_parameter_write_inverter);
                                return;
                            }
                            else if (showHideData.IsEdit() && showHideData.IsShow())
                            {
                                // A second progress dialog with the same text covers the write
                                // itself.
                                ShowProgressDialogNoneCancel(ResourceUtil.GetString(resourceId), string.Empty);
                                // The old value is read after the dialog, from the row's line
                                // data.
                                int oldValue = data.LineData.GetParameterValue();
                                int writeValue = resData.ParameterData.GetValue();
                                int writeResult = await WriteParameter(data.ParameterNo, resData.ParameterData.GetValue());
                                CloseDialog(null);
                                if (writeResult == Component.Memobus.Constants.Result.Success)
                                {
                                    // History key is again looked up by parameter number, and no
                                    // undo data is created.
                                    RegistWriteParamHistory(DbOperationParameterSetting.GetParameterSrgKey(data.LineData.GetParameterNo()), oldValue.ToString(),
                                        writeValue.ToString(), data.LineData.GetDialogType(), data.LineData.GetUnitId(), data.LineData.GetDecimalPoint(),
                                        data.LineData.GetNumberDisplayFormat(), data.LineData.IsZeroPadding(), data.LineData.GetNumberOfDigits());
                                }
                                else if (writeResult == Component.Memobus.Constants.Result.Failure)
                                {
                                    await ShowErrorDialogAsync(Strings.dialog_error_parameter_write_inverter);
                                }
                            }
                            else if (!showHideData.IsEdit())
                            {
                                ToastUtil.ShowToast(Strings.toast_parameter_can_not_edit);
                            }
                            else if (!showHideData.IsShow())
                            {
                                await ShowErrorDialogAsync(Strings.dialog_information_notify_monitoring);
                            }
                        }
                        break;
                    default:
                        await ShowErrorDialogAsync(Strings.dialog_error_show_setting_dialog);
                        break;
                }
            }
        }

        /// <summary>
        /// Undo flow for history rows. After the same show/hide checks as the verify flow, dialog
        /// D0108 shows the stored old and new values. A true result re-checks show/hide, writes the
        /// stored old value back to the inverter, records a reversed history entry and refreshes
        /// monitors.
        /// </summary>
        protected async Task ShowParameterDialogForHistoryAsync(object rowData)
        {
            ShowProgressDialogNoneCancel(ResourceUtil.GetString(Strings.dialog_progress_acquisition_of_data), string.Empty);
            // Callers must pass a ParameterMonitorData, because the result of this cast is
            // dereferenced on the next line.
            ParameterMonitorData data = rowData as ParameterMonitorData;
            // Show/hide is read by the row's ParameterNo, with the same order of checks as the
            // verify flow.
            ShowHideData showHideData = await InverterModel.GetParameterShowHideAsync(data.ParameterNo);
            CloseDialog(null);
            if (showHideData.GetResult() == InverterEvent.Event.READ_CANCEL_SHOW_HIDE)
            {
                return;
            }
            else if (showHideData.GetResult() == InverterEvent.Event.READ_ERROR_SHOW_HIDE)
            {
                await ShowErrorDialogAsync(Strings.dialog_error_show_setting_dialog);
                return;
            }
            else if (!showHideData.IsEdit())
            {
                ToastUtil.ShowToast(Strings.toast_parameter_can_not_edit);
                return;
            }
            else if (!showHideData.IsShow())
            {
                await ShowErrorDialogAsync(Strings.dialog_information_notify_monitoring);
                return;
            }

            // The confirmation dialog gets the row's old and current values.
            Dictionary<string, object> parameters = new Dictionary<string, object>
            {
                {"ParameterOldValue", data.ParameterOldValue },
                { "ParameterNewValue", data.ParameterValue }
            };
            object resData = await ShowDialogAsync("D0108", parameters);
            // Only a boolean true proceeds; false, null or any other type ends the flow with
            // nothing written.
            if (resData is bool)
            {
                if ((bool)resData)
                {
                    ShowProgressDialogNoneCancel(ResourceUtil.GetString(Strings.dialog_progress_undo), string.Empty);
                    // Show/hide is re-read just before the write-back, under the undo progress
                    // text.
                    showHideData = await InverterModel.GetParameterShowHideAsync(data.ParameterNo);
                    CloseDialog(null);
                    if (showHideData.GetResult() == InverterEvent.Event.READ_CANCEL_SHOW_HIDE)
                    {
                        return;
                    }
                    else if (showHideData.GetResult() == InverterEvent.Event.READ_ERROR_SHOW_HIDE)
                    {
                        // A failed re-read is reported as a write error.
                        await ShowErrorDialogAsync(Strings.dialog_error_parameter_write_inverter);
                        return;
                    }
                    else if (!showHideData.IsEdit())
                    {
                        ToastUtil.ShowToast(Strings.toast_parameter_can_not_edit);
                        return;
                    }
                    else if (!showHideData.IsShow())
                    {
                        await ShowErrorDialogAsync(Strings.dialog_information_notify_monitoring);
                        return;
                    }

                    ShowProgressDialogNoneCancel(ResourceUtil.GetString(Strings.dialog_progress_undo), string.Empty);
                    ParameterLineData lineData = data.LineData;
                    // Read from the history row's line data.
                    int NumberDisplayFormat = lineData.GetNumberDisplayFormat();
                    int sendParam = 0;
                    // A history row carries the radix its history was stored with (2, 10 or 16:
                    // number_format), not a display format. Only these three are parsed. For any
                    // other value, sendParam stays 0, and 0 is what gets written.
                    switch (NumberDisplayFormat)
                    {
                        // Example: format 16 with historyValueOld "1A" sends 26, format 2 with
                        // "101" sends 5, and format 10 with "42" sends 42. Text that does not
                        // parse in its radix throws a FormatException from Convert.ToInt32 or
                        // int.Parse.
                        case 2:
                            sendParam = Convert.ToInt32(data.historyValueOld, 2);
                            break;
                        case 10:
                            sendParam = int.Parse(data.historyValueOld);                           
                            break;
                        case 16:
                            sendParam = Convert.ToInt32(data.historyValueOld, 16);
                            break;
                    }

                    // The write-back goes straight through InverterModel.WriteParameterValueAsync,
                    // keyed by the line data's parameter number.
                    int writeResult = await InverterModel.WriteParameterValueAsync(lineData.GetParameterNo(),sendParam);
                    CloseDialog(null);
                    if (writeResult == Component.Memobus.Constants.Result.Success)
                    {
                        // The new entry swaps the stored pair, so the history's new value is
                        // recorded as the value replaced and its old value as the value written.
                        // Undoing an entry that changed 50 to 60 records 60 to 50. The digit forms
                        // are swapped the same way.
                        RegistWriteParamHistoryForHistory(lineData.GetParameterSrgKey(), data.historyValueNew, data.historyValueOld,
                            data.historyDigitValueNew, data.historyDigitOld, lineData.GetDialogType(), lineData.GetUnitId(), lineData.GetDecimalPoint(), 
                            lineData.GetNumberDisplayFormat());
                        // Monitor data is reloaded through the subclass hook before
                        // UpdateMonitorData runs.
                        await ReloadMonitorDataAsync();
                        UpdateMonitorData();
                    }
                    else if (writeResult == Component.Memobus.Constants.Result.Failure)
                    {
                        // A failed write-back gets its own error text, and neither history nor
                        // monitors are updated.
                        await ShowErrorDialogAsync(Strings.dialog_error_inverter_write_back);
                    }
                }
            }
        }

        /// <summary>
        /// Looks up a monitor's address in the inverter's monitor database. The part of the line
        /// data's parameter number before the first hyphen names the subcategory, so U1-05 gives
        /// U1. Within a matching subcategory, the item whose number equals the row's ParameterNo is
        /// returned. Both comparisons ignore case under the current culture.
        /// </summary>
        protected int GetMonitorAddress(ParameterMonitorData data)
        {
            ParameterLineData lineData = data.LineData;
            // The number must contain a hyphen; without one, IndexOf returns -1 and Substring
            // throws ArgumentOutOfRangeException.
            int index = lineData.GetParameterNo().IndexOf("-");
            string parameterCode = lineData.GetParameterNo().Substring(0, index);
            foreach (DbPagerParameterModel.Category c in InverterInformation.GetInstance().GetInverterDbData().GetMonitorAllList().categoryList)
            {
                foreach (DbPagerParameterModel.Category.SubCategory sub in c.subCategoryList)
                {
                    // Every category is scanned, and the first matching item in iteration order is
                    // returned.
                    if (string.Compare(sub.subCategoryId, parameterCode, StringComparison.CurrentCultureIgnoreCase) == 0)
                    {
                        foreach (DbPagerParameterModel.Category.SubCategory.Item item in sub.parameterList)
                        {
                            if (string.Compare(item.parameterNo, data.ParameterNo, StringComparison.CurrentCultureIgnoreCase) == 0)
                            {
                                return item.address;
                            }
                        }
                    }
                }
            }
            // Returned when no subcategory or item matches.
            return 0;
        }

        /// <summary>
        /// Records an undo snapshot after a successful write and enables the undo menu item M0007.
        /// If ContextMenuStyle has no item with that id, nothing is recorded and the previous
        /// UndoLineData stays.
        /// </summary>
        private void CreateUndoData(ParameterLineData lineData, int oldValue, int newValue)
        {
            ContextMenuItem menu = ContextMenuStyle.FirstOrDefault(x => x.Id == "M0007");
            if (menu == null)
            {
                return;
            }
            menu.IsEnabledMenu = true;
            // A new object is built each time, and only the fields set below carry over: newValue
            // as the value, oldValue as the old value, plus key, number, dialog type, decimal
            // point, unit and display format.
            UndoLineData = new ParameterLineData();
            UndoLineData.SetParameterSrgKey(lineData.GetParameterSrgKey());
            UndoLineData.SetParameterValue(newValue);
            UndoLineData.SetParameterOldValue(oldValue);
            UndoLineData.SetParameterNo(lineData.GetParameterNo());
            UndoLineData.SetDialogType(lineData.GetDialogType());
            UndoLineData.SetDecimalPoint(lineData.GetDecimalPoint());
            UndoLineData.SetUnitId(lineData.GetUnitId());
            UndoLineData.SetNumberDisplayFormat(lineData.GetNumberDisplayFormat());
        }
    }
}
