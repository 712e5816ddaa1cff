/*
 * Backs the auto-tuning parameter difference screen. The constructor fills in localized titles, an
 * empty row collection, the header bar and a two-item context menu. Initialize then loads the rows
 * passed in by the caller into DifferenceDatas, the collection the list binds to. When the caller
 * passes a missing or empty row list, one placeholder row with a localized message is added
 * instead. Back navigation sends a flag back to the previous screen.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.Threading.Tasks;
using DriveWizard.Application;
using static DriveWizard.Application.ResourceDefine;
using DriveWizard.UI.Control;
using DriveWizard.UI.Fragment.Header;
using DriveWizard.UI.Fragment.SmartOperator.Base;
using DriveWizard.Utils;
using Xamarin.Forms;
using Ixbeza.Xamarin.Framework.Base;

namespace DriveWizard.UI.Fragment.SmartOperator
{
    /// <summary>
    /// UI表示用データモデルクラスです。
    /// </summary>
    public class AutoTuningResultParamDiffrenceViewModel : SmartOperatorViewModelBase
    {
        public string SubTitle
        {
            get;
            set;
        }

        public string HeaderTitleSource
        {
            get;
            set;
        }

        public string HeaderTitleDestination
        {
            get;
            set;
        }

        /// <summary>
        /// Starts empty in the constructor and is only ever appended to, so each Initialize call
        /// adds to any rows already present.
        /// </summary>
        public ObservableCollection<AutoTuningDiffrenceDetail> DifferenceDatas
        {
            get;
            set;
        }

        public AutoTuningResultParamDiffrenceViewModel()
            : base()
        {
            SubTitle = ResourceUtil.GetString(Strings.auto_tuning_diff_sub_title);
            HeaderTitleSource = ResourceUtil.GetString(Strings.auto_tuning_diff_header_source);
            HeaderTitleDestination = ResourceUtil.GetString(Strings.auto_tuning_diff_header_destination);
            DifferenceDatas = new ObservableCollection<AutoTuningDiffrenceDetail>();
            HeaderStyle = new ActionBarStyle()
            {
                NavigationIcon = "ic_menu_back.png",
                NavigationAction = () =>
                {
                    // The "AutoTuningDifferenceBack" entry set to true is handed back to the
                    // previous screen when navigating back.
                    GoBack(new Dictionary<string, object>()
                    {
                        {"AutoTuningDifferenceBack", true}
                    });
                },
                Title = string.Format("{0}\n{1}", ResourceUtil.GetString(Strings.apphome_smartoperator), ResourceUtil.GetString(Strings.title_tools_auto_tuning)),
                Function1Icon = "ic_menu_moreoverflow_normal_holo_dark.png",
                Function1Action = () =>
                {
                    ShowContextMenu();
                }
            };

            ContextMenuStyle contextStyle = new ContextMenuStyle();
            contextStyle.Add(new ContextMenuItem()
            {
                Id = "M0006",
                Text = ResourceUtil.GetString(Strings.option_menu_inverter_info),
                Action = async () =>
                {
                    // The progress dialog stays up for ApplicationDefine.DialgDelay and then
                    // closes. Dialog D0128 then opens with Edit set to true and the current
                    // InverterModel.
                    ShowProgressDialogNoneCancel(ResourceUtil.GetString(Strings.dialog_progress_acquisition_of_data), String.Empty, null);
                    await Task.Delay(ApplicationDefine.DialgDelay);
                    CloseDialog(null);
                    var param = new Dictionary<string, object>();
                    param.Add("Edit", true);
                    param.Add("InverterModel", InverterModel);
                    ShowDialog("D0128", param, null);
                }
            });
            contextStyle.Add(new ContextMenuItem()
            {
                Id = "M0004",
                Text = ResourceUtil.GetString(Strings.option_menu_help),
                Action = () =>
                {
                    ShowHelp();
                }
            });
            // Assigned once, after both items have been added.
            ContextMenuStyle = contextStyle;
        }

        public override void Initialize(Dictionary<string, object> param)
        {
            base.Initialize(param);
            // Without a "DiffData" key the collection stays empty and no placeholder is added.
            if (param != null && param.ContainsKey("DiffData") == true)
            {
                // The as cast gives null for any value that is not a
                // List<AutoTuningDiffrenceDetail>. That case falls through to the placeholder
                // branch, just like an empty list.
                var diffData = param["DiffData"] as List<AutoTuningDiffrenceDetail>;
                if (diffData != null && diffData.Count > 0)
                {
                    foreach (var diff in diffData)
                    {
                        DifferenceDatas.Add(diff);
                    }
                }
                else
                {
                    // The placeholder row sets DataType to Empty, which the template selector
                    // compares with the enum default to choose a template. Its ParameterName
                    // carries the localized no-data message.
                    var newEmptyData = new AutoTuningDiffrenceDetail();
                    newEmptyData.DataType = AutoTuningDiffrenceDetail.DifferenceDataType.Empty;
                    newEmptyData.ParameterName = ResourceUtil.GetString(Strings.auto_tuning_diff_empty_data);
                    DifferenceDatas.Add(newEmptyData);
                }
            }
        }

        /// <summary>
        /// Does the same navigation as the header's NavigationAction and returns the same back
        /// flag.
        /// </summary>
        private void HeaderBack()
        {
            GoBack(new Dictionary<string, object>()
            {
                {"AutoTuningDifferenceBack", true}
            });
        }

        private void HeaderMore()
        {
            ShowContextMenu();
        }

        /// <summary>
        /// Runs the same steps as the M0006 menu action: progress dialog, delay, close, then D0128
        /// with Edit and InverterModel.
        /// </summary>
        private async void ShowVersionInfo()
        {
            ShowProgressDialogNoneCancel(ResourceUtil.GetString(Strings.dialog_progress_acquisition_of_data), String.Empty, null);
            await Task.Delay(ApplicationDefine.DialgDelay);
            CloseDialog(null);
            var param = new Dictionary<string, object>();
            param.Add("Edit", true);
            param.Add("InverterModel", InverterModel);
            ShowDialog("D0128", param, null);
        }

        /// <summary>
        /// Does the same as the M0004 menu action.
        /// </summary>
        private void ViewHelp()
        {
            ShowHelp();
        }
    }
}
