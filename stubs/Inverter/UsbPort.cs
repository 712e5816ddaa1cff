// Stand-in for the USB side of the inverter and of its keypad (devices): a USB device (vendor and product id)
// with one interface of a bulk OUT and a bulk IN endpoint carrying MEMOBUS frames, CRC included, both ways.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Inverter
{
    /// <summary>
    /// Each OUT transfer is one request frame; its reply is ready for the IN endpoint 1 ms later (a USB frame, as
    /// a device answers) and comes as one IN transfer. A frame the drive does not answer (wrong CRC, other
    /// slave) leaves nothing to read. The inverter's port and its keypad's port both reach the simulated drive:
    /// the keypad's flash is the one its 0x79 / 0x7A commands write (SimulatedInverter.ReadFlash(true, ...)).
    /// </summary>
    public sealed class UsbPort
    {
        public const int VendorId = 0x137C;
        public const int InverterProductId = 0x0402;
        public const int KeypadProductId = 0x0403;
        private const int LatencyMs = 1;

        private readonly object sync = new object();
        private readonly Queue<KeyValuePair<DateTime, byte[]>> replies = new Queue<KeyValuePair<DateTime, byte[]>>();
        private bool connected;

        public UsbPort(SimulatedInverter inverter, int productId = InverterProductId)
        {
            Inverter = inverter;
            ProductId = productId;
        }

        public SimulatedInverter Inverter { get; }

        public int ProductId { get; }

        /// <summary>
        /// Plugged into a host (set by the host's side of the cable). Pulling the cable drops the replies not read
        /// and ends a transfer waiting for one.
        /// </summary>
        public bool Connected
        {
            get { lock (sync) return connected; }
            set
            {
                lock (sync)
                {
                    connected = value;
                    replies.Clear();
                    Monitor.PulseAll(sync);
                }
            }
        }

        /// <summary>One OUT transfer: a request frame.</summary>
        public void Write(byte[] frame)
        {
            if (!Connected) return;
            byte[] reply = Inverter.Handle(frame);
            if (reply == null) return;
            lock (sync)
            {
                if (!connected) return;
                replies.Enqueue(new KeyValuePair<DateTime, byte[]>(DateTime.UtcNow.AddMilliseconds(LatencyMs), reply));
                Monitor.PulseAll(sync);
            }
        }

        /// <summary>
        /// One IN transfer of at most max bytes: the next reply once it is ready (cut to max, as an overflowing
        /// transfer loses the rest), or null when none is ready within timeoutMs or the cable is pulled.
        /// </summary>
        public byte[] Read(int max, int timeoutMs)
        {
            DateTime end = DateTime.UtcNow.AddMilliseconds(timeoutMs);
            lock (sync)
            {
                while (connected)
                {
                    DateTime now = DateTime.UtcNow;
                    if (replies.Count > 0 && replies.Peek().Key <= now)
                    {
                        byte[] reply = replies.Dequeue().Value;
                        if (reply.Length > max) Array.Resize(ref reply, max);
                        return reply;
                    }
                    if (now >= end) return null;
                    DateTime wake = replies.Count > 0 && replies.Peek().Key < end ? replies.Peek().Key : end;
                    Monitor.Wait(sync, wake - now);
                }
                return null;
            }
        }
    }
}
