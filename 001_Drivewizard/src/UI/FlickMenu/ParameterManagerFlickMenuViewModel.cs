/*
 * Routes taps in the parameter manager flick menu by item Id. Four Ids go to their own navigation,
 * and every other Id takes the base navigation path.
 */
using DriveWizard.Application;
using DriveWizard.UI.FlickMenu.Base;
using Ixbeza.Xamarin.Framework.Base;

namespace DriveWizard.UI.FlickMenu
{
    public class ParameterManagerFlickMenuViewModel : FlickMenuViewModelBase
    {
        public ParameterManagerFlickMenuViewModel()
        {
        }

        protected async override void FlickMenuAction(FlickMenuItemBase menuItem)
        {
            // Entries with an empty Id, such as section headers, return before the menu closes.
            if (string.IsNullOrEmpty(menuItem.Id))
            {
                return;
            }
            
            CloseFlickMenu();
            if (menuItem.Id == "FM011")
            {
                GoBackHome(ApplicationEnum.GoBackHomeResponse.Normal);
            }
            else if (menuItem.Id == "FM012")
            {
                var item = menuItem as FlickMenuItem;
                if (item != null)
                {
                    CloseFlickMenu();
                    GoNext(item.FragmentId);
                }
            }
            else if (menuItem.Id == "FM013")
            {
                // Navigation to the item's FragmentId happens only inside the callback passed to
                // AutoLoginAsync.
                await AutoLoginAsync(() =>
                {
                    var item = menuItem as FlickMenuItem;
                    if (item != null)
                    {
                        GoNext(item.FragmentId);
                    }
                });
            }
            else if (menuItem.Id == "FM014")
            {
                CloseFlickMenu();
                GoBackAppHome(ApplicationEnum.GoBackAppHomeResponse.SmartOperator);
            }
            else
            {
                // Other Ids get the base handling: the preview hook, closing the menu, then
                // ChangeNext to the FragmentId.
                base.FlickMenuAction(menuItem);
            }
        }
    }
}
