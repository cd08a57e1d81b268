// The JPush binding (002) as it runs through JNIEnv to the stand-in of the SDK's Java side.
using System.Linq;
using CN.Jpush.Android.Api;
using CN.Jpush.Android.Helpers;
using CN.Jpush.Android.Service;
using StandIn;
using StandIn.JPush;
using Xunit;

public class JPushBindingTests
{
    /// <summary>
    /// The record's main ip has an octet of 300, its first option ip is not an address, and its
    /// note is non-ASCII text. One string therefore covers lenient parsing, the invalid flag and an
    /// intact round trip of OriginSis.
    /// </summary>
    const string Record = "{\"ip\":\"10.1.2.300\",\"port\":3000,\"option_ips\":[\"bad\",\"10.1.2.4\"],\"option_ports\":[3001,3002],\"note\":\"測試\"}";

    /// <summary>
    /// An empty subclass, used to show that a derived instance parses and configures like SisInfo
    /// itself.
    /// </summary>
    class SubSis : SisInfo { }

    /// <summary>
    /// xUnit builds a new instance for every test, so this constructor resets the static push
    /// service, network flag and tag set before each one; otherwise one test's connection or tags
    /// would leak into the next.
    /// </summary>
    public JPushBindingTests()
    {
        PushService.Reset();
        Phone.NetworkOn = true;
        Phone.PushTags.Clear();
    }

    /// <summary>
    /// Puts every field in one string so a single Equal compares the whole parsed state. The ports
    /// go through IntValue before they are joined.
    /// </summary>
    static string Describe(SisInfo s) =>
        $"{s.MainConnIp}:{s.MainConnPort} [{string.Join(",", s.OptionConnIp)}] [{string.Join(",", s.OptionConnPort.Select(p => p.IntValue()))}] {s.IsInvalidSis} {s.OriginSis}";

    [Fact]
    public void StringArgumentAndResultCrossIntact()
    {
        var sis = SisInfo.FromJson(Record);
        // Parsing keeps the out-of-range ip as given instead of rejecting it; the invalid-address
        // test shows it is flagged instead.
        Assert.Equal("10.1.2.300", sis.MainConnIp);
        Assert.Equal(3000, sis.MainConnPort);
        Assert.Equal(Record, sis.OriginSis);
        Assert.True(SisInfo.IsValidIPV4("192.168.0.255"));
    }

    [Fact]
    public void ListsOfStringsAndIntegersComeBack()
    {
        var sis = SisInfo.FromJson(Record);
        Assert.Equal(new[] { "bad", "10.1.2.4" }, sis.OptionConnIp);
        Assert.Equal(new[] { 3001, 3002 }, sis.OptionConnPort.Select(p => p.IntValue()));
        Assert.Equal(1, sis.OptionConnIp.IndexOf("10.1.2.4"));
        // A record without option keys gives empty lists, not null.
        var empty = SisInfo.FromJson("{\"ip\":\"10.1.2.3\",\"port\":1}");
        Assert.Empty(empty.OptionConnIp);
        Assert.Empty(empty.OptionConnPort);
    }

    [Fact]
    public void NullJavaResultsGiveNull()
    {
        Assert.Null(SisInfo.FromJson("not json"));
        Assert.Null(SisInfo.FromJson("[1,2]"));
        Assert.Null(SisInfo.FromJson(null));
        Assert.Null(ConnectingHelper.ParseSisInfo(""));
        // A JSON object missing ip still gives an instance, with MainConnIp null. Only text that
        // isn't a JSON object gives null.
        var noIp = SisInfo.FromJson("{\"port\":3000}");
        Assert.Null(noIp.MainConnIp);
        var sis = new SisInfo();
        sis.ParseAndSet(null);
        Assert.Null(sis.OriginSis);
        Phone.NetworkOn = false;
        // With the network off, asking the push service for its record gives null.
        Assert.Null(ConnectingHelper.SendSis(null));
    }

    [Fact]
    public void StaticAndInstanceCallsAgree()
    {
        var byInstance = new SisInfo();
        byInstance.ParseAndSet("{\"ip\":\"1.1.1.1\",\"port\":1}");
        // The second parse must replace everything from the first, because the result must equal a
        // fresh parse of Record.
        byInstance.ParseAndSet(Record);
        var sub = new SubSis();
        sub.ParseAndSet(Record);
        var expected = Describe(SisInfo.FromJson(Record));
        Assert.Equal(expected, Describe(byInstance));
        Assert.Equal(expected, Describe(ConnectingHelper.ParseSisInfo(Record)));
        Assert.Equal(expected, Describe(sub));
        sub.Configure();
        Assert.StartsWith("10.1.2.4:3002 [bad] [3001] False", Describe(sub));
    }

    [Fact]
    public void InvalidAddressesAreRefused()
    {
        // These are refused in turn: an octet above 255, three parts, five parts, a leading zero,
        // a leading space, letters, an empty part, empty text and null.
        foreach (var ip in new[] { "256.1.1.1", "1.2.3", "1.2.3.4.5", "01.2.3.4", " 1.2.3.4", "a.b.c.d", "1..2.3", "", null })
            Assert.False(SisInfo.IsValidIPV4(ip), ip);
        Assert.True(SisInfo.IsValidIPV4("0.0.0.0"));
        // A bad ip, port 0 and port 65536 each mark the record invalid.
        foreach (var json in new[] { "{\"ip\":\"300.1.1.1\",\"port\":80}", "{\"ip\":\"10.0.0.1\",\"port\":0}", "{\"ip\":\"10.0.0.1\",\"port\":65536}" })
            Assert.True(SisInfo.FromJson(json).IsInvalidSis, json);
        var bad = SisInfo.FromJson("{\"ip\":\"x\",\"port\":80,\"option_ips\":[\"y\"]}");
        // With no valid option to fall back on, Configure leaves the record invalid, and
        // OpenConnection refuses it.
        bad.Configure();
        Assert.True(bad.IsInvalidSis);
        Assert.False(ConnectingHelper.OpenConnection(new K(), null, 1, bad));
    }

    [Fact]
    public void PushServiceAnswersFollowEarlierCalls()
    {
        // Two endpoints on one host give a record with 7400 as the main port and a single option
        // on 7401. A port the service doesn't listen on, like 7402, must be refused.
        PushService.Address = "localhost:7400,localhost:7401";
        var sis = ConnectingHelper.SendSis(null);
        Assert.True(SisInfo.IsValidIPV4(sis.MainConnIp));
        Assert.Equal(7400, sis.MainConnPort);
        Assert.Equal(new[] { sis.MainConnIp }, sis.OptionConnIp);
        Assert.Equal(7401, sis.OptionConnPort.Single().IntValue());
        var elsewhere = SisInfo.FromJson("{\"ip\":\"" + sis.MainConnIp + "\",\"port\":7402}");

        // The calls must come in this order. Login gives -1 with no connection. OpenConnection
        // fails with a null first argument or an unknown port. Once connected, Login gives -2
        // until Register succeeds for the same id, 42, not 43, and then 0 with IMLoginFlag 1.
        Assert.Equal(-1, ConnectingHelper.Login(null, 42));
        Assert.False(ConnectingHelper.OpenConnection(null, null, 42, sis));
        Assert.False(ConnectingHelper.OpenConnection(new K(), null, 42, elsewhere));
        Assert.True(ConnectingHelper.OpenConnection(new K(), null, 42, sis));
        Assert.Equal(-2, ConnectingHelper.Login(null, 42));
        Assert.True(ConnectingHelper.Register(null, 42, false));
        Assert.False(ConnectingHelper.Register(null, 43, false));
        Assert.Equal(0, ConnectingHelper.Login(null, 42));
        Assert.Equal(1, ConnectingHelper.IMLoginFlag);
        ConnectingHelper.SendServerTimer(null, 5000);
        Assert.Contains("I/JPush: heartbeat 5000", Phone.LogLines);

        Phone.NetworkOn = false;
        // Reporting a change while the network is off closes the connection and clears the login
        // flag, so Login falls back to -1.
        ConnectingHelper.SendConnectionChanged(null, new a_());
        Assert.Equal("I/JPush: connection closed", Phone.LogLines.Last());
        Assert.Equal(0, ConnectingHelper.IMLoginFlag);
        Assert.Equal(-1, ConnectingHelper.Login(null, 42));
    }

    [Fact]
    public void JPushInterfaceSetsTheTags()
    {
        JPushInterface.SetDebugMode(false);
        JPushInterface.Init(null);
        JPushInterface.SetLatestNotificationNumber(null, 1);
        JPushInterface.SetTags(null, new[] { "TW", "Dealer" }, null);
        // The tags are compared sorted, because only the log line keeps the order they were given
        // in. Passing null tags afterwards empties the set.
        Assert.Equal(new[] { "Dealer", "TW" }, Phone.PushTags.OrderBy(t => t));
        Assert.Equal(new[] { "I/JPush: init", "I/JPush: tags set: TW,Dealer" }, Phone.LogLines.TakeLast(2));
        JPushInterface.SetTags(null, null, null);
        Assert.Empty(Phone.PushTags);
    }
}
