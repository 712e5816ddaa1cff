/*
 * Abstract style base holding an Id; Dispose does nothing unless overridden.
 */
using System;

namespace Ixbeza.Xamarin.Framework.Base
{
    public abstract class FlickMenuStyleBase : IDisposable
    {
        public string Id { get; set; }

        public virtual void Dispose()
        {

        }
    }
}
