/*
 * Reports whether the device's package manager declares the camera-flash feature, as the Android
 * implementation of ICamera.
 */
using DriveWizard.DependencyServices.Camera;

[assembly: Xamarin.Forms.Dependency(typeof(DriveWizard.Droid.Utils.CameraUtil))]
namespace DriveWizard.Droid.Utils {
  internal class CameraUtil : ICamera {
    public bool HasFlash() {
      return MainActivity.Instance.PackageManager.HasSystemFeature(Android.Content.PM.PackageManager.FeatureCameraFlash);
    }
  }
}
