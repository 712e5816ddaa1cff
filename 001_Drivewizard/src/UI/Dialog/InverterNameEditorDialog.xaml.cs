/*
 * Code-behind for a dialog view whose layout is compiled from its XAML; it adds nothing beyond
 * loading that layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Ixbeza.Xamarin.Framework.Base;

namespace DriveWizard.UI.Dialog
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InverterNameEditorDialog : DialogBase
    {
        #region constructor

        public InverterNameEditorDialog()
        {
            InitializeComponent();
        }
        #endregion
    }
}
