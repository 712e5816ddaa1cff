using Ixbeza.Xamarin.Framework.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Ixbeza.Xamarin.Framework.Behavior;
using DriveWizard.UI.Control;

namespace DriveWizard.UI.Fragment.Document
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ArarmSubListIndex : ContentBase
    {
        /// <summary>
        /// Code-behind holds no logic; rows, templates and the tap command are defined in XAML and
        /// bound through the page's binding context.
        /// </summary>
        public ArarmSubListIndex()
        {
            // Must run first so the XAML resources and list exist before any binding or use.
            InitializeComponent();
        }
    }
}
