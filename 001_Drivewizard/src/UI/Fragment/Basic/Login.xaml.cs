namespace DriveWizard.UI.Fragment.Basic
{
[global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
public partial class Login : global::Ixbeza.Xamarin.Framework.Base.ContentBase
{
	public Login ()
	{
		this.InitializeComponent ();
	}

    void Registration_Tapped(object sender, System.EventArgs e)
    {
        (BindingContext as LoginViewModel)?.TappedRegistration();
    }

    void ForgetPassword_Tapped(object sender, System.EventArgs e)
    {
        (BindingContext as LoginViewModel)?.TappedForgetPassword();
    }
}
}
