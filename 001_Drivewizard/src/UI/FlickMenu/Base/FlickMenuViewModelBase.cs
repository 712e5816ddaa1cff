/*
 * View model for the flick menu. It takes its home entry, items and back action from a
 * DwFlickMenuStyleBase passed under the Style key of Initialize, and turns taps into navigation.
 * HomeTapCommand and MenuTapCommand are bound by the view. A menu tap goes through
 * FlickMenuAction, which skips entries with an empty Id, awaits the PreviewFlickMenuAction hook,
 * closes the menu and moves to the item's FragmentId. Subclasses override the hook and
 * FlickMenuAction to do work before navigation or to send certain Ids elsewhere.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using DriveWizard.Base;
using Prism.Commands;
using Xamarin.Forms;
using Ixbeza.Xamarin.Framework.Base;
using Ixbeza.Xamarin.Framework.DependencyServices;

namespace DriveWizard.UI.FlickMenu.Base
{
    public class FlickMenuViewModelBase : FragmentViewModelBase
    {
        private string homeIcon;
        private string homeTitle;
        
        public Thickness FlickMenuPadding { get; set; }        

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

        /// <summary>
        /// On iOS the top padding is half the non-safe-area height, with a minimum of 20. For
        /// example, 88 gives 44, and 30 gives 15, which is raised to 20. A height of 0 or less also
        /// gives 20. Other platforms get no padding.
        /// </summary>
        public FlickMenuViewModelBase()
        {
            if (Device.RuntimePlatform == Device.iOS)
            {
                int nonSafeAreaHeight = DependencyService.Get<IScreen>().GetNonSafeAreaHeight();
                if (nonSafeAreaHeight > 0)
                {
                    int paddingHight = nonSafeAreaHeight / 2;
                    if (paddingHight < 20)
                    {
                        paddingHight = 20;
                    }
                    FlickMenuPadding = new Thickness(0, paddingHight, 0, 0);
                }
                else
                {
                    FlickMenuPadding = new Thickness(0, 20, 0, 0);
                }
            }
            else
            {
                FlickMenuPadding = new Thickness(0, 0, 0, 0);
            }
            
            FlickMenus = new ObservableCollection<FlickMenuItem>();
            // Always closes the menu first. It then runs the style's back action if one was given,
            // or else returns to the app home.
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

            MenuTapCommand = new DelegateCommand<object>((p) =>
            {
                var item = p as FlickMenuItem;
                if (item != null)
                {
                    FlickMenuAction(item);
                }
            });
        }

        public override void Initialize(Dictionary<string, object> param)
        {
            // A missing Style key, or a value that is not a FlickMenuStyleBase, yields null, which
            // leaves the menu unchanged.
            var style = param.ContainsKey("Style") ? param["Style"] as FlickMenuStyleBase : null;
            RefreshFlickMenuStyle(style);
        }
        
        public override void RefreshFlickMenuStyle(FlickMenuStyleBase style)
        {
            var dwStyle = style as DwFlickMenuStyleBase;
            if (dwStyle != null)
            {
                HomeIcon = dwStyle.HomeIcon;
                HomeTitle = dwStyle.HomeTitle;
                // Items are copied into the existing collection rather than replacing it. Bindings
                // to FlickMenus therefore keep the same instance and receive its change
                // notifications.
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
        /// The default hook does nothing beyond a 1 ms delay. Overrides run before the menu closes.
        /// </summary>
        protected virtual async Task PreviewFlickMenuAction()
        {
            await Task.Delay(1);
        }

        protected async virtual void FlickMenuAction(FlickMenuItemBase menuItem)
        {
            var item = menuItem as FlickMenuItem;
            if (string.IsNullOrEmpty(item.Id))
            {
                return;
            }

            if (item != null)
            {
                await PreviewFlickMenuAction();
                CloseFlickMenu();
                ChangeNext(item.FragmentId, null);
            }
        }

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
