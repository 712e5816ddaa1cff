/*
 * Dialog code-behind that builds its compiled XAML layout and forwards a tap from that layout to
 * its view model.
 */
using Ixbeza.Xamarin.Framework.Base;
using Xamarin.Forms.Xaml;
using System;

namespace DriveWizard.UI.Dialog
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TracebackGraphSettingDialog : DialogBase
    {
        public TracebackGraphSettingDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Does nothing if BindingContext is null or of another type, since the as-cast yields null
        /// and ?. skips the call.
        /// </summary>
        private void GraphAdjust_Tapped(object sender, EventArgs e)
        {
            (BindingContext as TracebackGraphSettingDialogViewModel)?.TappedGraphAdjust();
        }
    }
}
