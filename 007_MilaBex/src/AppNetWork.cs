using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace MilaBex
{
    /// <summary>The state of this machine's network, as the terminal checks it before using the links.</summary>
    public static class AppNetWork
    {
        /// <summary>True when some network interface other than loopback is up.</summary>
        public static bool IsNetWorkAvailable
        {
            get
            {
                try
                {
                    return NetworkInterface.GetAllNetworkInterfaces().Any(nic =>
                        nic.OperationalStatus == OperationalStatus.Up && nic.NetworkInterfaceType != NetworkInterfaceType.Loopback);
                }
                catch (NetworkInformationException)
                {
                    return false;
                }
            }
        }

        /// <summary>This machine's first IPv4 address (not loopback), or 127.0.0.1 when it has none.</summary>
        public static string GET_MY_IP_ADDRESS()
        {
            try
            {
                IPAddress address = Dns.GetHostAddresses(Dns.GetHostName())
                    .FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork && !IPAddress.IsLoopback(a));
                return (address ?? IPAddress.Loopback).ToString();
            }
            catch (SocketException)
            {
                return IPAddress.Loopback.ToString();
            }
        }
    }
}
