// Stand-in for java.lang.Throwable and java.lang.Exception as Mono.Android binds them: Java
// exceptions are .NET exceptions, so `catch (Java.Lang.Exception)` works.
using System;

namespace Java.Lang
{
    public class Throwable : System.Exception, Android.Runtime.IJavaObject
    {
        public Throwable() { }

        public Throwable(string message) : base(message) { }

        public IntPtr Handle => IntPtr.Zero;

        public void Dispose() { }
    }

    public class Exception : Throwable
    {
        public Exception() { }

        public Exception(string message) : base(message) { }
    }
}
