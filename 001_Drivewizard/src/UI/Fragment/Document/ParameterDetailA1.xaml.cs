using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Ixbeza.Xamarin.Framework.Base;


namespace DriveWizard.UI.Fragment.Document
{
    /// <summary>
    /// Create mit Cross Platform GUI Framework xaml
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ParameterDetailA1 : ContentBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ParameterDetailA1"/> class.
        /// </summary>
        public ParameterDetailA1()
        {
            // Builds the fixed layout whose bindings read ParameterDetails by index 0 to 9, so the
            // view model must fill that list in this order.
            this.InitializeComponent();
        }

    }
}
