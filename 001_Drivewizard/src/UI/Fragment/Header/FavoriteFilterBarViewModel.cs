/*
 * View model for the favorites filter header. The constructor sets a fixed placeholder, fixed
 * icons and three commands that only raise notifications: back sends "HeaderClose", filtering
 * forwards its parameter with "FavoriteFilter", and the overflow button sends "ContextMenuShow".
 * Initialize and RefreshHeaderStyle copy the style's FilterText into the bound property.
 */
using System.Collections.Generic;

using DriveWizard.Utils;

using Prism.Commands;

using Ixbeza.Xamarin.Framework.Base;

namespace DriveWizard.UI.Fragment.Header
{
    public class FavoriteFilterBarViewModel : HeaderViewModelBase
    {
        /// <summary>
        /// FilterText
        /// </summary>
        public string FilterText { get; set; }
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

        public FavoriteFilterBarViewModel()
        {
            // Starts as empty rather than null, so the bound text has a value before Initialize
            // runs.
            this.FilterText = string.Empty;
            this.PlaceholderText = ResourceUtil.GetString(Application.ResourceDefine.Strings.filter_guide_keyword);
            this.NavigationIcon = "ic_menu_back.png";
            this.Function1Icon = "ic_menu_moreoverflow_normal_holo_dark.png";

            this.NavigationCommand = new DelegateCommand(
                () =>
                {
                    this.SendNotify("HeaderClose");
                }
            );

            this.FilterCommand = new DelegateCommand<object>(
                (p) =>
                {
                    this.SendNotify("FavoriteFilter", p);
                }
            );

            this.Function1Command = new DelegateCommand(
                () =>
                {
                    this.SendNotify("ContextMenuShow");
                }
            );
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public override void Initialize(Dictionary<string, object> param)
        {
            // Requires a "HeaderStyle" entry of type FavoriteFilterBarStyle; any other value gives
            // null, and RefreshHeaderStyle then throws on it.
            FavoriteFilterBarStyle s = param["HeaderStyle"] as FavoriteFilterBarStyle;

            this.RefreshHeaderStyle(s);
        }

        /// <summary>
        /// ヘッダースタイル変更
        /// </summary>
        public override void RefreshHeaderStyle(HeaderStyleBase style)
        {
            // Other style members, such as title, icons or callbacks, are not applied. FilterText
            // is a plain auto property, so assigning it raises no change notification from this
            // class.
            FavoriteFilterBarStyle s = style as FavoriteFilterBarStyle;

            // FilterTextのみ更新する。
            this.FilterText = s.FilterText;
        }

        protected override void Disposing()
        {
            this.FilterCommand = null;
            this.Function1Command = null;
            base.Disposing();
        }
    }
}
