// Stand-in for the Java side of the push SDK's server-info record, cn/jpush/android/service/SisInfo,
// written from the names and signatures of the binding (002_CNJpushAndroidService), not from the SDK.
// The record is JSON with these keys (chosen here, used by PushService too):
//   {"ip": "main IPv4 address", "port": main port,
//    "option_ips": ["other address", ...], "option_ports": [other port, ...]}
// A missing key leaves the field empty; text that is not a JSON object gives no record.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Android.Runtime;

namespace StandIn.JPush
{
    [Register("cn/jpush/android/service/SisInfo")]
    internal sealed class SisInfo
    {
        string mainIp, originSis;
        int mainPort;
        readonly List<object> optionIps = new List<object>(), optionPorts = new List<object>();

        [Register("<init>", "()V", "")]
        public SisInfo() { }

        [Register("fromJson", "(Ljava/lang/String;)Lcn/jpush/android/service/SisInfo;", "")]
        public static SisInfo fromJson(string json)
        {
            var sis = new SisInfo();
            return sis.Parse(json) ? sis : null;
        }

        [Register("parseAndSet", "(Ljava/lang/String;)V", "")]
        public void parseAndSet(string json) => Parse(json);

        bool Parse(string json)
        {
            originSis = json;
            mainIp = null;
            mainPort = 0;
            optionIps.Clear();
            optionPorts.Clear();
            if (json == null)
                return false;
            try
            {
                using var doc = JsonDocument.Parse(json);
                var root = doc.RootElement;
                if (root.ValueKind != JsonValueKind.Object)
                    return false;
                if (root.TryGetProperty("ip", out var ip) && ip.ValueKind == JsonValueKind.String)
                    mainIp = ip.GetString();
                if (root.TryGetProperty("port", out var port) && port.TryGetInt32(out int p))
                    mainPort = p;
                if (root.TryGetProperty("option_ips", out var ips) && ips.ValueKind == JsonValueKind.Array)
                    optionIps.AddRange(ips.EnumerateArray().Select(e => (object)e.ToString()));
                if (root.TryGetProperty("option_ports", out var ports) && ports.ValueKind == JsonValueKind.Array)
                    optionPorts.AddRange(ports.EnumerateArray().Select(e => (object)(e.TryGetInt32(out int n) ? n : 0)));
                return true;
            }
            catch (JsonException)
            {
                return false;
            }
        }

        [Register("getMainConnIp", "()Ljava/lang/String;", "")]
        public string getMainConnIp() => mainIp;

        [Register("getMainConnPort", "()I", "")]
        public int getMainConnPort() => mainPort;

        [Register("getOptionConnIp", "()Ljava/util/List;", "")]
        public List<object> getOptionConnIp() => optionIps;

        [Register("getOptionConnPort", "()Ljava/util/List;", "")]
        public List<object> getOptionConnPort() => optionPorts;

        [Register("getOriginSis", "()Ljava/lang/String;", "")]
        public string getOriginSis() => originSis;

        [Register("isInvalidSis", "()Z", "")]
        public bool isInvalidSis() => !IsValid(mainIp, mainPort);

        static bool IsValid(string ip, int port) => isValidIPV4(ip) && port > 0 && port <= 65535;

        /// <summary>When the main address is invalid, the first valid option (its port, or the main
        /// port when it has none) becomes the main address and leaves the options.</summary>
        [Register("configure", "()V", "")]
        public void configure()
        {
            if (!isInvalidSis())
                return;
            for (int i = 0; i < optionIps.Count; i++)
            {
                int port = i < optionPorts.Count ? (int)optionPorts[i] : mainPort;
                if (!IsValid(optionIps[i] as string, port))
                    continue;
                mainIp = (string)optionIps[i];
                mainPort = port;
                optionIps.RemoveAt(i);
                if (i < optionPorts.Count)
                    optionPorts.RemoveAt(i);
                return;
            }
        }

        /// <summary>Four dot-separated decimal numbers 0-255, without signs, spaces or leading zeros.</summary>
        [Register("isValidIPV4", "(Ljava/lang/String;)Z", "")]
        public static bool isValidIPV4(string text)
        {
            var parts = text?.Split('.');
            return parts?.Length == 4 && parts.All(p => p.Length is > 0 and <= 3 && p.All(char.IsAsciiDigit)
                && (p.Length == 1 || p[0] != '0') && int.Parse(p) <= 255);
        }

        internal string MainAddress => mainIp + ":" + mainPort;
    }
}
