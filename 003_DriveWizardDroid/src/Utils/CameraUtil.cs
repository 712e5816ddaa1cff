using DriveWizard.DependencyServices.Camera;

namespace DriveWizard.Droid.Utils {
  internal class CameraUtil : ICamera {
    public bool HasFlash() {
      return MainActivity.Instance.PackageManager.HasSystemFeature(Android.Content.PM.PackageManager.FeatureCameraFlash);
    }
  }
}
