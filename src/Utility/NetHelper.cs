/*
 * Lists this machine's IPv4 addresses as dotted strings. It resolves the machine's own host name
 * through DNS and keeps only the InterNetwork entries.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;

namespace Utility
{
    public class NetHelper
    {
        public static void GetIpv4Address(out string[] addr_str)
        {
            var ip_list = Dns.GetHostAddresses(Dns.GetHostName());

            var v4_list = new List<string>();

            foreach (var iter in ip_list)
            {
                if (iter.AddressFamily == AddressFamily.InterNetwork)
                    v4_list.Add(iter.ToString());
            }

            // The array is empty when the host has no IPv4 address, since IPv6 entries are dropped
            // by the filter above.
            addr_str = v4_list.ToArray();

        }

        public static string[] GetIpv4Addresses()
        {
            string[] vec_addr = null;
            // Wraps the out-parameter form as a return value.
            GetIpv4Address(out vec_addr);

            return vec_addr;
        }

    }
}
