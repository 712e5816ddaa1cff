/*
 * Shows the first tutorial page by pointing the web view at a local HTML file under the tutorial
 * base path that the platform service supplies.
 */
using DriveWizard.DependencyServices;
using System.IO;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DriveWizard.UI.Fragment.Basic
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TutorialP1 : ContentView
	{
		public TutorialP1 ()
		{
            InitializeComponent();

            string uri = DependencyService.Get<IWebBaseUrl>().GetTutorialUrl();
            myWebView.Source = Path.Combine(uri, "bg_tutorial_1_load.html");
        }
	}
}
