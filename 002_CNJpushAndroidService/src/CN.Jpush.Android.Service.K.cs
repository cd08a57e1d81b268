/*
 * Wraps Java class cn/jpush/android/service/k so C# can create and hold its instances through a
 * no-argument constructor, caching the class handle and constructor ID after their first lookup.
 */
using System;
using Android.Runtime;

namespace CN.Jpush.Android.Service {
	// Binding of the obfuscated class cn.jpush.android.service.k, the connection object that
	// ConnectingHelper.OpenConnection opens, in the style of the generated code beside it.
	[global::Android.Runtime.Register ("cn/jpush/android/service/k", DoNotGenerateAcw=true)]
	public partial class K : global::Java.Lang.Object {
		internal static IntPtr java_class_handle;
		internal static new IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("cn/jpush/android/service/k", ref java_class_handle);
			}
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (K); }
		}

		protected K (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		static IntPtr id_ctor;
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe K () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A handle already set means a Java object exists, as when Java created it first, so
			// no second one is made.
			if (Handle != IntPtr.Zero)
				return;

			// A C# subclass has its own Java peer class, so it is created by its own type rather
			// than by k's constructor.
			if (GetType () != typeof (K)) {
				SetHandle (
						JNIEnv.StartCreateInstance (GetType (), "()V"),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, "()V");
				return;
			}

			if (id_ctor == IntPtr.Zero)
				id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
			// StartCreateInstance allocates the object and FinishCreateInstance runs its
			// constructor; SetHandle between them makes this wrapper own the new reference.
			SetHandle (
					JNIEnv.StartCreateInstance (class_ref, id_ctor),
					JniHandleOwnership.TransferLocalRef);
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
		}
	}
}
