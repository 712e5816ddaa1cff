/*
 * Shows the third tutorial page by pointing the web view at a local HTML file under the tutorial
 * base path that the platform service supplies.
 */
using DriveWizard.DependencyServices;
using System.IO;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DriveWizard.UI.Fragment.Basic
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TutorialP3 : ContentView
	{
		public TutorialP3 ()
		{
            InitializeComponent();

            string uri = DependencyService.Get<IWebBaseUrl>().GetTutorialUrl();
            myWebView.Source = Path.Combine(uri, "bg_tutorial_3_load.html");
        }
	}
}
