/*
 * Builds the smart operator variant of the flick menu: a home entry, a subtitle, a ten-item list
 * whose order is the display order, and a TracebackViewModel slot. SmartOperatorFlickMenuViewModel
 * matches the item Ids as strings. It treats FM006 and FM008 specially and passes the rest to the
 * base navigation by FragmentId, so renaming an Id changes its behavior.
 */
using System.Collections.ObjectModel;
using DriveWizard.UI.FlickMenu.Base;
using DriveWizard.UI.Fragment.SmartOperator;
using DriveWizard.Utils;
using Xamarin.Forms;
using static DriveWizard.Application.ResourceDefine;


namespace DriveWizard.UI.FlickMenu
{
    /// <summary>
    /// Inherits Dispose from DwFlickMenuStyleBase, which clears this list and drops the back action
    /// but leaves TracebackViewModel set.
    /// </summary>
    public class SmartOperetorMenuStyle : DwFlickMenuStyleBase
    {
        /// <summary>
        /// Section rows take the first pair of colors and indented menu rows take the second.
        /// ParameterManagerMenuStyle declares the same values separately.
        /// </summary>
        protected const string SectionBackgroundColor = "#333333";
        protected const string SectionTitleTextColor = "#ffffff";
        protected const string MenuBackgroundColor = "#add8ff";
        protected const string MenuTitleTextColor = "#323232";

        /// <summary>
        /// Set by whoever creates the style. SmartOperatorFlickMenuViewModel.RefreshFlickMenuStyle
        /// reads it and uses it to stop tracing, and skips that step when it is null.
        /// </summary>
        public TracebackViewModel TracebackViewModel
        {
            get;
            set;
        }

        /// <summary>
        /// Titles are resolved through ResourceUtil.GetString once, when the style is constructed.
        /// </summary>
        public SmartOperetorMenuStyle()
        {
            // Menu identifier of this style; the parameter manager style uses M0002.
            Id = "M0001";
            HomeIcon = "ic_home.png";
            HomeTitle = ResourceUtil.GetString(Strings.left_draw_item_home);
            MenuTitle = ResourceUtil.GetString(Strings.left_draw_subtitle2);
            // The rows, in order, are: a disabled section header; eight menu rows indented 20
            // units on the left (FM001, FM008, FM015, FM002, FM003, FM004, FM005, FM007); and a
            // final section-styled row, FM006, with an arrow icon and an auto arrow width. The Ids
            // are not in numeric order, so the list position, not the Id, decides where a row
            // appears. The base handler passes each indented row's FragmentId to ChangeNext. A tap
            // on FM006 goes to GoBackAppHome with the ParameterManager response rather than to its
            // FragmentId.
            FlickMenus = new ObservableCollection<FlickMenuItem>
                {
                    new FlickMenuItem
                    {
                        // The header has an empty Id and IsEnabledMenuCell set to false. If it
                        // were tapped, the base handler would still return at its empty-Id check,
                        // before the trace is stopped or the menu closes. Its zero Absolute arrow
                        // width gives the arrow column no width, as on every row except the last.
                        Id = "",
                        Icon = "ic_smartoperator.png",
                        Title = ResourceUtil.GetString(Strings.apphome_smartoperator),
                        TitleColor = SectionTitleTextColor,
                        BackgroundColor = SectionBackgroundColor,
                        ArrowWidth = new GridLength(0, GridUnitType.Absolute),
                        MenuMargin = new Thickness(0, 0, 0, 0),
                        IsEnabledMenuCell = false,
                    },
                    new FlickMenuItem
                    {
                        Id = "FM001",
                        Icon = "ic_monitor.png",
                        Title = ResourceUtil.GetString(Strings.left_draw_item_monitor),
                        TitleColor = MenuTitleTextColor,
                        BackgroundColor = MenuBackgroundColor,
                        ArrowWidth = new GridLength(0, GridUnitType.Absolute),
                        MenuMargin = new Thickness(20, 0, 0, 0),
                        IsEnabledMenuCell = true,
                        FragmentId = "G4101"
                    },
                    new FlickMenuItem
                    {
                        Id = "FM008",
                        Icon = "ic_trace.png",
                        Title = ResourceUtil.GetString(Strings.left_draw_item_traceback),
                        TitleColor = MenuTitleTextColor,
                        BackgroundColor = MenuBackgroundColor,
                        ArrowWidth = new GridLength(0, GridUnitType.Absolute),
                        MenuMargin = new Thickness(20, 0, 0, 0),
                        IsEnabledMenuCell = true,
                        FragmentId = "G4801"
                    },
                    new FlickMenuItem
                    {
                        Id = "FM015",
                        Icon = "ic_setupwizard.png",
                        Title = ResourceUtil.GetString(Strings.left_draw_item_setup_wizard),
                        TitleColor = MenuTitleTextColor,
                        BackgroundColor = MenuBackgroundColor,
                        ArrowWidth = new GridLength(0, GridUnitType.Absolute),
                        MenuMargin = new Thickness(20, 0, 0, 0),
                        IsEnabledMenuCell = true,
                        FragmentId = "G4001"
                    },
                    new FlickMenuItem
                    {
                        Id = "FM002",
                        Icon = "ic_parameter_change.png",
                        Title = ResourceUtil.GetString(Strings.left_draw_item_edit),
                        TitleColor = MenuTitleTextColor,
                        BackgroundColor = MenuBackgroundColor,
                        ArrowWidth = new GridLength(0, GridUnitType.Absolute),
                        MenuMargin = new Thickness(20, 0, 0, 0),
                        IsEnabledMenuCell = true,
                        FragmentId = "G4102"
                    },
                    new FlickMenuItem
                    {
                        Id = "FM003",
                        Icon = "ic_monito_with_star.png",
                        Title = ResourceUtil.GetString(Strings.title_star),
                        TitleColor = MenuTitleTextColor,
                        BackgroundColor = MenuBackgroundColor,
                        ArrowWidth = new GridLength(0, GridUnitType.Absolute),
                        MenuMargin = new Thickness(20, 0, 0, 0),
                        IsEnabledMenuCell = true,
                        FragmentId = "G4103"
                    },
                    new FlickMenuItem
                    {
                        Id = "FM004",
                        Icon = "ic_verify.png",
                        Title = ResourceUtil.GetString(Strings.left_draw_item_change),
                        TitleColor = MenuTitleTextColor,
                        BackgroundColor = MenuBackgroundColor,
                        ArrowWidth = new GridLength(0, GridUnitType.Absolute),
                        MenuMargin = new Thickness(20, 0, 0, 0),
                        IsEnabledMenuCell = true,
                        FragmentId = "G4301"
                    },
                    new FlickMenuItem
                    {
                        Id = "FM005",
                        Icon = "ic_operation_history.png",
                        Title = ResourceUtil.GetString(Strings.left_draw_item_history),
                        TitleColor = MenuTitleTextColor,
                        BackgroundColor = MenuBackgroundColor,
                        ArrowWidth = new GridLength(0, GridUnitType.Absolute),
                        MenuMargin = new Thickness(20, 0, 0, 0),
                        IsEnabledMenuCell = true,
                        FragmentId = "G4401"
                    },
                    new FlickMenuItem
                    {
                        Id = "FM007",
                        Icon = "ic_tuning.png",
                        Title = ResourceUtil.GetString(Strings.left_draw_item_tools),
                        TitleColor = MenuTitleTextColor,
                        BackgroundColor = MenuBackgroundColor,
                        ArrowWidth = new GridLength(0, GridUnitType.Absolute),
                        MenuMargin = new Thickness(20, 0, 0, 0),
                        IsEnabledMenuCell = true,
                        FragmentId = "G450101"
                    },
                    new FlickMenuItem
                    {
                        Id = "FM006",
                        Icon = "ic_parameter_manager.png",
                        Title = ResourceUtil.GetString(Strings.action_bar_title_parameter_manager),
                        TitleColor = SectionTitleTextColor,
                        BackgroundColor = SectionBackgroundColor,
                        ArrowIcon = "ic_list_linkw.png",
                        ArrowWidth = GridLength.Auto,
                        MenuMargin = new Thickness(0, 0, 0, 0),
                        IsEnabledMenuCell = true,
                        FragmentId = "G0000"
                    }
                };
        }
    }
}
