// Example of the JPush binding: parses the server-info record given as the first argument (JSON keys
// ip, port, option_ips, option_ports), then connects to the push service stand-in (JPUSH_SERVER
// setting, by default this machine) as uid 1001 (or the second argument).
using System;
using System.Linq;
using CN.Jpush.Android.Helpers;
using CN.Jpush.Android.Service;

string json = args.Length > 0 ? args[0] : "{\"ip\":\"999.0.0.1\",\"port\":3000,\"option_ips\":[\"no-ip\",\"10.0.0.8\"],\"option_ports\":[3001,3002]}";
long uid = args.Length > 1 ? long.Parse(args[1]) : 1001;

void Show(string title, SisInfo sis) => Console.WriteLine(sis == null ? title + ": no record" :
    $"{title}: main {sis.MainConnIp}:{sis.MainConnPort}, options [{string.Join(", ", sis.OptionConnIp)}] " +
    $"ports [{string.Join(", ", sis.OptionConnPort.Select(p => p.IntValue()))}], invalid {sis.IsInvalidSis}");

var given = SisInfo.FromJson(json);
Show("given", given);
if (given != null) {
    given.Configure();
    Show("configured", given);
}
var served = ConnectingHelper.SendSis(null);
Show("push service", served);
Console.WriteLine("open to given: " + ConnectingHelper.OpenConnection(new K(), null, uid, given));
Console.WriteLine("open to push service: " + ConnectingHelper.OpenConnection(new K(), null, uid, served));
Console.WriteLine("login before register: " + ConnectingHelper.Login(null, uid));
Console.WriteLine("register: " + ConnectingHelper.Register(null, uid, false));
Console.WriteLine("login: " + ConnectingHelper.Login(null, uid) + ", IM login flag " + ConnectingHelper.IMLoginFlag);
foreach (var line in StandIn.Phone.LogLines)
    Console.WriteLine("log: " + line);
