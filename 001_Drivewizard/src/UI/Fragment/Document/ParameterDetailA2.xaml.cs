using Ixbeza.Xamarin.Framework.Base;
using Ixbeza.Xamarin.Framework.Common.UI.Control;
using Ixbeza.Xamarin.Framework.Common.UI.ViewModel;
using Ixbeza.Xamarin.Framework.Common.UI.Model;
using Ixbeza.Xamarin.Framework.Common.UI.Parameter;
using Ixbeza.Xamarin.Framework.Common.UI.Observe;
using DriveWizard.UI.Control;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static DriveWizard.UI.Fragment.Overview.OverviewA2;
using DriveWizard.UI.Fragment.Overview;
using DriveWizard.UI.Fragment.Document;
using Ixbeza.Xamarin.Framework.Common.Util;
using Prism.Navigation;

namespace DriveWizard.UI.Fragment.Document
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ParameterDetailA2 : ContentBase
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ParameterDetailA2()
        {
            // Builds the controls declared in ParameterDetailA2.xaml; the header title, section
            // titles and both HTML texts are bound by name (Title, FunctionHtml, DescriptionHtml,
            // IsVisibleDescription), so a binding context must supply them.
            InitializeComponent();
        }
    }
}
