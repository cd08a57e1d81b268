// Stand-in for android.util.Log (Mono.Android): lines go to the phone's device log (StandIn.Phone.Log).
namespace Android.Util
{
    public sealed class Log : Java.Lang.Object
    {
        internal Log() { }

        public static int Debug(string tag, string msg) => Write("D/" + tag + ": " + msg);

        public static int Info(string tag, string msg) => Write("I/" + tag + ": " + msg);

        private static int Write(string line)
        {
            StandIn.Phone.Log(line);
            return System.Text.Encoding.UTF8.GetByteCount(line);
        }
    }
}
