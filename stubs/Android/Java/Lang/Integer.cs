// Stand-in for java.lang.Integer as Mono.Android binds it: a boxed int on the Java side.
using System;
using Android.Runtime;

namespace Java.Lang
{
    public sealed class Integer : Object
    {
        public Integer(int value) : base(JNIEnv.NewRef(value), JniHandleOwnership.TransferLocalRef) { }

        internal Integer(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        public int IntValue() => (int)JNIEnv.Target(Handle);

        public override string ToString() => IntValue().ToString();
    }
}
