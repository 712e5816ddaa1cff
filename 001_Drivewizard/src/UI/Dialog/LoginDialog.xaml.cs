/*
 * Code-behind for a login dialog that builds its XAML layout and passes each of three tap events
 * to the LoginDialogViewModel set as its BindingContext.
 */
using DriveWizard.UI.Control;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Ixbeza.Xamarin.Framework.Base;

namespace DriveWizard.UI.Dialog
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginDialog : DialogBase
    {
        public LoginDialog()
        {
            // Creates the elements declared in the XAML so their tap handlers are wired.
            this.InitializeComponent();
        }

        /// <summary>
        /// When BindingContext is null or another type, the cast yields null and the tap is
        /// silently ignored.
        /// </summary>
        private void LoginSave_Tapped(object sender, EventArgs e) => (this.BindingContext as LoginDialogViewModel)?.TappedLoginSave();

        private void Registration_Tapped(object sender, EventArgs e) => (this.BindingContext as LoginDialogViewModel)?.TappedRegistration();

        private void ForgetPassword_Tapped(object sender, EventArgs e) => (this.BindingContext as LoginDialogViewModel)?.TappedForgetPassword();
    }
}
