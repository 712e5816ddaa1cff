/*
 * Builds the display state for a parameter detail page. The constructor adds a context menu with a
 * help entry, and Initialize reads an inverter item and sub-page data from the parameter
 * dictionary. It then fills the action bar, the titles and two HTML bodies. The description title
 * is set only when the division list has entries, and IsVisibleDescription depends on that title.
 */
using System;
using DriveWizard.Utils;
using DriveWizard.Base;
using DriveWizard.UI.Control;
using DriveWizard.UI.Fragment.Header;
using DriveWizard.Model.Basic;
using System.Collections.Generic;
using System.Text;
using DriveWizard.Model.Document;
using static DriveWizard.Application.ResourceDefine;
using System.Linq;
using DriveWizard.Extension;

namespace DriveWizard.UI.Fragment.Document
{
    public class ParameterDetailA2ViewModel : FragmentViewModelBase
    {
        public string Title { get; set; }
        public string FunctionTitle { get; set; }
        public string FunctionHtml { get; set; }
        public string DescriptionTitle { get; set; }
        public string DescriptionHtml { get; set; }
        /// <summary>
        /// Stays false while DescriptionTitle is null, which is the case until Initialize finds at
        /// least one division.
        /// </summary>
        public bool IsVisibleDescription { get { return !string.IsNullOrWhiteSpace(DescriptionTitle); } }

        public ParameterDetailA2ViewModel()
        {
            ContextMenuStyle = new ContextMenuStyle()
            {
                new Ixbeza.Xamarin.Framework.Base.ContextMenuItem{ Id = "M0004", Text = ResourceUtil.GetString(Strings.option_menu_help), Action = () =>
                {
                    ShowHelp();
                }},
            };
        }

        public override void Initialize(Dictionary<string, object> param)
        {
            // A missing key or a value of another type both give null here, because of the
            // ContainsKey check and the "as" cast.
            var inverterItem = param.ContainsKey("InverterItem") ? param["InverterItem"] as InverterItem : null;
            var SubData = param.ContainsKey("ParameterDetailSubData") ? param["ParameterDetailSubData"] as ParameterDetailSubData : null;

            // Returning early leaves the header and every text property unset.
            if (inverterItem == null || SubData == null)
                return;

            HeaderStyle = new ActionBarStyle()
            {
                NavigationIcon = "ic_menu_back.png",
                Title = $"{inverterItem.Title}({inverterItem.Performance})",
                Function1Icon = "ic_menu_moreoverflow_normal_holo_dark.png",
                Function1Action = () => {
                    ShowContextMenu();
                },
                Function2Icon = "ic_menu_search_mtrl_alpha.png",
                Function2Action = () => {
                    ChangeSearchBar(inverterItem);
                },
            };

            Title = SubData.SubPageTitle;
            FunctionTitle = ResourceUtil.GetString(Strings.parameter_detail_description);
            FunctionHtml = SubData.SubPageInfo.MakeHtmlText();
            // Reset first so the description body is an empty string, not null, when there are no
            // divisions.
            DescriptionHtml = string.Empty;
            if (SubData.DivisionList.Any())
            {
                DescriptionTitle = ResourceUtil.GetString(Strings.parameter_detail_title);
                var sb = new StringBuilder();
                foreach (ParameterDetailDivisionItem item in SubData.DivisionList)
                {
                    // Each division adds its detail line, then its description as an indented
                    // paragraph only if it is non-blank, then a blank line. For example, two
                    // divisions with one description give two detail lines, one paragraph and two
                    // trailing breaks.
                    sb.Append($"{item.DivisionDetailInfo}<br>");

                    if (!string.IsNullOrWhiteSpace(item.DivisionDescription))
                    {
                        sb.Append("<p style=\"padding-left:1em\">");
                        sb.Append($"{item.DivisionDescription}<br>");
                        sb.Append("</p>");
                    }
                    sb.Append("<br>");
                }
                // MakeHtmlText is applied once to the whole assembled markup, not to each item.
                DescriptionHtml = sb.ToString().MakeHtmlText();
            }
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }
    }
}
