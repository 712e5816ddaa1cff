/*
 * Forwards Bluetooth support, state and enable requests to the platform IBluetooth service, which
 * is looked up through DependencyService on every call.
 */
using System;
using System.Threading.Tasks;
using DriveWizard.DependencyServices.BluetoothLE;
using Xamarin.Forms;

namespace DriveWizard.Utils {
    class BluetoothUtil {
        public enum SetBluetoothEnableResult {
            Ok,
            Ng,
        };

        public static bool IsBluetoothSupport() {
            return DependencyService.Get<IBluetooth>().IsBluetoothSupport();
        }

        public static bool IsBluetoothEnable() {
            return DependencyService.Get<IBluetooth>().IsBluetoothEnable();
        }

        /// <summary>
        /// Reports Ok once the platform enable call has completed; if that call throws, the
        /// exception reaches the caller instead.
        /// </summary>
        public static async Task<SetBluetoothEnableResult> SetBluetoothEnable() {
            var ret = SetBluetoothEnableResult.Ok;
            await DependencyService.Get<IBluetooth>().SetBluetoothEnable();
            return ret;
        }
    }
}
