/*
 * Header view whose Dispose runs the subclass Disposing hook first, then disposes the header view
 * model held as BindingContext.
 */
using System;
using Xamarin.Forms;

namespace Ixbeza.Xamarin.Framework.Base
{
    public class HeaderBase : ContentView, IDisposable
    {
        public HeaderViewModelBase GetViewModel() => BindingContext as HeaderViewModelBase;

        public void Dispose() {
            Disposing();
            (BindingContext as HeaderViewModelBase).Dispose();
        }

        protected virtual void Disposing() { }
    }
}
