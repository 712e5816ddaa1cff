using System.Collections.Generic;
using Android.Bluetooth;
using DriveWizard.DependencyServices.BluetoothLE;

namespace DriveWizard.Droid.BluetoothLE
{
    /// <summary>
    /// Android wrapper for a GATT service. Adapter_Android adds the notify and write
    /// characteristics after service discovery.
    /// </summary>
    class Service_Android : IService
    {
        /// <summary>BluetoothGattService</summary>
        private BluetoothGattService mService = null;

        public IList<ICharacteristic> Characteristics { get; }

        /// <summary> 构造 </summary>
        public Service_Android(BluetoothGattService service)
        {
            this.mService = service;
            this.Characteristics = new List<ICharacteristic>();
        }
    }
}
