// Stand-in for Android.Runtime.JNIEnv (Mono.Android): the JNI calls that generated binding code makes.
// There is no Java VM here. A handle is a number in a table that points to the object the Java side
// holds: a string (java.lang.String), a List<object> (java.util.List), a HashSet<object>
// (java.util.Set), a boxed int (java.lang.Integer), a managed Java.Lang.Object passed in (its own
// peer), or an instance of a class that stands in for a Java class. Such a class is no
// IJavaObject and carries [Register("jni/class/Name")]; its constructors and methods carry
// [Register(name, signature, "")] with "<init>" for constructors. Calls are dispatched to them by
// reflection, with the arguments read from the JValue slots as the JNI signature says.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;

namespace Android.Runtime
{
    public static class JNIEnv
    {
        sealed class JClass
        {
            public string Name;
            public Type Type;
        }

        sealed class JMethod
        {
            public MethodBase Member;
            public char[] Params;
        }

        static readonly object gate = new object();
        static readonly Dictionary<IntPtr, object> refs = new Dictionary<IntPtr, object>();
        static readonly Dictionary<string, IntPtr> classIds = new Dictionary<string, IntPtr>();
        static readonly Dictionary<(Type, string, string, bool), IntPtr> methodIds = new Dictionary<(Type, string, string, bool), IntPtr>();
        static Dictionary<string, Type> javaClasses;
        static long lastRef;

        // ---- the handle table ----

        internal static IntPtr NewRef(object target)
        {
            if (target == null)
                return IntPtr.Zero;
            lock (gate)
            {
                var h = new IntPtr(++lastRef);
                refs[h] = target;
                return h;
            }
        }

        internal static object Target(IntPtr handle)
        {
            if (handle == IntPtr.Zero)
                return null;
            lock (gate)
            {
                if (refs.TryGetValue(handle, out var target))
                    return target;
            }
            throw new ArgumentException("JNI ERROR: invalid reference 0x" + handle.ToString("x"));
        }

        public static void DeleteLocalRef(IntPtr handle)
        {
            lock (gate) refs.Remove(handle);
        }

        public static IntPtr NewString(string text) => NewRef(text);

        public static string GetString(IntPtr handle, JniHandleOwnership transfer)
        {
            var text = (string)Target(handle);
            if (transfer != JniHandleOwnership.DoNotTransfer)
                DeleteLocalRef(handle);
            return text;
        }

        /// <summary>A Java value as the managed type asks for it: a string as is, an object as its managed peer.</summary>
        internal static object FromJava(Type type, object value)
        {
            if (value == null || !typeof(IJavaObject).IsAssignableFrom(type))
                return value;
            return value is Java.Lang.Object self && type.IsInstanceOfType(self)
                ? self : MakePeer(type, NewRef(value), JniHandleOwnership.TransferLocalRef);
        }

        internal static object ToJava(object value) =>
            value is IJavaObject o ? Target(new JValue(o).l) : value;

        /// <summary>A managed peer of type made through its (IntPtr, JniHandleOwnership) constructor.</summary>
        internal static object MakePeer(Type type, IntPtr handle, JniHandleOwnership transfer)
        {
            if (handle == IntPtr.Zero)
                return null;
            if (Target(handle) is Java.Lang.Object self && type.IsInstanceOfType(self))
            {
                if (transfer != JniHandleOwnership.DoNotTransfer)
                    DeleteLocalRef(handle);
                return self;
            }
            var ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
                null, new[] { typeof(IntPtr), typeof(JniHandleOwnership) }, null)
                ?? throw new NotSupportedException("No (IntPtr, JniHandleOwnership) constructor on " + type);
            return ctor.Invoke(new object[] { handle, transfer });
        }

        // ---- classes and methods ----

        public static IntPtr FindClass(string classname, ref IntPtr cachedJniClassHandle)
        {
            if (cachedJniClassHandle != IntPtr.Zero)
                return cachedJniClassHandle;
            lock (gate)
            {
                if (!classIds.TryGetValue(classname, out var id))
                {
                    // An unknown class name throws a .NET TypeLoadException here, where
                    // Mono.Android raises a Java throwable from the failed lookup.
                    if (!JavaClasses().TryGetValue(classname, out var type))
                        throw new TypeLoadException("java.lang.NoClassDefFoundError: " + classname);
                    classIds[classname] = id = NewRef(new JClass { Name = classname, Type = type });
                }
                return cachedJniClassHandle = id;
            }
        }

        static Dictionary<string, Type> JavaClasses() =>
            javaClasses ??= typeof(JNIEnv).Assembly.GetTypes()
                .Where(t => !typeof(IJavaObject).IsAssignableFrom(t) && t.GetCustomAttribute<RegisterAttribute>(false) != null)
                .ToDictionary(t => t.GetCustomAttribute<RegisterAttribute>(false).Name);

        public static IntPtr GetMethodID(IntPtr jclass, string name, string sig) => MethodId(jclass, name, sig, false);

        public static IntPtr GetStaticMethodID(IntPtr jclass, string name, string sig) => MethodId(jclass, name, sig, true);

        static IntPtr MethodId(IntPtr jclass, string name, string sig, bool isStatic)
        {
            var type = ((JClass)Target(jclass)).Type;
            var key = (type, name, sig, isStatic);
            lock (gate)
            {
                if (methodIds.TryGetValue(key, out var id))
                    return id;
            }
            var flags = BindingFlags.Public | BindingFlags.NonPublic | (isStatic ? BindingFlags.Static : BindingFlags.Instance);
            var members = name == "<init>" && !isStatic
                ? type.GetConstructors(flags).Cast<MethodBase>() : type.GetMethods(flags);
            // A missing method likewise throws a .NET MissingMethodException rather than a Java
            // NoSuchMethodError throwable.
            var member = members.FirstOrDefault(m => m.GetCustomAttribute<RegisterAttribute>() is RegisterAttribute r
                    && r.Name == name && r.Signature == sig)
                ?? throw new MissingMethodException("java.lang.NoSuchMethodError: " + (isStatic ? "static " : "") + name + sig);
            var ps = new List<char>();
            int i = 1;
            for (; sig[i] != ')'; i++)
            {
                char c = sig[i];
                while (sig[i] == '[') i++;
                if (sig[i] == 'L') i = sig.IndexOf(';', i);
                ps.Add(c == '[' ? 'L' : c);
            }
            lock (gate)
            {
                if (!methodIds.TryGetValue(key, out var id))
                    methodIds[key] = id = NewRef(new JMethod { Member = member, Params = ps.ToArray() });
                return id;
            }
        }

        static unsafe object Invoke(IntPtr obj, IntPtr method, JValue* args, bool isStatic)
        {
            var m = (JMethod)Target(method);
            if (m.Member.IsStatic != isStatic)
                throw new InvalidOperationException("JNI ERROR: " + (isStatic ? "instance" : "static") + " method ID used in a " + (isStatic ? "static" : "instance") + " call: " + m.Member.Name);
            object target = isStatic ? null : Target(obj) ?? throw new NullReferenceException("java.lang.NullPointerException: " + m.Member.Name);
            var values = new object[m.Params.Length];
            // Only boolean, short, int, long and object arguments are read, and an array counts as
            // an object; any other JNI type throws NotSupportedException, where real JNI accepts
            // every primitive type.
            for (int k = 0; k < values.Length; k++)
                values[k] = m.Params[k] switch
                {
                    'Z' => args[k].z,
                    'S' => args[k].s,
                    'I' => args[k].i,
                    'J' => args[k].j,
                    'L' => Target(args[k].l),
                    char c => throw new NotSupportedException("JNI type " + c),
                };
            try
            {
                return m.Member.Invoke(target, values);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        // The classes standing in for Java ones have no Java subclasses, so a nonvirtual call runs the
        // same body as a virtual one. An object result is a new local reference.
        public static bool CallBooleanMethod(IntPtr jobject, IntPtr jmethod) { unsafe { return (bool)Invoke(jobject, jmethod, null, false); } }
        public static bool CallNonvirtualBooleanMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod) => CallBooleanMethod(jobject, jmethod);
        public static int CallIntMethod(IntPtr jobject, IntPtr jmethod) { unsafe { return (int)Invoke(jobject, jmethod, null, false); } }
        public static int CallNonvirtualIntMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod) => CallIntMethod(jobject, jmethod);
        public static IntPtr CallObjectMethod(IntPtr jobject, IntPtr jmethod) { unsafe { return NewRef(Invoke(jobject, jmethod, null, false)); } }
        public static IntPtr CallNonvirtualObjectMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod) => CallObjectMethod(jobject, jmethod);
        public static void CallVoidMethod(IntPtr jobject, IntPtr jmethod) { unsafe { Invoke(jobject, jmethod, null, false); } }
        public static unsafe void CallVoidMethod(IntPtr jobject, IntPtr jmethod, JValue* args) => Invoke(jobject, jmethod, args, false);
        public static void CallNonvirtualVoidMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod) => CallVoidMethod(jobject, jmethod);
        public static unsafe void CallNonvirtualVoidMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod, JValue* args) => Invoke(jobject, jmethod, args, false);
        public static unsafe IntPtr CallStaticObjectMethod(IntPtr jclass, IntPtr jmethod, JValue* args) => NewRef(Invoke(IntPtr.Zero, jmethod, args, true));
        public static unsafe bool CallStaticBooleanMethod(IntPtr jclass, IntPtr jmethod, JValue* args) => (bool)Invoke(IntPtr.Zero, jmethod, args, true);
        public static unsafe int CallStaticIntMethod(IntPtr jclass, IntPtr jmethod, JValue* args) => (int)Invoke(IntPtr.Zero, jmethod, args, true);
        public static short CallStaticShortMethod(IntPtr jclass, IntPtr jmethod) { unsafe { return (short)Invoke(IntPtr.Zero, jmethod, null, true); } }
        public static unsafe void CallStaticVoidMethod(IntPtr jclass, IntPtr jmethod, JValue* args) => Invoke(IntPtr.Zero, jmethod, args, true);

        // ---- object creation: allocation, then the Java constructor on the allocated object ----

        public static IntPtr StartCreateInstance(Type type, string jniCtorSignature, params JValue[] args)
        {
            for (var t = type; t != null; t = t.BaseType)
                if (t.GetCustomAttribute<RegisterAttribute>(false) is RegisterAttribute r && JavaClasses().ContainsKey(r.Name))
                {
                    IntPtr cached = IntPtr.Zero;
                    return StartCreateInstance(FindClass(r.Name, ref cached), IntPtr.Zero, args);
                }
            throw new TypeLoadException("No Java class for " + type);
        }

        public static IntPtr StartCreateInstance(IntPtr jclass, IntPtr constructorId, params JValue[] args) =>
            NewRef(RuntimeHelpers.GetUninitializedObject(((JClass)Target(jclass)).Type));

        public static void FinishCreateInstance(IntPtr instance, string jniCtorSignature, params JValue[] args)
        {
            var type = Target(instance).GetType();
            IntPtr cached = IntPtr.Zero;
            var jclass = FindClass(type.GetCustomAttribute<RegisterAttribute>(false).Name, ref cached);
            FinishCreateInstance(instance, jclass, GetMethodID(jclass, "<init>", jniCtorSignature), args);
        }

        public static unsafe void FinishCreateInstance(IntPtr instance, IntPtr jclass, IntPtr constructorId, params JValue[] args)
        {
            fixed (JValue* p = args)
                Invoke(instance, constructorId, p, false);
        }
    }
}
