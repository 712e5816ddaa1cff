/*
 * Supplies a filter bar header style and view model whose placeholder is a localized keyword
 * guide. The view model's commands turn user actions into notifications for the parent: back sends
 * "HeaderClose", a filter request sends "ReplaceFilter" with its command parameter, and the
 * overflow icon sends "ContextMenuShow".
 */
using static DriveWizard.Application.ResourceDefine;
using DriveWizard.Utils;
using Prism.Commands;
using Ixbeza.Xamarin.Framework.Base;

namespace DriveWizard.UI.Fragment.Header
{
    public class ReplaceFilterBarStyle : HeaderStyleBase
    {
        public ReplaceFilterBarStyle()
        {
            Id = "G6601";
        }
    }

    public class ReplaceFilterBarViewModel : HeaderViewModelBase
    {
        /// <summary>
        /// The new modifier hides the base PlaceholderText, so code typed as the base class reads
        /// the base property, not this one.
        /// </summary>
        public new string PlaceholderText { get; set; }
        public DelegateCommand<object> FilterCommand { get; set; }
        public DelegateCommand Function1Command { get; set; }

        public ReplaceFilterBarViewModel()
        {
            PlaceholderText = ResourceUtil.GetString(Strings.filter_guide_keyword);
            NavigationIcon = "ic_menu_back.png";
            Function1Icon = "ic_menu_moreoverflow_normal_holo_dark.png";

            NavigationCommand = new DelegateCommand(() =>
            {
                // ヘッダを閉じる
                SendNotify("HeaderClose");
            });

            // The parameter is passed on unchanged, so the parent receives whatever the view binds
            // as the command parameter, null included.
            FilterCommand = new DelegateCommand<object>((p) =>
            {
                SendNotify("ReplaceFilter", p);
            });

            Function1Command = new DelegateCommand(() =>
            {
                SendNotify("ContextMenuShow");
            });
        }

        /// <summary>
        /// ヘッダ解放処理を行います。
        /// </summary>
        protected override void Disposing()
        {
            // Both commands added here are set to null, while NavigationCommand is left as it is.
            FilterCommand = null;
            Function1Command = null;
        }
    }
}
