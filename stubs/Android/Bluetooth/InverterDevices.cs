// Not an Android API: puts the simulated inverters of stubs/Inverter in range of the Bluetooth LE stand-in.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Inverter;

namespace Android.Bluetooth
{
    internal static class InverterDevices
    {
        private static readonly ConditionalWeakTable<BlePeripheral, RadioDevice> radios = new ConditionalWeakTable<BlePeripheral, RadioDevice>();

        internal static void AddTo(List<RadioDevice> devices)
        {
            foreach (BlePeripheral p in InverterRegistry.Devices)
            {
                devices.Add(radios.GetValue(p, _ => new RadioDevice(p.Address, p.Name, p.Rssi,
                    Guid.Parse(BlePeripheral.ServiceUuid), Guid.Parse(BlePeripheral.NotifyCharacteristicUuid),
                    Guid.Parse(BlePeripheral.WriteCharacteristicUuid), p.Write, h => p.Notify += h, h => p.Notify -= h)));
            }
        }
    }
}
