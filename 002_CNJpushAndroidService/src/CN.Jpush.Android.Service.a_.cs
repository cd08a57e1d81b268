/*
 * Gives C# a wrapper for Java class cn/jpush/android/service/a whose only action is creating a new
 * instance with the no-argument constructor; the class handle and constructor ID are cached in
 * static fields after first use.
 */
using System;
using Android.Runtime;

namespace CN.Jpush.Android.Service {
	// Binding of the obfuscated class cn.jpush.android.service.a, the connection-change notice that
	// ConnectingHelper.SendConnectionChanged takes, in the style of the generated code beside it.
	[global::Android.Runtime.Register ("cn/jpush/android/service/a", DoNotGenerateAcw=true)]
	public partial class a_ : global::Java.Lang.Object {
		internal static IntPtr java_class_handle;
		internal static new IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("cn/jpush/android/service/a", ref java_class_handle);
			}
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (a_); }
		}

		protected a_ (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		static IntPtr id_ctor;
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe a_ () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Skips creation when the runtime has already bound this wrapper to an existing Java
			// object.
			if (Handle != IntPtr.Zero)
				return;

			// For a C# subclass, the subclass's own Java class is instantiated instead of a.
			if (GetType () != typeof (a_)) {
				SetHandle (
						JNIEnv.StartCreateInstance (GetType (), "()V"),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, "()V");
				return;
			}

			if (id_ctor == IntPtr.Zero)
				id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
			// The object is allocated, bound to this wrapper as a transferred local reference,
			// then constructed, in that order.
			SetHandle (
					JNIEnv.StartCreateInstance (class_ref, id_ctor),
					JniHandleOwnership.TransferLocalRef);
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
		}
	}
}
