// Stand-in for Xam.Plugin.Connectivity (Plugin.Connectivity, Plugin.Connectivity.Abstractions): whether the
// device has a network. Here: whether this machine has a network interface that is up, is not loopback, and
// has an address. A test that plays a phone without network (airplane mode) sets CrossConnectivity.Current
// to its own IConnectivity.
using System.Linq;
using System.Net.NetworkInformation;
using Plugin.Connectivity.Abstractions;

namespace Plugin.Connectivity.Abstractions
{
    public interface IConnectivity
    {
        /// <summary>True when a network connection is available.</summary>
        bool IsConnected { get; }
    }
}

namespace Plugin.Connectivity
{
    public static class CrossConnectivity
    {
        private static IConnectivity sCurrent;

        /// <summary>The device's connectivity (this machine's unless set).</summary>
        public static IConnectivity Current
        {
            get => sCurrent ?? (sCurrent = new ConnectivityImplementation());
            set => sCurrent = value;
        }
    }

    /// <summary>Connectivity of this machine's network interfaces.</summary>
    public class ConnectivityImplementation : IConnectivity
    {
        public bool IsConnected =>
            NetworkInterface.GetAllNetworkInterfaces().Any(n =>
                n.OperationalStatus == OperationalStatus.Up
                && n.NetworkInterfaceType != NetworkInterfaceType.Loopback
                && n.GetIPProperties().UnicastAddresses.Count > 0);
    }
}
