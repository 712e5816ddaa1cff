/*
 * Code-behind for a dialog whose XAML is compiled at build time; the constructor loads the view
 * declared in that markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Ixbeza.Xamarin.Framework.Base;

namespace DriveWizard.UI.Dialog
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TracebackTriggerLevelDialog : DialogBase
    {
        public TracebackTriggerLevelDialog()
        {
            // Creates the controls declared in the XAML, so they exist before any other code in
            // this constructor uses them.
            InitializeComponent();
        }
    }
}
