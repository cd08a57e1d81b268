// Stand-in for Android.Runtime.JavaList<T> (Mono.Android): an IList<T> over a java.util.List, which
// the handle table holds as a List<object> of Java values (strings as they are, objects as their peers).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Android.Runtime
{
    public class JavaList<T> : Java.Lang.Object, IList<T>
    {
        public JavaList(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        List<object> Items => (List<object>)JNIEnv.Target(Handle);

        static T FromJava(object value) => (T)JNIEnv.FromJava(typeof(T), value);

        /// <summary>A new Java list holding the items, or a new reference to the same list for a JavaList.</summary>
        public static IntPtr ToLocalJniHandle(IList<T> items) =>
            items is JavaList<T> list ? JNIEnv.NewRef(list.Items)
                : items == null ? IntPtr.Zero : JNIEnv.NewRef(items.Select(v => JNIEnv.ToJava(v)).ToList());

        public static JavaList<T> FromJniHandle(IntPtr handle, JniHandleOwnership transfer) =>
            handle == IntPtr.Zero ? null : new JavaList<T>(handle, transfer);

        public T this[int index]
        {
            get => FromJava(Items[index]);
            set => Items[index] = JNIEnv.ToJava(value);
        }

        public int Count => Items.Count;
        public bool IsReadOnly => false;
        public void Add(T item) => Items.Add(JNIEnv.ToJava(item));
        public void Clear() => Items.Clear();
        public bool Contains(T item) => IndexOf(item) >= 0;
        public void CopyTo(T[] array, int arrayIndex) { foreach (var v in this) array[arrayIndex++] = v; }
        public int IndexOf(T item) => Items.FindIndex(v => Equals(v, JNIEnv.ToJava(item)));
        public void Insert(int index, T item) => Items.Insert(index, JNIEnv.ToJava(item));
        public void RemoveAt(int index) => Items.RemoveAt(index);

        public bool Remove(T item)
        {
            int i = IndexOf(item);
            if (i >= 0)
                Items.RemoveAt(i);
            return i >= 0;
        }

        public IEnumerator<T> GetEnumerator() => Items.Select(FromJava).ToList().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
