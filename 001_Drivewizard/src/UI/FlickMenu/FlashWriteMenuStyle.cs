/*
 * Sets up a flick-menu style with Id M0003, a home icon and a home title read from the string
 * resources, and starts it with an empty menu collection.
 */
using static DriveWizard.Application.ResourceDefine;
using DriveWizard.Utils;
using System.Collections.ObjectModel;
using DriveWizard.UI.FlickMenu.Base;

namespace DriveWizard.UI.FlickMenu
{
    public class FlashWriteMenuStyle : DwFlickMenuStyleBase
    {
        /// <summary>
        /// Hex RGB colour strings, declared protected so subclasses can use them.
        /// </summary>
        protected const string SectionBackgroundColor = "#333333";
        protected const string SectionTitleTextColor = "#ffffff";
        protected const string MenuBackgroundColor = "#add8ff";
        protected const string MenuTitleTextColor = "#323232";

        public FlashWriteMenuStyle()
        {
            Id = "M0003";
            HomeIcon = "ic_home.png";
            HomeTitle = ResourceUtil.GetString(Strings.left_draw_item_home);

            FlickMenus = new ObservableCollection<FlickMenuItem>();
        }
    }
}
