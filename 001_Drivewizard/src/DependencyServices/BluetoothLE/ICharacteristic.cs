/*
 * Platform Bluetooth LE characteristic identified by Uuid. Write sends bytes and Value exposes its
 * bytes. StartUpdates begins the updates reported through ValueUpdatedCallback.
 */
using System;
using DriveWizard.DependencyServices.BluetoothLE.Events;

namespace DriveWizard.DependencyServices.BluetoothLE
{
    /// <summary>
    /// Bluetooth LE キャラクタリスティック(プラットフォーム実装)
    /// </summary>
    public interface ICharacteristic
    {
        event EventHandler<CharacteristicReadEventArgs> ValueUpdatedCallback;

        string Uuid { get; }
        byte[] Value { get; }

        void StartUpdates();
        void Write(byte[] data);
    }
}
