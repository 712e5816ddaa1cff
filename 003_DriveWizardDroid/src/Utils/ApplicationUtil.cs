/*
 * Closes all of the app's activities by calling FinishAffinity on the main activity, as the
 * Android implementation of IApplication.
 */
using Ixbeza.Xamarin.Framework.DependencyServices;

[assembly: Xamarin.Forms.Dependency(typeof(DriveWizard.Droid.Utils.ApplicationUtil))]
namespace DriveWizard.Droid.Utils {
  class ApplicationUtil : IApplication {
    public void Finish() {
      MainActivity act = MainActivity.Instance;
      act.FinishAffinity();
    }
  }
}
