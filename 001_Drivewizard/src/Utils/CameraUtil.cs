/*
 * Asks the platform ICamera service whether the device has a flash.
 */
using Xamarin.Forms;
using DriveWizard.DependencyServices.Camera;

namespace DriveWizard.Utils {
    class CameraUtil {

        public static bool HasFlash() {
            return DependencyService.Get<ICamera>().HasFlash();
        }
    }
}
