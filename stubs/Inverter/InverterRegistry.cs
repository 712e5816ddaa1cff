// Stand-in for the inverters within reach of the phone (devices): what the Android Bluetooth LE
// stand-in advertises, and the Wi-Fi endpoint of the default inverter.
using System.Collections.Generic;
using System.Linq;

namespace Inverter
{
    /// <summary>
    /// Devices in reach. By default one inverter loaded from the default data file; tests may add
    /// more (a silent one, for example) and Reset back to the default.
    /// </summary>
    public static class InverterRegistry
    {
        private static readonly object Sync = new object();
        private static readonly List<BlePeripheral> devices = new List<BlePeripheral>();
        private static TcpEndpoint tcp;

        /// <summary>Bluetooth LE devices to advertise, the default inverter first.</summary>
        public static IReadOnlyList<BlePeripheral> Devices
        {
            get
            {
                lock (Sync)
                {
                    if (devices.Count == 0) devices.Add(new BlePeripheral(SimulatedInverter.Load(SimulatedInverter.DefaultDataFile)));
                    return devices.ToList();
                }
            }
        }

        /// <summary>The default inverter.</summary>
        public static SimulatedInverter Default => Devices[0].Inverter;

        public static BlePeripheral Add(BlePeripheral device)
        {
            lock (Sync)
            {
                if (devices.Count == 0) devices.Add(new BlePeripheral(SimulatedInverter.Load(SimulatedInverter.DefaultDataFile)));
                devices.Add(device);
                return device;
            }
        }

        /// <summary>MEMOBUS/TCP endpoint of the default inverter on 127.0.0.1, started on first use.</summary>
        public static TcpEndpoint Tcp
        {
            get
            {
                SimulatedInverter inverter = Default;
                lock (Sync)
                {
                    return tcp ?? (tcp = new TcpEndpoint(inverter));
                }
            }
        }

        /// <summary>Forgets every device and stops the endpoint; the next use loads a fresh default inverter.</summary>
        public static void Reset()
        {
            lock (Sync)
            {
                devices.Clear();
                tcp?.Dispose();
                tcp = null;
            }
        }
    }
}
