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
            (Detail.BindingContext as MainPageViewModelBase).FlickMenuPageViewModel = Master.BindingContext as FlickMenuPageViewModelBase;
        }
    }
}
