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
        WiFi,
        Desktop,
        Other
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
            public bool IsConnected { get { return ConnectionTypes.Any(); } }

            public IEnumerable<ConnectionType> ConnectionTypes
            {
                get
                {
                    return NetworkInterface.GetAllNetworkInterfaces()
                        .Where(x => x.OperationalStatus == OperationalStatus.Up && x.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                        .Select(x => ToConnectionType(x.NetworkInterfaceType))
                        .ToList();
                }
            }

            private static ConnectionType ToConnectionType(NetworkInterfaceType type)
            {
                switch (type)
                {
                    case NetworkInterfaceType.Wireless80211:
                        return ConnectionType.WiFi;
                    case NetworkInterfaceType.Ethernet:
                    case NetworkInterfaceType.GigabitEthernet:
                    case NetworkInterfaceType.FastEthernetT:
                        return ConnectionType.Desktop;
                    default:
                        return ConnectionType.Other;
                }
            }
        }
    }
}
