// The stand-in phone's command runner (stands in for a phone with the app installed): the options
// and commands of DESIGN.md "The device". Usable in-process: new Phone(options), Run(command).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using SP = StandIn.Phone;

namespace Device
{
    public sealed class Options
    {
        public string Data = "phone-data";
        public bool Reset;
        public string Locale = "TW";
        public string Imei = "356938035643809";
        public bool Offline;
        /// <summary>The app assembly's name (not a command-line option).</summary>
        public string App = "CydaTec";

        /// <summary>--data DIR, --reset, --locale XX, --imei N, --offline.</summary>
        public static Options Parse(string[] args)
        {
            var o = new Options();
            for (int i = 0; i < args.Length; i++)
            {
                string Next() => i + 1 < args.Length ? args[++i] : throw new ArgumentException(args[i] + " needs a value");
                switch (args[i])
                {
                    case "--data": o.Data = Next(); break;
                    case "--reset": o.Reset = true; break;
                    case "--locale": o.Locale = Next(); break;
                    case "--imei": o.Imei = Next(); break;
                    case "--offline": o.Offline = true; break;
                    default: throw new ArgumentException("unknown option " + args[i] + " (options: --data DIR --reset --locale XX --imei N --offline)");
                }
            }
            return o;
        }
    }

    public sealed class Phone
    {
        static readonly IWebProxy NoNetwork = new WebProxy("http://127.0.0.1:9");
        static IWebProxy httpProxy, webRequestProxy;

        /// <summary>Sets up a phone with the app installed (state reset, options applied); "launch" starts the app.</summary>
        public Phone(Options options)
        {
            SP.Reset();
            SP.DataDir = Path.GetFullPath(options.Data);
            if (options.Reset && Directory.Exists(SP.DataDir)) Directory.Delete(SP.DataDir, true);
            Directory.CreateDirectory(SP.DataDir);
            SP.LocaleCountry = options.Locale;
            SP.Imei = options.Imei;
            SP.LoadApp(Assembly.Load(options.App));
            Network(true);
            Network(!options.Offline);
        }

        /// <summary>True after "quit".</summary>
        public bool Ended { get; private set; }

        /// <summary>Runs one command line and returns what the phone shows then (the screen, the log or the shade).</summary>
        public string Run(string commandLine)
        {
            string line = (commandLine ?? "").Trim();
            int sp = line.IndexOf(' ');
            string cmd = sp < 0 ? line : line.Substring(0, sp), rest = sp < 0 ? "" : line.Substring(sp + 1).Trim();
            string[] args = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            string Arg(int i) => i < args.Length ? args[i] : throw new StandIn.UserError("usage: " + Usage(cmd));
            string Text() => Unquote(rest.Substring(Arg(0).Length).TrimStart(' '));
            try
            {
                switch (cmd)
                {
                    case "": case "screen": SP.Run(() => { }); break;
                    case "tap": SP.Run(() => SP.Tap(Arg(0))); break;
                    case "type": SP.Run(() => SP.Type(Arg(0), Text())); break;
                    case "item": SP.Run(() => SP.Item(Arg(0), Number(Arg(1)))); break;
                    case "menu": SP.Run(() => SP.Menu(Arg(0))); break;
                    case "search": SP.Run(() => SP.Search(Arg(0), Text())); break;
                    case "back": SP.Run(SP.Back); break;
                    case "dialog": SP.Run(() => SP.Dialog(Unquote(rest))); break;
                    case "fling":
                        if (Arg(0) != "left" && Arg(0) != "right") throw new StandIn.UserError("usage: " + Usage(cmd));
                        SP.Run(() => SP.Fling(Arg(0) == "left"));
                        break;
                    case "network":
                        if (Arg(0) != "on" && Arg(0) != "off") throw new StandIn.UserError("usage: " + Usage(cmd));
                        SP.Run(() => Network(Arg(0) == "on"));
                        break;
                    case "result":
                        if (Arg(0) != "OK" && Arg(0) != "CANCELED") throw new StandIn.UserError("usage: " + Usage(cmd));
                        var extras = args.Skip(1).Select(a => a.Split('=', 2)).ToDictionary(kv => kv[0], kv => kv.Length > 1 ? kv[1] : "");
                        SP.Run(() => SP.Result(Arg(0) == "OK", extras));
                        break;
                    case "install": SP.Run(() => SP.Install(Arg(0))); break;
                    case "push":
                        int json = rest.IndexOfAny(new[] { '{', '[' });
                        if (args.Length < 2 || json < 0) throw new StandIn.UserError("usage: " + Usage(cmd));
                        string alert = Unquote(rest.Substring(0, json).Substring(Arg(0).Length).Trim());
                        bool sent = false;
                        SP.Run(() => sent = SP.Push(Arg(0), alert, rest.Substring(json)));
                        if (!sent) return "push: not delivered (this phone has no tag " + Arg(0) + ")\n" + SP.Screen();
                        break;
                    case "notifications": return SP.Notifications();
                    case "open": SP.Run(() => SP.Open(Number(Arg(0)))); break;
                    case "wait": SP.Run(() => SP.Wait(args.Length > 0 ? double.Parse(args[0], CultureInfo.InvariantCulture) : 5)); break;
                    case "log": return string.Join("\n", SP.LogLines);
                    case "launch": SP.Run(SP.Launch); break;
                    case "quit":
                        SP.Quit();
                        Ended = true;
                        return "bye";
                    default: throw new StandIn.UserError("unknown command '" + cmd + "' (commands: " + string.Join(", ", Commands.Keys) + ")");
                }
            }
            catch (Exception e) when (e is StandIn.UserError || e is FormatException)
            {
                return "error: " + e.Message + "\n" + SP.Screen();
            }
            return SP.Screen();
        }

        static readonly Dictionary<string, string> Commands = new Dictionary<string, string>
        {
            ["screen"] = "screen", ["tap"] = "tap ID", ["type"] = "type ID TEXT (TEXT ending in \\n presses the keyboard's action key)",
            ["item"] = "item ID N", ["menu"] = "menu ID | menu home", ["search"] = "search ID TEXT", ["back"] = "back",
            ["dialog"] = "dialog TEXT", ["fling"] = "fling left | fling right", ["network"] = "network on | network off",
            ["result"] = "result OK [KEY=VALUE ...] | result CANCELED", ["install"] = "install PACKAGE", ["push"] = "push TAG ALERT JSON",
            ["notifications"] = "notifications", ["open"] = "open N", ["wait"] = "wait [SECONDS]", ["log"] = "log", ["launch"] = "launch", ["quit"] = "quit",
        };

        static string Usage(string cmd) => Commands.TryGetValue(cmd, out var u) ? u : cmd;

        static int Number(string s) => int.TryParse(s, out int n) ? n : throw new StandIn.UserError("not a number: " + s);

        static string Unquote(string s) => s.Length >= 2 && s[0] == '"' && s[s.Length - 1] == '"' ? s.Substring(1, s.Length - 2) : s;

        /// <summary>The network switch: off, the app's own HTTP requests fail too (their proxy goes nowhere).</summary>
        static void Network(bool on)
        {
            SP.NetworkOn = on;
            if (!on && httpProxy == null)
            {
                httpProxy = HttpClient.DefaultProxy;
                webRequestProxy = WebRequest.DefaultWebProxy;
                // Only requests that use the default proxy are cut off. An HttpClient given its
                // own proxy, or with UseProxy off, still reaches the network, unlike a phone with
                // networking off.
                HttpClient.DefaultProxy = NoNetwork;
                WebRequest.DefaultWebProxy = NoNetwork;
            }
            else if (on && httpProxy != null)
            {
                HttpClient.DefaultProxy = httpProxy;
                WebRequest.DefaultWebProxy = webRequestProxy;
                httpProxy = webRequestProxy = null;
            }
        }
    }
}
