// Stand-in for Android.Runtime.JValue (Mono.Android): one JNI argument slot (jvalue), unmanaged so that stackalloc works.
using System;
using System.Runtime.InteropServices;

namespace Android.Runtime
{
    [StructLayout(LayoutKind.Explicit)]
    public struct JValue
    {
        [FieldOffset(0)] internal bool z;
        [FieldOffset(0)] internal short s;
        [FieldOffset(0)] internal int i;
        [FieldOffset(0)] internal long j;
        [FieldOffset(0)] internal IntPtr l;

        public JValue(bool value) : this() { z = value; }
        public JValue(int value) : this() { i = value; }
        public JValue(long value) : this() { j = value; }
        public JValue(IntPtr value) : this() { l = value; }

        /// <summary>A Java.Lang.Object that has no Java peer yet is given one (the object itself).</summary>
        public JValue(IJavaObject value) : this()
        {
            l = value is Java.Lang.Object o ? o.PeerHandle() : value?.Handle ?? IntPtr.Zero;
        }
    }
}
