/*
 * Wraps a Bluetooth LE device as a bindable list row. The device constructor copies the device's
 * id, channel, name and signal strength. The write-only Rssi setter maps signal strength to one of
 * four icon names. Only RssiIcon and DeviceName raise change notifications through SetProperty.
 */
using DriveWizard.DependencyServices.BluetoothLE;
using DriveWizard.Utils;
using Prism.Mvvm;

namespace DriveWizard.UI.Fragment.Basic
{
    public class BluetoothItem: BindableBase
    {
        private string rssiIcon;
        private string deviceName;

        public IDevice Device { get; private set; }
        public string MacAddress { get; set; }
        public int Channel { get; set; }
        public bool IsPairing { get; set; }
        public bool IsScanning { get; set; }

        public bool IsShowTitle { get; set; }
        public bool IsShowTitleOnly { get; set; }

        /// <summary>
        /// Thresholds are strict: -59 gives rssi_3, exactly -60 drops to rssi_2, -75 gives rssi_1,
        /// and -80 or below gives rssi_0; the raw value itself is not kept.
        /// </summary>
        public int Rssi
        {
            set
            {
                if (value > -60)
                {
                    RssiIcon = "rssi_3.png";
                    return;
                }
                if (value > -70)
                {
                    RssiIcon = "rssi_2.png";
                    return;
                }
                if (value > -80)
                {
                    RssiIcon = "rssi_1.png";
                    return;
                }
                RssiIcon = "rssi_0.png";
            }
        }

        public string RssiIcon
        {
            get { return rssiIcon; }
            set { SetProperty(ref rssiIcon, value); }
        }

        public string DeviceName
        {
            get {
                // A null, empty or whitespace name reads back as a localized placeholder, while
                // the field keeps the raw value.
                return string.IsNullOrWhiteSpace(deviceName) ? ResourceUtil.GetString(Application.ResourceDefine.Strings.list_bluetooth_device_name_non) : deviceName; 
            }
            set { SetProperty(ref deviceName, value); }
        }

        /// <summary>
        /// Leaves Device null, since only the other constructor can set its private setter.
        /// </summary>
        public BluetoothItem()
        {
        }

        public BluetoothItem(IDevice device)
        {
            Device = device;

            MacAddress = device.Id;
            Channel = device.Channel;
            DeviceName = device.Name;
            Rssi = device.Rssi;
        }
    }
}
