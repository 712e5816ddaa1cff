using DriveWizard.Base;
using DriveWizard.DependencyServices;
using DriveWizard.Model.Basic;
using DriveWizard.Model.Document;
using DriveWizard.UI.Control;
using DriveWizard.UI.Fragment.Header;
using DriveWizard.Utils;
using Prism.Commands;
using System;
using System.Linq;
using static DriveWizard.Application.ResourceDefine;
using DriveWizard.Extension;
using Xamarin.Forms;
using Ixbeza.Xamarin.Framework.Base;

namespace DriveWizard.UI.Fragment.Document.Base
{
    /// <summary>
    /// View model of reference document detail view.
    /// </summary>
    /// <seealso cref="DriveWizard.Base.FragmentViewModelBase" />
    public class ReferenceDocumentDetailViewModelBase : FragmentViewModelBase
    {
        /// <summary>
        /// Gets or sets the cause title.
        /// </summary>
        /// <value>
        /// The cause title.
        /// </value>
        public string CauseTitle { get; set; }

        /// <summary>
        /// Gets or sets the cause.
        /// </summary>
        /// <value>
        /// The cause.
        /// </value>
        public string Cause { get; set; }

        /// <summary>
        /// Gets or sets the confirmation method title.
        /// </summary>
        /// <value>
        /// The confirmation method title.
        /// </value>
        public string ConfirmationMethodTitle { get; set; }

        /// <summary>
        /// The confirmation method(HTML).
        /// </summary>
        private HtmlWebViewSource confirmationMethod;

        /// <summary>
        /// Gets or sets the confirmation method.
        /// </summary>
        /// <value>
        /// The confirmation method.
        /// </value>
        public HtmlWebViewSource ConfirmationMethod
        {
            get { return confirmationMethod; }
            set
            {
                SetProperty(ref confirmationMethod, value);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ReferenceDocumentDetailViewModelBase" /> class.
        /// </summary>
        public ReferenceDocumentDetailViewModelBase()
            : base()
        {
            // Section titles are localized once, at construction.
            CauseTitle = ResourceUtil.GetString(Strings.alarm_detail_causes);
            ConfirmationMethodTitle = ResourceUtil.GetString(Strings.alarm_detail_resolution);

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
        public override void Initialize(System.Collections.Generic.Dictionary<string, object> param)
        {
            // A missing subtitle gives an empty second title line rather than failing.
            var subTitle = param.ContainsKey(Constants.BasicArgumentKeys.SubTitle) ? param[Constants.BasicArgumentKeys.SubTitle].ToString() : string.Empty;
            var docSubListIndexData = param.ContainsKey(Constants.DocumentArgumentKeys.DocumentSubListIndexData) ? param[Constants.DocumentArgumentKeys.DocumentSubListIndexData] as DocumentSubListIndexData : null;
            var inverterItem = param.ContainsKey(Constants.BasicArgumentKeys.InverterItem) ? param[Constants.BasicArgumentKeys.InverterItem] as InverterItem : null;

            // Either argument missing leaves the detail empty and without a header.
            if (docSubListIndexData == null || inverterItem == null)
            {
                return;
            }

            HeaderStyle = new ActionBarStyle()
            {
                NavigationIcon = "ic_menu_back.png",
                Title = string.Format(inverterItem.Title + "(" + inverterItem.Performance + ")" + "\n" + subTitle),
                Function1Icon = "ic_menu_moreoverflow_normal_holo_dark.png",
                Function1Action = () => { ShowContextMenu(); },
                Function2Icon = "ic_menu_search_mtrl_alpha.png",
                Function2Action = () => { ChangeSearchBar(inverterItem); },
            };

            // Image paths are resolved by the inverter ID, not by its key.
            GetReferenceDocumentSelectInfo(docSubListIndexData, inverterItem.InverterId);
        }

        /// <summary>
        /// Gets the reference document select information.
        /// </summary>
        /// <param name="docSubListIndexData">The document sub list index data.</param>
        /// <param name="inverterId">The inverter identifier.</param>
        protected virtual  void GetReferenceDocumentSelectInfo(DocumentSubListIndexData docSubListIndexData, string inverterId)
        {
            using (var model = new DocumentModel())
            {
                // Get name parameter item.
                Cause = docSubListIndexData.Text.MakeHtmlText();

                // The sub list row's Option is its own key, used to find the detail.
                var subItemDetailData = model.GetReferenceDocumentSelectInfo(docSubListIndexData.Option);

                // Only the first info entry is shown; with none, ConfirmationMethod stays null.
                if (subItemDetailData != null && subItemDetailData.ItemSubInfoList.Any())
                {
                    var changeData = subItemDetailData.ItemSubInfoList.First();

                    // To acquire confirmation procedure.
                    ConfirmationMethod = new HtmlWebViewSource { Html = changeData.Confirmation.MakeHtmlText() };

                    var loadHtml = ConfirmationMethod.Html;
                    // Each src=" is given the download path as a prefix, so relative image names
                    // point at downloaded files.
                    var tagText = "src=\"";
                    var webBaseUrl = DependencyService.Get<IWebBaseUrl>().GetDownloadImageDataPath(inverterId);

                    int index = loadHtml.IndexOf(tagText);
                    while (0 <= index)
                    {
                        // URL to add the head.
                        loadHtml = loadHtml.Insert(index + tagText.Length, webBaseUrl);
                        // The source Html is written again after every insert, so it always holds
                        // the latest text.
                        ConfirmationMethod.Html = loadHtml;

                        // The search goes on after the inserted prefix so the same tag is not
                        // prefixed twice, e.g. index 10, tag 5, base 20 gives 35.
                        int nextIndex = index + tagText.Length + webBaseUrl.Length;
                        if (loadHtml.Length <= nextIndex)
                        {
                            // Stop when the position is past the end; IndexOf with a start index
                            // equal to the length would return -1 anyway.
                            break;
                        }

                        // To verify that the next character.
                        index = loadHtml.IndexOf(tagText, (index + tagText.Length + webBaseUrl.Length));
                    }
                }
            }
        }
    }
}
