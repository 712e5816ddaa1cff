/*
 * Flick menu view model, not derived from FlickMenuViewModelBase, that fills its titles, items and
 * back action from a DwFlickMenuStyleBase under the Style key and navigates on taps. Unlike that
 * base, it also exposes MenuTitle, sets no padding and seals RefreshFlickMenuStyle. It navigates
 * synchronously, with no empty-Id check or preview hook. Disposing releases the items, the action
 * and the commands, so nothing should use them afterwards.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using DriveWizard.Base;
using DriveWizard.UI.FlickMenu.Base;
using Prism.Commands;
using Ixbeza.Xamarin.Framework.Base;

namespace DriveWizard.UI.FlickMenu
{
    public class FlickMenuViewModel: FragmentViewModelBase
    {
        private string homeIcon;
        private string homeTitle;
        private string menuTitle;

        public string HomeIcon
        {
            get { return homeIcon; } 
            set { SetProperty(ref homeIcon, value); }
        }

        public string HomeTitle
        {
            get { return homeTitle; } 
            set { SetProperty(ref homeTitle, value); }
        }

        public string MenuTitle
        {
            get { return menuTitle; } 
            set { SetProperty(ref menuTitle, value); }
        }
        
        public ObservableCollection<FlickMenuItem> FlickMenus
        {
            get; 
            set; 
        }

        public Action HomeBackAction
        {
            get; 
            set; 
        }
        
        public DelegateCommand HomeTapCommand
        {
            get; 
            set; 
        }

        public DelegateCommand<object> MenuTapCommand
        {
            get;
            set; 
        }
        
        public FlickMenuViewModel()
        {
            FlickMenus = new ObservableCollection<FlickMenuItem>();
            // Closes the menu before either running the style's back action or going to the app
            // home.
            HomeTapCommand = new DelegateCommand(() =>
            {
                if (HomeBackAction != null)
                {
                    CloseFlickMenu();
                    HomeBackAction();
                }
                else
                {
                    CloseFlickMenu();
                    GoBackAppHome();
                }
            });

            // Any parameter is forwarded. A null or non-FlickMenuItem value becomes null, and
            // FlickMenuAction ignores it.
            MenuTapCommand = new DelegateCommand<object>((p) =>
            {
                var item = p as FlickMenuItem;
                FlickMenuAction(item);
            });
        }

        public override void Initialize(Dictionary<string, object> param)
        {
            var style = param.ContainsKey("Style") ? param["Style"] as FlickMenuStyleBase : null;
            RefreshFlickMenuStyle(style);
        }
        
        /// <summary>
        /// Styles that are not DwFlickMenuStyleBase are ignored. Items are copied into the existing
        /// collection, so bound views keep the same instance.
        /// </summary>
        public sealed override void RefreshFlickMenuStyle(FlickMenuStyleBase style)
        {
            var dwStyle = style as DwFlickMenuStyleBase;
            if (dwStyle != null)
            {
                HomeIcon = dwStyle.HomeIcon;
                HomeTitle = dwStyle.HomeTitle;
                MenuTitle = dwStyle.MenuTitle;
                FlickMenus.Clear();
                foreach (var menu in dwStyle.FlickMenus)
                {
                    FlickMenus.Add(menu);
                }
                HomeBackAction = null;
                HomeBackAction = dwStyle.HomeBackAction;
            }
        }

        /// <summary>
        /// Closes the menu and changes to the item's FragmentId with no parameters. Subclasses may
        /// override this to route items differently.
        /// </summary>
        protected virtual void FlickMenuAction(FlickMenuItemBase menuItem)
        {
            var item = menuItem as FlickMenuItem;
            if (item != null)
            {
                CloseFlickMenu();
                ChangeNext(item.FragmentId, null);
            }
        }

        /// <summary>
        /// Clears the collection before dropping it, so a view still bound to it is left empty.
        /// </summary>
        protected override void Disposing()
        {
            HomeBackAction = null;
            FlickMenus.Clear();
            FlickMenus = null;
            HomeTapCommand = null;
            MenuTapCommand = null;
        }
    }
}
