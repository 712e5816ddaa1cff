/*
 * Dialog whose layout lives in compiled XAML; the code-behind only builds that layout when
 * constructed.
 */
using DriveWizard.Utils.DataItem;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Ixbeza.Xamarin.Framework.Base;

namespace DriveWizard.UI.Dialog
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ParameterHexadecimalEditorDialog : DialogBase
	{
		public ParameterHexadecimalEditorDialog()
		{
			// Creates the controls declared in XAML, so named elements stay null until this runs.
			InitializeComponent();
		}
	}
}
