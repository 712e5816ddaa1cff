using System;
using System.Threading;
using Android.Bluetooth;
using Android.Content;
using DriveWizard.DependencyServices.BluetoothLE;
using DriveWizard.DependencyServices.BluetoothLE.Events;
using DriveWizard.Utils;
using Xamarin.Forms;

namespace DriveWizard.Droid.BluetoothLE
{
    /// <summary>
    /// Android wrapper for a GATT characteristic. Write blocks until the device confirms the write
    /// or a timeout passes; a write not confirmed throws.
    /// </summary>
    class Characteristic_Android : ICharacteristic
    {
        /// <summary>BluetoothGattCharacteristic</summary>
        private BluetoothGattCharacteristic mCharacteristic  = null;

        /// <summary>连接上的蓝牙服务</summary>
        private BluetoothGatt mBtGatt = null;

        /// <summary>CountDownLatch</summary>
        private CountdownEvent mCountDownLatch = null;

        /// <summary>Descriptor 写入超时时间ms</summary>
        private const int WriteTimeOutMs = 500;

        public bool CanRead { get; }

        public bool CanUpdate { get; }

        public bool CanWrite { get; }

        public Guid Id { get; }

        public event EventHandler<CharacteristicReadEventArgs> ValueUpdatedCallback;

        public object NativeCharacteristic { get; }

        public CharacteristicPropertyType Properties { get; }

        public string StringValue { get; }

        public string Uuid { get; }

        public byte[] Value
        {
            get
            {
                return this.mCharacteristic.GetValue();
            }
        }

        /// <summary> 构造 </summary>
        public Characteristic_Android(BluetoothGattCharacteristic characteristic, BluetoothGatt gatt = null)
        {
            this.mCharacteristic = characteristic;
            this.Uuid = mCharacteristic.Uuid.ToString().ToUpper();
            this.mBtGatt = gatt;
        }

        /// <summary> 开启监听( Device返回值 )</summary>
        public void StartUpdates()
        {
        }

        /// <summary> 结束监听( Device返回值 )</summary>
        public void StopUpdates()
        {
        }

        /// <summary> 读取 </summary>
        public void Read()
        {
        }

        /// <summary> 写入（开启线程，等待返回）</summary>
        public void Write(byte[] data)
        {
            // A fresh latch is used for each write. OnWrited signals the latch held at the moment
            // the confirmation arrives.
            this.mCountDownLatch = new CountdownEvent(1);
            this.mCharacteristic.SetValue(data);
            bool started = this.mBtGatt.WriteCharacteristic(this.mCharacteristic);

            // Blocks the calling thread until OnWrited signals or 500 ms pass, whichever comes
            // first. A call from the UI thread stalls it for up to that long. A write the native
            // call refuses, or one not confirmed in that time, throws: the data was not written.
            if (!started || !this.mCountDownLatch.Wait(WriteTimeOutMs))
            {
                throw new System.IO.IOException("Characteristic write failed: " + this.Uuid);
            }
        }

        /// <summary> 写入完成返回 </summary>
        public void OnWrited()
        {
            // The count check avoids calling Signal on a latch that is already at zero, which
            // would throw.
            if (mCountDownLatch?.CurrentCount > 0)
            {
                mCountDownLatch?.Signal();
            }
        }

        /// <summary> 数据更新通知 </summary>
        public void OnValueUpdated(BluetoothGattCharacteristic Characteristic)
        {
            if (this.ValueUpdatedCallback != null)
            {
                // Each update is wrapped in a new instance with no connection. Its Value reads
                // whatever the native characteristic holds at the time of reading.
                ValueUpdatedCallback(this, new CharacteristicReadEventArgs(new Characteristic_Android(Characteristic)));
            }
        }

        public void Dispose()
        {
            mCharacteristic = null;
            mBtGatt = null;
            // Releases a Write that is still waiting, so it does not sit out the full timeout.
            if (mCountDownLatch?.CurrentCount > 0)
            {
                mCountDownLatch.Signal();
            }
            mCountDownLatch = null;
        }
    }
}
