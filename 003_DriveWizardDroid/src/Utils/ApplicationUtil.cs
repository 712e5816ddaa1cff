using Ixbeza.Xamarin.Framework.DependencyServices;

namespace DriveWizard.Droid.Utils {
  class ApplicationUtil : IApplication {
    public void Finish() {
      MainActivity act = MainActivity.Instance;
      act.FinishAffinity();
    }
  }
}
