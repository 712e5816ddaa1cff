/*
 * View model for a filter header whose buttons only raise notifications. Back sends "HeaderClose",
 * the filter command forwards its parameter with "BackupFilter", and the overflow button sends
 * "ContextMenuShow". Placeholder text and icons are fixed in the constructor, so no style is read.
 */
using DriveWizard.Utils;

using Prism.Commands;

using Ixbeza.Xamarin.Framework.Base;

namespace DriveWizard.UI.Fragment.Header
{
    public class BackupFilterBarViewModel : HeaderViewModelBase
    {
        public string PlaceholderText { get; set; }

        /// <summary>
        /// FilterCommand
        /// </summary>
        public DelegateCommand<object> FilterCommand { get; set; }
        /// <summary>
        /// Function1Command
        /// </summary>
        public DelegateCommand Function1Command { get; set; }

        public BackupFilterBarViewModel()
        {
            this.PlaceholderText = ResourceUtil.GetString(Application.ResourceDefine.Strings.filter_guide_keyword);
            this.NavigationIcon = "ic_menu_back.png";
            this.Function1Icon = "ic_menu_moreoverflow_normal_holo_dark.png";

            this.NavigationCommand = new DelegateCommand(
                () =>
                {
                    this.SendNotify("HeaderClose");
                }
            );

            // The command parameter p is passed through unchanged, including when it is null.
            this.FilterCommand = new DelegateCommand<object>(
                (p) =>
                {
                    this.SendNotify("BackupFilter", p);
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
        /// Clears the two commands built in the constructor; NavigationCommand stays set.
        /// </summary>
        protected override void Disposing()
        {
            this.FilterCommand = null;
            this.Function1Command = null;
        }
    }
}
