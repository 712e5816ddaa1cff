using Xamarin.Forms;

namespace DriveWizard.UI.Control
{
    /// <summary>
    /// ContextMenuのカスタムビュー.
    /// </summary>
    public class ContextMenuStyle : Ixbeza.Xamarin.Framework.Base.ContextMenuStyleBase
    {
        /// <summary>
        /// Initializes a new instance of the ContextMenuStyle class.
        /// </summary>
        public ContextMenuStyle()
        {
        }
    }
}
