/*
 * Subclasses SearchBar without adding members, so it behaves exactly as the base control.
 */
using Xamarin.Forms;
namespace DriveWizard.UI.Control
{
    public class DwSearchBar : SearchBar
    {
    }
}
