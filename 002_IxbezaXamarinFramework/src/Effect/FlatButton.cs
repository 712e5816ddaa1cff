/*
 * Routing effect that platform code resolves under the name "DriveWizard.FlatButtonEffect".
 */
using Xamarin.Forms;

namespace Ixbeza.Xamarin.Framework.Effect
{
    /// <summary>
    /// 影なしボタン
    /// </summary>
    public class FlatButton : RoutingEffect
    {
        public FlatButton() : base("DriveWizard.FlatButtonEffect")
        {
        }
    }
}
