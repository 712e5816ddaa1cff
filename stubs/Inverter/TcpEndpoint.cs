// Stand-in for the inverter's Wi-Fi side (a device): MEMOBUS over TCP on 127.0.0.1.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace Inverter
{
    /// <summary>
    /// Each request is a 6-byte header [id(2), 0, 0, length(2)] and the frame without its CRC; the
    /// reply has the same header (id echoed, length of the reply) and the reply frame without CRC.
    /// </summary>
    public sealed class TcpEndpoint : IDisposable
    {
        private readonly SimulatedInverter inverter;
        private readonly TcpListener listener;

        /// <param name="port">0 takes any free port.</param>
        public TcpEndpoint(SimulatedInverter inverter, int port = 0)
        {
            this.inverter = inverter;
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            Task.Run(AcceptAsync);
        }

        public int Port { get; }

        private async Task AcceptAsync()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = await listener.AcceptTcpClientAsync().ConfigureAwait(false);
                }
                catch (Exception)
                {
                    return;     // stopped
                }
                _ = Task.Run(() => ServeAsync(client));
            }
        }

        private async Task ServeAsync(TcpClient client)
        {
            using (client)
            {
                try
                {
                    NetworkStream stream = client.GetStream();
                    byte[] header = new byte[6];
                    while (await ReadExactAsync(stream, header, 6).ConfigureAwait(false))
                    {
                        byte[] body = new byte[(header[4] << 8) | header[5]];
                        if (!await ReadExactAsync(stream, body, body.Length).ConfigureAwait(false)) return;
                        byte[] reply = inverter.Handle(Crc16.Append(body));
                        if (reply == null) continue;
                        int length = reply.Length - 2;
                        byte[] packet = new byte[6 + length];
                        packet[0] = header[0];
                        packet[1] = header[1];
                        packet[4] = (byte)(length >> 8);
                        packet[5] = (byte)length;
                        Array.Copy(reply, 0, packet, 6, length);
                        await stream.WriteAsync(packet, 0, packet.Length).ConfigureAwait(false);
                    }
                }
                catch (IOException)
                {
                    // the app closed the socket
                }
                catch (ObjectDisposedException)
                {
                }
            }
        }

        private static async Task<bool> ReadExactAsync(Stream stream, byte[] buffer, int count)
        {
            int done = 0;
            while (done < count)
            {
                int n = await stream.ReadAsync(buffer, done, count - done).ConfigureAwait(false);
                if (n <= 0) return false;
                done += n;
            }
            return true;
        }

        public void Dispose() => listener.Stop();
    }
}
