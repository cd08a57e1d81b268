// Stand-in for android.os.Process and android.os.Vibrator (Mono.Android).
using StandIn;

namespace Android.OS
{
    public class Process
    {
        const int Pid = 4242;

        public static int MyPid() => Pid;

        /// <summary>Ends the app's process: activities and services go, and the calling code does not go on.</summary>
        public static void KillProcess(int pid)
        {
            if (pid == Pid) Am.KillProcess();
        }
    }

    public abstract class Vibrator : Java.Lang.Object
    {
        public void Vibrate(long milliseconds) => Phone.Log("vibrate: " + milliseconds + " ms");

        internal sealed class Impl : Vibrator { }
    }
}
