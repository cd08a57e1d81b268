// Stand-in for the push service (a server that commands devices) as the phone's push SDK sees it: a
// plain stand-in that holds what the SDK's calls build up, so that each answer follows from the calls
// made before. Its address is a setting: JPUSH_SERVER="host:port[,host:port...]" (the first is the
// main address, the others the options), by default "localhost:7000", this machine.
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.Json;

namespace StandIn.JPush
{
    public static class PushService
    {
        public static string Address { get; set; } = Environment.GetEnvironmentVariable("JPUSH_SERVER") ?? "localhost:7000";

        internal static K Connection;
        internal static long RegisteredUid;
        internal static bool LoggedIn;
        internal static int LatestNotificationNumber;

        /// <summary>Forgets the connection, the registration and the login (a new phone).</summary>
        public static void Reset()
        {
            Connection = null;
            RegisteredUid = 0;
            LoggedIn = false;
            LatestNotificationNumber = 0;
        }

        /// <summary>The server-info record the service answers with (SisInfo's JSON keys), host names
        /// resolved to IPv4 addresses.</summary>
        internal static string SisJson()
        {
            var ends = Address.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries).Select(Resolve).ToArray();
            return JsonSerializer.Serialize(new
            {
                ip = ends[0].ip, port = ends[0].port,
                option_ips = ends.Skip(1).Select(e => e.ip), option_ports = ends.Skip(1).Select(e => e.port),
            });
        }

        internal static bool Serves(string address) => Address.Split(',', StringSplitOptions.TrimEntries)
            .Select(Resolve).Any(e => e.ip + ":" + e.port == address);

        static (string ip, int port) Resolve(string endpoint)
        {
            int colon = endpoint.LastIndexOf(':');
            string host = colon < 0 ? endpoint : endpoint[..colon];
            int.TryParse(colon < 0 ? "" : endpoint[(colon + 1)..], out int port);
            try
            {
                var ip = Dns.GetHostAddresses(host).FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork);
                return (ip?.ToString() ?? host, port);
            }
            catch (SocketException)
            {
                return (host, port);
            }
        }

        /// <summary>The connection breaks when the phone's network is off.</summary>
        internal static bool Connected()
        {
            if (!Phone.NetworkOn && Connection != null)
            {
                Connection.Address = null;
                Connection = null;
                LoggedIn = false;
            }
            return Connection != null;
        }
    }
}
