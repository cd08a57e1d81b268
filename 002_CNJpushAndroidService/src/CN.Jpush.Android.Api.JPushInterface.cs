/*
 * Lets C# call the static Java methods of cn.jpush.android.api.JPushInterface and use its string
 * constants. Every call takes one path: class_ref finds the Java class once and keeps its handle,
 * the method's ID is looked up on first use and cached in its own static field, the arguments are
 * packed into a JValue array on the stack, and JNIEnv.CallStaticVoidMethod runs the Java method.
 * Those cached handles and IDs are the only state kept.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;

namespace CN.Jpush.Android.Api {
	// Binding of cn.jpush.android.api.JPushInterface, the SDK's entry point: the constants and the
	// methods the app calls, in the style of the generated code beside it.
	[global::Android.Runtime.Register ("cn/jpush/android/api/JPushInterface", DoNotGenerateAcw=true)]
	public partial class JPushInterface : global::Java.Lang.Object {

		/// <summary>
		/// Each value copies the Java constant registered under the name above it; receivers
		/// compare intent actions and extra keys to these strings, so a changed value would stop
		/// them matching.
		/// </summary>
		[Register ("ACTION_MESSAGE_RECEIVED")]
		public const string ActionMessageReceived = "cn.jpush.android.intent.MESSAGE_RECEIVED";
		[Register ("ACTION_NOTIFICATION_OPENED")]
		public const string ActionNotificationOpened = "cn.jpush.android.intent.NOTIFICATION_OPENED";
		[Register ("ACTION_NOTIFICATION_RECEIVED")]
		public const string ActionNotificationReceived = "cn.jpush.android.intent.NOTIFICATION_RECEIVED";
		[Register ("ACTION_REGISTRATION_ID")]
		public const string ActionRegistrationId = "cn.jpush.android.intent.REGISTRATION";
		[Register ("EXTRA_ALERT")]
		public const string ExtraAlert = "cn.jpush.android.ALERT";
		[Register ("EXTRA_EXTRA")]
		public const string ExtraExtra = "cn.jpush.android.EXTRA";
		[Register ("EXTRA_MESSAGE")]
		public const string ExtraMessage = "cn.jpush.android.MESSAGE";
		[Register ("EXTRA_NOTIFICATION_ID")]
		public const string ExtraNotificationId = "cn.jpush.android.NOTIFICATION_ID";
		[Register ("EXTRA_REGISTRATION_ID")]
		public const string ExtraRegistrationId = "cn.jpush.android.REGISTRATION_ID";

		/// <summary>
		/// Zero until the first class_ref read, when JNIEnv.FindClass fills it through the ref
		/// argument; later reads reuse it.
		/// </summary>
		internal static IntPtr java_class_handle;
		internal static new IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("cn/jpush/android/api/JPushInterface", ref java_class_handle);
			}
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (JPushInterface); }
		}

		/// <summary>
		/// Called by the runtime to wrap a Java object it already holds; transfer says whether the
		/// wrapper takes over the JNI reference.
		/// </summary>
		protected JPushInterface (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		static IntPtr id_init_Landroid_content_Context_;
		[Register ("init", "(Landroid/content/Context;)V", "")]
		public static unsafe void Init (global::Android.Content.Context p0)
		{
			// The descriptor must spell the Java signature exactly, here one Context and a void
			// return, or the lookup fails.
			if (id_init_Landroid_content_Context_ == IntPtr.Zero)
				id_init_Landroid_content_Context_ = JNIEnv.GetStaticMethodID (class_ref, "init", "(Landroid/content/Context;)V");
			// The argument array lives on the stack for this call only, which is why the method is
			// unsafe; its length matches the descriptor's parameter count.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallStaticVoidMethod  (class_ref, id_init_Landroid_content_Context_, __args);
		}

		static IntPtr id_setDebugMode_Z;
		[Register ("setDebugMode", "(Z)V", "")]
		public static unsafe void SetDebugMode (bool p0)
		{
			if (id_setDebugMode_Z == IntPtr.Zero)
				id_setDebugMode_Z = JNIEnv.GetStaticMethodID (class_ref, "setDebugMode", "(Z)V");
			JValue* __args = stackalloc JValue [1];
			// The bool goes over as a JNI boolean, the Z in the descriptor.
			__args [0] = new JValue (p0);
			JNIEnv.CallStaticVoidMethod  (class_ref, id_setDebugMode_Z, __args);
		}

		static IntPtr id_setLatestNotificationNumber_Landroid_content_Context_I;
		[Register ("setLatestNotificationNumber", "(Landroid/content/Context;I)V", "")]
		public static unsafe void SetLatestNotificationNumber (global::Android.Content.Context p0, int p1)
		{
			if (id_setLatestNotificationNumber_Landroid_content_Context_I == IntPtr.Zero)
				id_setLatestNotificationNumber_Landroid_content_Context_I = JNIEnv.GetStaticMethodID (class_ref, "setLatestNotificationNumber", "(Landroid/content/Context;I)V");
			// Slots follow the descriptor's order: the Context first, then the int.
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			JNIEnv.CallStaticVoidMethod  (class_ref, id_setLatestNotificationNumber_Landroid_content_Context_I, __args);
		}

		static IntPtr id_setTags_Landroid_content_Context_Ljava_util_Set_Lcn_jpush_android_api_TagAliasCallback_;
		[Register ("setTags", "(Landroid/content/Context;Ljava/util/Set;Lcn/jpush/android/api/TagAliasCallback;)V", "")]
		public static unsafe void SetTags (global::Android.Content.Context p0, global::System.Collections.Generic.ICollection<string> p1, global::CN.Jpush.Android.Api.ITagAliasCallback p2)
		{
			if (id_setTags_Landroid_content_Context_Ljava_util_Set_Lcn_jpush_android_api_TagAliasCallback_ == IntPtr.Zero)
				id_setTags_Landroid_content_Context_Ljava_util_Set_Lcn_jpush_android_api_TagAliasCallback_ = JNIEnv.GetStaticMethodID (class_ref, "setTags", "(Landroid/content/Context;Ljava/util/Set;Lcn/jpush/android/api/TagAliasCallback;)V");
			// Copies the C# tags into a new java.util.Set held as a local reference; as a set,
			// repeated tags end up as one.
			IntPtr native_p1 = global::Android.Runtime.JavaSet<string>.ToLocalJniHandle (p1);
			try {
				JValue* __args = stackalloc JValue [3];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (native_p1);
				__args [2] = new JValue (p2);
				JNIEnv.CallStaticVoidMethod  (class_ref, id_setTags_Landroid_content_Context_Ljava_util_Set_Lcn_jpush_android_api_TagAliasCallback_, __args);
			} finally {
				// Runs even when the Java call throws, so the Set's reference is always released
				// and repeated calls do not fill the local reference table.
				JNIEnv.DeleteLocalRef (native_p1);
			}
		}
	}
}
