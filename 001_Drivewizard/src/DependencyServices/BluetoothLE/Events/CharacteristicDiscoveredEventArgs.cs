/*
 * Event data that hands the list of characteristics found for a Bluetooth LE service to event
 * handlers.
 */
using System;
using System.Collections.Generic;

namespace DriveWizard.DependencyServices.BluetoothLE.Events
{
    public class CharacteristicDiscoveredEventArgs : EventArgs
    {
        public CharacteristicDiscoveredEventArgs(List<ICharacteristic> characteristics)
        {
            Characteristics = characteristics;
        }

        /// <summary>
        /// Only the constructor sets this. The list object the raiser passed is the one handlers
        /// see.
        /// </summary>
        public List<ICharacteristic> Characteristics { get; private set; }
    }
}
