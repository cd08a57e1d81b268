/*
 * Exposes the Java class cn.jpush.android.helpers.ConnectingHelper to C# through JNI. Each static
 * member looks up its Java method ID on first use and keeps it in a static field. It then packs
 * its arguments into a stack array of JValue and makes the matching static JNI call on class_ref.
 * class_ref resolves the Java class once and caches it in java_class_handle, so every call goes
 * through it. The two calls that return objects wrap the returned local reference as a managed
 * SisInfo and take ownership of it. The constructor makes either the Java object for a C# subclass
 * or a plain ConnectingHelper.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;

namespace CN.Jpush.Android.Helpers {
	// Metadata.xml XPath class reference: path="/api/package[@name='cn.jpush.android.helpers']/class[@name='ConnectingHelper']"
	[global::Android.Runtime.Register ("cn/jpush/android/helpers/ConnectingHelper", DoNotGenerateAcw=true)]
	public partial class ConnectingHelper : global::Java.Lang.Object {
		/// <summary>
		/// Zero until the first read of class_ref, which stores the class handle here for all later
		/// calls.
		/// </summary>
		internal static IntPtr java_class_handle;

		/// <summary>
		/// FindClass with a ref field looks the class up only while the field is zero and
		/// afterwards returns the stored handle.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("cn/jpush/android/helpers/ConnectingHelper", ref java_class_handle);
			}
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (ConnectingHelper); }
		}

		/// <summary>
		/// Wraps an existing Java object handle; transfer says whether the wrapper takes over that
		/// reference or leaves it to the caller.
		/// </summary>
		protected ConnectingHelper (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		static IntPtr id_ctor;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='cn.jpush.android.helpers']/class[@name='ConnectingHelper']/constructor[@name='ConnectingHelper' and count(parameter)=0]"
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe ConnectingHelper () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A handle that is already set means the Java object exists, so no second one is
			// created.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// A C# subclass is created by its own type's registered Java class and "()V", not
				// by this class's cached constructor ID.
				if (GetType () != typeof (ConnectingHelper)) {
					SetHandle (
							JNIEnv.StartCreateInstance (GetType (), "()V"),
							JniHandleOwnership.TransferLocalRef);
					// StartCreateInstance only allocates; FinishCreateInstance then runs the
					// constructor, so the two must come in this order.
					JNIEnv.FinishCreateInstance (Handle, "()V");
					return;
				}

				// Cached like the method IDs below: looked up on the first construction of a plain
				// ConnectingHelper and reused after.
				if (id_ctor == IntPtr.Zero)
					id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
				SetHandle (
						JNIEnv.StartCreateInstance (class_ref, id_ctor),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
			} finally {
			}
		}

		static IntPtr id_getIMLoginFlag;
		/// <summary>
		/// The Java short ("()S") is read anew on every access; only the method ID is cached, never
		/// the value.
		/// </summary>
		public static unsafe short IMLoginFlag {
			// Metadata.xml XPath method reference: path="/api/package[@name='cn.jpush.android.helpers']/class[@name='ConnectingHelper']/method[@name='getIMLoginFlag' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getIMLoginFlag", "()S", "GetGetIMLoginFlagHandler")]
			get {
				// Every member uses this pattern. The ID is checked against zero, looked up once
				// by name and JNI signature, and reused after that. The signature string must
				// match the Java method exactly, or the lookup fails.
				if (id_getIMLoginFlag == IntPtr.Zero)
					id_getIMLoginFlag = JNIEnv.GetStaticMethodID (class_ref, "getIMLoginFlag", "()S");
				return JNIEnv.CallStaticShortMethod  (class_ref, id_getIMLoginFlag);
			}
		}

		static IntPtr id_login_Landroid_content_Context_J;
		// Metadata.xml XPath method reference: path="/api/package[@name='cn.jpush.android.helpers']/class[@name='ConnectingHelper']/method[@name='login' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='long']]"
		[global::Android.Runtime.Register ("login", "(Landroid/content/Context;J)I", "")]
		public static unsafe int Login (global::Android.Content.Context p0, long p1)
		{
			if (id_login_Landroid_content_Context_J == IntPtr.Zero)
				id_login_Landroid_content_Context_J = JNIEnv.GetStaticMethodID (class_ref, "login", "(Landroid/content/Context;J)I");
			// The stack array lives only for this call, and its slots follow the signature
			// "(Landroid/content/Context;J)": the Context first, then the long.
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			// The Java int is returned unchanged; this wrapper gives its values no meaning.
			int __ret = JNIEnv.CallStaticIntMethod  (class_ref, id_login_Landroid_content_Context_J, __args);
			return __ret;
		}

		static IntPtr id_openConnection_Lcn_jpush_android_service_k_Landroid_content_Context_JLcn_jpush_android_service_SisInfo_;
		// Metadata.xml XPath method reference: path="/api/package[@name='cn.jpush.android.helpers']/class[@name='ConnectingHelper']/method[@name='openConnection' and count(parameter)=4 and parameter[1][@type='cn.jpush.android.service.k'] and parameter[2][@type='android.content.Context'] and parameter[3][@type='long'] and parameter[4][@type='cn.jpush.android.service.SisInfo']]"
		[global::Android.Runtime.Register ("openConnection", "(Lcn/jpush/android/service/k;Landroid/content/Context;JLcn/jpush/android/service/SisInfo;)Z", "")]
		public static unsafe bool OpenConnection (global::CN.Jpush.Android.Service.K p0, global::Android.Content.Context p1, long p2, global::CN.Jpush.Android.Service.SisInfo p3)
		{
			if (id_openConnection_Lcn_jpush_android_service_k_Landroid_content_Context_JLcn_jpush_android_service_SisInfo_ == IntPtr.Zero)
				id_openConnection_Lcn_jpush_android_service_k_Landroid_content_Context_JLcn_jpush_android_service_SisInfo_ = JNIEnv.GetStaticMethodID (class_ref, "openConnection", "(Lcn/jpush/android/service/k;Landroid/content/Context;JLcn/jpush/android/service/SisInfo;)Z");
			// Four slots in the signature's order: the K object, the Context, the long (J), then
			// the SisInfo.
			JValue* __args = stackalloc JValue [4];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			__args [2] = new JValue (p2);
			__args [3] = new JValue (p3);
			// The Java boolean (Z) comes back as a C# bool.
			bool __ret = JNIEnv.CallStaticBooleanMethod  (class_ref, id_openConnection_Lcn_jpush_android_service_k_Landroid_content_Context_JLcn_jpush_android_service_SisInfo_, __args);
			return __ret;
		}

		static IntPtr id_parseSisInfo_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='cn.jpush.android.helpers']/class[@name='ConnectingHelper']/method[@name='parseSisInfo' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("parseSisInfo", "(Ljava/lang/String;)Lcn/jpush/android/service/SisInfo;", "")]
		public static unsafe global::CN.Jpush.Android.Service.SisInfo ParseSisInfo (string p0)
		{
			if (id_parseSisInfo_Ljava_lang_String_ == IntPtr.Zero)
				id_parseSisInfo_Ljava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "parseSisInfo", "(Ljava/lang/String;)Lcn/jpush/android/service/SisInfo;");
			// NewString copies the C# string into a new Java local reference. The finally below
			// deletes it even when the call throws, so repeated calls do not pile up local
			// references.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				// TransferLocalRef hands the returned local reference to the new SisInfo wrapper.
				// A zero handle, meaning Java returned null, gives null here.
				global::CN.Jpush.Android.Service.SisInfo __ret = global::Java.Lang.Object.GetObject<global::CN.Jpush.Android.Service.SisInfo> (JNIEnv.CallStaticObjectMethod  (class_ref, id_parseSisInfo_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
				return __ret;
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		static IntPtr id_register_Landroid_content_Context_JZ;
		// Metadata.xml XPath method reference: path="/api/package[@name='cn.jpush.android.helpers']/class[@name='ConnectingHelper']/method[@name='register' and count(parameter)=3 and parameter[1][@type='android.content.Context'] and parameter[2][@type='long'] and parameter[3][@type='boolean']]"
		[global::Android.Runtime.Register ("register", "(Landroid/content/Context;JZ)Z", "")]
		public static unsafe bool Register (global::Android.Content.Context p0, long p1, bool p2)
		{
			if (id_register_Landroid_content_Context_JZ == IntPtr.Zero)
				id_register_Landroid_content_Context_JZ = JNIEnv.GetStaticMethodID (class_ref, "register", "(Landroid/content/Context;JZ)Z");
			// Slots follow "(Landroid/content/Context;JZ)": Context, then long, then boolean.
			JValue* __args = stackalloc JValue [3];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			__args [2] = new JValue (p2);
			bool __ret = JNIEnv.CallStaticBooleanMethod  (class_ref, id_register_Landroid_content_Context_JZ, __args);
			return __ret;
		}

		static IntPtr id_sendConnectionChanged_Landroid_content_Context_Lcn_jpush_android_service_a_;
		// Metadata.xml XPath method reference: path="/api/package[@name='cn.jpush.android.helpers']/class[@name='ConnectingHelper']/method[@name='sendConnectionChanged' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='cn.jpush.android.service.a']]"
		[global::Android.Runtime.Register ("sendConnectionChanged", "(Landroid/content/Context;Lcn/jpush/android/service/a;)V", "")]
		public static unsafe void SendConnectionChanged (global::Android.Content.Context p0, global::CN.Jpush.Android.Service.a_ p1)
		{
			if (id_sendConnectionChanged_Landroid_content_Context_Lcn_jpush_android_service_a_ == IntPtr.Zero)
				id_sendConnectionChanged_Landroid_content_Context_Lcn_jpush_android_service_a_ = JNIEnv.GetStaticMethodID (class_ref, "sendConnectionChanged", "(Landroid/content/Context;Lcn/jpush/android/service/a;)V");
			// Context first, then the a_ object, as the signature orders them. The Java method is
			// void, so nothing is returned.
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			JNIEnv.CallStaticVoidMethod  (class_ref, id_sendConnectionChanged_Landroid_content_Context_Lcn_jpush_android_service_a_, __args);
		}

		static IntPtr id_sendConnectionToHandler_Landroid_os_Message_J;
		// Metadata.xml XPath method reference: path="/api/package[@name='cn.jpush.android.helpers']/class[@name='ConnectingHelper']/method[@name='sendConnectionToHandler' and count(parameter)=2 and parameter[1][@type='android.os.Message'] and parameter[2][@type='long']]"
		[global::Android.Runtime.Register ("sendConnectionToHandler", "(Landroid/os/Message;J)V", "")]
		public static unsafe void SendConnectionToHandler (global::Android.OS.Message p0, long p1)
		{
			if (id_sendConnectionToHandler_Landroid_os_Message_J == IntPtr.Zero)
				id_sendConnectionToHandler_Landroid_os_Message_J = JNIEnv.GetStaticMethodID (class_ref, "sendConnectionToHandler", "(Landroid/os/Message;J)V");
			// The Message comes first, then the long (J), as in "(Landroid/os/Message;J)V".
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			JNIEnv.CallStaticVoidMethod  (class_ref, id_sendConnectionToHandler_Landroid_os_Message_J, __args);
		}

		static IntPtr id_sendServerTimer_Landroid_content_Context_J;
		// Metadata.xml XPath method reference: path="/api/package[@name='cn.jpush.android.helpers']/class[@name='ConnectingHelper']/method[@name='sendServerTimer' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='long']]"
		[global::Android.Runtime.Register ("sendServerTimer", "(Landroid/content/Context;J)V", "")]
		public static unsafe void SendServerTimer (global::Android.Content.Context p0, long p1)
		{
			if (id_sendServerTimer_Landroid_content_Context_J == IntPtr.Zero)
				id_sendServerTimer_Landroid_content_Context_J = JNIEnv.GetStaticMethodID (class_ref, "sendServerTimer", "(Landroid/content/Context;J)V");
			// Same shape as Login's arguments (Context, long), but the call is void.
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			JNIEnv.CallStaticVoidMethod  (class_ref, id_sendServerTimer_Landroid_content_Context_J, __args);
		}

		static IntPtr id_sendSis_Landroid_content_Context_;
		// Metadata.xml XPath method reference: path="/api/package[@name='cn.jpush.android.helpers']/class[@name='ConnectingHelper']/method[@name='sendSis' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
		[global::Android.Runtime.Register ("sendSis", "(Landroid/content/Context;)Lcn/jpush/android/service/SisInfo;", "")]
		public static unsafe global::CN.Jpush.Android.Service.SisInfo SendSis (global::Android.Content.Context p0)
		{
			if (id_sendSis_Landroid_content_Context_ == IntPtr.Zero)
				id_sendSis_Landroid_content_Context_ = JNIEnv.GetStaticMethodID (class_ref, "sendSis", "(Landroid/content/Context;)Lcn/jpush/android/service/SisInfo;");
			// Unlike ParseSisInfo, this creates no local reference of its own: the Context passes
			// as its existing handle, so there is nothing to free in a finally.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			// Same ownership transfer as in ParseSisInfo; the result may be null.
			global::CN.Jpush.Android.Service.SisInfo __ret = global::Java.Lang.Object.GetObject<global::CN.Jpush.Android.Service.SisInfo> (JNIEnv.CallStaticObjectMethod  (class_ref, id_sendSis_Landroid_content_Context_, __args), JniHandleOwnership.TransferLocalRef);
			return __ret;
		}

	}
}
