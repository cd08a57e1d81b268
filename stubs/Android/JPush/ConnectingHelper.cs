// Stand-in for the Java side of the push SDK's connection helper, cn/jpush/android/helpers/ConnectingHelper,
// written from the names and signatures of the binding (002_CNJpushAndroidService), not from the SDK.
// It talks to the push service stand-in (PushService):
//   sendSis: the service's server-info record, or null when the phone's network is off;
//   openConnection: opens k to the record's main address when the record is valid and the service is
//     there (network on, address one of the service's), and says whether it did;
//   register: with an open connection, registers the uid (a different uid only when forced);
//   login: 0 when the connection is open and the uid is the registered one, -1 with no connection,
//     -2 for an unregistered uid; getIMLoginFlag is 1 while logged in;
//   sendConnectionChanged, sendServerTimer, sendConnectionToHandler: the service checks the connection
//     (it breaks when the network is off) and the device log tells what it saw.
using Android.Runtime;

namespace StandIn.JPush
{
    [Register("cn/jpush/android/helpers/ConnectingHelper")]
    internal sealed class ConnectingHelper
    {
        [Register("<init>", "()V", "")]
        public ConnectingHelper() { }

        static void Log(string text) => Phone.Log("I/JPush: " + text);

        [Register("getIMLoginFlag", "()S", "")]
        public static short getIMLoginFlag() => (short)(PushService.Connected() && PushService.LoggedIn ? 1 : 0);

        [Register("parseSisInfo", "(Ljava/lang/String;)Lcn/jpush/android/service/SisInfo;", "")]
        public static SisInfo parseSisInfo(string json) => SisInfo.fromJson(json);

        [Register("sendSis", "(Landroid/content/Context;)Lcn/jpush/android/service/SisInfo;", "")]
        public static SisInfo sendSis(object context) => Phone.NetworkOn ? SisInfo.fromJson(PushService.SisJson()) : null;

        [Register("openConnection", "(Lcn/jpush/android/service/k;Landroid/content/Context;JLcn/jpush/android/service/SisInfo;)Z", "")]
        public static bool openConnection(K connection, object context, long uid, SisInfo sis)
        {
            if (connection == null || sis == null || sis.isInvalidSis() || !Phone.NetworkOn || !PushService.Serves(sis.MainAddress))
                return false;
            connection.Address = sis.MainAddress;
            PushService.Connection = connection;
            PushService.LoggedIn = false;
            Log("connected to " + sis.MainAddress + " uid " + uid);
            return true;
        }

        [Register("register", "(Landroid/content/Context;JZ)Z", "")]
        public static bool register(object context, long uid, bool force)
        {
            if (!PushService.Connected() || uid <= 0 || (PushService.RegisteredUid != 0 && PushService.RegisteredUid != uid && !force))
                return false;
            PushService.RegisteredUid = uid;
            Log("registered uid " + uid);
            return true;
        }

        [Register("login", "(Landroid/content/Context;J)I", "")]
        public static int login(object context, long uid)
        {
            if (!PushService.Connected())
                return -1;
            if (uid <= 0 || uid != PushService.RegisteredUid)
                return -2;
            PushService.LoggedIn = true;
            Log("logged in uid " + uid);
            return 0;
        }

        [Register("sendConnectionChanged", "(Landroid/content/Context;Lcn/jpush/android/service/a;)V", "")]
        public static void sendConnectionChanged(object context, A notice)
        {
            if (notice != null)
                Log("connection " + (PushService.Connected() ? "open to " + PushService.Connection.Address : "closed"));
        }

        [Register("sendConnectionToHandler", "(Landroid/os/Message;J)V", "")]
        public static void sendConnectionToHandler(object message, long uid)
        {
            if (message != null && PushService.Connected())
                Log("connection handed to handler for uid " + uid);
        }

        [Register("sendServerTimer", "(Landroid/content/Context;J)V", "")]
        public static void sendServerTimer(object context, long time)
        {
            Log(PushService.Connected() ? "heartbeat " + time : "heartbeat missed " + time);
        }
    }
}
