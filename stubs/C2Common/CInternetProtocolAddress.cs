// Stand-in for the maker's C2Common.CInternetProtocolAddress: tells an IP address (v4 dotted or v6) from a host name.
using System.Net;
using System.Net.Sockets;

namespace C2Common
{
    public static class CInternetProtocolAddress
    {
        /// <summary>
        /// True for "192.0.2.1" or "2001:db8::1"; false for "ex01.contoso.com" or a bare number such as "12".
        /// </summary>
        public static bool IsValidFormat(string strAddress)
        {
            if (!IPAddress.TryParse((strAddress ?? string.Empty).Trim(), out IPAddress address))
                return false;
            return address.AddressFamily == AddressFamily.InterNetworkV6 || strAddress.Trim().Split('.').Length == 4;
        }
    }
}
