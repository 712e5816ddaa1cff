// Stands for android.net (Mono.Android): Uri (file:// and content:// as 003 reads them) and
// ConnectivityManager, whose active network is this machine's network (the loopback counts: the stand-ins
// listen there).
using System.Linq;
using System.Net.NetworkInformation;

namespace Android.Net
{
    public abstract class Uri : Java.Lang.Object
    {
        public abstract string Scheme { get; }

        public abstract string Path { get; }

        /// <summary>The host of a hierarchical uri (scheme://host/...); null for others.</summary>
        public string Host => System.Uri.TryCreate(ToString(), System.UriKind.Absolute, out var uri) && uri.Host.Length > 0 ? uri.Host : null;

        public static Uri Parse(string uriString) => new StringUri(uriString);

        public static Uri FromFile(Java.IO.File file) => new StringUri("file://" + file.AbsolutePath);

        private sealed class StringUri : Uri
        {
            private readonly string text;

            internal StringUri(string text)
            {
                this.text = text;
            }

            public override string Scheme
            {
                get
                {
                    int colon = text.IndexOf(':');
                    return colon < 0 ? null : text.Substring(0, colon);
                }
            }

            /// <summary>The decoded path: for scheme://authority/path the part from the slash after the authority.</summary>
            public override string Path
            {
                get
                {
                    int start = text.IndexOf("://");
                    string rest = start < 0 ? text.Substring(text.IndexOf(':') + 1) : text.Substring(start + 3);
                    int slash = start < 0 ? 0 : rest.IndexOf('/');
                    return slash < 0 ? null : System.Uri.UnescapeDataString(rest.Substring(slash));
                }
            }

            public override string ToString() => text;
        }
    }

    public class NetworkInfo : Java.Lang.Object
    {
        public bool IsConnected { get; internal set; }
    }

    public class ConnectivityManager : Java.Lang.Object
    {
        /// <summary>Null when no network interface of this machine is up.</summary>
        public NetworkInfo ActiveNetworkInfo
        {
            get
            {
                bool up = NetworkInterface.GetAllNetworkInterfaces().Any(n => n.OperationalStatus == OperationalStatus.Up
                    || n.NetworkInterfaceType == NetworkInterfaceType.Loopback);
                return up ? new NetworkInfo { IsConnected = true } : null;
            }
        }
    }
}
