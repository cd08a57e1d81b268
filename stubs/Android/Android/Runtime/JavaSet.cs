// Stand-in for Android.Runtime.JavaSet<T> (Mono.Android): hands a managed collection to Java as a
// java.util.Set, which the handle table holds as a HashSet<object> of Java values.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Android.Runtime
{
    public sealed class JavaSet<T> : Java.Lang.Object
    {
        JavaSet() { }

        public static IntPtr ToLocalJniHandle(ICollection<T> items) =>
            items == null ? IntPtr.Zero : JNIEnv.NewRef(new HashSet<object>(items.Select(v => JNIEnv.ToJava(v))));
    }
}
