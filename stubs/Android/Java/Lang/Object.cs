// Stand-in for java.lang.Object as Mono.Android binds it: the root of every bound class.
using System;

namespace Java.Lang
{
    public partial class Object : IDisposable, Android.Runtime.IJavaObject
    {
        public Object() { }

        public IntPtr Handle { get; private set; }

        public Class Class => new Class(GetType());

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing) { }
    }

    /// <summary>java.lang.Class: only the simple name is read.</summary>
    public sealed class Class : Object
    {
        private readonly Type type;

        internal Class(Type type) { this.type = type; }

        public string SimpleName => type.Name;

        public override string ToString() => "class " + type.FullName;
    }
}
