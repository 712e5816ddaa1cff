// Stand-in for the inverter's Bluetooth LE side (a device): one GATT service with a write and a
// notify characteristic carrying MEMOBUS frames.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Inverter
{
    /// <summary>
    /// The app writes [0x01][len][frame incl. CRC] in chunks of at most 20 bytes; after the last
    /// chunk the reply comes 20-50 ms later through Notify: the first notification is
    /// [0x01][len][frame bytes...], the rest are raw continuation chunks, each at most 20 bytes.
    /// </summary>
    public sealed class BlePeripheral
    {
        public const string ServiceUuid = "0003CDD0-0000-1000-8000-00805F9B0131";
        public const string NotifyCharacteristicUuid = "0003CDD1-0000-1000-8000-00805F9B0131";
        public const string WriteCharacteristicUuid = "0003CDD2-0000-1000-8000-00805F9B0131";
        public const string CccdUuid = "00002902-0000-1000-8000-00805F9B34FB";
        public const int MaxChunk = 20;
        private const byte Marker = 0x01;

        private static readonly Random Jitter = new Random();
        private readonly object sync = new object();
        private readonly object notifySync = new object();
        private readonly List<byte> received = new List<byte>();
        private int expected = -1;

        public BlePeripheral(SimulatedInverter inverter, string name = null, string address = null)
        {
            Inverter = inverter;
            Name = name ?? inverter.DeviceName;
            if (address == null)
            {
                int h = 17;
                foreach (char c in Name) h = unchecked(h * 31 + c);
                address = string.Format("5A:53:{0:X2}:{1:X2}:{2:X2}:{3:X2}", (h >> 24) & 0xFF, (h >> 16) & 0xFF, (h >> 8) & 0xFF, h & 0xFF);
            }
            Address = address;
        }

        public SimulatedInverter Inverter { get; }

        /// <summary>Advertised name.</summary>
        public string Name { get; }

        /// <summary>Device address (the id the app keeps for reconnecting).</summary>
        public string Address { get; }

        public int Rssi { get; set; } = -55;

        /// <summary>A silent device takes writes but never answers.</summary>
        public bool Silent { get; set; }

        /// <summary>Value notifications of the notify characteristic, raised on a worker thread.</summary>
        public event Action<byte[]> Notify;

        /// <summary>One write to the write characteristic.</summary>
        public void Write(byte[] value)
        {
            if (value == null || value.Length == 0) return;
            byte[] frame = null;
            lock (sync)
            {
                int offset = 0;
                if (expected < 0)
                {
                    if (value[0] != Marker || value.Length < 2) return;
                    expected = value[1];
                    received.Clear();
                    offset = 2;
                }
                for (int i = offset; i < value.Length && received.Count < expected; i++) received.Add(value[i]);
                if (received.Count >= expected)
                {
                    frame = received.ToArray();
                    expected = -1;
                }
            }
            if (frame != null && !Silent) Task.Run(() => AnswerAsync(frame));
        }

        private async Task AnswerAsync(byte[] frame)
        {
            int delay;
            lock (Jitter) delay = Jitter.Next(20, 51);
            await Task.Delay(delay).ConfigureAwait(false);
            byte[] reply = Inverter.Handle(frame);
            if (reply == null || Silent) return;
            lock (notifySync)
            {
                var first = new List<byte> { Marker, (byte)reply.Length };
                int n = Math.Min(reply.Length, MaxChunk - 2);
                for (int i = 0; i < n; i++) first.Add(reply[i]);
                Notify?.Invoke(first.ToArray());
                for (int i = n; i < reply.Length; i += MaxChunk)
                {
                    byte[] chunk = new byte[Math.Min(MaxChunk, reply.Length - i)];
                    Array.Copy(reply, i, chunk, 0, chunk.Length);
                    Notify?.Invoke(chunk);
                }
            }
        }
    }
}
