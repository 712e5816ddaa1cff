/*
 * Forwards USB connection checks and attach or detach watching to the platform's IUsb
 * implementation, fetched on each call from the Xamarin.Forms DependencyService as a global
 * instance.
 */
namespace DriveWizard.Utils
{
    using DriveWizard.Application;
    using static DriveWizard.Application.InverterEnum;
    using DriveWizard.DependencyServices.USB;
    using System;
    using Xamarin.Forms;
    public class UsbUtil
    {
        public static bool IsConnectUsbDevices(ConnectionDeviceType connectDeviceType = ConnectionDeviceType.Inverter)
        {
            // The device type enum is passed as its integer value; with no argument it checks for
            // an inverter.
            return DependencyService.Get<IUsb>(DependencyFetchTarget.GlobalInstance).IsConnectUsbDevices((int)connectDeviceType);
        }
        public static void WatchConnectionUsbDevices(Action attachAction, Action detachAction)
        {
            // Both actions are handed to the platform implementation unchanged.
            DependencyService.Get<IUsb>(DependencyFetchTarget.GlobalInstance).WatchConnectionUsbDevices(attachAction, detachAction);
        }
        public static void WatchEndConnectionUsbDevices()
        {
            DependencyService.Get<IUsb>(DependencyFetchTarget.GlobalInstance).WatchEndConnectionUsbDevices();
        }
    }
}
