// Not an Android API: the air around this machine's Bluetooth LE stand-in. Each RadioDevice is one peripheral
// in range (the simulated inverters, see InverterDevices.cs): its address and advertised name, one GATT
// service with a notify and a write characteristic, Write() for what the central writes and the Notify event
// for what the peripheral sends back.
using System;
using System.Collections.Generic;

namespace Android.Bluetooth
{
    public sealed class RadioDevice
    {
        private readonly Action<byte[]> write;

        public RadioDevice(string address, string name, int rssi, Guid service, Guid notify, Guid writeCharacteristic,
            Action<byte[]> write, Action<Action<byte[]>> subscribe, Action<Action<byte[]>> unsubscribe)
        {
            Address = address;
            Name = name;
            Rssi = rssi;
            Service = service;
            NotifyCharacteristic = notify;
            WriteCharacteristic = writeCharacteristic;
            this.write = write;
            Subscribe = subscribe;
            Unsubscribe = unsubscribe;
        }

        public string Address { get; }
        public string Name { get; }
        public int Rssi { get; }
        public Guid Service { get; }
        public Guid NotifyCharacteristic { get; }
        public Guid WriteCharacteristic { get; }
        internal Action<Action<byte[]>> Subscribe { get; }
        internal Action<Action<byte[]>> Unsubscribe { get; }

        internal void Write(byte[] value) => write(value);
    }

    public static class Radio
    {
        private static readonly List<RadioDevice> devices = new List<RadioDevice>();

        /// <summary>Devices in range: those added here and the simulated inverters in reach now.</summary>
        public static IList<RadioDevice> Devices
        {
            get
            {
                lock (devices)
                {
                    var inRange = new List<RadioDevice>();
                    InverterDevices.AddTo(inRange);
                    inRange.AddRange(devices);
                    return inRange;
                }
            }
        }

        public static void Add(RadioDevice device)
        {
            lock (devices)
            {
                devices.Add(device);
            }
        }
    }
}
