/*
 * Code-behind for a compiled XAML footer view deriving from FooterBase, adding nothing beyond
 * building its markup-defined content.
 */
using DriveWizard.UI.Control;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Ixbeza.Xamarin.Framework.Base;

namespace DriveWizard.UI.Fragment.Footer
{
    /// <summary>
    /// The operation footer.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class OperationFooter : FooterBase
	{
        /// <summary>
        /// Constructor.
        /// </summary>
		public OperationFooter ()
		{
			// Builds the XAML-defined layout, so named elements from the markup exist only after
			// this call.
			InitializeComponent ();
		}
	}
}
