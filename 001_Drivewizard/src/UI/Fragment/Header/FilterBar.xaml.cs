/*
 * Code-behind for the filter header view. On Android it calls Focus on the filterBar entry after
 * each layout change while the entry's text is empty; other platforms get no handler.
 */
using DriveWizard.UI.Control;
using DriveWizard.Utils;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Ixbeza.Xamarin.Framework.Base;

namespace DriveWizard.UI.Fragment.Header
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FilterBar : HeaderBase
    {
        public FilterBar()
        {
            InitializeComponent();
            if (Xamarin.Forms.Device.RuntimePlatform == "Android")
            {
                this.LayoutChanged +=
                    (s, e) =>
                    {
                        if (string.IsNullOrEmpty(this.filterBar.Text))
                        {
                            this.filterBar.Focus();
                        }
                    };
            }
        }
    }
}
