/*
 * Event data that carries one Bluetooth LE characteristic involved in a read to event handlers.
 */
using System;

namespace DriveWizard.DependencyServices.BluetoothLE.Events
{
    public class CharacteristicReadEventArgs : EventArgs
    {
        // Device characteristic read.
        public CharacteristicReadEventArgs(ICharacteristic characteristic)
        {
            Characteristic = characteristic;
        }

        public ICharacteristic Characteristic { get; set; }
    }
}
