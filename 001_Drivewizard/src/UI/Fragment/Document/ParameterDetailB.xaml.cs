/*
 * Code-behind for a compiled-XAML ContentBase view whose constructor only loads its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Ixbeza.Xamarin.Framework.Base;

namespace DriveWizard.UI.Fragment.Document
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ParameterDetailB : ContentBase
    {
        public ParameterDetailB()
        {
            // Builds the XAML-declared elements, which are not created until this runs.
            InitializeComponent();
        }
    }
}
