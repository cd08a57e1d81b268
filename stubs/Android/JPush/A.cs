// Stand-in for the Java side of the push SDK's connection-change notice, cn/jpush/android/service/a
// (an obfuscated name, bound as CN.Jpush.Android.Service.a_): ConnectingHelper.sendConnectionChanged takes it.
using Android.Runtime;

namespace StandIn.JPush
{
    [Register("cn/jpush/android/service/a")]
    internal sealed class A
    {
        [Register("<init>", "()V", "")]
        public A() { }
    }
}
