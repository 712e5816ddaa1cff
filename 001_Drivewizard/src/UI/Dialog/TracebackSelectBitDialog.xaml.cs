/*
 * Code-behind for a XAML-compiled dialog whose constructor only loads its markup-defined layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DriveWizard.UI.Dialog
{
	/// <summary>
	/// トレースバックのビット選択ダイアログ。
	/// </summary>
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TracebackSelectBitDialog : Ixbeza.Xamarin.Framework.Base.DialogBase
	{
		public TracebackSelectBitDialog()
		{
			// Builds the paired XAML tree; named elements stay null until this call runs.
			InitializeComponent();
		}
	}
}
