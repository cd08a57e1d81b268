// Stand-in for the JNI members of java.lang.Object as Mono.Android binds it: the handle of the Java
// peer and the managed peers made for Java objects (see Android.Runtime.JNIEnv for the handle table).
using System;
using Android.Runtime;

namespace Java.Lang
{
    public partial class Object
    {
        protected Object(IntPtr handle, JniHandleOwnership transfer)
        {
            SetHandle(handle, transfer);
        }

        protected virtual IntPtr ThresholdClass => IntPtr.Zero;

        protected virtual Type ThresholdType => typeof(Object);

        /// <summary>The wrapper keeps its own reference; a transferred local reference is freed.</summary>
        protected void SetHandle(IntPtr value, JniHandleOwnership transfer)
        {
            if (value == IntPtr.Zero)
                return;
            Handle = transfer == JniHandleOwnership.TransferGlobalRef ? value : JNIEnv.NewRef(JNIEnv.Target(value));
            if (transfer == JniHandleOwnership.TransferLocalRef)
                JNIEnv.DeleteLocalRef(value);
        }

        /// <summary>The handle Java sees; an object made on the managed side is its own Java peer.</summary>
        internal IntPtr PeerHandle()
        {
            if (Handle == IntPtr.Zero)
                Handle = JNIEnv.NewRef(this);
            return Handle;
        }

        public static T GetObject<T>(IntPtr jnienv, IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject =>
            GetObject<T>(handle, transfer);

        public static T GetObject<T>(IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject =>
            (T)JNIEnv.MakePeer(typeof(T), handle, transfer);
    }
}
