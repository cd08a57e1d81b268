// Stand-in for the Java side of the push SDK's connection object, cn/jpush/android/service/k (an
// obfuscated name, bound as CN.Jpush.Android.Service.K): ConnectingHelper.openConnection opens it.
using Android.Runtime;

namespace StandIn.JPush
{
    [Register("cn/jpush/android/service/k")]
    internal sealed class K
    {
        [Register("<init>", "()V", "")]
        public K() { }

        /// <summary>The push service address this connection is open to, or null.</summary>
        internal string Address;
    }
}
