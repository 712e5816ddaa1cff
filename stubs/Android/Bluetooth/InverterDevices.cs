// Not an Android API: puts the simulated inverters of stubs/Inverter in range of the Bluetooth LE stand-in.
// Compiled only when stubs/Inverter exists (Android.csproj); written against its planned API:
// Inverter.InverterRegistry listing the devices, Inverter.BlePeripheral with the UUID constants, Write(chunk),
// event Action<byte[]> Notify and DeviceName.
using System;
using System.Collections.Generic;

namespace Android.Bluetooth
{
    internal static partial class InverterDevices
    {
        static partial void AddInverters(List<RadioDevice> devices);

        internal static void AddTo(List<RadioDevice> devices) => AddInverters(devices);

#if INVERTER
        static partial void AddInverters(List<RadioDevice> devices)
        {
            int n = 0;
            foreach (Inverter.BlePeripheral p in Inverter.InverterRegistry.Devices)
            {
                n++;
                devices.Add(new RadioDevice("00:00:00:00:00:" + n.ToString("X2"), p.DeviceName, -50,
                    Guid.Parse(Inverter.BlePeripheral.ServiceUuid), Guid.Parse(Inverter.BlePeripheral.NotifyUuid),
                    Guid.Parse(Inverter.BlePeripheral.WriteUuid), p.Write, h => p.Notify += h, h => p.Notify -= h));
            }
        }
#endif
    }
}
