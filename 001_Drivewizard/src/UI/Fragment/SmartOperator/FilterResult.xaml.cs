/*
 * Code-behind for a XAML view, compiled at build time, that adds no logic beyond loading its
 * markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Ixbeza.Xamarin.Framework.Base;

namespace DriveWizard.UI.Fragment.SmartOperator
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FilterResult : ContentBase
    {
        public FilterResult()
        {
            // Builds the elements declared in the paired XAML; without this call the view shows
            // nothing.
            InitializeComponent();
        }
    }
}
