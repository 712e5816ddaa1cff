// Stands for java.net.Socket (Mono.Android binding) over a TCP connection of this machine.
using System.IO;
using System.Net;
using System.Net.Sockets;
using Inverter;

namespace Java.Net
{
    public class Socket : Java.Lang.Object
    {
        private const int MemobusTcpPort = 502;

        private readonly TcpClient client;

        /// <summary>
        /// Connects at once, as java.net.Socket(host, port) does. MEMOBUS/TCP (port 502) on this machine is the
        /// simulated inverter's endpoint (stubs/Inverter), which listens on a free port.
        /// </summary>
        public Socket(string host, int port)
        {
            client = new TcpClient();
            if (port == MemobusTcpPort && IPAddress.TryParse(host, out IPAddress address) && IPAddress.IsLoopback(address))
            {
                port = InverterRegistry.Tcp.Port;
            }
            client.Connect(host, port);
        }

        public Stream InputStream => client.GetStream();

        public Stream OutputStream => client.GetStream();

        public void Close() => client.Close();
    }
}
