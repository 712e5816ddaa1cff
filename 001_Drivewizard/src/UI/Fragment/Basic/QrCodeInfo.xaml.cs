/*
 * Code-behind for a ContentBase view whose layout comes entirely from its XAML.
 */
using Xamarin.Forms.Xaml;
using Ixbeza.Xamarin.Framework.Base;

namespace DriveWizard.UI.Fragment.Basic
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QrCodeInfo : ContentBase
    {
        public QrCodeInfo()
        {
            // Builds the controls declared in the compiled XAML into this view.
            InitializeComponent();
        }
    }
}
