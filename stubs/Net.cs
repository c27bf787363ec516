// Stand-in for the device maker's XmasCE.OS.Net: the device's Ethernet adapter is this machine's
// first up, non-loopback interface with an IPv4 address. Its DHCP setting is only recorded.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using XmasCE.OS.Net;

namespace XmasCE.OS.Net
{
    public delegate void OnIPAddressChangedEventHandler();

    public struct IP_ADDRESS_STRING
    {
        public string Address;
    }

    public struct IP_ADDR_STRING
    {
        public IP_ADDRESS_STRING IpAddress;
    }

    public struct IP_ADAPTER_INFO
    {
        public IP_ADDR_STRING IpAddressList;
        public IP_ADDR_STRING GatewayList;
    }

    public class EthernetClass
    {
        public static event OnIPAddressChangedEventHandler OnIPAddressChanged;

        static EthernetClass()
        {
            NetworkChange.NetworkAddressChanged += delegate
            {
                OnIPAddressChangedEventHandler handler = OnIPAddressChanged;
                if (handler != null) handler();
            };
        }

        public EthernetClass(string adapterName)
        {
            if (Interfaces.FirstUp(true) == null)
                throw new InvalidOperationException("No network interface is up with an IPv4 address.");
        }

        public bool DhcpEnabled { get; private set; }

        public void SetDHCPEnabled(bool enabled)
        {
            DhcpEnabled = enabled;
        }
    }

    public class NICMediaStateMonitor
    {
        public NICMediaStateMonitor(string adapterName)
        {
        }

        public bool IsMediaStateConnected
        {
            get { return Interfaces.FirstUp(true) != null; }
        }
    }

    internal static class Interfaces
    {
        /// <summary>
        /// The first up, non-loopback interface, with an IPv4 address where one is needed.
        /// </summary>
        internal static NetworkInterface FirstUp(bool withIPv4)
        {
            foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (nic.OperationalStatus != OperationalStatus.Up || nic.NetworkInterfaceType == NetworkInterfaceType.Loopback)
                    continue;
                if (!withIPv4 || FirstIPv4(nic.GetIPProperties().UnicastAddresses.Select(a => a.Address)) != "0.0.0.0")
                    return nic;
            }
            return null;
        }

        internal static string FirstIPv4(IEnumerable<IPAddress> addresses)
        {
            IPAddress first = addresses.FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork);
            return first == null ? "0.0.0.0" : first.ToString();
        }
    }
}

namespace XmasCE.OS
{
    public static partial class Native
    {
        /// <summary>
        /// The first IPv4 address and gateway of the adapter, "0.0.0.0" where it has none.
        /// </summary>
        public static IP_ADAPTER_INFO GetAdapterInfo(string adapterName)
        {
            IP_ADAPTER_INFO info = new IP_ADAPTER_INFO();
            NetworkInterface nic = Interfaces.FirstUp(true);
            IPInterfaceProperties properties = nic == null ? null : nic.GetIPProperties();
            info.IpAddressList.IpAddress.Address = Interfaces.FirstIPv4(properties == null
                ? Enumerable.Empty<IPAddress>() : properties.UnicastAddresses.Select(a => a.Address));
            info.GatewayList.IpAddress.Address = Interfaces.FirstIPv4(properties == null
                ? Enumerable.Empty<IPAddress>() : properties.GatewayAddresses.Select(a => a.Address));
            return info;
        }
    }
}
