/*
 * A Label subclass that adds no members; it only calls the base constructor.
 */
using Xamarin.Forms;

namespace DriveWizard.UI.Control
{
    // 折り返し改行対応Label
    public class DwWarpLabel : Label
    {
        public DwWarpLabel() : base()
        {

        }
    }
}
