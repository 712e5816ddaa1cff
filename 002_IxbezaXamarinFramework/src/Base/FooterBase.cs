/*
 * Footer view whose Dispose runs the subclass Disposing hook first, then disposes the footer view
 * model held as BindingContext.
 */
using System;
using Xamarin.Forms;

namespace Ixbeza.Xamarin.Framework.Base
{
    public class FooterBase : ContentView, IDisposable
    {
        public FooterViewModelBase GetViewModel() => BindingContext as FooterViewModelBase;


        public void Dispose() {
            Disposing();
            (BindingContext as FooterViewModelBase).Dispose();
        }

        protected virtual void Disposing() { }
    }
}
