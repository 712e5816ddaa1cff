// Stands for java.net.Socket (Mono.Android binding) over a TCP connection of this machine.
using System.IO;
using System.Net.Sockets;

namespace Java.Net
{
    public class Socket : Java.Lang.Object
    {
        private readonly TcpClient client;

        /// <summary>Connects at once, as java.net.Socket(host, port) does.</summary>
        public Socket(string host, int port)
        {
            client = new TcpClient();
            client.Connect(host, port);
        }

        public Stream InputStream => client.GetStream();

        public Stream OutputStream => client.GetStream();

        public void Close() => client.Close();
    }
}
