/*
 * Lists the auto-tuning modes and, after the user confirms, writes the tapped mode to a parameter
 * number taken from the loaded data. After a successful write it opens screen G4502 with that
 * number and the mode name. Loaded builds the rows, records the target parameter number and saves
 * the rows and mode data for the filter bar. The context menu can also read the motor selection,
 * let the user pick a value in dialog D0107, write it and then reload through ActiveAsync.
 * ReceiveNotify switches the list between filtered rows and the saved rows.
 */
using DriveWizard.Model.Basic;
using System.Collections.Generic;
using DriveWizard.Utils;
using DriveWizard.UI.Fragment.Header;
using System;
using static DriveWizard.Application.ResourceDefine;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using DriveWizard.Utils.DataItem;
using Ixbeza.Xamarin.Framework.Base;
using Drivewizard.Application;
using DriveWizard.Application;
using DriveWizard.UI.FlickMenu;
using DriveWizard.Model.Document;
using Prism.Commands;
using DriveWizard.Component.Database;
using DriveWizard.UI.Dialog;
using DriveWizard.UI.Control;
using Xamarin.Forms;
using System.Linq;
using Ixbeza.Xamarin.Framework;
using DriveWizard.UI.Fragment.SmartOperator.Base;

namespace DriveWizard.UI.Fragment.SmartOperator
{
    public class AutoTuningSelectTuningMode2ViewModel : AutoTuningViewModelBase
    {
        private static readonly string logTag = typeof(AutoTuningSelectTuningMode2ViewModel).Name;

        /// <summary>
        /// Set when the list loads; the confirmation dialog, the write and the next screen all use
        /// it as the parameter number.
        /// </summary>
        private string mTargetParameterNo;

        private string categoryName;

        public string CategoryName
        {
            get => this.categoryName;
            set => SetProperty(ref categoryName, value);
        }

        /// <summary>
        /// Bound to the list view and refilled in place by Loaded and UpdateTuningParameterData.
        /// Disposing sets it to null.
        /// </summary>
        public ObservableCollection<ParameterMonitorData> ParameterDatas { get; set; }

        public AutoTuningSelectTuningMode2ViewModel()
        {
            ParameterDatas = new ObservableCollection<ParameterMonitorData>();
            // Placeholder shown until Loaded succeeds with at least one mode. On failure, cancel
            // or an empty result it remains.
            ParameterDatas.Add(CreateMonitoringRowData());

            ItemTappedCommand = new DelegateCommand<object>((p) =>
            {
                ExecuteItemTapped((p as ItemTappedEventArgs)?.Item);
            });

            HeaderStyle = new ActionBarStyle()
            {
                NavigationIcon = "ic_menu_back.png",
                Title = string.Format(ResourceUtil.GetString(Strings.action_bar_title_smart_operation) + "\n" + ResourceUtil.GetString(Strings.title_tools_auto_tuning)),
                Function1Icon = "ic_menu_moreoverflow_normal_holo_dark.png",
                Function1Action = () =>
                {
                    ShowContextMenu();
                },
                Function2Icon = "ic_menu_search_mtrl_alpha.png",
                Function2Action = () =>
                {
                    ShowAutoTuningFilterBar();
                }
            };

            FlickMenuStyle = new SmartOperetorMenuStyle()
            {
                HomeBackAction = () =>
                {
                    ExecuteHomeBack();
                }
            };

            ContextMenuStyle contextMenuStyle = new ContextMenuStyle();
            // Reads the motor selection behind a progress dialog, then offers it for editing in
            // ShowSelectMoterDialogAsync.
            contextMenuStyle.Add(new ContextMenuItem()
            {
                Id = "M0008",
                Text = ResourceUtil.GetString(Strings.option_menu_switch_select_tuning_mode),
                Action = async () =>
                {
                    ShowProgressDialogNoneCancel(ResourceUtil.GetString(Strings.dialog_progress_acquisition_of_data), string.Empty);
                    var readData = await ReadSelectMotorAsync();
                    CloseDialog(null);

                    // Every result other than Success, cancel included, shows the error dialog
                    // here. The other handlers return silently on cancel.
                    if (readData.GetResult() != Component.Memobus.Constants.Result.Success)
                    {
                        await ShowErrorDialogAsync(Strings.dialog_error_show_setting_dialog);
                    }
                    else
                    {
                        await ShowSelectMoterDialogAsync(readData);
                    }
                }
            });
            contextMenuStyle.Add(new ContextMenuItem()
            {
                Id = "M0006",
                Text = ResourceUtil.GetString(Strings.option_menu_inverter_info),
                Action = async () =>
                {
                    // Nothing is read: the progress dialog only waits
                    // ApplicationDefine.DialgDelay, and then D0128 opens with Edit=true and the
                    // shared InverterModel.
                    ShowProgressDialogNoneCancel(ResourceUtil.GetString(Strings.dialog_progress_acquisition_of_data), string.Empty);
                    await Task.Delay(ApplicationDefine.DialgDelay);
                    CloseDialog(null);

                    Dictionary<string, object> dialogData = new Dictionary<string, object>();
                    dialogData.Add("Edit", true);
                    dialogData.Add("InverterModel", InverterModel);

                    ShowDialog("D0128", dialogData);
                }
            });
            contextMenuStyle.Add(new ContextMenuItem()
            {
                Id = "M0004",
                Text = ResourceUtil.GetString(Strings.option_menu_help),
                Action = () =>
                {
                    ShowHelp();
                }
            });

            ContextMenuStyle = contextMenuStyle;
        }

        /// <summary>
        /// Uses GetAutoTuningModeDataNoneT0Async. On success it stores TargetParameterNo in upper
        /// case, which makes it the number written to and passed on by taps. On failure, cancel or
        /// an empty list, mTargetParameterNo keeps its earlier value.
        /// </summary>
        public override async void Loaded()
        {
            base.Loaded();

            AutoTuningModeData tuningMode = await GetAutoTuningModeDataNoneT0Async();

            if (tuningMode.Result == Component.Memobus.Constants.Result.Failure)
            {
                // 取得失敗時
                await ShowErrorDialogAsync(Strings.dialog_error_monitoring);
            }
            else if (tuningMode.Result == Component.Memobus.Constants.Result.Cancel)
            {
                return;
            }
            else if (!tuningMode.AutoTuningModeList.Any())
            {
                // 該当モードが無い
                // お知らせダイアログ
                await ShowErrorDialogAsync(Strings.dialog_information_notify_monitoring);
            }
            else
            { 
                // 0件以上
                mTargetParameterNo = tuningMode.TargetParameterNo.ToUpper();
                CategoryName = string.Format(tuningMode.ParameterNo + ":" + tuningMode.ParameterName);
                ParameterDatas.Clear();

                foreach (var item in tuningMode.AutoTuningModeList)
                {
                    string title = string.Format(item.Mode.ToString() + ResourceUtil.GetString(Strings.colon) + item.ModeName);

                    // ParameterValue keeps the bare mode name without the number, and a successful
                    // tap passes it on as SubTitle.
                    var param = new ParameterMonitorData()
                    {
                        DataType = ParameterMonitorData.MonitorDataType.AutoTuningModeData,
                        ParameterNo = item.Mode.ToString(),
                        ParameterTitle = title,
                        ParameterValue = item.ModeName,
                    };

                    ParameterDatas.Add(param);
                }

                // Saved for HeaderClose. AddRange copies the row references, so later clears of
                // ParameterDatas do not empty this list.
                OrgAutoTuningModeData = null;
                OrgAutoTuningModeData = tuningMode;
                OrgAutoTuningParameterList.Clear();
                OrgAutoTuningParameterList.AddRange(ParameterDatas);
            }
        }

        /// <summary>
        /// Resets to the monitoring row, cancels running inverter tasks and waits for them before
        /// reloading. Because Loaded is async void, this returns before the new rows arrive, for
        /// example after a motor change made in ShowSelectMoterDialogAsync.
        /// </summary>
        public override async Task ActiveAsync(object response)
        {
            if (ParameterDatas != null)
            {
                ParameterDatas.Clear();
            }
            ParameterDatas.Add(CreateMonitoringRowData());
            InverterModel.TaskCancel();
            await InverterModel.WaitTaskCancel();
            Loaded();
        }

        /// <summary>
        /// Rows with no parameter number are ignored. Otherwise the mode number parsed from
        /// ParameterNo goes into the confirmation dialog and, if confirmed, into the write.
        /// </summary>
        private async void ExecuteItemTapped(object item)
        {
            var data = item as ParameterMonitorData;
            if (data == null || string.IsNullOrWhiteSpace(data.ParameterNo))
            {
                return;
            }

            int val = Convert.ToInt32(data.ParameterNo);

            // D0149 receives the target parameter number and the mode. A false result closes
            // nothing else and writes nothing.
            bool isConfirmed = (bool)await ShowDialogAsync("D0149",
                new Dictionary<string, object>
                {
                    {"ParameterNo", mTargetParameterNo},
                    {"Mode", val }
                });

            if (isConfirmed)
            {
                // 書込
                ShowProgressDialogNoneCancel(ResourceUtil.GetString(Strings.dialog_progress_acquisition_of_data), string.Empty);
                // The progress dialog covers only the write and closes before any result is
                // handled.
                var ResultData = await InverterModel.WriteInverterParameterAsync(mTargetParameterNo, val);

                CloseDialog(null);

                // Only a successful write moves to G4502; a failure shows an error, and a cancel
                // is only logged.
                if (ResultData.GetResult() == Component.Memobus.Constants.Result.Success)
                {
                    // Tapping mode 2 with target parameter number P, for example, opens G4502 with
                    // SubCategory P and SubTitle set to mode 2's name.
                    var dicData = new Dictionary<string, object>()
                    {
                        { "SubCategory", mTargetParameterNo },
                        { "SubTitle",  data.ParameterValue}
                    };

                    // 遷移画面の場合
                    GoNext("G4502", dicData);
                }
                else if (ResultData.GetResult() == Component.Memobus.Constants.Result.Failure)
                {
                    // 失敗時
                    await ShowErrorDialogAsync(Strings.dialog_error_parameter_write_inverter);
                    return;
                }
                else if (ResultData.GetResult() == Component.Memobus.Constants.Result.Cancel)
                {
                    LogUtil.d(logTag, "TappedParameterListView() result cancel");
                    return;
                }
            }
        }

        /// <summary>
        /// Builds one option per displayed division item. The option whose value matches the
        /// inverter's current value is marked selected, and the one matching the default is marked
        /// default. After the user picks an option in D0107, the value is written to the motor
        /// parameter number read earlier.
        /// </summary>
        private async Task ShowSelectMoterDialogAsync(ResultReadTargetParameterData readData)
        {
            // Looks up the parameter number and name for the dialog header in the settings
            // database. The key is the inverter's SrgKey together with the fixed-ID motor entry.
            ParameterDetailData dbData = DbPagerParameterSetting.GetParameterSettingDetailList(Drivewizard.Application.InverterInformation.GetInstance().GetInverterInfo().GetSrgKey(), Drivewizard.Application.InverterInformation.GetInstance().GetFixedId().GetSelectTuningMotor());

            // ダイアログで利用するため、更新処理でも設定しておく
            string motorParameterNo = readData.GetTargetParameterNo();

            List<ParameterDetailDivisionItem> parameterDetailInfoList = GetDisplayParameter(readData.GetDisplayParameterInfoList(), 0, readData.GetTargetParameterNo());
            // The current value is the first word of the read command's data.
            int currentValue = readData.GetCurrentParameterInfo().GetCommand().GetReadData()[0];
            // A blank result means no option is flagged as default.
            string defaultValue = GetDefaultParameter(readData.GetDefaultParameterInfo(), 0, GetTuningSelectModelValue()[0]);

            // 値の調査
            List<ParameterSelectData> list = new List<ParameterSelectData>();

            foreach (var item in parameterDetailInfoList)
            {
                // パラメータ用クラスに変換
                EditParameterData editParam = new EditParameterData();
                editParam.SetValue(Convert.ToInt32(item.Value));
                editParam.SetDisplayValue(item.DivisionDetailInfo);

                // Example: options 0, 1 and 2, current value 1 and default "0" give option 1
                // selected and option 0 marked default.
                list.Add(new ParameterSelectData
                {
                    ParameterData = editParam,
                    IsSelected = editParam.GetValue() == currentValue,
                    IsDefaultValue = string.IsNullOrWhiteSpace(defaultValue) == false ? editParam.GetValue() == Convert.ToInt32(defaultValue) : false
                });
            }

            var dialogData = new Dictionary<string, object>
            {
                { "ParameterNo", dbData.ParameterNo },
                { "ParameterTitle", dbData.ParameterName },
                {"ParameterSelectDatas", list }
            };

            // A null result, which means closed without a choice, skips the write.
            var resultData = (await ShowDialogAsync("D0107", dialogData)) as ParameterSelectData;

            if (resultData != null)
            {
                // No progress dialog is shown around this write. Failure shows an error, cancel
                // returns, and any other result reloads the list.
                var writeData = await InverterModel.WriteInverterParameterAsync( motorParameterNo, resultData.ParameterData.GetValue());

                if (writeData.GetResult() == Component.Memobus.Constants.Result.Failure)
                {
                    await ShowErrorDialogAsync(Strings.dialog_error_parameter_write_inverter);
                }
                else if (writeData.GetResult() == Component.Memobus.Constants.Result.Cancel)
                {
                    return;
                }
                else
                {
                    await ActiveAsync(null);
                }
            }
        }

        /// <summary>
        /// Refills the bound collection in place, raising a change notification for each row.
        /// </summary>
        private void UpdateTuningParameterData(List<ParameterMonitorData> paramData)
        {
            ParameterDatas.Clear();
            foreach (var data in paramData)
            {
                ParameterDatas.Add(data);
            }
        }

        /// <summary>
        /// "ReplaceFilter" shows the rows that match the text under the filtering title.
        /// "HeaderClose" restores the rows and the category title saved by the last successful
        /// load.
        /// </summary>
        public override void ReceiveNotify(string notifyType, object message)
        {
            if (notifyType == "ReplaceFilter" && message != null)
            {
                var list = FilterAutoTuningParameter(message.ToString());
                mFilterAutoTuningParameterList.Clear();
                mFilterAutoTuningParameterList.AddRange(list);
                UpdateTuningParameterData(mFilterAutoTuningParameterList);
                CategoryName = ResourceUtil.GetString(Strings.category_title_filtering);
            }
            else if (notifyType == "HeaderClose")
            {
                mFilterAutoTuningParameterList.Clear();
                var list = FilterAutoTuningParameter(string.Empty);

                UpdateTuningParameterData(OrgAutoTuningParameterList);
                // Before any load has succeeded, OrgAutoTuningModeData is the empty instance set
                // in the base constructor.
                CategoryName = string.Format(OrgAutoTuningModeData.ParameterNo + ":" + OrgAutoTuningModeData.ParameterName);
            }
        }

        /// <summary>
        /// Empties and releases the rows and the tap command before the base cleanup.
        /// </summary>
        protected override void Disposing()
        {
            ParameterDatas.Clear();
            ParameterDatas = null;
            ItemTappedCommand = null;
            base.Disposing();
        }
    }
}
