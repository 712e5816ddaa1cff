/*
 * Backs a dialog whose whole layout is declared in its paired XAML markup.
 */
using Plugin.Media;
using System.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DriveWizard.UI.Dialog
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ParameterWriteBackDialog : Ixbeza.Xamarin.Framework.Base.DialogBase
    {
        public ParameterWriteBackDialog()
        {
            // Builds the XAML-declared controls; without this call the dialog would show nothing.
            InitializeComponent();
        }
    }
}
