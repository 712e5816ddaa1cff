/*
 * Links the detail page's main view model to the master page's flick menu view model once the page
 * gets a parent, so flick menu changes reach the master.
 */
using Xamarin.Forms;
using Ixbeza.Xamarin.Framework.Manager;

namespace Ixbeza.Xamarin.Framework.Base
{
    /// <summary>
    /// MasterDetailPageのベースクラス
    /// </summary>
    public class MasterDetailPageBase : MasterDetailPage
    {
        /// <summary>
        /// MasterDetailPage親ノード通知処理
        /// </summary>
        protected override void OnParentSet()
        {
            base.OnParentSet();
            // Nothing is linked unless Detail's binding context is a MainPageViewModelBase. If
            // Master's context is of another type, null is linked.
            var mainPageViewModel = Detail.BindingContext as MainPageViewModelBase;
            if (mainPageViewModel != null)
                mainPageViewModel.FlickMenuPageViewModel = Master.BindingContext as FlickMenuPageViewModelBase;
        }
    }
}
