/*
 * Shows the auto-tuning modes read from the inverter as a tappable list and writes the chosen mode
 * before moving on to screen G450102. The list starts with one monitoring row. Loaded replaces it
 * with one row per mode, then saves the rows and the mode data so the filter bar can be undone.
 * ActiveAsync cancels pending inverter tasks before it reloads. The context menu opens the
 * inverter-information dialog or help. ReceiveNotify switches the list between filtered rows and
 * the saved rows.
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
    public class AutoTuningSelectTuningMode1ViewModel : AutoTuningViewModelBase
    {
        private static readonly string logTag = typeof(AutoTuningSelectTuningMode1ViewModel).Name;

        /// <summary>
        /// Mode number that a tap refuses: tapping it shows the write-error dialog, and nothing is
        /// written or navigated.
        /// </summary>
        private readonly int mShipmentAdjustmentTuningValue;

        private string categoryName;

        public string CategoryName
        {
            get => this.categoryName;
            set => SetProperty(ref categoryName, value);
        }

        /// <summary>
        /// Bound to the list view. It is cleared and refilled in place rather than replaced, except
        /// in Disposing, which sets it to null.
        /// </summary>
        public ObservableCollection<ParameterMonitorData> ParameterDatas { get; set; }

        public AutoTuningSelectTuningMode1ViewModel()
        {
            mShipmentAdjustmentTuningValue = 3;
            ParameterDatas = new ObservableCollection<ParameterMonitorData>();
            // This placeholder row stays visible until Loaded succeeds with at least one mode.
            // Failure, cancel and an empty result all leave it in place.
            ParameterDatas.Add(CreateMonitoringRowData());

            // Only ItemTappedEventArgs yield an item. Any other argument passes null, which
            // ExecuteItemTapped ignores.
            ItemTappedCommand = new DelegateCommand<object>((p) =>
            {
                ExecuteItemTapped((p as ItemTappedEventArgs)?.Item);
            });

            HeaderStyle = new ActionBarStyle()
            {
                NavigationIcon = "ic_drawer.png",
                NavigationAction = () =>
                {
                    OpenFlickMenu();
                },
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
                },
                IsBackKeyForAndroid = false
            };

            FlickMenuStyle = new SmartOperetorMenuStyle()
            {
                HomeBackAction = () =>
                {
                    ExecuteHomeBack();
                }
            };

            ContextMenuStyle contextMenuStyle = new ContextMenuStyle();

            contextMenuStyle.Add(new ContextMenuItem()
            {
                Id = "M0006",
                Text = ResourceUtil.GetString(Strings.option_menu_inverter_info),
                Action = async () =>
                {
                    // No data is read here: the progress dialog stays up for
                    // ApplicationDefine.DialgDelay and closes, and then D0128 opens with Edit=true
                    // and the shared InverterModel.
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
        /// Each row is titled mode, colon, mode name. Its ParameterNo is the mode number as text,
        /// which ExecuteItemTapped later parses back.
        /// </summary>
        public override async void Loaded()
        {
            base.Loaded();

            AutoTuningModeData tuningMode = await GetAutoTuningModeDataT0Async();

            // On cancel nothing is shown and the list keeps the monitoring row; on failure or an
            // empty list, OrgAutoTuningModeData stays as it was.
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
                CategoryName = string.Format(tuningMode.ParameterNo + ":" + tuningMode.ParameterName);
                // Removes the monitoring placeholder before the mode rows are added.
                ParameterDatas.Clear();
                foreach (var item in tuningMode.AutoTuningModeList)
                {
                    string title = string.Format(item.Mode.ToString() + ResourceUtil.GetString(Strings.colon) + item.ModeName);

                    var param = new ParameterMonitorData()
                    {
                        DataType = ParameterMonitorData.MonitorDataType.AutoTuningModeData,
                        ParameterNo = item.Mode.ToString(),
                        ParameterTitle = title,
                    };

                    ParameterDatas.Add(param);
                }

                // Kept for HeaderClose, which restores these rows and the category title. AddRange
                // copies the row references into the list, so later clears of ParameterDatas leave
                // this copy intact.
                OrgAutoTuningModeData = null;
                OrgAutoTuningModeData = tuningMode;
                OrgAutoTuningParameterList.Clear();
                OrgAutoTuningParameterList.AddRange(ParameterDatas);
            }

        }

        /// <summary>
        /// Resets the list to the monitoring row, cancels running inverter tasks and waits for them
        /// to stop, then starts a new load. Loaded is async void, so this method completes before
        /// the reload finishes.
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
        /// Example: mode 3 shows the error and stops. If GetTargetParameterValue() returns 2,
        /// tapping mode 2 skips the write and navigates at once. Tapping mode 1 writes 1 and
        /// navigates only if the result is neither Failure nor Cancel.
        /// </summary>
        private async void ExecuteItemTapped(object item)
        {
            var data = item as ParameterMonitorData;
            if (data == null || string.IsNullOrWhiteSpace(data.ParameterNo))
            {
                return;
            }

            // ParameterNo was built from item.Mode.ToString(), so this recovers the mode number.
            int val = Convert.ToInt32(data.ParameterNo);
            if (val == mShipmentAdjustmentTuningValue)
            {
                // 出荷調整
                await ShowErrorDialogAsync(Strings.dialog_error_parameter_write_inverter);
                return;
            }
            else if (val != GetTargetParameterValue())
            {
                // 書込
                ShowProgressDialogNoneCancel(ResourceUtil.GetString(Strings.dialog_progress_acquisition_of_data), string.Empty);

                // The target register comes from the fixed-ID table, not from the loaded mode
                // data.
                var resultData = await InverterModel.WriteInverterParameterAsync(Drivewizard.Application.InverterInformation.GetInstance().GetFixedId().GetSelectTuningMode(), val);

                CloseDialog(null);

                // A cancel returns without any dialog, so the user stays on this screen with no
                // message.
                if (resultData.GetResult() == Component.Memobus.Constants.Result.Failure)
                {
                    // 失敗時
                    await ShowErrorDialogAsync(Strings.dialog_error_parameter_write_inverter);
                    return;
                }
                else if (resultData.GetResult() == Component.Memobus.Constants.Result.Cancel)
                {
                    return;
                }
            }

            // Reached when the tapped mode already equals the target value, or when the write
            // succeeded.
            GoNext("G450102");

        }

        /// <summary>
        /// Refills the bound collection in place so the view keeps the same instance. Each Add
        /// raises its own change notification.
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
        /// "ReplaceFilter" carries the search text and shows only the matching rows under the
        /// filtering title. "HeaderClose" puts back the rows and category title saved by the last
        /// successful load.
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
                CategoryName = string.Format(OrgAutoTuningModeData.ParameterNo + ":" + OrgAutoTuningModeData.ParameterName);
            }

        }

        /// <summary>
        /// Empties and releases the row collection and the tap command before the base cleanup
        /// runs.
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
