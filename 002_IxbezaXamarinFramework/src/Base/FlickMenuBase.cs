/*
 * Abstract base for flick menu views. Like ContentBase, it treats a ContentViewModelBase binding
 * context as its view model and disposes it in Dispose, though it does not declare IDisposable.
 */
using Xamarin.Forms;

namespace Ixbeza.Xamarin.Framework.Base
{
    public abstract class FlickMenuBase : ContentView
    {
        /// <summary>
        /// ViewModelを取得
        /// </summary>
        public ContentViewModelBase GetViewModel() => BindingContext as ContentViewModelBase;

        public void Dispose()
        {
            GetViewModel().Dispose();
        }
    }
}
