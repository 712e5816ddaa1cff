/*
 * Builds the parameter manager variant of the flick menu: a home entry, a title and a five-item
 * list in display order. The item Ids here are the strings ParameterManagerFlickMenuViewModel
 * switches on, so changing one changes which branch a tap takes.
 */
using System.Collections.ObjectModel;
using DriveWizard.UI.FlickMenu.Base;
using DriveWizard.Utils;
using Xamarin.Forms;
using static DriveWizard.Application.ResourceDefine;


namespace DriveWizard.UI.FlickMenu
{
    public class ParameterManagerMenuStyle : DwFlickMenuStyleBase
    {
        /// <summary>
        /// Section rows use the first pair of colors and indented menu rows use the second.
        /// SmartOperetorMenuStyle declares the same values separately, so the two styles must be
        /// edited together to stay alike.
        /// </summary>
        protected const string SectionBackgroundColor = "#333333";
        protected const string SectionTitleTextColor = "#ffffff";
        protected const string MenuBackgroundColor = "#add8ff";
        protected const string MenuTitleTextColor = "#323232";

        /// <summary>
        /// All displayed strings come from ResourceUtil.GetString at construction, so they follow
        /// the resources loaded when the style is created.
        /// </summary>
        public ParameterManagerMenuStyle()
        {
            // Menu identifier of this style; SmartOperetorMenuStyle uses M0001.
            Id = "M0002";
            HomeIcon = "ic_home.png";
            HomeTitle = ResourceUtil.GetString(Strings.left_draw_item_home);
            MenuTitle = ResourceUtil.GetString(Strings.apphome_parameter_manager);
            // The view model copies these items into its own collection on refresh, so later edits
            // to this list are not seen until the next refresh.
            FlickMenus = new ObservableCollection<FlickMenuItem>
                {
                    new FlickMenuItem
                    {
                        // The first row is styled as a section but is tappable, with an auto-width
                        // arrow. As FM014, it is handled by GoBackAppHome with the SmartOperator
                        // response. Next comes a disabled header with an empty Id. Then come three
                        // rows indented 20 units on the left, for FM011, FM012 and FM013, each
                        // with its own FragmentId.
                        Id = "FM014",
                        Icon = "ic_smartoperator.png",
                        Title = ResourceUtil.GetString(Strings.apphome_smartoperator),
                        TitleColor = SectionTitleTextColor,
                        BackgroundColor = SectionBackgroundColor,
                        ArrowIcon = "ic_list_linkw.png",
                        ArrowWidth = GridLength.Auto,
                        MenuMargin = new Thickness(0, 0, 0, 0),
                        IsEnabledMenuCell = true,
                        FragmentId = "G0401"
                    },
                    new FlickMenuItem
                    {
                        Id = "",
                        Icon = "ic_parameter_manager.png",
                        Title = ResourceUtil.GetString(Strings.apphome_parameter_manager),
                        TitleColor = SectionTitleTextColor,
                        BackgroundColor = SectionBackgroundColor,
                        ArrowWidth = new GridLength(0),
                        MenuMargin = new Thickness(0, 0, 0, 0),
                        IsEnabledMenuCell = false,
                    },
                    new FlickMenuItem
                    {
                        Id = "FM011",
                        Icon = "ic_ystick.png",
                        Title = ResourceUtil.GetString(Strings.left_draw_item_y_stick),
                        TitleColor = MenuTitleTextColor,
                        BackgroundColor = MenuBackgroundColor,
                        ArrowWidth = new GridLength(0),
                        MenuMargin = new Thickness(20, 0, 0, 0),
                        IsEnabledMenuCell = true,
                        FragmentId = "G5101"
                    },
                    new FlickMenuItem
                    {
                        Id = "FM012",
                        Icon = "ic_smartphone.png",
                        Title = ResourceUtil.GetString(Strings.left_draw_item_local),
                        TitleColor = MenuTitleTextColor,
                        BackgroundColor = MenuBackgroundColor,
                        ArrowWidth = new GridLength(0),
                        MenuMargin = new Thickness(20, 0, 0, 0),
                        IsEnabledMenuCell = true,
                        FragmentId = "G5201"
                    },
                    new FlickMenuItem
                    {
                        Id = "FM013",
                        Icon = "ic_cloud.png",
                        Title = ResourceUtil.GetString(Strings.left_draw_item_cloud),
                        TitleColor = MenuTitleTextColor,
                        BackgroundColor = MenuBackgroundColor,
                        ArrowWidth = new GridLength(0),
                        MenuMargin = new Thickness(20, 0, 0, 0),
                        IsEnabledMenuCell = true,
                        FragmentId = "G5301"
                    },
                };
        }
    }
}
