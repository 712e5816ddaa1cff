/*
 * Footer view model whose sealed Dispose(bool) calls the Disposing hook only on explicit disposal,
 * before the base cleanup runs.
 */
namespace Ixbeza.Xamarin.Framework.Base
{
    public class FooterViewModelBase : ViewModelBase
    {
        public virtual void RefreshFooterStyle(FooterStyleBase style) { }

        protected sealed override void Dispose(bool disposing) {
            if(disposing) {
                Disposing();
            }
            base.Dispose(disposing);
        }

        protected virtual void Disposing() { }
    }
}
