// Stand-in for the WiFi module's SDK, Laird.WIFI: the radio's access point address is the
// physical address of this machine's first up, non-loopback interface.
using System.Net.NetworkInformation;

namespace Laird.WIFI
{
    public static class SDK
    {
        public struct CF10G_STATUS
        {
            public byte[] AP_MAC;
        }

        public static void GetCurrentStatus(ref CF10G_STATUS status)
        {
            NetworkInterface nic = XmasCE.OS.Net.Interfaces.FirstUp(false);
            status.AP_MAC = nic == null ? new byte[0] : nic.GetPhysicalAddress().GetAddressBytes();
        }
    }
}
