// Stand-in for Android.Runtime.IJavaObject and JniHandleOwnership (Mono.Android).
using System;

namespace Android.Runtime
{
    /// <summary>
    /// Declares the Java peer-handle interface and handle-ownership modes.
    /// </summary>
    public interface IJavaObject : IDisposable
    {
        IntPtr Handle { get; }
    }

    public enum JniHandleOwnership
    {
        DoNotTransfer = 0,
        TransferLocalRef = 1,
        TransferGlobalRef = 2,
    }
}
