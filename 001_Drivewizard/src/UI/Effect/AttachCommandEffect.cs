/*
 * Routing effect that Xamarin.Forms resolves by the name DriveWizard.AttachCommandEffect.
 */
using Xamarin.Forms;

namespace DriveWizard.UI.Effect
{
    public class AttachCommandEffect : RoutingEffect
    {
        public AttachCommandEffect() : base("DriveWizard.AttachCommandEffect")
        {
        }
    }
}
