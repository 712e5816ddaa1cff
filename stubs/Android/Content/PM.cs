// Stands for android.content.pm (Mono.Android): the package's version (AndroidHost.VersionCode/VersionName),
// its features (a camera without flash: the camera stand-in reads image files), Permission and
// ScreenOrientation.
using Android.Host;

namespace Android.Content.PM
{
    public enum Permission
    {
        Denied = -1,
        Granted = 0,
    }

    public enum ScreenOrientation
    {
        Unspecified = -1,
        Portrait = 1,
    }

    public class PackageInfo : Java.Lang.Object
    {
        public int VersionCode { get; internal set; }

        public string VersionName { get; internal set; }
    }

    public class PackageManager : Java.Lang.Object
    {
        public const string FeatureCameraFlash = "android.hardware.camera.flash";

        public PackageInfo GetPackageInfo(string packageName, int flags)
        {
            if (packageName != AndroidHost.PackageName)
            {
                throw new System.ArgumentException("Package not found: " + packageName);
            }
            return new PackageInfo { VersionCode = AndroidHost.VersionCode, VersionName = AndroidHost.VersionName };
        }

        public bool HasSystemFeature(string name) => false;
    }
}
