/*
 * View-model state for a page with a flick menu: assigning a menu enables it, assigning null
 * disables it, and whether it is open is tracked separately.
 */
namespace Ixbeza.Xamarin.Framework.Base
{
    public class FlickMenuPageViewModelBase : ViewModelBase
    {
        private FlickMenuBase flickMenu;
        public FlickMenuBase FlickMenu {
            get => flickMenu;
            // Stores the menu first, then derives the enabled flag from it, so the two change
            // together.
            set { SetProperty(ref flickMenu, value); IsEnabledFlickMenu = value != null; }
        }

        private bool isEnabledFlickMenu = false;
        public bool IsEnabledFlickMenu {
            get => isEnabledFlickMenu;
            set => SetProperty(ref isEnabledFlickMenu, value);
        }

        private bool isOpenFlickMenu = false;
        public bool IsOpenFlickMenu {
            get => isOpenFlickMenu;
            set => SetProperty(ref isOpenFlickMenu, value);
        }
    }
}
