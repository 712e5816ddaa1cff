using DriveWizard.Base;
using DriveWizard.Constants;
using DriveWizard.DependencyServices;
using DriveWizard.Model.Basic;
using DriveWizard.Model.Document;
using DriveWizard.UI.Control;
using DriveWizard.UI.Fragment.Header;
using DriveWizard.Utils;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using static DriveWizard.Application.ResourceDefine;
using DriveWizard.Extension;
using Xamarin.Forms;
using Ixbeza.Xamarin.Framework.Base;

namespace DriveWizard.UI.Fragment.Document.Base
{
    /// <summary>
    /// View model of parameter detail view.
    /// </summary>
    /// <seealso cref="DriveWizard.Base.FragmentViewModelBase" />
    public abstract class ParameterDetailViewModelBase : FragmentViewModelBase
    {
        /// <summary>
        /// Gets or sets the type of the document.
        /// </summary>
        /// <value>
        /// The type of the document.
        /// </value>
        public int DocumentType { get; set; }

        /// <summary>
        /// Gets or sets the parameter no.
        /// </summary>
        /// <value>
        /// The parameter no.
        /// </value>
        public string ParameterNo { get; set; }

        /// <summary>
        /// Gets or sets the name of the parameter.
        /// </summary>
        /// <value>
        /// The name of the parameter.
        /// </value>
        public string ParameterName { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is parameter.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is parameter; otherwise, <c>false</c>.
        /// </value>
        public bool IsParameter { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is monitor.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is monitor; otherwise, <c>false</c>.
        /// </value>
        public bool IsMonitor { get; set; }

        /// <summary>
        /// Gets or sets the parameter details.
        /// </summary>
        /// <value>
        /// The parameter details.
        /// </value>
        public ObservableCollection<ParameterDetailDataBase> ParameterDetails { get; set; }

        /// <summary>
        /// Gets or sets the inverter item.
        /// </summary>
        /// <value>
        /// The inverter item.
        /// </value>
        protected InverterItem InverterItem { get; set; }

        /// <summary>
        /// Gets or sets the item tapped command.
        /// </summary>
        /// <value>
        /// The item tapped command.
        /// </value>
        public DelegateCommand<object> ItemTappedCommand { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ParameterDetailViewModelBase"/> class.
        /// </summary>
        public ParameterDetailViewModelBase()
            : base()
        {
            // The collection is created once here; Dispose clears it and then sets it to null.
            ParameterDetails = new ObservableCollection<ParameterDetailDataBase>();

            ContextMenuStyle = new ContextMenuStyle
            {
                // Help
                new ContextMenuItem { Id = DriveWizard.Application.ApplicationDefine.MenuId.Help, Text = ResourceUtil.GetString(Strings.option_menu_help), Action = () => { ShowHelp(); } },
            };
        }

        /// <summary>
        /// Initializes the specified arguments.
        /// </summary>
        /// <param name="param">The parameter.</param>
        public override void Initialize(Dictionary<string, object> param)
        {
            // A missing type gives 0, and a missing search flag shows the icon. The casts throw if
            // a key holds a value of another type.
            int documentType = param.ContainsKey(DocumentArgumentKeys.DocumentType) ? (int)param[DocumentArgumentKeys.DocumentType] : 0;
            var data = param.ContainsKey(DocumentArgumentKeys.ParameterDetailData) ? param[DocumentArgumentKeys.ParameterDetailData] as ParameterDetailData : null;
            InverterItem = param.ContainsKey(BasicArgumentKeys.InverterItem) ? param[BasicArgumentKeys.InverterItem] as InverterItem : null;
            var isSearchVisible = param.ContainsKey(DocumentArgumentKeys.IsSearchIcon) ? (bool)param[DocumentArgumentKeys.IsSearchIcon] : true;

            // A type of 0, missing data or a missing inverter leaves the screen empty and without
            // a header.
            if (documentType == 0 || data == null || InverterItem == null)
            {
                return;
            }

            // Performance is shown in brackets only when it is not blank, e.g. "A" with "B" gives
            // "A(B)", and "A" with blank gives "A".
            string performance = string.IsNullOrWhiteSpace(InverterItem.Performance) ? InverterItem.Title : InverterItem.Title + "(" + InverterItem.Performance + ")";
            HeaderStyle = new ActionBarStyle()
            {
                NavigationIcon = "ic_menu_back.png",
                Title = performance,
                Function1Icon = "ic_menu_moreoverflow_normal_holo_dark.png",
                Function1Action = () => { ShowContextMenu(); }
            };

            // The search action is added only when the caller allows it.
            if (isSearchVisible)
            {
                ((ActionBarStyle)HeaderStyle).Function2Icon = "ic_menu_search_mtrl_alpha.png";
                ((ActionBarStyle)HeaderStyle).Function2Action = () => { ChangeSearchBar(InverterItem); };
            }

            DocumentType = documentType;
            // Both flags are false for types other than parameter and monitor.
            IsParameter = documentType == DriveWizard.Application.ApplicationDefine.DocumentType.Parameter;
            IsMonitor = documentType == DriveWizard.Application.ApplicationDefine.DocumentType.Monitor;

            ParameterNo = data.ParameterNo;
            ParameterName = data.ParameterName;

            // The detail list is filled before the tap command exists; taps only act on
            // ParameterDetailSubData rows.
            GetParameterDetailList(data);

            ItemTappedCommand = new DelegateCommand<object>((p) =>
            {
                // Get selected item.
                var item = ((ItemTappedEventArgs)p).Item;
                // Header rows of other kinds are ignored on tap.
                if (item is ParameterDetailSubData selection)
                    ItemTappedAction(selection);
            });
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Dispose managed resources.
                ParameterDetails.Clear();
                // After disposal ParameterDetails is null, so later bindings or calls must not
                // touch it.
                ParameterDetails = null;
            }

            // Free native resources if there are any.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the function.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <returns></returns>
        protected ParameterDetailDataBase CreateFunction(ParameterDetailData data)
        {
            // Each Create method wraps one text field in HTML under a localized title; a null
            // field depends on MakeHtmlText handling it.
            var html = data.ParameterDescription.MakeHtmlText();
            return new ParameterDetailHtmlData
            {
                Title = ResourceUtil.GetString(Strings.parameter_detail_description),
                HtmlSource = new Xamarin.Forms.HtmlWebViewSource { Html = html },
            };
        }

        /// <summary>
        /// Creates the setting range.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <returns></returns>
        protected ParameterDetailDataBase CreateSettingRange(ParameterDetailData data)
        {
            var html = data.ParameterSettingRange.MakeHtmlText();
            return new ParameterDetailHtmlData
            {
                Title = ResourceUtil.GetString(Strings.parameter_detail_range),
                HtmlSource = new Xamarin.Forms.HtmlWebViewSource { Html = html },
            };
        }

        /// <summary>
        /// Creates the units.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <returns></returns>
        protected ParameterDetailDataBase CreateUnits(ParameterDetailData data)
        {
            var html = data.ParameterUnits.MakeHtmlText();
            return new ParameterDetailHtmlData
            {
                Title = ResourceUtil.GetString(Strings.parameter_detail_unit),
                HtmlSource = new Xamarin.Forms.HtmlWebViewSource { Html = html },
            };
        }

        /// <summary>
        /// Creates the default value.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <returns></returns>
        protected ParameterDetailDataBase CreateDefaultValue(ParameterDetailData data)
        {
            var html = data.ParameterDefaultValue.MakeHtmlText();
            return new ParameterDetailHtmlData
            {
                Title = ResourceUtil.GetString(Strings.parameter_detail_defult_setting),
                HtmlSource = new Xamarin.Forms.HtmlWebViewSource { Html = html },
            };
        }

        /// <summary>
        /// Creates the address.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <returns></returns>
        protected ParameterDetailDataBase CreateAddress(ParameterDetailData data)
        {
            // The address is shown as upper-case hex with an "H" suffix, e.g. 256 gives "100H".
            var html = (data.ParameterAddress.ToString("X") + "H").MakeHtmlText();
            return new ParameterDetailHtmlData
            {
                Title = ResourceUtil.GetString(Strings.parameter_detail_run_address),
                HtmlSource = new Xamarin.Forms.HtmlWebViewSource { Html = html },
            };
        }

        /// <summary>
        /// Creates the change operation.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <returns></returns>
        protected ParameterDetailDataBase CreateChangeOperation(ParameterDetailData data)
        {
            var detailData = new ParameterDetailImageData { Title = ResourceUtil.GetString(Strings.parameter_detail_run_enable) };
            // Uses only the first of the 12 slots; any value other than YES shows the disable
            // image.
            detailData.ImageList[0].Image = (data.ChangeOperationFlg == RunYesNoType.YES) ? "run_enable.png" : "run_disable.png";
            return detailData;
        }

        /// <summary>
        /// Creates the control mode.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <returns></returns>
        protected ParameterDetailDataBase CreateControlMode(ParameterDetailData data)
        {
            var detailData = new ParameterDetailImageData { Title = ResourceUtil.GetString(Strings.parameter_detail_control_mode) };
            // count moves forward only for modes that have a value, so the shown icons are packed
            // from slot 0 in this fixed order with no gaps. Nine modes fit in the 12 slots.
            int count = 0;
            if (!string.IsNullOrWhiteSpace(data.ControlModeVf))
            {
                // int.Parse throws on a non-numeric value that is not blank.
                detailData.ImageList[count].Image = (int.Parse(data.ControlModeVf) == RunYesNoType.YES) ? "control_mode_vf_enable.png" : "control_mode_vf_disable.png";
                count++;
            }
            if (!string.IsNullOrWhiteSpace(data.ControlModeClvf))
            {
                detailData.ImageList[count].Image = (int.Parse(data.ControlModeClvf) == RunYesNoType.YES) ? "control_mode_clvf_enable.png" : "control_mode_clvf_disable.png";
                count++;
            }
            if (!string.IsNullOrWhiteSpace(data.ControlModeOlv))
            {
                detailData.ImageList[count].Image = (int.Parse(data.ControlModeOlv) == RunYesNoType.YES) ? "control_mode_olv_enable.png" : "control_mode_olv_disable.png";
                count++;
            }
            if (!string.IsNullOrWhiteSpace(data.ControlModeClv))
            {
                detailData.ImageList[count].Image = (int.Parse(data.ControlModeClv) == RunYesNoType.YES) ? "control_mode_clv_enable.png" : "control_mode_clv_disable.png";
                count++;
            }
            if (!string.IsNullOrWhiteSpace(data.ControlModeAolv))
            {
                detailData.ImageList[count].Image = (int.Parse(data.ControlModeAolv) == RunYesNoType.YES) ? "control_mode_aolv_enable.png" : "control_mode_aolv_disable.png";
                count++;
            }
            if (!string.IsNullOrWhiteSpace(data.ControlModeOlvpm))
            {
                detailData.ImageList[count].Image = (int.Parse(data.ControlModeOlvpm) == RunYesNoType.YES) ? "control_mode_olvpm_enable.png" : "control_mode_olvpm_disable.png";
                count++;
            }
            if (!string.IsNullOrWhiteSpace(data.ControlModeAolvpm))
            {
                detailData.ImageList[count].Image = (int.Parse(data.ControlModeAolvpm) == RunYesNoType.YES) ? "control_mode_aolvpm_enable.png" : "control_mode_aolvpm_disable.png";
                count++;
            }
            if (!string.IsNullOrWhiteSpace(data.ControlModeClvpm))
            {
                detailData.ImageList[count].Image = (int.Parse(data.ControlModeClvpm) == RunYesNoType.YES) ? "control_mode_clvpm_enable.png" : "control_mode_clvpm_disable.png";
                count++;
            }
            if (!string.IsNullOrWhiteSpace(data.ControlModeEzolv))
            {
                detailData.ImageList[count].Image = (int.Parse(data.ControlModeEzolv) == RunYesNoType.YES) ? "control_mode_ezolv_enable.png" : "control_mode_ezolv_disable.png";
                count++;
            }
            return detailData;
        }

        /// <summary>
        /// Creates the expert mode.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <returns></returns>
        protected ParameterDetailDataBase CreateExpertMode(ParameterDetailData data)
        {
            var detailData = new ParameterDetailImageData { Title = ResourceUtil.GetString(Strings.parameter_detail_expert_mode) };
            // Uses one slot only, like the run-enable flag.
            detailData.ImageList[0].Image = (data.ExpertMode == RunYesNoType.YES) ? "expert_enable.png" : "expert_disable.png";
            return detailData;
        }

        /// <summary>
        /// Creates the category.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <returns></returns>
        protected ParameterDetailDataBase CreateCategory(ParameterDetailData data)
        {
            var html = data.CategoryName.MakeHtmlText();
            return new ParameterDetailHtmlData
            {
                Title = ResourceUtil.GetString(Strings.parameter_detail_category),
                HtmlSource = new Xamarin.Forms.HtmlWebViewSource { Html = html },
            };
        }

        /// <summary>
        /// Creates the division list.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <returns></returns>
        protected ParameterDetailDataBase CreateDivisionList(ParameterDetailData data)
        {
            var detailData = new ParameterDetailListData
            {
                Title = ResourceUtil.GetString(Strings.parameter_detail_title),
                SubDataList = new System.Collections.Generic.List<ParameterDetailSubData>(),
            };

            // One tappable row per division, keeping the row's sub list for the next screen; the
            // loop throws if ParameterDetailList is null.
            foreach (var item in data.ParameterDetailList)
            {
                var subPageItem = new ParameterDetailSubData();
                subPageItem.SubPageTitle = item.DivisionDetailInfo;
                subPageItem.SubPageInfo = item.DivisionDescription;
                subPageItem.DivisionList = item.SubParameterDetailList;
                detailData.SubDataList.Add(subPageItem);
            }
            return detailData;
        }

        /// <summary>
        /// Gets the parameter detail list.
        /// </summary>
        /// <param name="data">The data.</param>
        protected abstract void GetParameterDetailList(ParameterDetailData data);

        /// <summary>
        /// Items the tapped action.
        /// </summary>
        /// <param name="data">The data.</param>
        protected abstract void ItemTappedAction(ParameterDetailSubData data);
    }
}
