/*
 * Code-behind for a view derived from ContentBase, with its XAML markup compiled at build time and
 * loaded in the constructor.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Prism.Mvvm;
using Ixbeza.Xamarin.Framework;
using Ixbeza.Xamarin.Framework.Base;
using Ixbeza.Xamarin.Framework.Behavior;
using DriveWizard.UI.Control;
using DriveWizard.UI.Fragment.Document;

namespace DriveWizard.UI.Fragment.Document {
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class ReferenceDocumentSubListIndex : ContentBase {

		public ReferenceDocumentSubListIndex () {
			// Builds the controls declared in the paired XAML; without this call the view has none
			// of them.
			InitializeComponent ();
		}
	}
}
