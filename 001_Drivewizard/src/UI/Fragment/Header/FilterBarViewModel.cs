/*
 * View model for the generic filter header. The constructor fixes the placeholder, the back icon
 * and a filter command that forwards its parameter with "Filter". Initialize then builds the back
 * command, and builds the overflow button only when a context menu is supplied. SetTitle lets
 * callers change the title afterwards.
 */
using System.Collections.Generic;
using System.Linq;

using DriveWizard.Utils;

using Prism.Commands;

using Ixbeza.Xamarin.Framework.Base;

using static DriveWizard.Application.ResourceDefine;

namespace DriveWizard.UI.Fragment.Header
{
    public class FilterBarViewModel : HeaderViewModelBase
    {
        /// <summary>
        /// PlaceholderText
        /// </summary>
        public string PlaceholderText { get; set; }

        /// <summary>
        /// FilterCommand
        /// </summary>
        public DelegateCommand<object> FilterCommand { get; set; }
        /// <summary>
        /// Function1Command
        /// </summary>
        public DelegateCommand Function1Command { get; set; }

        public FilterBarViewModel()
        {
            this.PlaceholderText = ResourceUtil.GetString(Strings.filter_guide_keyword);
            this.NavigationIcon = "ic_menu_back.png";

            this.FilterCommand = new DelegateCommand<object>(
                (p) =>
                {
                    this.SendNotify("Filter", p);
                }
            );
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public override void Initialize(Dictionary<string, object> param)
        {
            // The back command captures this style, so its NavigationAction is read on each press;
            // a null action falls back to a "Back" notification.
            FilterBarStyle s = param["HeaderStyle"] as FilterBarStyle;

            //カスタム戻るボタン登録
            this.NavigationCommand = new DelegateCommand(
                () =>
                {
                    if (null != s.NavigationAction)
                    {
                        s.NavigationAction();
                    }
                    else
                    {
                        this.SendNotify("Back");
                    }
                }
            );

            // The "ContextMenuStyle" key must exist, but its value may be null or of another type.
            // Either case, like an empty menu, leaves Function1Icon unset and Function1Command
            // null.
            ContextMenuStyleBase m = param["ContextMenuStyle"] as ContextMenuStyleBase;
            //コンテキストメニューがあれば
            if (null != m && m.Any())
            {
                this.Function1Icon = "ic_menu_moreoverflow_normal_holo_dark.png";
                this.Function1Command = new DelegateCommand(
                    () =>
                    {
                        this.SendNotify("ContextMenuShow");
                    }
                );
            }
        }

        public void SetTitle(string title)
        {
            this.Title = title;
        }

        /// <summary>
        /// Clears all three commands, including the back command built in Initialize, before the
        /// base cleanup.
        /// </summary>
        protected override void Disposing()
        {
            this.FilterCommand = null;
            this.NavigationCommand = null;
            this.Function1Command = null;
            base.Disposing();
        }
    }
}
