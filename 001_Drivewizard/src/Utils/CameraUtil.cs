using Xamarin.Forms;

namespace DriveWizard.Utils {
    class CameraUtil {

        /// <summary>
        /// Asks the platform ICamera implementation whether the device has a flash.
        /// </summary>
        public static bool HasFlash() {
            return DependencyService.Get<ICamera>().HasFlash();
        }
    }
}
