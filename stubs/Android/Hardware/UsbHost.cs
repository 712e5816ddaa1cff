// Not an Android API: the phone's USB port. Attach and Detach plug a device of stubs/Inverter in and out (a
// UsbPort: the simulated inverter's, product 0x0402, or its keypad's, 0x0403); each sends
// ACTION_USB_DEVICE_ATTACHED / ACTION_USB_DEVICE_DETACHED to the registered receivers, as Android does. A
// device attached again is a new device (new name, no permission yet).
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Inverter;

namespace Android.Hardware.Usb
{
    public static class UsbHost
    {
        private static readonly List<UsbDevice> devices = new List<UsbDevice>();
        private static readonly HashSet<UsbDevice> permitted = new HashSet<UsbDevice>();
        private static int number = 1;

        public static void Attach(UsbPort port)
        {
            lock (devices)
            {
                if (devices.Any(d => d.Port == port)) return;
                devices.Add(new UsbDevice(port, "/dev/bus/usb/001/" + (++number).ToString("D3")));
                port.Connected = true;
            }
            Broadcasts.Send(new Intent(UsbManager.ActionUsbDeviceAttached));
        }

        public static void Detach(UsbPort port)
        {
            lock (devices)
            {
                UsbDevice device = devices.FirstOrDefault(d => d.Port == port);
                if (device == null) return;
                devices.Remove(device);
                permitted.Remove(device);
                port.Connected = false;
            }
            Broadcasts.Send(new Intent(UsbManager.ActionUsbDeviceDetached));
        }

        internal static IList<UsbDevice> Devices
        {
            get { lock (devices) return devices.ToList(); }
        }

        internal static bool IsAttached(UsbDevice device)
        {
            lock (devices) return devices.Contains(device);
        }

        internal static bool HasPermission(UsbDevice device)
        {
            lock (devices) return permitted.Contains(device);
        }

        internal static void Grant(UsbDevice device)
        {
            lock (devices)
            {
                if (devices.Contains(device)) permitted.Add(device);
            }
        }
    }
}
