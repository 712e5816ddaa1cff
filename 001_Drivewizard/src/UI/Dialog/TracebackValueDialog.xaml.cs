using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Ixbeza.Xamarin.Framework.Base;

namespace DriveWizard.UI.Dialog
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TracebackValueDialog : DialogBase
    {
        /// <summary>
        /// Layout comes from the paired XAML, compiled at build time, not parsed at runtime.
        /// </summary>
        public TracebackValueDialog()
        {
            // Must run first; it creates the XAML-named controls before any use.
            // Builds the keypad from compiled XAML; all button actions bind to the binding
            // context's commands.
            InitializeComponent();
        }
    }
}
