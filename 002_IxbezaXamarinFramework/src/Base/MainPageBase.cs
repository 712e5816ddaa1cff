/*
 * Page base that relays lifecycle events to its MainPageViewModelBase binding context: each
 * appearance runs InitialCheck if one is bound, each size allocation passes the new width and
 * height to ResizeDialog, and OnBackKey is forwarded.
 */
using Xamarin.Forms;

namespace Ixbeza.Xamarin.Framework.Base
{
    public class MainPageBase : ContentPage
    {
        protected override void OnAppearing() {
            base.OnAppearing();

            var vm = BindingContext as MainPageViewModelBase;
            vm?.InitialCheck();
        }

        protected override void OnSizeAllocated(double width, double height) {
            base.OnSizeAllocated(width, height);

            (BindingContext as MainPageViewModelBase).ResizeDialog(width, height);
        }

        protected MainPageViewModelBase GetViewModel() => BindingContext as MainPageViewModelBase;

        public void OnBackKey() => GetViewModel().OnBackKey();
    }
}
