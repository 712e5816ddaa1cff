/*
 * An empty ContentPage subclass used as the common base type for flick menu pages.
 */
using Xamarin.Forms;
namespace Ixbeza.Xamarin.Framework.Base
{
    public class FlickMenuPageBase : ContentPage
    {
        public FlickMenuPageBase()
        {
        }
    }
}
