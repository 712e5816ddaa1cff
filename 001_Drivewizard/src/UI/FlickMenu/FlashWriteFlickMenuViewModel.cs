/*
 * Drops flick-menu items whose Id is null or empty; other items close the menu and then go to the
 * base handler.
 */
using Ixbeza.Xamarin.Framework.Base;
using DriveWizard.UI.FlickMenu.Base;

namespace DriveWizard.UI.FlickMenu
{
    public class FlashWriteFlickMenuViewModel : FlickMenuViewModelBase
    {
        public FlashWriteFlickMenuViewModel() : base()
        {
        }

        protected override void FlickMenuAction(FlickMenuItemBase menuItem)
        {
            if (string.IsNullOrEmpty(menuItem.Id))
            {
                return;
            }
            // Closing comes first, so the base handling starts with the menu already shut.
            CloseFlickMenu();
            
            base.FlickMenuAction(menuItem);
        }
    }
}
