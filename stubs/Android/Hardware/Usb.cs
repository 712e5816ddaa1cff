// Stands for android.hardware.usb (Mono.Android): the USB host as 003/Utils/UsbUtil calls it, over the devices
// plugged into the phone's port (UsbHost.cs: the simulated inverter's and keypad's ports of stubs/Inverter).
// Each device has one interface with a bulk IN and a bulk OUT endpoint. Opening a device needs its permission,
// asked with RequestPermission and granted (this process holds every permission) until the device is detached;
// the answer is the PendingIntent's broadcast. A transfer on a detached device or a closed connection fails (-1).
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Inverter;

namespace Android.Hardware.Usb
{
    public enum UsbAddressing
    {
        Out = 0,
        XferBulk = 2,
        In = 128,
    }

    public class UsbManager : Java.Lang.Object
    {
        public const string ActionUsbDeviceAttached = "android.hardware.usb.action.USB_DEVICE_ATTACHED";
        public const string ActionUsbDeviceDetached = "android.hardware.usb.action.USB_DEVICE_DETACHED";

        /// <summary>The devices attached now, by device name.</summary>
        public IDictionary<string, UsbDevice> DeviceList => UsbHost.Devices.ToDictionary(d => d.DeviceName);

        public bool HasPermission(UsbDevice device) => UsbHost.HasPermission(device);

        /// <summary>The user allows it; the answer comes as the broadcast of pi.</summary>
        public void RequestPermission(UsbDevice device, PendingIntent pi)
        {
            UsbHost.Grant(device);
            pi.Send();
        }

        /// <summary>A connection to the device, or null when it is not attached or not permitted.</summary>
        public UsbDeviceConnection OpenDevice(UsbDevice device) =>
            UsbHost.IsAttached(device) && HasPermission(device) ? new UsbDeviceConnection(device) : null;
    }

    public class UsbDevice : Java.Lang.Object
    {
        private readonly UsbInterface usbInterface;

        internal UsbDevice(UsbPort port, string deviceName)
        {
            Port = port;
            DeviceName = deviceName;
            usbInterface = new UsbInterface(this);
        }

        internal UsbPort Port { get; }

        public string DeviceName { get; }

        public int VendorId => UsbPort.VendorId;

        public int ProductId => Port.ProductId;

        public int InterfaceCount => 1;

        public UsbInterface GetInterface(int index) => index == 0 ? usbInterface : null;
    }

    public class UsbInterface : Java.Lang.Object
    {
        private readonly UsbEndpoint[] endpoints;

        internal UsbInterface(UsbDevice device)
        {
            Device = device;
            endpoints = new[] { new UsbEndpoint(this, UsbAddressing.In), new UsbEndpoint(this, UsbAddressing.Out) };
        }

        internal UsbDevice Device { get; }

        public int EndpointCount => endpoints.Length;

        public UsbEndpoint GetEndpoint(int index) => endpoints[index];
    }

    public class UsbEndpoint : Java.Lang.Object
    {
        internal UsbEndpoint(UsbInterface usbInterface, UsbAddressing direction)
        {
            Interface = usbInterface;
            Direction = direction;
        }

        internal UsbInterface Interface { get; }

        public UsbAddressing Direction { get; }

        public UsbAddressing Type => UsbAddressing.XferBulk;
    }

    public class UsbDeviceConnection : Java.Lang.Object
    {
        private readonly object sync = new object();
        private readonly UsbDevice device;
        private UsbInterface claimed;
        private bool closed;

        internal UsbDeviceConnection(UsbDevice device)
        {
            this.device = device;
        }

        public bool ClaimInterface(UsbInterface usbInterface, bool force)
        {
            lock (sync)
            {
                if (closed || usbInterface.Device != device || !UsbHost.IsAttached(device)) return false;
                claimed = usbInterface;
                return true;
            }
        }

        public bool ReleaseInterface(UsbInterface usbInterface)
        {
            lock (sync)
            {
                if (claimed != usbInterface) return false;
                claimed = null;
                return true;
            }
        }

        /// <summary>
        /// OUT: sends length bytes of buffer as one transfer. IN: one transfer of at most length bytes into buffer,
        /// waiting up to timeout ms. Returns the bytes moved, or -1.
        /// </summary>
        public int BulkTransfer(UsbEndpoint endpoint, byte[] buffer, int length, int timeout)
        {
            lock (sync)
            {
                if (closed || claimed == null || endpoint.Interface != claimed || !UsbHost.IsAttached(device)) return -1;
            }
            if (endpoint.Direction == UsbAddressing.Out)
            {
                byte[] frame = new byte[length];
                System.Array.Copy(buffer, frame, length);
                device.Port.Write(frame);
                return length;
            }
            byte[] data = device.Port.Read(length, timeout);
            if (data == null) return -1;
            System.Array.Copy(data, buffer, data.Length);
            return data.Length;
        }

        public void Close()
        {
            lock (sync)
            {
                closed = true;
                claimed = null;
            }
        }
    }
}
