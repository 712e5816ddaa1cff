/*
 * Routing effect resolved by platform code under "Ixbeza.Xamarin.Framework.UnderlineEffect".
 */
using Xamarin.Forms;

namespace Ixbeza.Xamarin.Framework.Effect
{
    public class UnderlineEffect : RoutingEffect
    {
        public UnderlineEffect() : base("Ixbeza.Xamarin.Framework.UnderlineEffect")
        {
        }
    }
}
