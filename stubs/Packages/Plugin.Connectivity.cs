// Stand-in for the Plugin.Connectivity package: the links of this machine that are up, read from
// System.Net.NetworkInformation, wireless ones as WiFi.
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using Plugin.Connectivity.Abstractions;

namespace Plugin.Connectivity.Abstractions
{
    public enum ConnectionType
    {
        WiFi
    }

    public interface IConnectivity
    {
        bool IsConnected { get; }
        IEnumerable<ConnectionType> ConnectionTypes { get; }
    }
}

namespace Plugin.Connectivity
{
    public static class CrossConnectivity
    {
        public static IConnectivity Current { get; } = new MachineConnectivity();

        private class MachineConnectivity : IConnectivity
        {
            public bool IsConnected { get { return UpLinks().Any(); } }

            /// <summary>
            /// The wireless links as WiFi; the enum names no other kind, as the app asks for no other.
            /// </summary>
            public IEnumerable<ConnectionType> ConnectionTypes
            {
                get
                {
                    return UpLinks().Where(x => x.NetworkInterfaceType == NetworkInterfaceType.Wireless80211).Select(x => ConnectionType.WiFi).ToList();
                }
            }

            private static IEnumerable<NetworkInterface> UpLinks()
            {
                return NetworkInterface.GetAllNetworkInterfaces()
                    .Where(x => x.OperationalStatus == OperationalStatus.Up && x.NetworkInterfaceType != NetworkInterfaceType.Loopback);
            }
        }
    }
}
