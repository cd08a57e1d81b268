// Stand-in for Android.Runtime.JNINativeWrapper (Mono.Android): makes the delegate that Java calls for a managed override.
using System;

namespace Android.Runtime
{
    public static class JNINativeWrapper
    {
        /// <summary>No native frame sits between the two sides here, so the delegate is called as it is.</summary>
        public static Delegate CreateDelegate(Delegate dlg)
        {
            if (dlg == null)
                throw new ArgumentNullException(nameof(dlg));
            return dlg;
        }
    }
}
