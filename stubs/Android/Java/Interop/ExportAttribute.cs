// Stand-in for Java.Interop.ExportAttribute (Mono.Android.Export): marks a method exported to Java
// under a name; nothing here calls in from Java, so it only marks.
using System;

namespace Java.Interop
{
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Constructor, AllowMultiple = false)]
    public sealed class ExportAttribute : Attribute
    {
        public ExportAttribute(string name) { }
    }
}
