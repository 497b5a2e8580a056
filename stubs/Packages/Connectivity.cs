// Stand-in for Plugin.Connectivity (Xam.Plugin.Connectivity): the device's network state.
using System.Collections.Generic;
using Plugin.Connectivity.Abstractions;

namespace Plugin.Connectivity.Abstractions
{
    public enum ConnectionType
    {
        WiFi
    }
}

namespace Plugin.Connectivity
{
    public static class CrossConnectivity
    {
        public static ConnectivityImplementation Current { get; } = new ConnectivityImplementation();
    }

    /// <summary>
    /// The device is on Wi-Fi unless a test takes it offline with <see cref="Offline"/>.
    /// </summary>
    public class ConnectivityImplementation
    {
        /// <summary>
        /// Set by a test to take the device off the network; false (connected) by default.
        /// </summary>
        public static bool Offline { get; set; }

        public bool IsConnected => !Offline;

        public IEnumerable<ConnectionType> ConnectionTypes => Offline ? new ConnectionType[0] : new[] { ConnectionType.WiFi };
    }
}
